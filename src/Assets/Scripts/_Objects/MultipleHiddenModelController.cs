/*
 * Drives two HiddenModelControllers, SoccerPlayerArgentina and SoccerPlayerBrazil, as one loop:
 * after a random 0.5 to 5 second delay it starts one, and that model's finished callback schedules
 * the next round.
 */
using UnityEngine;

public class MultipleHiddenModelController : MonoBehaviour {
	
	private HiddenModelController mArgentina;
	private HiddenModelController mBrasil;
	
	// Use this for initialization
	void Start () {
		Transform argentina = transform.parent.FindChild("SoccerPlayerArgentina");
		Transform brasil = transform.parent.FindChild("SoccerPlayerBrazil");
		
		this.mArgentina =
			(HiddenModelController) argentina.GetComponent(typeof(HiddenModelController));
		this.mBrasil =
			(HiddenModelController) brasil.GetComponent(typeof(HiddenModelController));
		
		OnModelAnimationFinished();
	}
	
	public void OnModelAnimationFinished()
	{
		float randomDelay = Random.Range(0.5f, 5.0f);
		Invoke("StartAnimation", randomDelay);
	}
	
	private void StartAnimation()
	{
		float argOrBra = Random.Range(0.0f, 1.0f);
		// A draw above 0.5 picks mArgentina, otherwise mBrasil, so each is about equally likely.
		if (argOrBra > 0.5f)
		{
			this.mArgentina.StartAnimation();
		}else {
			this.mBrasil.StartAnimation();
		}
	}
}
