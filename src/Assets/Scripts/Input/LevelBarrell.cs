/*
 * Vertical drag steps rotate this clickable about its local z axis. A step with a horizontal part
 * above FlingThresholdX goes to the parent instead. Release hands the last vertical step to an
 * inertia phase that eases the roll to rest. Unlike the other barrel, it has no sound and no
 * direction tracking.
 */
using UnityEngine;

public class LevelBarrell : Clickable {

	private enum RollState {
		Still,
		Handled,
		Inertia,
	}

	public float Inertia = 5.0f;
	public float FlingThresholdX = 30.0f;

	private float CurrVelocity;
	private float TargetVelocity;

	private RollState CurrState;

	public override void Start () {
		base.Start();
		TargetVelocity = 0;
	}
	
	private void Update () {
		switch(CurrState) {
		case RollState.Still:
			break;
		case RollState.Handled:
			break;
		case RollState.Inertia:
			CurrVelocity = Mathf.Lerp(CurrVelocity, TargetVelocity, Inertia * Time.deltaTime);
			RotateByStep(CurrVelocity);

			if (Mathf.Abs(CurrVelocity) < 0.01f) {
				CurrState = RollState.Still;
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

		// E.g. a step of (40, 5) is over 30 horizontally, so the barrel doesn't turn and the
		// parent handles the step.
		if(Mathf.Abs (step.x) > FlingThresholdX) {
			if(Parent) {
				return Parent.OnMove(step);
			} else {
				return false;
			}
		}

		RotateByStep(step.y);
		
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
	}
}
