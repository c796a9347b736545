/*
 * Menu tile that toggles game sound through LevelManager and shows an on or off texture loaded
 * from Resources, matching the current setting at Start.
 */
using UnityEngine;

public class SoundBtn : Tile3D 
{
	private const string ACTIVE_TEXT_NAME = "Materials/MainMenu/somligadoimg";
	private const string INACTIVE_TEXT_NAME = "Materials/MainMenu/somdesligadoimg";
	private Texture2D ActiveTexture;
	private Texture2D InactiveTexture;
	
	private Material SoundMaterial;

    public override void Start()
    {
        base.Start();
		
		InactiveTexture = Resources.Load(INACTIVE_TEXT_NAME) as Texture2D;
        ActiveTexture = Resources.Load(ACTIVE_TEXT_NAME) as Texture2D;
		
		// renderer.material gives this object its own material instance, so swapping its texture
		// changes only this button.
		SoundMaterial = renderer.material;

        bool soundEnabled = LevelManager.Instance.IsSoundEnabled();
		
        if (soundEnabled)
        {
			SoundMaterial.mainTexture = ActiveTexture;
		}
	    else
        {
			SoundMaterial.mainTexture = InactiveTexture;
        }
    }

    public override void DoSelectedAction()
    {
		ToggleSound();
    }
	
	/// <summary>
	/// Reads the current setting on each press rather than caching it, so the button follows
	/// changes made elsewhere.
	/// </summary>
	private void ToggleSound()
	{
		if(LevelManager.Instance.IsSoundEnabled())
		{
			SoundMaterial.mainTexture = InactiveTexture;
            LevelManager.Instance.DisableSound();
		}
		else
		{
			SoundMaterial.mainTexture = ActiveTexture;
            LevelManager.Instance.EnableSound();
		}
	}
	
	private void OnDestroy()
	{
	}
}
