/*
 * Keeps a static Instance, set by the first copy to wake, which fixes the frame rate at 60, counts
 * launches and controls time scale. Pausing saves the scale, notifies listeners and stops time;
 * resuming reports the paused milliseconds and restores the saved scale. Screenshot helpers ramp
 * time down to a pause and back up. On Android, Menu or Escape opens a quit dialog that is
 * answered through OnQuitAborted or OnQuitConfirmed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ApplicationManager : MonoBehaviour 
{
	private const string RUN_COUNT_KEY = "TRICKY_SHOT_RUN_COUNT";
	
	private static ApplicationManager instance;
	
	[SerializeField]
	public bool makePersistent = true;


	private List<PauseListener> PauseListeners;
	
	private long PauseTime;

    private float RestorePausedTimeScale = 1.0f;
    private float RestoreScreenshotTimeScale = 1.0f;

	// whether the game was paused as a result of the ESC/Back button being pressed.
	private bool waitingForQuitConfirm;

	bool GOOGLE_PLAY = true;

	public interface PauseListener 
	{
		void GamePaused ();
		void GameResumed (long timeInMillis);
	}

	public static ApplicationManager Instance
	{
		get {return instance;}
	}

	void Awake()
	{
		if (!instance) 
		{
			instance = this;
			if (makePersistent)
			{
				DontDestroyOnLoad(instance.gameObject);
			}
			InitilizeParameters();
			// Counted once per launch by the first instance, so GetRunCount includes the current
			// run and reads 1 on first launch.
			UpdateRunCount();
		}
	}

	private void UpdateRunCount()
	{
		int current = PlayerPrefs.GetInt(RUN_COUNT_KEY, 0);
		PlayerPrefs.SetInt(RUN_COUNT_KEY, current + 1);
		PlayerPrefs.Save();
	}

	public int GetRunCount()
	{
		return PlayerPrefs.GetInt(RUN_COUNT_KEY, 0);
	}

	/// <summary>
	/// Returns false on every path, so Update never quits here; waitingForQuitConfirm stops a held
	/// key from reopening the dialog every frame until a callback clears it.
	/// </summary>
	private bool ExitApplication()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKey(KeyCode.Menu) || Input.GetKey(KeyCode.Escape))
			{
				if(!waitingForQuitConfirm)
				{
					waitingForQuitConfirm = true;
					AndroidToolsPlugin.ShowQuitDialog();
				}
				
				return false;
			}
		}
		
		return false;
	}

	 void Update()
	{
		if (ExitApplication())
		{
			Application.Quit();
		}
	}

	private void InitilizeParameters()
	{
		Application.targetFrameRate = 60;
		PauseListeners = new List<PauseListener>();
	}

	public bool isPaused()
	{
		// Any scale near zero counts as paused, including one set through SetTimeScale.
		if (Mathf.Approximately(Time.timeScale, 0.0f))
			return true;
		else
			return false;
	}	
	
	private void NotifyGamePaused()
	{
		foreach(PauseListener listener in PauseListeners)
		{
			listener.GamePaused();
		}
	}
	
	private void NotifyGameResumed(long timeInMillis)
	{
		foreach(PauseListener listener in PauseListeners)
		{
			listener.GameResumed(timeInMillis);
		}
	}
	
	public void RegisterLister(PauseListener listener)
	{
		if (!PauseListeners.Contains(listener))
		{
			PauseListeners.Add (listener);
		}
	}
	
	public void UnregisterLister(PauseListener listener)
	{
		if (PauseListeners.Contains(listener))
		{
			PauseListeners.Remove(listener);
		}	
	}
	
	public void PauseGame ()
	{
		if (!isPaused())
		{
			// Ticks are 100 ns, so dividing by TicksPerMillisecond gives wall-clock milliseconds.
			PauseTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond; 
			RestorePausedTimeScale = Time.timeScale;
			NotifyGamePaused();
			Time.timeScale = 0f;
		}
	}
	
	public void ResumeGame()
	{
		if (isPaused())
		{
			// Example: paused at 1000 ms and resumed at 3500 ms, listeners receive 2500.
			NotifyGameResumed(DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - PauseTime);
			Time.timeScale = RestorePausedTimeScale;
		}
	}

    public void SetTimeScale(float t)
    {
        Time.timeScale = Mathf.Clamp(t,0.0f,100.0f);
        // Scaling the fixed step with time scale keeps about fifty physics steps per real second;
        // at 0.5 the step becomes 0.01.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    public void RestartTimeScale()
    {
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02f;
    }

    public bool IsBulletTime()
    {
        if(Time.timeScale < 1.0 && Time.timeScale > 0)
            return true;
        return false;
    }

    public void pauseforScreenshot(Action OnAppReadyForScreenshot,float slowdown_time)
    {
        RestoreScreenshotTimeScale = Time.timeScale;
        StartCoroutine(slowdownCouroutine(OnAppReadyForScreenshot,slowdown_time));
    }

    public void resumeAfterScreenshot(float accel_time)
    {
        StartCoroutine(accelCouroutine(accel_time));
    }

    IEnumerator slowdownCouroutine(Action OnAppReadyForScreenshot,float t)
    {
        // From a scale of 1.0, nine steps of 0.1 reach 0.1 before pausing; each wait lasts about
        // t/10 real seconds because WaitForSeconds counts scaled time.
        float step = Time.timeScale / 10f;

        for(int i=0;i<9;i++)
        {
            SetTimeScale(Time.timeScale - step);
            yield return new WaitForSeconds((t / 10f) * Time.timeScale);
            if(i == 8)
                OnAppReadyForScreenshot();
        }

        // the last step to zero is the pause itself, so it is not skipped as already paused
        PauseGame();

        // PauseGame only zeroes the scale, so this also sets the fixed step to match.
        SetTimeScale(0.0f);

        yield break;
    }

    IEnumerator accelCouroutine(float t)
    {
        ResumeGame();
        // ResumeGame restores the scale saved by PauseGame; steps are a tenth of the scale saved
        // before the screenshot, and the scale is then set to 1.0.
        float step = RestoreScreenshotTimeScale / 10f;
        for(int i=0;i<10;i++)
        {

            SetTimeScale(Time.timeScale + step);
            yield return new WaitForSeconds((t / 10f) * Time.timeScale);
        }

        SetTimeScale(1.0f);

        yield break;
    }

	void OnApplicationQuit()
	{
		if(GameObject.Find ("IAPManager") != null)
		{
			Destroy(GameObject.Find("IAPManager"));
		}
	}

	public void showToast(string msg, AndroidToolsPlugin.ToastLength duration)
	{
		AndroidToolsPlugin.ShowToast(msg,duration);
	}

	public void OnQuitAborted()
	{
		waitingForQuitConfirm = false;
	}

	public void OnQuitConfirmed()
	{
		waitingForQuitConfirm = false;
		Application.Quit();
	}

	public bool isGooglePlayBuild()
	{
		return GOOGLE_PLAY;
	}
}
