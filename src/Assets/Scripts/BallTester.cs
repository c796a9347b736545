/*
 * Turns mouse or touch gestures into physics impulses on the ball and reports lifts, kicks, stops
 * and losses to an observer. Update reads the input: a near-still press lifts the ball or sends it
 * toward the touched point, while a drag that crosses the ball becomes a swipe kick on release or
 * when the time limit runs out. HandleKickEvent turns the recorded swipe into a force, a curve
 * strength and a spin. FixedUpdate then applies a sideways curve force each physics step until
 * OnCollisionEnter ends the shot. Outside free play, only one shot is taken before input is
 * ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BallTester : AbstractBall {
	
	/// <summary>
	/// Impulse used by KickDirect when TestKickLength or TestKickTime is not positive.
	/// </summary>
	public float TestKickForce = 10f;
	/// <summary>
	/// When both this and TestKickTime are positive, KickDirect derives its force from them instead
	/// of TestKickForce.
	/// </summary>
	public float TestKickLength;
	public float TestKickTime;
	
	public float Bounciness = 0.7f;
	
	/// <summary>
	/// Vertical impulse for a lift tap; its horizontal part is scaled further by sideImpulse.
	/// </summary>
	public float Impulse = 2.25f;
  	/// <summary>
  	/// Number of held frames ignored before gesture points are recorded and the gesture is
  	/// classified.
  	/// </summary>
  	public int FrameLimit;
	private List<Vector2> gesturePoints;
	private float curvePower;
	
  	private enum Ballstate {
		Idle,
		Kick,
		Swiping,
		Shoot,
		Control
	}
	
	private enum KickType {
		Straight,
		LeftFootTrivela,
		LeftFootColocada,
		RightFootTrivela,
		RightFootColocada
	}
	
	/// <summary>
	/// Seconds a swipe may last: a release within it kicks, and a hold past it kicks automatically.
	/// </summary>
	private float TimeLimitForShootGesture = 0.75f;
	/// <summary>
	/// Pixels of horizontal drag below which detectKickType keeps a straight kick.
	/// </summary>
	private float SideThreshold = 15f;
	/// <summary>
	/// Pixels the swipe must bow away from its start-to-end line before CalculateMidPoint treats it
	/// as curved.
	/// </summary>
	private float StraightThreshold = 27.5f;
	private float sideImpulse = 0.5f;
	
	private bool freePlay;
	private bool KickAlreadyDone;
	
	private Vector3 startPos;
	private Ballstate currentState;
	private KickType kickType;
	private int frameCount;
	private float startTime;
	private bool validSwipe;
	/// <summary>
	/// Set after a tap kick or an automatic kick so the held press does nothing more until the
	/// button is released.
	/// </summary>
	private bool waitforup;
	private IBallObserver BallObserver;
	private Rigidbody BallRigidBody;
	/// <summary>
	/// Set when an impulse is given and consumed in FixedUpdate, which wakes the body and arms the
	/// Kicked check.
	/// </summary>
	private bool ShouldWakeUp;
	private bool Kicked;
	
	//Tests
	public Texture touchPointTexture;
	/// <summary>
	/// Screen-pixel radius around the ball's projected centre that counts as touching the ball.
	/// </summary>
	private float TouchAreaRadius = 70;
	
	public BallTester () {
		
	}
	
	public bool FreePlayMode {
		get {
			return freePlay;
		}
		set {
			freePlay = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		gesturePoints = new List<Vector2>();
		currentState = Ballstate.Idle;
		kickType = KickType.Straight;
		
		FreePlayMode = false;
		KickAlreadyDone = false;
		
		BallRigidBody = rigidbody;
		
		Camera.main.GetComponent<CameraController>().SetTargetObject(this.transform);
		
		collider.material.bounciness = Bounciness;
	}
	
	// Update is called once per frame
	void Update () {
		// Kicked is only set in FixedUpdate after WakeUp, so a ball that is still asleep from
		// before the kick is not reported as stopped.
		if(Kicked && BallRigidBody.IsSleeping()) {
			Kicked = false;
			
			BallObserver.BallStopped();
		}
		
		// In evaluation mode, all input is ignored once the one shot is taken.
		if(KickAlreadyDone && FreePlayMode == false) {
			return;
		}
		
		// A new press resets every piece of gesture state, so nothing carries over from the
		// previous gesture.
		if(Input.GetMouseButtonDown(0)) {
			frameCount = 0;
			
			curvePower = 0f;
			
			gesturePoints.Clear();
			
			startPos = Input.mousePosition;
			
			kickType = KickType.Straight;
			
			validSwipe = false;
			waitforup = false;
			
			startTime = Time.time;//To start counting swipe time
			
			gesturePoints.Add(startPos);
		}else if(Input.GetMouseButton(0)) {
			frameCount ++;
			
			if(frameCount > FrameLimit) {
				//Since we started the gesture
				
				gesturePoints.Add(Input.mousePosition);
				
				if(currentState == Ballstate.Idle && waitforup == false) {
					//Aún no hay gesto iniciado, si hay muy poco movimiento todavia es un kick directo, si hay más es un gesto de swipe para la pelota
					Vector3 currentPos = Input.mousePosition;
					
					// A squared distance of 20 means less than about 4.5 pixels of movement, which
					// counts as a tap rather than a swipe.
					if((currentPos - startPos).sqrMagnitude <= 20f) {
						Vector3 startP = Input.mousePosition;
						Ray rayStart = Camera.main.ScreenPointToRay(startP);
						RaycastHit hit;
						bool rayHit = collider.Raycast(rayStart,out hit,100f);
						
						// On screens narrower than 1000 pixels, a tap within 50 pixels of the
						// ball's screen centre also counts as a hit. A hit point is then built
						// that lies 0.325 units from the centre at the circle's edge.
						if(!rayHit && Screen.width < 1000f) {
							Vector3 ballScreenPos = Camera.main.WorldToScreenPoint(transform.position);
							rayHit = insideCircle(startP,ballScreenPos,50f);
							
							if(rayHit) {
								hit = new RaycastHit();
								Vector3 normal = startP - ballScreenPos;
								
								normal = normal / 50f;
								
								hit.point = transform.position + (normal * 0.325f);
							}
						}
						
						if(currentState == Ballstate.Idle) {
							if(rayHit == true) {
								Vector3 bounce = hit.point;
								bounce.z = transform.position.z;
								
								// Only the x offset of the hit point pushes sideways. For example,
								// a hit 0.2 to the left gives 0.2 × 2.25 × 0.5 = 0.225 to the
								// right, plus 2.25 upward.
								Vector3 force = new Vector3(transform.position.x - hit.point.x, 0f,0f);
								
								transform.rigidbody.AddForceAtPosition( (force * Impulse * sideImpulse)  + Vector3.up * Impulse,bounce,ForceMode.Impulse);
								
								currentState = Ballstate.Kick;
								
								ShouldWakeUp = true;
								
								//Notificar
								BallObserver.BallLifted();
							}else {
								//Raycast to near direction
								KickDirect (rayStart);
								//once per press
								waitforup = true;
							}
						}else if(currentState == Ballstate.Kick) {
							//Raycast to near direction
							KickDirect (rayStart);
						}
					}else {
						//Inicio de swipping, seleccionar tipo de chute
						currentState = Ballstate.Swiping;
						
						//Verificar si el toque inicial está centrado en la pelota
						Vector3 ballPos = Camera.main.WorldToScreenPoint(transform.position);
						
						// The swipe only counts if the current point, or the last recorded
						// segment, comes near the ball.
						validSwipe = isTouchOnBall(Input.mousePosition,ballPos,TouchAreaRadius); //Extreme Ball Touch
						
						kickType = detectKickType(startPos,Input.mousePosition,ballPos);
						
					}
				}else if(currentState == Ballstate.Swiping && validSwipe == false) {
					// A swipe that has not yet crossed the ball keeps being checked until the time
					// limit, and after that it can no longer become valid.
					float elapsedTime = Time.time - startTime;
					
					if(elapsedTime < TimeLimitForShootGesture) {
						//Verificar si el toque inicial está centrado en la pelota
						Vector3 ballPos = Camera.main.WorldToScreenPoint(transform.position);
						
						validSwipe = isTouchOnBall(Input.mousePosition,ballPos,TouchAreaRadius); //Extreme Ball Touch
						
						kickType = detectKickType(startPos,Input.mousePosition,ballPos);
					}
				}else if(currentState == Ballstate.Swiping && validSwipe == true) {
					// If the swipe became valid while its sideways movement was still under
					// SideThreshold, it was classified Straight, so it is classified again with
					// the newer point.
					if(kickType == KickType.Straight) {//Si empezo a mitad del movimiento el detect detecto Straight como well KickType...
						Vector3 ballPos = Camera.main.WorldToScreenPoint(transform.position);
						kickType = detectKickType (startPos,Input.mousePosition,ballPos);
					}
					
					float elapsedTime = Time.time - startTime;
					
					if(elapsedTime >= TimeLimitForShootGesture) {
						// Passing a time just over the limit means CalculateCurvePower is skipped,
						// so an auto-fired kick keeps the curvePower of 0 set on press. It also
						// lands in the last GetUpDirMagnitude band.
						HandleKickEvent(TimeLimitForShootGesture + 0.01f);
						waitforup = true;
					}
				}
			}
		
		}else if(Input.GetMouseButtonUp(0)) {
			// A release kicks only when the swipe is valid and within the time limit. Every other
			// release returns to Idle, unless a kick already moved the state to Shoot or Control.
			if(currentState == Ballstate.Swiping) {
				float elapsedTime = Time.time - startTime;
	
				if(validSwipe == true && elapsedTime <= TimeLimitForShootGesture) {
					HandleKickEvent(elapsedTime);
				}else {
					currentState = Ballstate.Idle;
				}
			}else {
				currentState = Ballstate.Idle;
			}
			
			waitforup = false;
		}
	}
	
	/// <summary>
	/// Returns true for any tag other than the two named ones, so KickDirect only kicks when the
	/// ray lands on something else.
	/// </summary>
	static private bool IgnoreTag (string tag)
	{
		bool ignored = !"ChaoDebug".Equals (tag) && 
		!"Ground".Equals (tag);
		return ignored;
	}
	
	/// <summary>
	/// Pushes the ball along the normalized direction from its centre to the point the ray hits.
	/// Nothing happens when the ray hits nothing or hits an object tagged ChaoDebug or Ground.
	/// </summary>
	private void KickDirect (Ray ray){
		//Lift and kick to the touch direction
		RaycastHit hit;
		Physics.Raycast(ray,out hit, 100f, LayerMask.NameToLayer("TransparentFX"));
		Collider touchedCollider = hit.collider;
		
		if(touchedCollider && IgnoreTag (touchedCollider.gameObject.tag)) {
			//Touch other place than ball
			
			Vector3 kickDir = Vector3.Normalize(hit.point - transform.position);
			
			float forceMagnitude = 0f;
			
			if(TestKickLength > 0f && TestKickTime > 0f) {
				forceMagnitude = GetForceMagnitude(TestKickLength,TestKickTime);
				kickDir.y = GetUpDirMagnitude(kickDir.y,TestKickLength);
			}else {
				forceMagnitude = TestKickForce;
			}
			
			transform.rigidbody.AddForce(kickDir * forceMagnitude,ForceMode.Impulse);
		}
	}
	
	/// <summary>
	/// Screen y grows upward, so a swipe that ends at or below its start only enters Control, where
	/// FixedUpdate brakes the ball's horizontal motion. An upward swipe is kicked, and this path is
	/// followed: mirror the points for trivela kicks, find the force, find the mid point, find the
	/// curve, build the direction, then add the impulse and the spin.
	/// </summary>
	private void HandleKickEvent (float elapsedTime) {
		Vector3 finalPos = Input.mousePosition;
		Vector3 kickDir = (finalPos - startPos).normalized;
		
		if(kickDir.y <= 0f) {
			//Kick just rotating the ball
			currentState = Ballstate.Control;
		}else {
			ShouldWakeUp = true;
			
			if(kickType == KickType.LeftFootTrivela || kickType == KickType.RightFootTrivela) {
				finalPos = mirrorGesturePoints(startPos,finalPos);
			}

			// The swipe's length is a fraction of the screen height. For example, 540 pixels on a
			// 1080-pixel screen gives 0.5, and the result is clamped to between 0.1 and 1.
			float forceLength = ((finalPos - startPos).magnitude)/Screen.height;
			
			forceLength = Mathf.Clamp(forceLength, 0.1f, 1f);
			
			float forceMagnitude = GetForceMagnitude(forceLength,elapsedTime);
			
			//Calculate MidPoint
			Vector3 midPos = CalculateMidPoint(finalPos);
			
			if(elapsedTime <= TimeLimitForShootGesture) {
				curvePower = CalculateCurvePower(forceMagnitude,finalPos,midPos);
			}
			
			kickDir = (finalPos - Camera.main.WorldToScreenPoint(transform.position)).normalized;
			
			kickDir.y = GetUpDirMagnitude(kickDir.y,elapsedTime);
			
			// A fixed forward component of 2 is set against the screen-space x and y, before the
			// whole vector is scaled by forceMagnitude.
			kickDir.z = 2f;
			
			if(kickType == KickType.LeftFootTrivela || kickType == KickType.RightFootTrivela) {
				//Modificar MidPos
				
				midPos.x = Screen.width/2 - (midPos.x - Screen.width/2);
			}
			
			//Seleccionar dirección a la que se va el chute
			kickDir.x = (midPos - Camera.main.WorldToScreenPoint(transform.position)).normalized.x;
			
			transform.rigidbody.AddForce(kickDir * forceMagnitude,ForceMode.Impulse);
			
			AddTorqueEffect();
			
			currentState = Ballstate.Shoot;
			
			//For Evaluation
			if(!FreePlayMode) {
				// From here on, Update ignores input until the level reloads or free play is
				// switched on.
				KickAlreadyDone = true;
			}
			
			//trigger event change animation
			var shotInfo = new KickShot();
			BallObserver.BallKicked(shotInfo);
		}
		
		validSwipe = false;
	}
	
	/// <summary>
	/// Gives the initial spin, twice curvePower, about the vertical axis. Colocada and trivela on
	/// the same foot spin in opposite directions, and the sideways force in FixedUpdate matches
	/// that spin's side.
	/// </summary>
	private void AddTorqueEffect () {
		if(kickType == KickType.Straight) {
			return;
		}
		
		//Curve ball functionality
		if(kickType == KickType.RightFootColocada) {
			transform.rigidbody.AddTorque(Vector3.down * curvePower * 2.0f);
		}else if(kickType == KickType.RightFootTrivela) {
			transform.rigidbody.AddTorque(Vector3.up * curvePower * 2.0f);
		}else if(kickType == KickType.LeftFootColocada) {
			transform.rigidbody.AddTorque(Vector3.up * curvePower * 2.0f);
		}else if(kickType == KickType.LeftFootTrivela) {
			transform.rigidbody.AddTorque(Vector3.down * curvePower * 2.0f);
		}
	}
	
	private void FixedUpdate ()
	{
		if(ShouldWakeUp) {
			BallRigidBody.WakeUp();
			ShouldWakeUp = false;
	
			Kicked = true;
		}
		
		// The curve force acts on every physics step while the state is Shoot, and the first
		// collision ends it.
		if(currentState == Ballstate.Shoot) {
			//curve ball functionality only on shoot
			if(kickType == KickType.RightFootColocada) {
				//Extreme Kick
				transform.rigidbody.AddForce(Vector3.left * curvePower,ForceMode.Force);
			}else if(kickType == KickType.RightFootTrivela) {
				transform.rigidbody.AddForce(Vector3.right * curvePower, ForceMode.Force);
			}else if(kickType == KickType.LeftFootColocada) {
				transform.rigidbody.AddForce(Vector3.right * curvePower,ForceMode.Force);
			}else if(kickType == KickType.LeftFootTrivela) {
				transform.rigidbody.AddForce(Vector3.left * curvePower,ForceMode.Force);
			}
		}else if(currentState == Ballstate.Control) {
			//slow down ball
			Vector3 restAxis = new Vector3(0f, rigidbody.velocity.y, 0f);
			// Each step blends the velocity toward a purely vertical one at a rate of 5 ×
			// fixedDeltaTime, which removes horizontal drift while gravity keeps acting.
			rigidbody.velocity = Vector3.Slerp(rigidbody.velocity,restAxis ,Time.fixedDeltaTime * 5.0f);
		}
	}
	
	void OnCollisionEnter ()
	{
		// Any contact ends a curving shot. A Control ball also loses its spin.
		if(currentState == Ballstate.Shoot) {
			currentState = Ballstate.Idle;
		}else if(currentState == Ballstate.Control) {
			rigidbody.angularVelocity = Vector3.zero;
			currentState = Ballstate.Idle;
		}
	}
	
	
	void OnTriggerExit ( Collider other)
	{
		if("LevelObject".Equals(other.gameObject.tag)) {
			// Leaving the level object while the game is paused is not reported as a loss.
			if(ApplicationManager.Instance.isPaused()) {
				return;
			}
			
			//Notify the observer that the ball was lost
			BallObserver.BallLost();
		}
	}
	
	private bool isTouchOnBall (Vector2 point, Vector2 center, float radius) {
		bool inBall = insideCircle(point, center,radius);
		
		if(inBall == false) {
			if(gesturePoints.Count >= 2) {
				// The last segment is tested against the infinite line through its two points, so
				// the check passes whenever that line comes within the radius.
				inBall = lineIntersectsCircle(gesturePoints[gesturePoints.Count-2], gesturePoints[gesturePoints.Count-1], center,radius);
			}
		}
		
		return inBall;
	}
	
	private bool insideCircle(Vector2 point, Vector2 center,float radius) {
		float dx = (point.x - center.x) * (point.x - center.x);
		float dy = (point.y - center.y) * (point.y - center.y);
		
		return (dx+dy) < (radius*radius);
	}
	
	private bool lineIntersectsCircle(Vector2 startPoint, Vector2 endPoint, Vector2 center, float radius) {
		float distance = PointToLineDistance(startPoint,endPoint,center);
		
		// Two identical points make the line length zero, which gives NaN or infinity, so that
		// case is treated as no intersection.
		if(Single.IsNaN(distance) || Single.IsInfinity(distance)) {
			return false;
		}
		
		return (distance <= radius);
	}
	
	/// <summary>
	/// Only the horizontal drag matters, and ballPos is not read. Under 15 pixels gives Straight, a
	/// leftward drag gives RightFootTrivela, and a rightward drag gives RightFootColocada.
	/// </summary>
	private KickType detectKickType(Vector2 startTouchPos, Vector2 currentTouchPos, Vector2 ballPos) {
		KickType kick = KickType.Straight;
		if(Mathf.Abs(currentTouchPos.x - startTouchPos.x) < SideThreshold) {
			//I think this is a straight shot
			
			return kick;
		}
		
		if(currentTouchPos.x - startTouchPos.x < 0) {
			kick = KickType.RightFootTrivela;
		}else {
			kick = KickType.RightFootColocada;
		}

		return kick;
	}
	
	/// <summary>
	/// The force is twice length divided by time. For example, 0.5 over 0.25 seconds gives 4. When
	/// the ball is falling faster than 0.2, the force is raised: with y velocity −2 and gravity
	/// −9.81, the ratio is 1 + 2/29.43, about 1.07. The result is clamped to between 2 and 10.
	/// </summary>
	private float GetForceMagnitude (float lenght, float time) {
		float magnitude = 0f;
		float velocity = lenght/time;
		
		magnitude = 2f * velocity;
		
		if(rigidbody.velocity.y < -0.2f) {
			//Force needed to reach the original height(ball diameter 0.65m) based on a coefficient of restitution of 0.7
			float ratio = (rigidbody.velocity.y/(3f*Physics.gravity.y)) + 1f;
			magnitude *= ratio;
		}
		
		magnitude = Mathf.Clamp(magnitude,2f,10f);

		return magnitude;
	}
	
	/// <summary>
	/// With a 0.75 limit, the bands are: under 0.25 uses y², capped at 0.6; 0.25 to 0.375 uses y to
	/// the power 1.6; 0.375 to 0.6 uses y itself; and anything later uses 2y. So slower swipes lift
	/// more. A negative y raised to 1.6 gives NaN, and 0.5 is used in its place.
	/// </summary>
	private float GetUpDirMagnitude(float y, float time) {
		float magnitude = 0f;
		
		if(time < TimeLimitForShootGesture/3f) {
			magnitude = Mathf.Clamp(y*y,0f,0.6f);
		}else if(time >= TimeLimitForShootGesture/3f && time < TimeLimitForShootGesture/2f) {
			magnitude = Mathf.Clamp(Mathf.Pow(y,1.6f),0.1f,0.75f);
		}else if(time >= TimeLimitForShootGesture/2f && time < TimeLimitForShootGesture/1.25f) {
			magnitude = Mathf.Clamp(y,0.2f,1f);
		}else {
			magnitude = Mathf.Clamp(2f * y, 0.4f,2f);
		}
		
		if(Single.IsNaN(magnitude) || Single.IsInfinity(magnitude)) {
			magnitude = 0.5f;
		}
		return magnitude;
	}
	
	private Vector3 CalculateMidPoint (Vector2 finalPos) {
		float currentDistance = 0f;
		
		Vector3 midPos = finalPos;
		
		Vector3 ballScreenPos = Camera.main.WorldToScreenPoint(transform.position);
		
		foreach(Vector2 point in gesturePoints) {
			// Points below the ball's screen height are skipped.
			if(point.y < ballScreenPos.y) {
				//There is no use if i don't use it to draw the line, so  skip it because it's useles
				continue;
			}
			
			float distance = PointToLineDistance(startPos,finalPos,point);
			if(Single.IsNaN(distance) || Single.IsInfinity(distance)) {
				distance = 0f;
			}
			
			if(distance > currentDistance) {
				midPos = point;
				currentDistance = distance;
			}
		}
		
		// A bow of 27.5 pixels or less, or a Straight kick type, aims at the end point.
		if(currentDistance <= StraightThreshold || kickType == KickType.Straight) {
			//Straight shot probably
			midPos = finalPos;
		}
		
		gesturePoints.Clear();
		return midPos;
	}
	
	private float CalculateCurvePower (float shootPower, Vector2 finalPos, Vector2 midPos) {
		float impulseCurve = shootPower/10f;
		
		// For example, a bow of 80 pixels on an 800-pixel-wide screen gives 10. With a shot force
		// of 5 this is scaled by 0.5², which gives 2.5, and the result is capped at 20.
		float curvePower = (PointToLineDistance(startPos, finalPos, midPos)/Screen.width) * 100f;
		
		if(Single.IsNaN(curvePower) || Single.IsInfinity(curvePower)) {
			curvePower = 0f;
		}
		
		curvePower = Mathf.Clamp( curvePower * impulseCurve * impulseCurve ,0f,20f);
		
		return curvePower;
	}
	
	/// <summary>
	/// Gives the distance from P to the infinite line through A and B, using a cross product
	/// divided by the length of AB. It divides by zero when A equals B.
	/// </summary>
	private float PointToLineDistance (Vector2 A, Vector2 B, Vector2 P) {
		float distanceAB = Mathf.Sqrt((B.x-A.x)*(B.x-A.x) + (B.y-A.y)*(B.y-A.y));
		return Mathf.Abs( (P.x-A.x)*(B.y-A.y)-(P.y-A.y)*(B.x-A.x) ) / distanceAB;
	}
	
	/// <summary>
	/// Reflects x about the screen's centre, which is width minus x. For example, x 300 on an
	/// 800-pixel screen becomes 500. This writes the mirrored start into the startPos field and
	/// replaces gesturePoints, while the mirrored end is returned.
	/// </summary>
	private Vector2 mirrorGesturePoints (Vector2 sPos, Vector2 fPos) {
		List<Vector2> newPoints = new List<Vector2>();
		
		startPos.x = Screen.width/2 - (sPos.x - Screen.width/2);
		
		foreach (Vector2 point in gesturePoints) {
			Vector2 newPos = point;
			
			newPos.x = Screen.width/2 - (point.x - Screen.width/2);
			
			newPoints.Add(newPos);
		}
		
		gesturePoints.Clear();
		
		gesturePoints = newPoints;
		
		fPos.x = Screen.width/2 - (fPos.x - Screen.width/2);
		
		return fPos;
	}
	

	void OnGUI () {
		// Reset reloads the current level, which restores every field and the one-shot limit.
		if(GUI.Button(new Rect(Screen.width - 100,20,90,40),"Reset")) {
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	void OnBecameInvisible ( )
	{
		if(!gameObject.active) {
			//We don't need to returm it because it's hidden
			return;
		}
		
		// A ball that leaves through the top of the screen is still rising, so it is left alone.
		if(Camera.main.WorldToScreenPoint(transform.position).y >= Screen.height) {
			return;
		}
		
		if(FreePlayMode == false && KickAlreadyDone == false) {
			//For evaluation, return ball to camera
			validSwipe = false;
			
			transform.rigidbody.velocity = Vector3.zero;
			transform.rigidbody.angularVelocity = Vector3.zero;
			
			// The ball is stopped now, and after 0.45 seconds returnBallToCamera lifts it 3 units
			// and pushes it toward the camera's x position.
			Invoke("returnBallToCamera",0.45f);
		}
	}
	
	private void returnBallToCamera () {
		transform.position += new Vector3(0f,3.0f,0f);
		
		if(transform.position.x < Camera.main.transform.position.x) {
			transform.rigidbody.AddForce(Vector3.right * 65f);
		}else {
			transform.rigidbody.AddForce(-1f * Vector3.right * 65f);
		}
	}
	
	/// <summary>
	/// Update, HandleKickEvent and OnTriggerExit all call the observer, so it must be set before
	/// any of those events happen.
	/// </summary>
	public override void SetObserver (IBallObserver ballObserver) {
		BallObserver = ballObserver;
	}
}
