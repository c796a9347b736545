/*
 * Turns left-mouse input into press, select, drag and fling events for Clickable objects seen by
 * the camera named MainMenuCamera. Update runs a small state machine. A press raycasts for a
 * clickable and calls OnDown. Moving past MoveThreshold pixels turns the press into a drag that
 * cancels it and forwards per-frame deltas to OnMove. Release either selects the clickable still
 * under the pointer or ends the drag and may report a horizontal fling to the MenuCamera. Up falls
 * back to Idle on the next frame, which clears the stored clickable and positions.
 */
using UnityEngine;

public class InputManager : MonoBehaviour, MenuCamera.TransitionListener {
	
	public enum InputState {
		Idle,
		Paused,
		Up,
		Down,
		Moving,
	};

	/// <summary>
	/// Screen-space pixel distance from the press point before a press becomes a drag.
	/// </summary>
	private float MoveThreshold = 23.5f;

	public float XMinFling = 100;
	public float MaxFlingTime = 1.0f;
	
	private InputState CurrInputState;
	private Clickable CurrClickable;
	private Vector3 ButtonDownPos;
	private Vector3 ButtonUpPos;
	private Vector3 LastMovePos;
	private Vector3 MoveStep;
	
	private Camera MainCamera;
	private MenuCamera MMenuCamera;
	
	private bool MoveCaptured;
	
	private float TimeDown;
	private float TimeUp;
	
	private float XMoveVal;
	
	public void TransitionStarted() {
	}
	
	public void TransitionEnded() {
	}
	
	private void Start () {
		CurrInputState = InputState.Idle;
		
		for(int i = 0; i < Camera.allCameras.Length; ++i) {
			if(Camera.allCameras[i].name == "MainMenuCamera") {
				MainCamera = Camera.allCameras[i];
				break;
			}
		}
		
		// Requires a camera named MainMenuCamera to exist when Start runs.
		MMenuCamera = MainCamera.GetComponent<MenuCamera>();
		MMenuCamera.SetTransitionListener(this);
		Reset();
	}
	
	private void Update () {
		HandleInput();
	}
	
	private void HandleInput() {
		
		// The state step runs before the button checks, so on a release frame a drag still gets
		// its Moving update before Up is handled.
		switch(CurrInputState) {
		case InputState.Paused:
			return;
	 	case InputState.Down:
			// E.g. a press at (100,200) with the pointer now at (120,212) is about 23.3 pixels
			// away and stays a press; one more pixel across makes it a drag.
			if(Vector3.Magnitude(Input.mousePosition - ButtonDownPos) > MoveThreshold) {
				SwitchState(InputState.Moving, Input.mousePosition);
			}
			break;
		case InputState.Up:
			SwitchState(InputState.Idle, Input.mousePosition);
			break;
		case InputState.Idle:
			break;
		case InputState.Moving:
			Moving(Input.mousePosition);
			break;
		}
		
		if(Input.GetMouseButtonDown(0)) {
			SwitchState(InputState.Down, Input.mousePosition);
		}
		else if(Input.GetMouseButtonUp(0)) {
			SwitchState(InputState.Up, Input.mousePosition);
		}
	}
	
	private void Reset() {
		CurrClickable = null;
        ButtonDownPos = Vector3.zero;
        ButtonUpPos = Vector3.zero;
        LastMovePos = Vector3.zero;
        MoveStep = Vector3.zero;
        MoveCaptured = false;
	}
	
	private void Moving(Vector3 position) {
		if(CurrClickable) {
		
			bool captured = false;

			// Check if the mouse is actually moving.
			if(position != LastMovePos) {
				MoveStep = position - LastMovePos;
				LastMovePos = position;
				captured = CurrClickable.OnMove(MoveStep);
			}
			
			// If the move has been handled by the clickable and not the parent of any other
			// clickable we want to stop the screen from sliding.
			MoveCaptured = !MoveCaptured && captured;
		}
	}
	
	private void FlingDetected(float deltaMove) {
		MMenuCamera.OnFlingGesture(deltaMove);
	}
	
	private void EndMove(Vector3 position) {
		// With a clickable held away from the level selection, only that clickable gets the drag
		// end and no fling is checked.
		if(CurrClickable && !MMenuCamera.isOnLevelSelection()) {CurrClickable.OnMoveEnded(MoveStep);
			return;
		}

		if(CurrClickable && !MMenuCamera.isOnLevelSelection()) {
			CurrClickable.OnMoveEnded(MoveStep);
		}

		// Positive when the pointer moved left: pressing at x = 500 and releasing at x = 350
		// within MaxFlingTime gives 150, which is above XMinFling 100, so a fling of +150 is
		// reported.
		float deltaMove = ButtonDownPos.x - ButtonUpPos.x;
		
		if(Mathf.Abs(deltaMove) > XMinFling && (TimeUp - TimeDown) < MaxFlingTime) {
			FlingDetected(deltaMove);
		}
	}
	
	private void DoSelection(Vector3 position) {
		// The release must hit the same clickable as the press, so sliding off a button before
		// letting go selects nothing.
		if(CurrClickable && CurrClickable == GetSelectableAtPosition(ButtonUpPos, MainCamera)) {
			CurrClickable.OnSelected();
		}
	}
	
	private void StoreSelectable(Clickable keepSelectable, Vector3 pos) {
		CurrClickable = GetSelectableAtPosition(pos, MainCamera);
	}
	
	private void CheckDown() {
		CurrClickable = GetSelectableAtPosition(ButtonDownPos, MainCamera);

		if(CurrClickable) {
			CurrClickable.OnDown();
		}
	}
	
	private void SwitchState(InputState newState, Vector3 pos) {
		
		switch(newState) {
		case InputState.Down:
			ButtonDownPos = pos;
        	TimeDown = Time.time;
			CheckDown();
			break;
		case InputState.Up:
			ButtonUpPos = pos;
            TimeUp = Time.time;
				if(CurrInputState == InputState.Moving) {
			        EndMove(ButtonUpPos);
				}
				else if(CurrInputState == InputState.Down) {
					DoSelection(ButtonUpPos);
				}
			break;
		case InputState.Idle:
			Reset();
			break;
		case InputState.Moving:
			// The press is cancelled once it becomes a drag, and LastMovePos starts at the press
			// point, so the first OnMove step covers the whole distance moved so far.
			if(CurrClickable) {
				CurrClickable.OnCancel();
			}
			LastMovePos = ButtonDownPos;
			break;
		}
		
		CurrInputState = newState;
	}
	
	/// <summary>
	/// Returns the Clickable on the nearest object the ray hits, or null if nothing is hit or the
	/// hit object has none; clickables behind it are never found.
	/// </summary>
	private static Clickable GetSelectableAtPosition(Vector3 toPos, Camera mainCamera) {
		Clickable clickable = null;
		
		RaycastHit hit;
		Ray ray = mainCamera.ScreenPointToRay(toPos);
		
		if(Physics.Raycast(ray, out hit)) {
			clickable = hit.transform.gameObject.GetComponent<Clickable>();
		}
		
		return clickable;	
	}
}
