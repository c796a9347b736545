using UnityEngine;

public class LocalizedTexture : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		// The current texture selects the localized one; a non-Texture2D result assigns null.
		renderer.material.mainTexture = Strings.LoadLocalizedResource(renderer.material.mainTexture , true) as Texture2D;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
