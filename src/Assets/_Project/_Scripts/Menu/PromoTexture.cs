/*
 * Shows a default image on a material, then swaps in the promo menu image whenever PromoManager
 * raises OnPromoMenuReady; it subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class PromoTexture : MonoBehaviour {

	public 	Material 	promoMaterial;
	public 	Texture2D	defaultTexture;
	
	// Use this for initialization
	void Start () 
    {
		promoMaterial.mainTexture = defaultTexture;
        PromoManager.Instance.OnPromoMenuReady += UpdateTexture;
		// Nothing arrives if no image is ready yet.
		PromoManager.Instance.GetMenuTexture();
	}
	
	public void UpdateTexture(Texture2D fileTexture)
	{
        Debug.Log("PromoTexture.UpdateTexture...");
        renderer.material.mainTexture = fileTexture;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void OnDestroy()
    {
        PromoManager.Instance.OnPromoMenuReady -= UpdateTexture;
    }
}
