/*
 * Rolls about its local z axis as the pointer drags vertically. After release it keeps rolling
 * with the last step's speed, eases to a stop and records the roll direction. Drags with a large
 * horizontal step go to the parent instead. A rolling sound starts when a step exceeds
 * VelocityToTriggerSound.
 */
using UnityEngine;

public class LevelBarrel : Clickable {

	private enum RollState {
		Still,
		Handled,
		Inertia,
	}
	
	public enum Direction {
		None,
		Up,
		Down
	}
	
	public float Inertia = 5.0f;
	public float VelocityToTriggerSound = 13f;
	public float FlingThresholdX = 30.0f;
	
	private float CurrVelocity;
	private float TargetVelocity;
	
	private AudioSource audioSource;
	
	private RollState CurrState;
	
	private Direction currDirection;
	private Direction lastDirection;
	
	private Direction CurrDirection
	{
		get {return currDirection;}
		// Every assignment moves the old value into lastDirection, even an unchanged one, so
		// LastDirection can equal the current direction.
		set { lastDirection = currDirection; currDirection = value; }
	}
	
	public Direction LastDirection {
		get { return lastDirection; }
	}

	public override void Start () {
		base.Start();
		audioSource = audio;
		TargetVelocity = 0;
	}
	
	private void Update () {
		switch(CurrState) {
		case RollState.Still:
			break;
		case RollState.Handled:
			break;
		case RollState.Inertia:
			// Each frame closes Inertia*deltaTime of the gap to zero: at 60 fps that is about
			// 0.083, so a step of 12 becomes about 11 on the next frame.
			CurrVelocity = Mathf.Lerp(CurrVelocity, TargetVelocity, Inertia * Time.deltaTime);
			RotateByStep(CurrVelocity);
			
			if (Mathf.Abs(CurrVelocity) < 0.01f) {
				CurrState = RollState.Still;
				CurrDirection = Direction.None;
				audioSource.Stop();
			}
		break;
		}
	}
	
	public override void DoSelectedVisual() {
		//NO Visual Here
	}
	
	public override void DoSelectedAction() {
	}
	
	public override void OnDown() {
		//NO Action Here
	}
	public override void OnCancel() {
		//NO Cancel Here
	}
	
	public override bool OnMove(Vector3 step) {
		
		if(Mathf.Abs (step.x) > FlingThresholdX) {
			if(Parent) {
				return Parent.OnMove(step);
			} else {
				return false;
			}
		}
		
		RotateByStep(step.y);
		
		// Only the first accepted step after Still or Inertia returns true; later steps in the
		// same drag still rotate but return false.
		if(CurrState == RollState.Inertia || CurrState == RollState.Still) {
			CurrState = RollState.Handled;
			return true;
		}
		
		return false;
	}
	
	public override void OnMoveEnded(Vector3 step) {
		CurrVelocity = step.y;
		CurrState =  RollState.Inertia;
	}
	
	private void RotateByStep(float step) {
		ClickableTransform.Rotate(0,0,step);
		
		// Steps between -0.0001 and 0 leave the direction unchanged.
		if( step > 0.0f ){
			CurrDirection = Direction.Down;
		}else if(step < -0.0001f) {
			CurrDirection = Direction.Up;
		}
		
		if(Mathf.Abs(step) > VelocityToTriggerSound  && AudioManager.Instance && AudioManager.Instance.IsSoundEnabled() && audioSource.clip && !audioSource.isPlaying) {
			audioSource.Play();
		}
	}
	
	public Direction GetCurrDirection() {
		return this.CurrDirection;
	}
}
