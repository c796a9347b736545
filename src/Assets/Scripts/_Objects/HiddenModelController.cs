/*
 * Replays a hidden model's animation at random delays until the ball hits it; grouped models hand
 * the scheduling to a MultipleHiddenModelController found under the parent.
 */
using UnityEngine;

public class HiddenModelController : MonoBehaviour {
	
	private bool isAchieved;
	
	public bool hasMultipleModels;
	
	// Use this for initialization
	void Start () {
		// Start only begins the loop for single models; grouped models are started by the group
		// controller.
		if (!this.hasMultipleModels)
		{
			this.OnAnimationFinished();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// A single model waits 0.5 to 5 seconds before StartAnimation replays it; once achieved,
	/// nothing more is scheduled and the loop ends.
	/// </summary>
	private void OnAnimationFinished(){
		if (!this.isAchieved && !this.hasMultipleModels)
		{
			//Animate again randomly
			float randomDelay = Random.Range(0.5f, 5.0f);
			Invoke("StartAnimation", randomDelay);
		} else if (!this.isAchieved && hasMultipleModels) {
			this.OnMultipleAnimationFinished();
		}
	}
	
	public void StartAnimation()
	{
		if (!this.isAchieved)
		{
			animation.Play();
		}
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if ("Ball".Equals(collision.gameObject.tag) && !this.isAchieved)
		{
			this.isAchieved = true;
		}
	}
	
	private void OnMultipleAnimationFinished()
	{
		if (!this.isAchieved)
		{
			//get the MultipleHiddenModelController reference and deleague the animation
			MultipleHiddenModelController multAnim = 
				(MultipleHiddenModelController) transform.parent.GetComponentInChildren(typeof(MultipleHiddenModelController));
			multAnim.OnModelAnimationFinished();
		}
	}
}
