/*
 * Runs a repeated cross-and-header round in which the player saves with the gloves. startAction
 * arms the round, and Update starts it once the camera reports IN_GOAL. FixedUpdate then drives a
 * timer: at 0.8 s it launches a cross toward a randomly placed striker through KickBall.
 * OnTriggerEnter turns contact with the striker's head into a shot at goal through KickBallHead,
 * which also draws the predicted path. At 5 s the shot is ended and the ball parked, and on the
 * next fixed step the result is scored. Physics.gravity is global, so it is lowered for flights
 * and restored afterwards.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.UI;

public class BallScript : MonoBehaviour
{
    public GameObject gameManager;
    public GameObject matchOverScreen;
    public GameObject selectedScore;
    public GameObject opponentScore;
    public GameObject	gloveBox;
	public GameObject	timeBox;
    public AudioClip    kickBallSound;
    public AudioClip    hitGrassSound;
    public AudioClip    hitGlovesSound;
    public AudioClip    hitNetSound;
    public AudioClip    hitPostSound;
	public AudioClip	FansOleSound;
	public AudioClip	FansUhhhSound;
    private AudioSource audioSource;
	private float		audioVolume;
	 
	public GameObject mouseTarget;
	public GameObject ballIcon;
	public GameObject ballShadow;
	private MouseTarget mouseTargetScript;
	public Vector3 goalTargetPos = new Vector3 (0, 2.5f, -52.5f);
	public float shotTargetHeight = 6.5f;
	public float speedFactor = 30;
	public GameObject keeper;
	public GameObject lineRendererMathObject;
	public GameObject targetRed;
	
	public GameObject defender;
	public GameObject midfielder;
	public GameObject striker;

	/// <summary>
	/// UpdateTrajectory writes exactly this many points, and Start sizes the line renderer to
	/// match, so the two stay in step.
	/// </summary>
	private int numSteps = 40;
	
	/// <summary>
	/// True while a round runs; FixedUpdate only advances the timer and fades the audio in while it
	/// is set.
	/// </summary>
	public bool actionStarted = false;
	/// <summary>
	/// Set by startAction; Update waits for this flag and for the camera before starting a round.
	/// </summary>
	private bool checkForAction = false;
	
	private PlayerController defenderController;
	private PlayerController midfielderController;
	private PlayerController strikerController;
	private Vector3	strikerPos;
	private Vector3	defenderPos;
	
	private float effe = 0;
	private float effeFactor = 0;

	private MainCameraController mainCameraController;


	private float timer;
	private bool isKicked;
	private bool isKickedToGoal;
	private bool isShotEnded;
	private bool ballInGoal;
	private bool ballTouched;
	private Vector3 m_vPreviousPosition;
	
	private LineRenderer lineRendererMath;

	/// <summary>
	/// Only shots that reached the striker's head (ballTouched) count toward maxShots.
	/// </summary>
	private int shotCount = 0;
	private int maxShots = 9;
	/// <summary>
	/// Counts every finished cycle, touched or not, and drives the match clock in the time box.
	/// </summary>
	private int passCount = 0;
	
	private TrailRenderer trail;
	
	/// <summary>
	/// Scales the header velocity; startAction sets it from the cup round.
	/// </summary>
	private float ballSpeed = 1;
	
	void Awake () {
		audioSource = GetComponent<AudioSource>();
	}

	// Use this for initialization
	void Start ()  {	
		ballInGoal = false;
		ballTouched = false;
		isShotEnded = false;
		
		trail = GetComponent<TrailRenderer>();
		trail.enabled = false;
	
		
		mouseTargetScript = mouseTarget.GetComponent<MouseTarget>();
		
		defenderController = defender.GetComponent<PlayerController>();
		midfielderController = midfielder.GetComponent<PlayerController>();
		strikerController = striker.GetComponent<PlayerController>();
		
		strikerPos = striker.transform.position;
		defenderPos = defender.transform.position;
		
		lineRendererMath = lineRendererMathObject.GetComponent<LineRenderer>();
		// Points are world positions computed in UpdateTrajectory, so the line must not follow
		// this object.
		lineRendererMath.useWorldSpace = true;
		lineRendererMath.SetVertexCount(numSteps);
		lineRendererMath.enabled = false;
		
		ballIcon.SetActive(false);
		
		timer = 0;
		isKicked = false;
		isKickedToGoal = false;

		mainCameraController = Camera.main.GetComponent< MainCameraController >();

		effe = 0;
		effeFactor = 0;
		
		m_vPreviousPosition = transform.position;
	}
	
	void Update() {
		// The round begins only after startAction armed it and the camera's position tween
		// reported IN_GOAL. The clock shows 1' to 9', because Random.Range(0,9) on ints yields 0
		// to 8.
		if (checkForAction && !actionStarted && mainCameraController.stateTransitionEnded == MainCameraController.CameraState.IN_GOAL) {
			int tmpTime = Random.Range (0,9) + 1;
			timeBox.GetComponent<Text>().text = tmpTime+"'";
			actionStarted = true;
			// isShotEnded starts true so the scoring branch is skipped until the first kick clears
			// it; timer is 0 here because FixedUpdate zeroes it while the round is stopped.
			isShotEnded = true;
			
			mouseTargetScript.restGlovesPosition();    
		    
		    lineRendererMath.enabled = false;
		    ballIcon.SetActive(false);
		    
		    trail.enabled = false;
		    
		    Physics.gravity = new Vector3(0, -9.81f, 0);    
		    isKicked = false;

		    mainCameraController.ResetCamera();
		}
	}
	
	void FixedUpdate () {
		// The applied volume lags the fade by one step; it rises 0.01 per fixed step to 1 while
		// running and falls 0.02 per step to 0 otherwise.
		audioSource.volume = audioVolume;
		if (actionStarted) {
			audioVolume += 0.01f;
			audioVolume = audioVolume > 1f ? 1f : audioVolume;

			// Scoring runs one fixed step after the end-of-shot block below, which sets
			// isShotEnded while the timer is still above 5; it then zeroes the timer to start the
			// next cycle.
			if (timer > 5 && isShotEnded) {
				timer = 0;
				passCount++;
				// Untouched crosses never reached the striker's head, so they add to passCount
				// only and score nothing.
				if (ballTouched) {
					shotCount++;
					int selScore = int.Parse(selectedScore.GetComponent<Text>().text);
					int oppScore = int.Parse(opponentScore.GetComponent<Text>().text);
					if (ballInGoal) {
						oppScore++;
						opponentScore.GetComponent<Text>().text = oppScore+"";
					} else {
						// A save lights the first inactive glove icon. When the lit icon is the
						// third child, or three children pass with none inactive, the player earns
						// a point and all icons are cleared.
						int gloveCount = 0;
						foreach (Transform child in gloveBox.transform) {
							gloveCount++;
							if(child.gameObject.activeSelf == false) {
								child.gameObject.SetActive(true);
								break;
							}
						}
						if (gloveCount == 3) {
							selScore++;
							selectedScore.GetComponent<Text>().text = selScore+"";
							foreach (Transform child in gloveBox.transform) {
								child.gameObject.SetActive(false);
							}
						}
					}
					
					if (shotCount == maxShots) {
						// After maxShots counted shots, a decisive score ends the match and hands
						// both totals to GameManager. A tie decrements shotCount, so the next
						// counted shot is checked again.
						if (selScore != oppScore) {
							checkForAction = false;
							actionStarted = false;
							gameManager.GetComponent<GameManager>().lastRoundSelectedScore = selScore;
							gameManager.GetComponent<GameManager>().lastRoundOpponentScore = oppScore;
							gameManager.GetComponent<GameManager>().swithState(matchOverScreen);
						} else {
							shotCount--;
						}
					}
				}
				
				ballInGoal = false;
				ballTouched = false;
			}
    	    
    	    Vector3 shadowTr = transform.position;
    	    shadowTr.y = 0.01f;
    	    ballShadow.transform.position = shadowTr;
    	    
    	    
			// Timing for Kick
			timer += Time.deltaTime;
			// At 0.8 s into each cycle, physics is re-enabled on the parked ball and the cross is
			// launched; isKicked keeps this to once per cycle.
			if (timer > 0.8 && !isKicked) {
				isShotEnded = false;
				rigidbody.isKinematic = false;
				rigidbody.detectCollisions = true;
				isKicked = true;
				isKickedToGoal = false;
					
				KickBall("");
				mainCameraController.SetCamera(true);
			}
			
			if (timer > 5 && isKicked && isShotEnded == false) {
				// Example: passCount 2 gives 30 plus 1 to 9, so 31' to 39'; any value past 90
				// shows ET instead.
				int roundTime = (passCount+1) * 10 + Random.Range (0,9) + 1;
				if (roundTime > 90) {
					timeBox.GetComponent<Text>().text = "ET";
				} else {
					timeBox.GetComponent<Text>().text = roundTime+"'";
				}
				isShotEnded = true;
				mouseTargetScript.restGlovesPosition();    
		    
				lineRendererMath.enabled = false;
				ballIcon.SetActive(false);
				
				trail.enabled = false;
				
				Physics.gravity = new Vector3(0, -9.81f, 0);    
				isKicked = false;


				// The ball is stopped, made kinematic without collisions, and parked at a random
				// spot to the side until the next cross.
				rigidbody.velocity = new Vector3 ();
				rigidbody.angularVelocity = new Vector3 ();

				rigidbody.isKinematic = true;
				rigidbody.detectCollisions = false;
				rigidbody.position = new Vector3 (Random.Range (12.5f, 18.5f), Random.Range (0.0f, 1.0f), Random.Range (-39.0f, -40.0f));


				mainCameraController.ResetCamera();
			}
		} else {
			timer = 0;
			audioVolume -= 0.02f;
			audioVolume = audioVolume  < 0 ? 0f : audioVolume;
		}
	}
	
	void OnCollisionEnter (Collision collision) {
		// Collision effects apply only during a live shot, so the parked ball stays silent.
		if (isShotEnded == false) {	
			if (collision.transform.tag == "Net" || collision.transform.name == "GloveRight" || collision.transform.name == "GloveLeft") {
				
				lineRendererMath.enabled = false;
				ballIcon.SetActive(false);
				Physics.gravity = new Vector3 (0, -9.81f, 0);
				
				if (collision.transform.tag == "TargetRed") {
					GameObject tar = collision.gameObject;
					Vector3 newTarPos = tar.transform.position;
					Vector3 normVector = newTarPos - collision.contacts[0].point;
					newTarPos += normVector.normalized * 0.5f;
					tar.transform.position = newTarPos;
					
					audioSource.PlayOneShot (hitGlovesSound, 1.0f);
                    if (rigidbody.velocity.z > 0) {
    					audioSource.PlayOneShot (FansOleSound, 1.0f);
                    }
				}
				if (collision.transform.tag == "Net") {
					audioSource.PlayOneShot (hitNetSound, 1.0f);
					// Camera shake scales with impact speed; SwingCamera only jolts hard above 10.
					mainCameraController.SwingCamera(collision.relativeVelocity.magnitude);
				}
			} 
		
			// Any collider whose name contains Post counts as the goal frame.
			if (collision.transform.name.IndexOf ("Post") != -1){
				lineRendererMath.enabled = false;
				ballIcon.SetActive(false);
				Physics.gravity = new Vector3 (0, -9.81f, 0);
				
				audioSource.PlayOneShot (hitPostSound, 1.0f);
			}
			
			if (collision.transform.tag == "Pitch") {
				audioSource.PlayOneShot (hitGrassSound, 1.0f);
			}
		}
	}
	
	void OnTriggerEnter (Collider collider) {
		if (isShotEnded == false) {
			// isKickedToGoal lets only the first head contact of each cross redirect the ball.
			if (collider.transform.tag == "StrikerHead" && isKickedToGoal==false) {
				isKickedToGoal = true;
				mainCameraController.SetCamera(false);
				
				rigidbody.velocity = new Vector3 ();
				rigidbody.angularVelocity = new Vector3 ();
				
				// The ball is moved 0.3 toward negative z from the head, at the head's x. It keeps
				// its height but no lower than 0.15, so the header starts from the striker.
				Vector3 newBallPos = collider.transform.position;
				newBallPos.y = transform.position.y;
				if (newBallPos.y < 0.15f) { newBallPos.y = 0.15f; }
				newBallPos.z = collider.transform.position.z - 0.3f;
				transform.position = newBallPos;
				
				KickBallHead();
			}

			if (collider.transform.name == "BallInGoalCollider") {
				audioSource.PlayOneShot (FansUhhhSound, 1.0f);

				// Read by the scoring step in FixedUpdate to award the opponent a goal.
				ballInGoal = true;
			}
		}
	}
	
	public void KickBallHead() {
		ballTouched = true;
		
		trail.enabled = true;
		
		// About a third of normal gravity; it stays in force until a net, glove or post hit or the
		// end of the shot.
		Physics.gravity = new Vector3(0, -3.27f, 0);

		// Aim is a random point on the goal plane z -52.5, within x ±3.6 and height 0.8 to 3.4;
		// the minimum height rises to 1.5 when the ball is low.
		Vector3 targetDir = new Vector3(Random.Range (-3.6f, 3.6f), Random.Range (0.8f, 3.4f), -52.5f);
		if (transform.position.y < 0.4f) {
			targetDir = new Vector3(Random.Range (-3.6f, 3.6f), Random.Range (1.5f, 3.4f), -52.5f);
		}

        // Velocity is the offset to the aim scaled by 1.2 and ballSpeed, so the ball reaches the
        // goal plane in about 1/(1.2·ballSpeed) s. For example, from z -40.5 with ballSpeed 1, the
        // z speed is -14.4.
        Vector3 ballForce = targetDir - transform.position;
		ballForce *= 1.2f * ballSpeed;
        rigidbody.velocity = ballForce;

		audioSource.PlayOneShot (kickBallSound, 1.0f);
		  
		UpdateTrajectory(transform.position, ballForce, Physics.gravity);
	}
	
  	public void KickBall(string _colName) {
		// Set first because the launch velocity below is solved with this gravity.
		Physics.gravity = new Vector3(0, -3.27f, 0);	

		// The striker is placed at random around (-2.53, -40.26), and the defender 2 units further
		// toward the goal.
		strikerPos = new Vector3 (-2.53f + Random.Range(-1f, 1f), strikerPos.y, -40.26f + Random.Range(-2f, 2f));
		defenderPos = strikerPos;
		defenderPos.z -= 2;
		
		Vector3 targetDir, trueTargetDir;
				
		PlayerController.PlayerState kickMode = PlayerController.PlayerState.KICK_HEAD;
		PlayerController.PlayerState oppMode = PlayerController.PlayerState.KICK_HEAD_MIRROR;
		
		// Int Random.Range excludes the upper bound, so one of the four cases is always taken. The
		// volley and strong ground kick move the striker 3 units away from goal and pair him with
		// a tackle.
		int randMode = Random.Range (1, 5);
		switch(randMode) {
			case 1: 
			kickMode = PlayerController.PlayerState.KICK_SCISSORS; 
			oppMode = PlayerController.PlayerState.KICK_HEAD_MIRROR; 
			break;
			
			case 2: 
			kickMode = PlayerController.PlayerState.KICK_HEAD; 
			oppMode = PlayerController.PlayerState.KICK_HEAD_MIRROR; 
			break;
			
			case 3: 
			kickMode = PlayerController.PlayerState.KICK_VOLEY; 
			strikerPos.z += 3;
			strikerPos.x -= 3;
			defenderPos = strikerPos;
			defenderPos.z -= 2;
			defenderPos.x += 4;
			oppMode = PlayerController.PlayerState.TACKLE_FROWARD; 
			break;
			
			case 4: 
			strikerPos.z += 3;
			defenderPos.x += 2;
			kickMode = PlayerController.PlayerState.KICK_GROUND_STRONG; 
			oppMode = PlayerController.PlayerState.TACKLE_FROWARD; 
			break;
			
		}
		
		// x and z are offsets from the striker's position; y is used as the absolute height the
		// ball should reach.
		Vector3 strikerOffset = strikerController.kickPos[(int)kickMode];
		
		targetDir = new Vector3(strikerPos.x + strikerOffset.x, 0, strikerPos.z + strikerOffset.z);
		trueTargetDir = targetDir - transform.position;
		
		// Treated as a one-second flight: horizontal velocity equals the horizontal offset, and
		// vertical velocity solves y0 + vy + g/2 = initY, plus 0.12. With g = -3.27, vy = initY -
		// y0 + 1.755.
		float maxXZSpeed = 1;
		trueTargetDir.y = 0;
		trueTargetDir *= maxXZSpeed;
		float initY = strikerOffset.y;
		trueTargetDir.y = (initY - transform.position.y - 0.5f * Physics.gravity.y * maxXZSpeed * maxXZSpeed) / maxXZSpeed + 0.12f;
		rigidbody.velocity = trueTargetDir;
		
		audioSource.PlayOneShot (kickBallSound, 1.0f);
		
		striker.transform.position = strikerPos;
		defender.transform.position = defenderPos;
		strikerController.SwitchState(kickMode);
		defenderController.SwitchState(oppMode);

	}
  	

  	private IEnumerator PlayAnim(Animator tAnim, string tAnimName, float tDelay) {
     	yield return new WaitForSeconds(tDelay);
     	tAnim.Play(tAnimName);
  	}


  	/// <summary>
  	/// dt splits the time for z to reach -51.78 into numSteps. For example, z -40.5 and a z speed
  	/// of -14.4 give 11.28 / 14.4 / 40 ≈ 0.0196 s per point.
  	/// </summary>
  	private void UpdateTrajectory(Vector3 initialPosition, Vector3 initialVelocity, Vector3 gravity) {
	    float h = 0;
		float dt = (initialPosition.z + 51.78f) / Mathf.Abs(initialVelocity.z) / numSteps;
		Vector3 pos = initialPosition;
		Vector3 vel = initialVelocity;
		
	    for(int i = 0; i < numSteps; ++i) {
			lineRendererMath.SetPosition(i, pos);
			// The final point marks the expected crossing, shown by ballIcon.
			if (i == numSteps-1) {
				ballIcon.SetActive(true);
				ballIcon.transform.position = pos;
			}
			
	        h += dt;
	        pos = initialPosition + vel * h + 0.5f * gravity * h * h;
			// A point below 0.17 counts as a bounce: the parabola restarts there with vertical
			// speed reversed and kept at 65%, horizontal speed unchanged.
			if (pos.y < 0.17f) {
				pos.y = 0.17f;
				initialPosition = pos;
				float hitSpeed = vel.y + gravity.y * h;
				vel.y = -hitSpeed * 0.65f;
				h = 0;
	   		}
		}
		lineRendererMath.enabled = true;
  	}
  	
  	/// <summary>
  	/// true resets the counters, glove icons and clock, parks the ball and sets ballSpeed from the
  	/// cup round (round 5 gives 1.3). false stops the round, and FixedUpdate then zeroes the timer
  	/// and fades the audio.
  	/// </summary>
  	public void startAction(bool _toStart) {	
  		if (_toStart) {
  			foreach (Transform child in gloveBox.transform) {
    			child.gameObject.SetActive(false);
    		}
			shotCount = 0;
			passCount = 0;
  			timeBox.GetComponent<Text>().text = string.Empty;
  			checkForAction = true;

			rigidbody.velocity = new Vector3 ();
			rigidbody.angularVelocity = new Vector3 ();
			
			rigidbody.isKinematic = true;
			rigidbody.detectCollisions = false;
			rigidbody.position = new Vector3 (Random.Range (12.5f, 18.5f), Random.Range (0.0f, 1.0f), Random.Range (-39.0f, -40.0f));
			
			ballSpeed = 1 + gameManager.GetComponent<GameManager>().cupRound * 0.06f;
		} else {
  			checkForAction = false;
  			actionStarted = false;
  		}
  	}
  	
}
