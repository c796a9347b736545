/*
 * Moves the main-menu camera between three stops: scene selection, level selection and the store.
 * It does this by playing one of four named clips on the attached Animation and tracking a small
 * state machine in CurrPosition. Each Go* method acts only from a resting At* state: it switches
 * to a Transitioning* state, gives its clip full weight with the other three disabled, and plays.
 * AnimationEnded then settles the state and, on arrival at levels, initializes the child
 * LevelSelectorController with the set chosen earlier. Fling gestures and tile buttons drive this
 * cycle, and an optional TransitionListener observes it.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour 
{
	/// <summary>
	/// Receives notice when a camera transition starts and ends, relayed from AnimationStarted and
	/// AnimationEnded.
	/// </summary>
	public interface TransitionListener
	{
		void TransitionStarted();
		void TransitionEnded();
	}
	
	/// <summary>
	/// A Transitioning* value blocks new transitions until AnimationEnded moves it to the matching
	/// At* value; the levels-to-scenes and store-to-scenes paths both use TransitioningToScenes.
	/// </summary>
	private enum PositionState
	{
		TransitioningToScenes,
		TransitioningToLevels,
		TransitioningToStore,
		AtScenes,
		AtLevels,
		AtStore,
	}
	
	// consts
	private const string GO_TO_LEVELS_ANIM = "MenuCameraGoToLevels";
	private const string GO_TO_SCENES_ANIM = "MenuCameraGoToScenes";
	private const string GO_TO_STORE_ANIM = "MenuCameraGoToStore";
	private const string GO_TO_SCENES_FROM_STORE_ANIM = "MenuCameraGoToScenesFromStore";
	
	// hooks
	private Animation CameraAnimation;
	
	// animation clips
	private AnimationState GoToLevelsClip;
	private AnimationState GoToScenesClip;
	private AnimationState GoToStoreClip;
	private AnimationState GoToScenesFromStoreClip;
	// state
	private PositionState CurrPosition = PositionState.AtScenes;
	
	// listener
	private TransitionListener Listener = null;

    private LevelSelectorController mSelectorController;
    /// <summary>
    /// Held from GoToLevelSelection until AnimationEnded passes it to the selector.
    /// </summary>
    private LevelManager.LevelSet mCurrentLevelSetSelected;

	void Awake()
	{
        // Requests an ad when the menu camera wakes, but only if the ad manager exists.
        if(AdManager.Instance)
        {
            AdManager.Instance.showAd();
        }
	}
	
	// Use this for initialization
	void Start () 
	{
		CameraAnimation = animation;
		
		// All four clip names must exist on this Animation, because each Go* method sets weight
		// and enabled on all four.
		GoToLevelsClip = CameraAnimation[GO_TO_LEVELS_ANIM];
		GoToScenesClip = CameraAnimation[GO_TO_SCENES_ANIM];
		GoToStoreClip = CameraAnimation[GO_TO_STORE_ANIM];
		GoToScenesFromStoreClip = CameraAnimation[GO_TO_SCENES_FROM_STORE_ANIM];

        mSelectorController = GetComponentInChildren<LevelSelectorController>();
	}
	
    void Update()
    {
    }

    /// <summary>
    /// At level selection the selector gets the gesture first, and the camera moves only if the
    /// selector declines it. A positive delta then goes to the store, and only from scene
    /// selection. Zero or a negative delta heads back toward scenes from levels or the store.
    /// Example: delta 2.5 at AtLevels with the selector returning false does nothing.
    /// </summary>
    public void OnFlingGesture(float delta)
    {
		bool handled = false;
		if (CurrPosition == PositionState.AtLevels)
		{
			handled = mSelectorController.OnFlingGesture(delta);
		}
		
		if (!handled)
		{
		    if (delta > 0)
		    {
				if (CurrPosition == PositionState.AtScenes)
				{
			        GoToStoreView();
				}
		    }
		    else
		    {
				GoToSceneSelection();
		    }
        }
    }
	
	public void GoToLevelSelection(LevelManager.LevelSet sceneSet)
	{
		// Ignored unless resting at scene selection, so repeated taps during a transition cannot
		// restart the clip.
		if (CurrPosition == PositionState.AtScenes)
		{
            mCurrentLevelSetSelected = sceneSet;
			CurrPosition = PositionState.TransitioningToLevels;
			
			// Exactly one clip gets weight 1 and is enabled, so Play runs only this move; every
			// Go* method repeats this pattern.
			GoToLevelsClip.weight = 1.0f;
			GoToScenesClip.weight = 0.0f;
			GoToScenesFromStoreClip.weight = 0.0f;
			GoToStoreClip.weight = 0.0f;
			GoToLevelsClip.enabled = true;
			GoToScenesClip.enabled = false;
			GoToStoreClip.enabled = false;
			GoToScenesFromStoreClip.enabled = false;
			
			CameraAnimation.Play();
		}
	}
	
	public void GoToSceneSelection()
	{
		if (CurrPosition == PositionState.AtLevels)
		{	
			CurrPosition = PositionState.TransitioningToScenes;

			GoToLevelsClip.weight = 0.0f;
			GoToScenesClip.weight = 1.0f;
			GoToScenesFromStoreClip.weight = 0.0f;
			GoToStoreClip.weight = 0.0f;
			GoToLevelsClip.enabled = false;
			GoToScenesClip.enabled = true;
			GoToStoreClip.enabled = false;
			GoToScenesFromStoreClip.enabled = false;
			
			CameraAnimation.Play();
		}
		else if (CurrPosition == PositionState.AtStore)
		{
			GoToSceneFromStore();
		}
	}

    /// <summary>
    /// Returns true only when a transition actually started; returns false when IAP is disabled or
    /// the camera is not at scene selection.
    /// </summary>
    public bool GoToStoreView()
	{
		if(!IAPManager.Instance.IsIAPEnabled)
		{
			return false;
		}
		
		if (CurrPosition == PositionState.AtScenes)
		{	
			CurrPosition = PositionState.TransitioningToStore;

			GoToLevelsClip.weight = 0.0f;
			GoToScenesClip.weight = 0.0f;
			GoToScenesFromStoreClip.weight = 0.0f;
			GoToStoreClip.weight = 1.0f;
			GoToLevelsClip.enabled = false;
			GoToScenesClip.enabled = false;
			GoToStoreClip.enabled = true;
			GoToScenesFromStoreClip.enabled = false;
			
			CameraAnimation.Play();
			return true;
		}
		return false;
	}
	
	public void GoToSceneFromStore()
	{
		// Like GoToStoreView, does nothing while IAP is disabled.
		if(!IAPManager.Instance.IsIAPEnabled)
		{
			return;
		}
		
		if (CurrPosition == PositionState.AtStore)
		{
			CurrPosition = PositionState.TransitioningToScenes;
			
			GoToLevelsClip.weight = 0.0f;
			GoToScenesClip.weight = 0.0f;
			GoToStoreClip.weight = 0.0f;
			GoToScenesFromStoreClip.weight = 1.0f;
			GoToLevelsClip.enabled = false;
			GoToScenesClip.enabled = false;
			GoToStoreClip.enabled = false;
			GoToScenesFromStoreClip.enabled = true;
			
			CameraAnimation.Play();
		}
	}
	
	public void AnimationStarted()
	{
        if (Listener != null) { Listener.TransitionStarted(); }
	}
	
	/// <summary>
	/// Settles whichever transition was running; if called while at rest it leaves the state
	/// unchanged but still notifies the listener.
	/// </summary>
	public void AnimationEnded()
	{
		if (CurrPosition == PositionState.TransitioningToLevels)
		{
			CurrPosition = PositionState.AtLevels;
            // Runs only after arrival, so the selector is set up while the camera is at the level
            // view.
            mSelectorController.Initialize(mCurrentLevelSetSelected);
		}
		else if (CurrPosition == PositionState.TransitioningToScenes)
		{
			CurrPosition = PositionState.AtScenes;
		}
		else if (CurrPosition == PositionState.TransitioningToStore)
		{
			CurrPosition = PositionState.AtStore;
		}
		
        if (Listener != null) { Listener.TransitionEnded(); }
	}
	
    public void SetTransitionListener(TransitionListener listener) { Listener = listener; }
	
	public bool isOnLevelSelection()
	{
		return CurrPosition == PositionState.AtLevels;	
	}
	
	public bool isOnStoreView()
	{
		return CurrPosition == PositionState.AtStore;	
	}
}
