/*
 * Click handler that sends the menu camera to level selection for the first level set when both a
 * mouse press and its release raycast onto this object.
 */
using UnityEngine;

public class SelectLevelBtn : MonoBehaviour 
{
	private MenuCamera MMenuCamera;
	
    /// <summary>
    /// Set on a press over this object and cleared on every release, so a press that starts
    /// elsewhere and ends on it does not count.
    /// </summary>
    private bool clickStartedHere = false;
	
	// Use this for initialization
	void Start () 
    {
		MMenuCamera = Camera.main.GetComponent<MenuCamera>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
		    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Check our bounds
            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.transform.gameObject == gameObject && MMenuCamera != null)
                {
                    clickStartedHere = true;
                }
                else
                {
                    clickStartedHere = false;
                }
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            // Check our bounds
            RaycastHit hit;    
		    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Raycasts reach 100 units; a release over nothing still clears the flag below.
            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.transform.gameObject == gameObject && MMenuCamera != null && clickStartedHere) 
			    {
			        MMenuCamera.GoToLevelSelection(LevelManager.LevelSet.One);
			    }
            }
            clickStartedHere = false;
        }
	}
}
