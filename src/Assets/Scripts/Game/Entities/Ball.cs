using UnityEngine;
using System.Collections.Generic;

public class Ball : AbstractBall {

	private enum Ballstate
	{
		Idle,
		Kick,
		Swiping,
		Shoot,
		Control
	}

	private enum KickType
	{
		Straight,
		LeftFootTrivela,
		LeftFootColocada,
		RightFootTrivela,
		RightFootColocada
	}

	public int FrameLimit; // Stays IDLE for this amount of frames,
	// when mouse is pressed, or kick occurs.
	// This event is the one which triggers the swipe gestures(kick).
	// Used to avoid false swipe gestures.

	private System.Collections.Generic.List<Vector2> gesturePoints;
	private float curvePower;
	private bool freePlay;

	private bool KickAlreadyDone;

    public GameObject GoldenTrailRenderer;
    public GameObject GoldenBallExplosion;
	public Texture touchPointTexture;
    
	private Vector3 startPos;

	private Ballstate currentState;
	private KickType kickType;
	private int frameCount;
	private float startTime;

	private bool validSwipe;

    public UnityEngine.AudioClip BallKickClip;
	
	public float Bounciness = 0.7f;

	public float Impulse = 2.25f;
	
	private float TimeLimitForShootGesture = 0.75f;

	public float ChipShotThreshold = 1.8f;
	public float BendShotThreshold = 6.5f;
	
	private float SideThreshold = 15f;

	private float StraightThreshold = 27.5f;

    private string GOLDEN_BALL_PATH = "Textures/Ball/GoldenBall";

	private bool waitforup;

    private IBallObserver BallObserver;
	
    private Rigidbody BallRigidBody;
    private bool ShouldWakeUp;


	private bool Kicked;

	private float sideImpulse = 0.5f;

    #region Private class stuff

    public bool FreePlayMode
    {
        get { return freePlay; }
        set { freePlay = value; }
    }

    #endregion

	private void Start () {
		gesturePoints = new System.Collections.Generic.List<Vector2>();

		currentState = Ballstate.Idle;	
		kickType = KickType.Straight;

		FreePlayMode = true;

		KickAlreadyDone = false;

		BallRigidBody = rigidbody;


		Camera.main.GetComponent<CameraController>().SetTargetObject(transform);
		
		this.collider.material.bounciness = Bounciness;
	
	}

    private void Update()
    {
        // Kicked is set only in FixedUpdate after WakeUp, so this sleep check cannot fire in the
        // same frame the ball is lifted or kicked. A downward swipe (Control) ends without
        // BallStopped.
        if (Kicked && BallRigidBody.IsSleeping())
        {
            Kicked = false;

            if (currentState != Ballstate.Control)
                BallObserver.BallStopped();
        }


        // Outside free play only one shot per ball is taken; all mouse input is ignored once it is
        // done.
        if (KickAlreadyDone && !FreePlayMode) return;

        if (Input.GetMouseButtonDown(0)) // Player pressed the mouse button for the first time.
        {
            frameCount = 0; // Initializes the frameCount to zero.
            
            curvePower = 0;

            gesturePoints.Clear();

            startPos = Input.mousePosition; // Get the start kick position (first touch position)

            kickType = KickType.Straight;

            validSwipe = false;

            waitforup = false;

            startTime = Time.time;

            gesturePoints.Add(startPos);
        }
        else if (Input.GetMouseButton(0)) // User are pressing (holding) the left mouse button/key.
        {
            ApplicationManager manager = ApplicationManager.Instance;
            // While paused, frameCount does not advance and no gesture points are recorded, but
            // startTime keeps its value.
            if(manager != null && manager.isPaused())
                return;

            frameCount++; // Increase frameCount by one.
            
            if (frameCount > FrameLimit) // If we reach the FrameLimit(we pressed the mouse button
            {
                gesturePoints.Add(Input.mousePosition);

                // on an earlier frame but we have still not reach the FrameLimit) we evaluate the input.
                if (currentState == Ballstate.Idle && !waitforup)
                {
                    Vector3 gesture = Input.mousePosition - startPos;

                    // A movement of about 4.5 pixels or less (squared length 20) counts as a tap
                    // on the ball; anything longer is a swipe.
                    if (gesture.sqrMagnitude <= 20)
                    {
                        Vector3 pos = Input.mousePosition;
                        Ray ray = Camera.main.ScreenPointToRay(pos);
                        RaycastHit hitInfo;
                        bool hit = collider.Raycast(ray, out hitInfo, 100.0f);

                        // On narrow screens a tap that misses the collider is retried against a
                        // screen circle of radius 8% of the width, centred half a radius above the
                        // ball. For example, at 800 px wide the radius is 64 and the centre is 32
                        // px higher.
                        if (!hit && Screen.width < 1000)
                        {
                            float cradius = 0.08f * Screen.width;

                            Vector3 ballCenter = Camera.main.WorldToScreenPoint(transform.position);
                            ballCenter.y += cradius/2;

                            hit = insideCircle(pos, ballCenter, cradius);

                            if(hit)
                            {
                                // Restore the true ball centre before taking the offset, so the
                                // contact point is measured from the ball itself.
                                ballCenter.y -= cradius / 2;
                                hitInfo = new RaycastHit();


								Vector3 direction = pos - ballCenter;
								// The offset is in units of the circle radius; the 0.325 factor
								// turns it into a world-space point near the ball surface.
								direction /= cradius;

								hitInfo.point = transform.position + direction * 0.325f;
                            }
                        }
                        if (currentState == Ballstate.Idle && hit)
                        {
                            Vector3 myPos = hitInfo.point;
                            myPos.z = transform.position.z;
                            
                            // The side push is opposite the touch offset: touching left of centre
                            // (hit.x < ball.x) pushes right.
                            Vector3 kickForce = new Vector3(transform.position.x - hitInfo.point.x, 0, 0);

							// With Impulse 2.25 and sideImpulse 0.5, the upward impulse is 2.25
							// and the side impulse is 1.125 per world unit of offset.
							rigidbody.AddForceAtPosition(kickForce * Impulse *sideImpulse + Vector3.up * Impulse, myPos, ForceMode.Impulse); 
                            currentState = Ballstate.Kick;

                            ShouldWakeUp = true;

                            BallObserver.BallLifted();

							// Passing null skips the relative-velocity check, so the lift sound
							// plays unless a sound is already playing.
							handleAudioCollision(null);
                        }
						
					}else{

						float cradius = 0.08f * Screen.width;

						currentState = Ballstate.Swiping;

						Vector3 cBall = Camera.main.WorldToScreenPoint(transform.position);

						// A swipe is valid once the current point, or the line through the last
						// two points, falls inside the ball's screen circle.
						validSwipe = isTouchOnBall(Input.mousePosition, cBall, cradius);
						kickType = detectKickType(startPos, Input.mousePosition, cBall);

					}

                }
                else if (currentState == Ballstate.Swiping && !validSwipe)
                {
                    float elapsedSwipeTime = Time.time - startTime;
                    // An invalid swipe is only re-checked within the time limit; after that it
                    // stays invalid, and release returns the ball to Idle.
                    if (elapsedSwipeTime < TimeLimitForShootGesture)
                    {
						float cradius = 0.08f * Screen.width;
                        
                        Vector3 cBall = Camera.main.WorldToScreenPoint(transform.position);
                        
                        validSwipe = isTouchOnBall(Input.mousePosition, cBall, cradius);
                        kickType = detectKickType(startPos, Input.mousePosition, cBall);

                    }                
                }
                else if (currentState == Ballstate.Swiping && validSwipe)
                {

                    // The kick type is re-detected only while it is Straight, so the first side
                    // that is detected sticks.
                    if (kickType == KickType.Straight)
                    {
                        Vector3 cBall = Camera.main.WorldToScreenPoint(transform.position);
                        kickType = detectKickType(startPos, Input.mousePosition, cBall);
                    }


                    float elapsedSwipeTime = Time.time - startTime;
                    // Holding past the limit kicks at once, with a time just over the limit. This
                    // skips the curve calculation, so curvePower keeps its mouse-down value of 0.
                    if (elapsedSwipeTime >= TimeLimitForShootGesture)
                    {
                        HandleKickEvent(TimeLimitForShootGesture + 0.01f);
                        // Blocks further evaluation until the button is released.
                        waitforup = true;
                    }

                }
            }
        }
        else if (Input.GetMouseButtonUp(0)) // User released the left mouse button/key, the tap is finished, evaluate it.
        {
            if (currentState == Ballstate.Swiping)
            {

                float elapsedTime = Time.time - startTime;
                // A release after 0.75 s, or without touching the ball, shoots nothing.
                if (validSwipe && elapsedTime <= TimeLimitForShootGesture)
                { 
                    HandleKickEvent(elapsedTime); // Kick!
                }
                else
                {
                    currentState = Ballstate.Idle;
                }
            }
            else
            {
                currentState = Ballstate.Idle;
            }

            waitforup = false;

        }
    }
	
	private void HandleKickEvent (float elapsedtime) {
		Vector3 finalkickPos = Input.mousePosition;
		Vector3 finalkickDir = (finalkickPos - startPos).normalized;

		// A downward or flat swipe does not shoot. It enters Control, which damps horizontal speed
		// in FixedUpdate; the kick sound still plays.
		if (finalkickDir.y <= 0) 
		{
			currentState = Ballstate.Control;
		}
		else
		{
			ShouldWakeUp = true;

            // Need to mirror the gesture points on trivela kicks

            if (kickType == KickType.LeftFootTrivela || kickType == KickType.RightFootTrivela)
            {                
                // Mirroring also rewrites the startPos field and the gesturePoints list, so every
                // later step works in mirrored coordinates.
                finalkickPos = mirrorGesturePoints(startPos, finalkickPos);
            }


			// Length is a fraction of the screen height, clamped to 0.1..1. For example, 540 px on
			// a 1080 px screen gives 0.5.
			float length = (finalkickPos - startPos).magnitude / Screen.height;
			length = Mathf.Clamp(length,0.1f,1f);
			// For example, length 0.5 over 0.25 s gives speed 2 and force 4, which lies within the
			// 2..10 clamp.
			float magnitude = GetForceMagnitude(length,elapsedtime);



			// CalculateMidPoint empties gesturePoints, so it must run after the mirroring and
			// before any new mouse-down.
			Vector3 midpoint = CalculateMidPoint(finalkickPos);
			
			if (elapsedtime <= TimeLimitForShootGesture)
			{
				curvePower = CalculateCurvePower(magnitude, finalkickPos, midpoint);
			}
			
			// The up component comes from the direction from the ball's screen position to the
			// final point, reshaped by swipe time.
			finalkickDir = (finalkickPos -  Camera.main.WorldToScreenPoint(transform.position)).normalized;
			finalkickDir.y =  GetUpDirMagnitude(finalkickDir.y,elapsedtime);
			
			// A fixed forward component of 2 keeps the shot mostly forward; x and y stay at 2 or
			// below.
			finalkickDir.z = 2;
			
			
			// Mirror the middle point whenever the kicktype is a Trivela Kick.
			if (kickType == KickType.LeftFootTrivela || kickType == KickType.RightFootTrivela)
			{				
				// The midpoint came from mirrored points, so reflect it back to the real side.
				// Screen.width/2 is integer division.
				midpoint.x = Screen.width/2 - (midpoint.x - Screen.width/2);
			}
			
			finalkickDir.x = (midpoint -  Camera.main.WorldToScreenPoint(transform.position)).normalized.x;
			transform.rigidbody.AddForce(finalkickDir*magnitude,ForceMode.Impulse);
			
			AddTorqueEffect();


			currentState = Ballstate.Shoot;

			if (!FreePlayMode)
				KickAlreadyDone = true;


			// finalkickDir.y here is the reshaped up value (0..2), not the raw direction.
			AbstractBall.KickShot kickShot = GetKickShot(finalkickDir.y, curvePower);

			BallObserver.BallKicked(kickShot);
		}

		handleKickAudio();

		validSwipe = false;
	}

	private KickShot GetKickShot(float upDirection, float curvePower) 
	{
		KickShot kickShot = new KickShot();
		kickShot.ChipVariation = upDirection;
		kickShot.BendVariation = curvePower;

		kickShot.ShotType = KickShotType.Straight;

		// Up values only reach 2 in the slowest time band (2*y clamped), so a Chip needs y above
		// 0.9 there.
		if (upDirection > ChipShotThreshold)
		{
			kickShot.ShotType = KickShotType.Chip;
		}

		// Checked after Chip, so Bend wins when both thresholds are passed. For example, up 1.9
		// with curve 7 gives Bend.
		if (curvePower >= BendShotThreshold)
		{
			kickShot.ShotType = KickShotType.Bend;
		}
		
		return kickShot;
	}
	
	private void AddTorqueEffect()
	{
		if (kickType == KickType.Straight)
		{
			return; // No torque on straight kicks.
		}
		
		if (kickType == KickType.RightFootColocada)
		{
			// Torque in clockwise direction, negative y torque
			transform.rigidbody.AddTorque(Vector3.down * curvePower * 2.0f);
		}
		else if (kickType == KickType.RightFootTrivela)
		{
			// Torque in counter clockwise direction, positive y torque
			transform.rigidbody.AddTorque(Vector3.up * curvePower * 2.0f);
		}
		else if (kickType == KickType.LeftFootColocada)
		{
			// Torque in counter clockwise direction, positive y torque
			transform.rigidbody.AddTorque(Vector3.up * curvePower * 2.0f);
		}
		else if (kickType == KickType.LeftFootTrivela)
		{
			// Torque in clockwise direction, negative y torque
			transform.rigidbody.AddTorque(Vector3.down * curvePower * 2.0f);
		}
		
	}
	
	private void FixedUpdate()
	{

        // WakeUp runs in the physics step. Kicked is set only after it, so Update's IsSleeping
        // check cannot catch the ball before it moves.
        if (ShouldWakeUp)
        {
            BallRigidBody.WakeUp();
            ShouldWakeUp = false;
            Kicked = true;
        }



		// We are doing the curve(bend) here in the FixedUpdate to be able to add sideforce
		// Will add more sideforce than if we were to do it in the Update method. (in deltatime factors)
		
		if (currentState == Ballstate.Shoot)
		{
			// The side force is re-applied every physics step while shooting; OnCollisionEnter
			// ends it by leaving Shoot.
			if (kickType == KickType.RightFootColocada)
			{
				transform.rigidbody.AddForce(Vector3.left * curvePower,ForceMode.Force);
			}
			else if(kickType == KickType.RightFootTrivela)
			{
				transform.rigidbody.AddForce(Vector3.right * curvePower,ForceMode.Force);
			}
			else if(kickType == KickType.LeftFootColocada)
			{
				transform.rigidbody.AddForce(Vector3.right * curvePower,ForceMode.Force);
			}
			else if(kickType == KickType.LeftFootTrivela)
			{
				transform.rigidbody.AddForce(Vector3.left * curvePower,ForceMode.Force);
			}
		}
		
	
		//Slow down ball on horizontal axis when is in air.
		else if (currentState == Ballstate.Control)
		{


			Vector3 targetVelocity = new Vector3(0, rigidbody.velocity.y, 0);

			// Interpolates toward zero horizontal velocity by fixedDeltaTime*5 per step, which is
			// 0.1 at a 0.02 s step, and keeps the vertical speed.
			rigidbody.velocity = Vector3.Slerp(rigidbody.velocity, targetVelocity , Time.fixedDeltaTime * 5f);
		}
		
	}

    private void OnCollisionEnter(Collision collision)
    {
        // Check if currrently kicking
        if (currentState == Ballstate.Shoot)
        {
            // Any contact ends the bend force, including the first bounce.
            currentState = Ballstate.Idle;
        }
        else if (currentState == Ballstate.Control)
        {
            // Control also drops spin so the ball settles after a downward swipe.
            rigidbody.angularVelocity = Vector3.zero;
            currentState = Ballstate.Idle;
        }

		handleAudioCollision(collision);
    }

    private void OnTriggerExit(Collider other)
    {
        if("LevelObject".Equals(other.gameObject.tag))
        {
            // Leaving the level trigger while paused is not reported as a lost ball.
            if (ApplicationManager.Instance.isPaused()) return;
            BallObserver.BallLost();
        }
    }

	#region HelperMethods
	
	/// <summary>
	/// Decides if the input touch was made on (or near - related to ball radius) the ball.
	/// </summary>
	/// <returns><c>true</c>, if touch was on ball, <c>false</c> otherwise.</returns>
	private bool isTouchOnBall(Vector3 point, Vector3 center, float radius)
	{
		bool result = insideCircle(point,center,radius);
		
		if (!result)
		{
			// The distance is to the infinite line through the last two points, not to the segment
			// between them.
			if (gesturePoints.Count >= 2)
			{
				result = lineIntersectsCircle(gesturePoints[gesturePoints.Count - 2],gesturePoints[gesturePoints.Count - 1], center, radius);
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Return true or false depending whether the point is within the radius of the circle determined by center, and radius.
	/// </summary>
	/// <returns><c>true</c>, if circle was inside, <c>false</c> otherwise.</returns>
	private bool insideCircle(Vector3 point, Vector3 center, float radius)
	{
		float xSquared = (point.x - center.x) * (point.x - center.x);
		float ySquared = (point.y - center.y) * (point.y - center.y);
		return xSquared + ySquared < (radius * radius);
	}
	
	/// <summary>
	/// Returns a boolean that is true if the given line(startPoint and endPoint) intersects the circle(center and radius).
	/// </summary>
	/// <returns><c>true</c>, if the line intersects the circle, <c>false</c> otherwise.</returns>
	private bool lineIntersectsCircle(Vector3 startPoint, Vector3 endPoint, Vector3 center, float radius)
	{
		
		float distance = PointToLineDistance(startPoint, endPoint, center);
		// Two identical points give a zero-length line, and the division yields NaN or infinity;
		// that case counts as no hit.
		if (float.IsNaN(distance) || float.IsInfinity(distance))
		{
			return false;
		}
		
		return distance <= radius;
	}
	
	/// <summary>
	/// Detects kick type: Straight, RightFootTrivela or RightFootColocada. Uses the
	/// the start touch position and the current touch(if user has released the finger/mouse key) position and the 
	/// ball position. 
	/// </summary>
	/// <returns>The kick type.</returns>
	private KickType detectKickType(Vector3 startTouchPos, Vector3 currentTouchPos, Vector3 ballPos)
	{
		KickType value = KickType.Straight;
		
		// Horizontal movement under 15 px keeps the kick Straight.
		if (Mathf.Abs(currentTouchPos.x - startTouchPos.x) < SideThreshold)
		{
			return value;
		}
		
		// A swipe to the left gives a trivela and a swipe to the right a colocada; only right-foot
		// types are produced here.
		if (currentTouchPos.x - startTouchPos.x < 0)
		{
			value = KickType.RightFootTrivela;
		}
		else
		{
			value = KickType.RightFootColocada;
		}
		
		return value;
	}
	
	/// <summary>
	/// Gets the force magnitude. Takes into account on current velocity of the ball at the time of the kick.
	/// </summary>
	/// <returns>The force magnitude.</returns>
	private float GetForceMagnitude(float lenght, float time) 
	{
		float force = 0f;
		float speed = lenght / time;
	
		force = 2f * speed;
		
		if (rigidbody.velocity.y < -0.2f)
		{
			// A falling ball (vy below -0.2) scales the force by vy/(3g)+1. For example, vy -3
			// with g -9.81 gives about 1.10.
			float newForce = (rigidbody.velocity.y/(3*Physics.gravity.y) + 1f);
			force *= newForce;
		}
		
		force = Mathf.Clamp(force,2,10);

		return force;
	}
	
	private float GetUpDirMagnitude(float y, float time)
	{
		float value = 0f;

		// With the 0.75 s limit the bands are: under 0.25 s, 0.25..0.375 s, 0.375..0.6 s, and 0.6
		// s or more. Slower swipes lift higher.
		if (time < TimeLimitForShootGesture/3) 
		{
			value = Mathf.Clamp(y*y, 0.0f, 0.5f);
		}else if (time >= TimeLimitForShootGesture/3 && time < TimeLimitForShootGesture/2)
		{ 
			value = Mathf.Clamp(Mathf.Pow(y,1.75f),0.0f,0.625f);
		}
		else if (time >= TimeLimitForShootGesture/2 && time < TimeLimitForShootGesture/1.25f)
		{
			value = Mathf.Clamp(Mathf.Pow(y,1.3f),0.2f,1f);
		}
		else 
		{
			value = Mathf.Clamp(2*y, 0.4f, 2f);
		}
		
		// Pow of a negative y with a fractional exponent is NaN; such shots fall back to 0.5.
		if (float.IsNaN(value) || float.IsInfinity(value))
		{
			value = 0.5f;
		}
		
		return value;
	}

	private Vector3 CalculateMidPoint(Vector2 finalPos)
	{
		float greatestDist = 0f;
		Vector3 midpoint = finalPos;

		Vector3 ballsPos = Camera.main.WorldToScreenPoint(transform.position);
		
		foreach (Vector2 point in gesturePoints)
		{
			// Ignore point that was made in the wrong swipe direction(bottom)
			if (point.y < ballsPos.y)
			{
				continue;
			}

			float dist = PointToLineDistance(startPos, finalPos, point);
						
			if (float.IsNaN(dist) || float.IsInfinity(dist))
			{
				dist = 0f;
			}
			
			if (dist > greatestDist)
			{
				midpoint = point;
				greatestDist = dist;
			}
		}
		
		// If has no curve, means the gesture points
		// may be aligned so it affects the midpoint.
		// To avoid have curvePower > 0
		if (greatestDist <= StraightThreshold || kickType == KickType.Straight)
		{
			// StraightThreshold is in screen pixels: a deviation of 27.5 px or less makes the
			// curve power zero.
			midpoint = finalPos;
		}
		
		// Clears the points so the next gesture starts from an empty list.
		gesturePoints.Clear();
		
		return midpoint;
	}
	
	private float CalculateCurvePower(float shootPower, Vector2 finalPos, Vector2 midPos)
	{

		float powerModifier = shootPower / 10;
		// The distance is a percentage of the screen width, scaled by (force/10)². For example, 54
		// px on 1080 px gives 5; force 5 gives 5*0.25 = 1.25.
		float power = PointToLineDistance(startPos, finalPos, midPos) / Screen.width * 100;
		
		if (float.IsNaN(power) || float.IsInfinity(power))
		{
			power = 0f;
		}
		
		power = Mathf.Clamp(power * powerModifier * powerModifier, 0f, 20f);
		return power;
	}
	
	private float PointToLineDistance(Vector2 A, Vector2 B, Vector2 P)
	{
		float lineLenght = Mathf.Sqrt(((B.x - A.x) * (B.x - A.x)) + ((B.y - A.y) * (B.y - A.y)));
		
		// The cross-product magnitude divided by the length gives the perpendicular distance. A
		// zero length gives NaN or infinity, which callers check for.
		return (Mathf.Abs((P.x-A.x) * (B.y-A.y) - (P.y-A.y) * (B.x-A.x))/lineLenght);
	}
	
	private Vector2 mirrorGesturePoints(Vector2 sPos, Vector2 fPos)
	{
		List<Vector2> mirrorGesturePoints = new List<Vector2>();

		// Writes the startPos field, not the parameter. The reflection is about the screen centre:
		// x' = W/2 - (x - W/2), so with W = 1080, x 300 becomes 780.
		startPos.x = Screen.width/2 - (sPos.x-Screen.width/2);

		foreach (Vector2 point in gesturePoints)
		{
			Vector2 p1 = point;
			p1.x = Screen.width/2 - (point.x - Screen.width/2);
			
			mirrorGesturePoints.Add(p1);
		}

		gesturePoints.Clear();
		gesturePoints = mirrorGesturePoints;

		// fPos is a copy; the mirrored end point reaches the caller only through the return value.
		fPos.x = Screen.width/2 - (fPos.x-Screen.width/2);

		return fPos;
	}
	
	
    #region Debug
    void OnGUI()
    {
    }
    #endregion


	#endregion

    #region Events

    void OnBecameInvisible()
    {
        if (!gameObject.active) return;

		// A ball above the top edge has gone toward the goal and is not returned.
		if (Camera.main.WorldToScreenPoint(transform.position).y >= Screen.height) return; // Ball passed the screen
        
        if(!FreePlayMode && !KickAlreadyDone)
        {
            validSwipe = false;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            // Invoked by name; renaming returnBallToCamera breaks this without a compile error.
            Invoke("returnBallToCamera", 0.45f);
        }


    }

    void returnBallToCamera()
    {
        // Raises the ball 3 units and pushes it with force 65 toward the camera's x position.
        transform.position += new Vector3(0,3,0);
        if(transform.position.x < Camera.main.transform.position.x)
        {
            rigidbody.AddForce(Vector3.right * 65.0f);
        }
        else
        {
            rigidbody.AddForce(-1 * Vector3.right * 65.0f);
        }
    }


    #endregion


    public override void SetObserver(IBallObserver ballObserver)
    {
        this.BallObserver = ballObserver;
    }

	private void handleAudioCollision(Collision collision)
	{

		if (audio == null || audio.clip == null)
			return;

		if (collision != null)
		{
			// Contacts under 1 unit/s relative speed make no sound.
			if (collision.relativeVelocity.magnitude < 1)
				return;
		}

		// A sound that is still playing is not layered.
		if (audio.isPlaying)
			return;
		
		audio.PlayOneShot(audio.clip);
	}

    private void handleKickAudio()
    {
        if (BallKickClip == null)
            return;

        audio.PlayOneShot(BallKickClip);
    }

    public void OnGoldenBallActivated()
    {
        GameObject explosion_obj = (GameObject)Instantiate(GoldenBallExplosion, transform.position, Quaternion.identity);
        explosion_obj.transform.parent = transform;
        explosion_obj.transform.localPosition = new Vector3(0, 0, -1);

        Destroy(explosion_obj, 3.0f);

        // Invoked by name 0.15 s after the explosion starts; the explosion object is destroyed
        // after 3 s.
        Invoke("ChangeTextureAndTrail", 0.15f);
    }

    void ChangeTextureAndTrail()
    {
        renderer.material = (Material)Resources.Load(GOLDEN_BALL_PATH);

        // Turns off the first trail found on the ball or its children before adding the golden
        // trail as a child.
        transform.GetComponentInChildren<TrailRenderer>().enabled = false;

        GameObject trail_obj = (GameObject)Instantiate(GoldenTrailRenderer, transform.position, Quaternion.identity);
        trail_obj.transform.parent = transform;
        trail_obj.transform.localPosition = Vector3.zero;
    }
}
