/*
 * Runs one level's round and reports it to a single Observer. Start collects the goals tagged
 * "Goal" and the rigidbodies under "DynamicObjs", and registers this object as observer on the
 * ball and on every goal found. Ball events move the run state out of Idle; a kick starts a timed
 * check through Invoke that ends the level as Incomplete unless something else settles it first.
 * Goal events add points, show popups and count primary goals, and enough primary goals switch the
 * play state to Complete, which later Incomplete requests cannot undo. SetObserver must be called
 * before Start for LoadCompleted to reach the observer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour
                   , AbstractBall.IBallObserver
                   , Goal.Observer
{
    /// <summary>
    /// Callbacks raised by Level: LoadCompleted from Start, LevelStarted on the first move out of
    /// Idle, LevelDone whenever SwitchPlayState accepts a state, ScoreChanged after each goal and
    /// TrickShot with the running total when the trick message appears.
    /// </summary>
    public interface Observer
    {
        void LoadCompleted(int levelIdx);
        void LevelStarted();
        void LevelDone(LevelPlayState playState);
        void ScoreChanged(int score);
		void TrickShot(int score);
    }

    public enum LevelPlayState
    {
        Incomplete,
        Complete
    }

    public enum LevelRunState
    {
        Idle,
        UserAction,
        EnvironmentAction,
        Paused,
        Done
    }

    /// <summary>
    /// Count of primary goal hits that completes the level; with the default of 1, the first
    /// primary goal hit completes it.
    /// </summary>
    public int MinimumPrimaryGoals = 1;
    public bool KeepOnComplete = false;
    /// <summary>
    /// Seconds after a kick before the scheduled check fails the level, unless a goal hit or ball
    /// event replaces or cancels that timer.
    /// </summary>
    public float TimeToFinish = 3f;
    public float SuccessNotificationTime = 3f;
    /// <summary>
    /// Replaces the pending TimeToFinish check, once, on the first goal hit during the environment
    /// phase.
    /// </summary>
    public float HitTimeDelay = 5f;
    public float TrickPoints = 0f;
    public float TrickNotificationTime = 0.4f;
    public string TrickMessage = "Trick Shot!";
    public Vector3 TrickPopupOffset = new Vector3(0.0f, -2.0f, 12.0f);
    /// <summary>
    /// A chip counts as a trick only above this; the bonus scales the excess by 40 / (2 -
    /// threshold).
    /// </summary>
    public float TrickShotChipThreshold = 1.75f;
    /// <summary>
    /// Set by SkipLevelAction; turns later Incomplete requests into Complete.
    /// </summary>
    private bool GoldenBallActivated = false;
    /// <summary>
    /// Time and world position of the last point popup, used to decide whether a new popup would
    /// overlap it.
    /// </summary>
    private DateTime lastPopTime = DateTime.Now;
    private Vector3 lastPopPos = Vector3.zero;
    /// <summary>
    /// Static count of delayed popups still waiting; each one lengthens the next delay by 0.4 s,
    /// and Start resets it because it outlives a Level instance.
    /// </summary>
    private static int waitingToPop = 0;
    /// <summary>
    /// When true, BallStopped is ignored and only the scheduled check or a goal event ends the
    /// level.
    /// </summary>
    public bool KeepPlayingAfterBallStop = false;

    private LevelPlayState CurrPlayState;
    private LevelRunState CurrRunState;
    private GameObject PopupPointPrefab;
    private GameObject PopupMessagePrefab;
    private List<Goal> Goals;
    private List<Rigidbody> DynRigidBodies;
    private bool BallSleeping;
    private bool BallLost;
    private int PrimaryGoalsAchieved;
    private int PrimaryGoalsCount;
    private int LevelScore;
    private int LevelIdx;
    private float CurrTime;
    private bool notifiedTrickShot;

    /// <summary>
    /// Static locks guarding the run state and the play state respectively.
    /// </summary>
    private static object RunMutex = new object();
    private static object PlayMutex = new object();
    private AbstractBall ballObj;

    private Observer LevelObserver;

    /// <summary>
    /// A popup shown within 1 s of the previous one and within 10 screen pixels of it is delayed
    /// and moved 1 unit down; e.g. two such goals in quick succession get delays of 0.4 s and 0.8
    /// s.
    /// </summary>
    void Goal.Observer.GoalAchieved(Goal goal, Vector3 pos)
    {
        if (lastPopTime.AddSeconds(1) < DateTime.Now)
        {
            PopPoints(PopupPointPrefab, pos, goal.Points.ToString());
        }
        else
        {
            Vector3 point = Camera.main.WorldToScreenPoint(pos);
            Vector3 lastPoint = Camera.main.WorldToScreenPoint(lastPopPos);

            if (Vector3.Distance(point, lastPoint) <= 10)
            {
                // Incremented before StartCoroutine because the coroutine computes its wait
                // immediately from this count.
                waitingToPop++;
                StartCoroutine(PopPointsDelayed(PopupPointPrefab, pos - new Vector3(0, 1f, 0), goal.Points.ToString()));
            }
            else
            {
                PopPoints(PopupPointPrefab, pos, goal.Points.ToString());
            }

        }
        // Recorded even for delayed popups, so the next goal is compared against this one.
        lastPopPos = pos;
        lastPopTime = DateTime.Now;
        LevelScore += goal.Points;
        if (LevelObserver != null)
        {
            LevelObserver.ScoreChanged(LevelScore);
        }
        if (goal.Primary)
        {
            PrimaryGoalsAchieved++;
            // The play-state check stops repeated primary goals from sending LevelDone again once
            // the level is complete.
            if (PrimaryGoalsAchieved >= MinimumPrimaryGoals &&
                GetCurrentPlayState() != LevelPlayState.Complete)
            {
                this.SwitchPlayState(LevelPlayState.Complete);
            }
        }
    }

    void Goal.Observer.GoalFailed(Goal goal)
    {
        // Ends the level at once as Incomplete, unless it is already Complete or the golden ball
        // is active.
        this.SwitchPlayState(LevelPlayState.Incomplete);
    }

	private bool goalHit;
	/// <summary>
	/// Only the first hit while in EnvironmentAction swaps the pending check for HitTimeDelay;
	/// later hits leave the timer alone.
	/// </summary>
	void Goal.Observer.GoalHit(Goal goal)
	{
		if (this.GetCurrentRunState() == LevelRunState.EnvironmentAction && !goalHit)
		{
			this.CancelScheduledCheck();
			this.ScheduleCheck(HitTimeDelay);
			goalHit = true;
		}
	}

    void AbstractBall.IBallObserver.BallLifted()
    {
        // Has an effect only from Idle, where it also fires LevelStarted.
        this.SwitchRunState(LevelRunState.UserAction);
    }

    /// <summary>
    /// Bend bonus is round(BendVariation * 2.5), e.g. 4 gives 10. Chip with threshold 1.75 gives a
    /// factor of 40 / 0.25 = 160, so ChipVariation 1.9 and BendVariation 2 give 1 + 0.15 * 160 =
    /// 25.
    /// </summary>
    void AbstractBall.IBallObserver.BallKicked(AbstractBall.KickShot kickShot)
    {
        int trickScore = 0;
        // Switching to EnvironmentAction also (re)starts the TimeToFinish check.
        this.SwitchRunState(LevelRunState.EnvironmentAction);
        switch (kickShot.ShotType)
        {
            case AbstractBall.KickShotType.Bend:
                NotifyTrickyShotKickAchievements();
                trickScore = Mathf.RoundToInt(kickShot.BendVariation * 2.5f);
                this.ScheduleTrickShotNotification(TrickNotificationTime, trickScore);
                break;
            case AbstractBall.KickShotType.Chip:
                if (kickShot.ChipVariation > TrickShotChipThreshold)
                {
                    NotifyTrickyShotKickAchievements();
                    trickScore = Mathf.RoundToInt(kickShot.BendVariation / 2 + (kickShot.ChipVariation - TrickShotChipThreshold) * (40 / (2 - TrickShotChipThreshold)));
                    this.ScheduleTrickShotNotification(TrickNotificationTime, trickScore);
                }
                break;
        }
    }

	/// <summary>
	/// Marks the ball at rest and resolves the level immediately instead of waiting for the timer.
	/// </summary>
	void AbstractBall.IBallObserver.BallStopped()
    {
        if (!this.KeepPlayingAfterBallStop)
        {
            this.BallSleeping = true;
            this.CancelScheduledCheck();
            this.CheckLevelActivity();
        }
    }

    void AbstractBall.IBallObserver.BallLost()
    {
        // Unlike BallStopped, this always resolves the level, whatever KeepPlayingAfterBallStop
        // says.
        this.BallLost = true;
        this.CancelScheduledCheck();
        this.CheckLevelActivity();
    }

    // Use this for initialization
    public virtual void Start()
    {
        CurrRunState = LevelRunState.Idle;
        CurrPlayState = LevelPlayState.Incomplete;
        PrimaryGoalsAchieved = 0;
        DynRigidBodies = new List<Rigidbody>();
        ballObj = GameObject.FindGameObjectWithTag("Ball").GetComponent<AbstractBall>();
        ballObj.SetObserver(this);
        this.PopupPointPrefab = Resources.Load("Prefabs/PopTextComponent") as GameObject;
        PopupMessagePrefab = (GameObject)Resources.Load("Prefabs/PopupMessageComponent");
        waitingToPop = 0;
        CurrTime = TimeToFinish;
        this.SetGoals();
        this.SetDynObjects();
        AudioManager audioManager = AudioManager.Instance;
        if (audioManager != null)
        {
            // These subscriptions are removed in OnDestroy so the audio manager does not call back
            // into a destroyed Level.
            AudioManager.Instance.OnSoundEnabled += OnSoundEnabled;
            AudioManager.Instance.OnSoundDisabled += OnSoundDisabled;
            if (audioManager.IsSoundEnabled())
            {
                PlayMusic();
            }
        }
        // Build index of the currently loaded scene, passed to the observer.
        LevelIdx = Application.loadedLevel;
        if (LevelObserver != null)
        {
            LevelObserver.LoadCompleted(LevelIdx);
        }

        if (Debug.isDebugBuild)
        {
            logGoalsList();
            listDuplicatedGoals();
        }
	}

    public virtual void Update()
    {

    }
    
    private void LevelStarted()
    {
        if (LevelObserver != null)
        {
            this.DebugTime("LevelStarted");
            LevelObserver.LevelStarted();
        }
    }

    private void DebugTime(string info)
    {
    }

    /// <summary>
    /// Takes only direct children of the DynamicObjs object; children without a Rigidbody are
    /// skipped.
    /// </summary>
    private void SetDynObjects()
    {
        GameObject objects = GameObject.FindGameObjectWithTag("DynamicObjs");
        Transform objsTransform = objects.transform;
        foreach (Transform objT in objsTransform)
        {
            Rigidbody rig = objT.rigidbody;
            if (rig != null)
            {
                DynRigidBodies.Add(rig);
            }
        }
    }

    /// <summary>
    /// Each tagged object is searched including its children; objects with no Goal are skipped.
    /// </summary>
    private void SetGoals()
    {
        GameObject[] goals = GameObject.FindGameObjectsWithTag("Goal");
        Goals = new List<Goal>(goals.Length);
        foreach (GameObject goalObj in goals)
        {
            Goal goalComp = goalObj.GetComponentInChildren<Goal>();
            if (goalComp)
            {
                goalComp.SetObserver(this);
                this.AddGoal(goalComp);
            }
        }
    }

    /// <summary>
    /// True only when the ball is asleep or lost and every collected rigidbody sleeps; with no
    /// dynamic bodies, a resting ball is enough.
    /// </summary>
    private bool IsActionDone()
    {
        if (this.BallSleeping || this.BallLost)
        {
            foreach (Rigidbody rb in this.DynRigidBodies)
            {
                if (rb.IsSleeping() == false)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cancelling first keeps at most one pending check; the string must match the method name for
    /// Invoke to find it.
    /// </summary>
    private void ScheduleCheck(float time)
    {
        this.DebugTime("ScheduleCheck seconds " + time);
        CancelInvoke("CheckLevelActivity");
        this.Invoke("CheckLevelActivity", time);
    }

    private void CancelScheduledCheck()
    {
        CancelInvoke("CheckLevelActivity");
    }

    /// <summary>
    /// A check that fires always requests Incomplete; SwitchPlayState keeps a Complete already
    /// reached.
    /// </summary>
    private void CheckLevelActivity()
    {
        this.DebugTime("CheckLevelActivity");
        this.SwitchPlayState(LevelPlayState.Incomplete);
    }

    /// <summary>
    /// Duplicates are ignored so that PrimaryGoalsCount counts each primary goal once.
    /// </summary>
    public virtual void AddGoal(Goal goal)
    {
        if (Goals.Contains(goal))
        {
            return;
        }
        if (goal)
        {
            if (goal.Primary)
            {
                PrimaryGoalsCount++;
            }
            Goals.Add(goal);
            if (goal.HasConvexColliderToDisable())
            {
            }
            if (goal.HasInnerColliderToDisable())
            {
            }
        }
    }

    public virtual void RemoveGoal(Goal goal)
    {
        if (Goals.Contains(goal))
        {
            Goals.Remove(goal);
        }
    }

    /// <summary>
    /// The wait is fixed when the coroutine starts, and the count drops only after the popup is
    /// created.
    /// </summary>
    static IEnumerator PopPointsDelayed(GameObject textPrefab, Vector3 pos, String points)
    {
        yield return new WaitForSeconds(0.4f * waitingToPop);
        var popTextObj = Instantiate(textPrefab, pos, Quaternion.identity) as GameObject;
        popTextObj.GetComponentInChildren<TextMesh>().text = points;
        waitingToPop--;
    }

    static void PopPoints(GameObject textPrefab, Vector3 pos, String points)
    {
        var popTextObj = Instantiate(textPrefab, pos, Quaternion.identity) as GameObject;
        popTextObj.GetComponentInChildren<TextMesh>().text = points;
    }

    /// <summary>
    /// Parented to the object named "Main Camera" and placed at TrickPopupOffset in its local
    /// space, so the message keeps its place on screen.
    /// </summary>
    private void PopupMessage(GameObject textPrefab, Vector3 pos, String message)
    {
        var popTextObj = Instantiate(textPrefab) as GameObject;
        var mainCamObj = GameObject.Find("Main Camera");
        popTextObj.GetComponentInChildren<TextMesh>().text = message;
        popTextObj.transform.parent = mainCamObj.transform;
        popTextObj.transform.localPosition = TrickPopupOffset;
    }

    /// <summary>
    /// GoalsAchievements runs first, outside the lock, with the current primary count. Complete is
    /// always accepted and reported, even repeatedly; Incomplete is accepted only while the level
    /// is not Complete and is otherwise dropped silently.
    /// </summary>
    private void SwitchPlayState(LevelPlayState playState)
    {
        this.GoalsAchievements(this.PrimaryGoalsAchieved);
		lock (PlayMutex)
        {

            if( this.GoldenBallActivated ){
                    if( playState == LevelPlayState.Incomplete && this.CurrPlayState != LevelPlayState.Complete )
                        playState = LevelPlayState.Complete;
            }


            switch (playState)
            {
                case LevelPlayState.Complete:
                    {
                        this.CurrPlayState = playState;
                        this.LevelCompleted();
                        break;
                    }
                case LevelPlayState.Incomplete:
                    {
                        if (this.CurrPlayState != LevelPlayState.Complete)
                        {
                            this.CurrPlayState = playState;
                            this.LevelFailed();
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Each trick kick adds one step to each of the three achievement tiers.
    /// </summary>
    private void NotifyTrickyShotKickAchievements(){
        SocialManager.Instance.UnlockIncrementalAchievement(AchievementsIds.TRICKY_SHOT_KICKS_EXPERT_ID, 1);
        SocialManager.Instance.UnlockIncrementalAchievement(AchievementsIds.TRICKY_SHOT_KICKS_PROFESSIONAL_ID, 1);
        SocialManager.Instance.UnlockIncrementalAchievement(AchievementsIds.TRICKY_SHOT_KICKS_BEGINNER_ID, 1);
    }

    /// <summary>
    /// Hook for subclasses; the base does nothing.
    /// </summary>
    protected virtual void GoalsAchievements(int totalAchievements)
    {
    }

    private LevelPlayState GetCurrentPlayState()
    {
        lock (PlayMutex)
        {
            return CurrPlayState;
        }
    }

    private LevelRunState GetCurrentRunState()
    {
        lock (RunMutex)
        {
            return CurrRunState;
        }
    }

    /// <summary>
    /// UserAction is reachable only from Idle; EnvironmentAction from Idle or UserAction, and it
    /// restarts the timed check from any state; Done comes only from the two action states and
    /// cancels the check.
    /// </summary>
    private void SwitchRunState(LevelRunState runState)
    {
        lock (RunMutex)
        {
            switch (runState)
            {
                case LevelRunState.UserAction:
                    {
                        if (CurrRunState == LevelRunState.Idle)
                        {
                            this.LevelStarted();
                            CurrRunState = runState;
                        }
                        break;
                    }
                case LevelRunState.EnvironmentAction:
                    {
                        if (CurrRunState == LevelRunState.Idle)
                        {
                            this.LevelStarted();
                            CurrRunState = runState;
                        }
                        else if (CurrRunState == LevelRunState.UserAction)
                        {
                            CurrRunState = runState;
                        }
                        this.ScheduleCheck(TimeToFinish);
                        break;
                    }
                case LevelRunState.Done:
                    {
                        if (CurrRunState == LevelRunState.EnvironmentAction ||
                            CurrRunState == LevelRunState.UserAction)
                        {
                            this.CancelScheduledCheck();
                            CurrRunState = runState;
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Affects only later SwitchPlayState calls; it settles nothing by itself.
    /// </summary>
    public void SkipLevelAction()
    {
        this.GoldenBallActivated = true;
    }

	private void LevelCompleted()
    {
        if (LevelObserver != null)
        {
			this.LevelObserver.LevelDone(CurrPlayState);
            this.CancelInvoke("DebugTime");
        }
    }

    private void LevelFailed()
    {
        if (LevelObserver != null)
        {
			this.LevelObserver.LevelDone(CurrPlayState);
            this.CancelInvoke("DebugTime");
        }
    }

    /// <summary>
    /// The array is sized by PrimaryGoalsCount and the index guard keeps writes in bounds; if the
    /// list holds fewer primary goals, the trailing entries stay null.
    /// </summary>
    public Goal[] GetPrimaryGoals()
    {
        int index = 0;
        Goal[] goals = new Goal[this.PrimaryGoalsCount];
        foreach (Goal g in Goals)
        {
            if (g.Primary && index < this.PrimaryGoalsCount)
            {
                goals[index++] = g;
            }
        }
        return goals;
    }

    public virtual void CheckStatus()
    {
        
    }

    /// <summary>
    /// The flag limits the bonus to one per Level instance. The score is not sent through
    /// ScoreChanged but reported later through TrickShot.
    /// </summary>
    private void ScheduleTrickShotNotification(float time, int score)
    {
        if(!notifiedTrickShot){
            notifiedTrickShot = true;
            this.DebugTime("ScheduleTrickShotNotification - Time: " + time);
            this.LevelScore += score;
            this.CancelInvoke("ShowTrickShotNotification");
            this.Invoke("ShowTrickShotNotification", time);
        }
    }

    /// <summary>
    /// The ball position is read when the message appears, after the delay.
    /// </summary>
    private void ShowTrickShotNotification()
    {
        Vector3 pos = ballObj.transform.position;
        this.PopupMessage(PopupMessagePrefab, pos, TrickMessage);

        if (LevelObserver != null)
        {
            LevelObserver.TrickShot(LevelScore);
        }
    }

    public void SetObserver(Observer observer)
    {
        this.LevelObserver = observer;
    }

    private void OnDestroy()
    {
        AudioManager audioManager = AudioManager.Instance;
        if (audioManager != null)
        {
            AudioManager.Instance.OnSoundEnabled -= OnSoundEnabled;
            AudioManager.Instance.OnSoundDisabled -= OnSoundDisabled;
        }
    }

    public void OnSoundEnabled()
    {
        PlayMusic();
    }

    public void OnSoundDisabled()
    {
        StopMusic();
    }

    /// <summary>
    /// Uses the AudioSource on this object; the isPlaying checks avoid restarting or stopping it
    /// twice.
    /// </summary>
    public void PlayMusic()
    {
        if (!audio.isPlaying)
        {
            audio.Play();
        }
    }

    public void StopMusic()
    {
        if (audio.isPlaying)
        {
            audio.Stop();
        }
    }

    /// <summary>
    /// Sums points and counts primary goals over the tagged objects, reading Goal from each object
    /// itself rather than from its children as SetGoals does.
    /// </summary>
    private void logGoalsList()
    {
        int primaryGoals = 0;

        GameObject[] goals = GameObject.FindGameObjectsWithTag("Goal");

        int pts = 0;
        string listAsString = string.Empty;
        string logAsString = "============= GoalList==============  TOTAL: ";

        foreach (GameObject goalObj in goals)
        {

            if (goalObj.GetComponent<Goal>() == null)
            {
            }

            pts += goalObj.GetComponent<Goal>().Points;


            listAsString += "Goalobj: " + goalObj + " Pts: " + goalObj.GetComponent<Goal>().Points + "\n";

            if (goalObj.GetComponent<Goal>().Primary)
            {
                primaryGoals++;
            }
        }

        if (primaryGoals >= MinimumPrimaryGoals)
        {
            listAsString += "Total Points = " + pts + "\n";
            listAsString += "============= GoalList==============\n";
            logAsString += pts + "\n";
        }
    }

    /// <summary>
    /// Reads the stored count (0 if absent), adds one and saves it at once.
    /// </summary>
    private void incrementTrickyShotCount()
    {
        string trickyShotCountKey = "com.ralmetec.tricky.trickyshots";
        int trickyShotCount = getTrickyShotCount();
        trickyShotCount++;
        PlayerPrefs.SetInt(trickyShotCountKey, trickyShotCount);
        PlayerPrefs.Save();
    }

    private int getTrickyShotCount()
    {
        string trickyShotCountKey = "com.ralmetec.tricky.trickyshots";
        return PlayerPrefs.GetInt(trickyShotCountKey, 0);
    }

    /// <summary>
    /// Looks at every Goal in the scene for a tag other than "Goal", and for more than one Goal in
    /// its hierarchy; GetComponentsInChildren includes the goal itself, hence the test for more
    /// than 1.
    /// </summary>
    public void listDuplicatedGoals()
    {
        Goal[] goals = (Goal[])FindSceneObjectsOfType(typeof(Goal));
        foreach (Goal goal in goals)
        {
            Goal[] goalschildren = goal.GetComponentsInChildren<Goal>();

            if (!goal.tag.Equals("Goal"))
            {
            }

            if (goalschildren.Length > 1)
            {
            }
        }
    }
}
