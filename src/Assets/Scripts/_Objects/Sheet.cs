using UnityEngine;

public class Sheet : MonoBehaviour, ApplicationManager.PauseListener {
	
	private Cloth SheetCloth;
	
	#region public methods
	// Implementation of Observer pattern
	void ApplicationManager.PauseListener.GamePaused(){
		// Cloth simulation is off while the game is paused.
		this.SheetCloth.enabled = false;
	}
	
	void ApplicationManager.PauseListener.GameResumed(long timeInMillis) {
		this.SheetCloth.enabled = true;
	}
	#endregion
	// Use this for initialization
	void Start () {
		this.SheetCloth = this.GetComponent<Cloth>();
		//register to the application manager to be notified when the app gets paused/resumed
		ApplicationManager.Instance.RegisterLister(this);
	}
	
	void OnDestroy()
	{
		// Unregisters so the manager keeps no reference to a destroyed sheet.
		ApplicationManager.Instance.UnregisterLister(this);
	}
}
