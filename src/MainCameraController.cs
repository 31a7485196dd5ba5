/*
 * Moves the camera between preset spots by tweening its position and, separately, a hidden
 * look-target object. Each frame Update calls the current delegate, which by default turns the
 * camera toward that target. SwitchState and ResetCamera start a move; stateTransitionEnded stays
 * NULL_STATE until the position tween finishes, then holds the state reached, which BallScript
 * polls before starting a round. SwingCamera adds an elastic rotation jolt when the ball hits the
 * net.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MainCameraController : MonoBehaviour
{

	public GameObject redTarget;
	public GameObject goal;
	private Vector3 targetPos;
	public GameObject playerStriker;
	private Vector3 playerStrikerPos;
	public GameObject ball;
	private Vector3 tBallTrans;
	private MyDelegate updateFunction;
	private MyDelegate delegateFollow;
	private MyDelegate delegateStopFollow;
	private float frustrumWidth = 7.6f;
	private float distance;
	
	/// <summary>
	/// Values index camSpots; COUNT_OF_STATES sizes the array, and the NULL_STATE slot is never
	/// filled.
	/// </summary>
	public enum CameraState {
		NULL_STATE		 =	0,
		ABOVE_STADIUM	 =	1,
		PITCH_CENTER	 =	2,
		IN_GOAL			 =	3,
		IN_GOAL_FAST	 =	4,
		
		COUNT_OF_STATES
		
	};

	void Awake() {
		// Allocated in Awake because Start fills camSpots and Update reads cameraLookTarget.
		camSpots = new CameraSpot[(int)CameraState.COUNT_OF_STATES];
		
		cameraLookTarget = new GameObject();
	}
	
	void Start() {
	    ballTrans = ball.transform;
		playerStrikerPos = playerStriker.transform.position;
		
		targetPos = new Vector3 (0,1.2f,0);
		
		// This is the distance at which 7.6 units span the view width. fieldOfView is vertical, so
		// the width is first turned into a height. For example, aspect 16:9 and 60° give 4.275 ×
		// 0.5 / tan 30° ≈ 3.70.
		distance = frustrumWidth / Camera.main.aspect * 0.5f / Mathf.Tan (Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
		targetPos.z = goal.transform.position.z - distance;
		transform.position = targetPos;
		
		distance *= 0.9f;
		
		camSpots[(int)CameraState.ABOVE_STADIUM] = new CameraSpot(new Vector3(-35, 25, 50), new Vector3(30, 0, -100), 3f);
		camSpots[(int)CameraState.PITCH_CENTER] = new CameraSpot(new Vector3(0, 2, -20), new Vector3(0, 0, 0), 2);
		// Both goal spots sit on the centre line at the computed distance before the goal, looking
		// 1 unit above that height toward the pitch centre; the fast spot takes 1 s instead of 2.
		camSpots[(int)CameraState.IN_GOAL] = new CameraSpot(new Vector3(0, targetPos.y, targetPos.z), new Vector3(0, targetPos.y+1, 0), 2);
		camSpots[(int)CameraState.IN_GOAL_FAST] = new CameraSpot(new Vector3(0, targetPos.y, targetPos.z), new Vector3(0, targetPos.y+1, 0), 1);
		
		delegateFollow = new MyDelegate (lookingAt);
		delegateStopFollow = new MyDelegate (stopFollow);
		updateFunction = delegateFollow;
		
		tTime = Time.time;
	}
	
	void Update() {
		updateFunction();
	}
	
	void lookingAt() {
		transform.LookAt(cameraLookTarget.transform.position);
	}
	
	void startFollow () {
		ballPos = ballTrans.position;
		
		updateFunction = new MyDelegate (followBall);
		tTime = Time.time;
	}
	
	void followBall () {
		tBallTrans.y = 1;
		Vector3 tBallVec = Vector3.Lerp (ballPos, tBallTrans, (1.4f * (Time.time - tTime)));
	}
	
	public void stopFollow () {
	}
	
	public void ResetCamera() {
		// Forced, so the move restarts even when already in IN_GOAL_FAST, and stateTransitionEnded
		// stays NULL_STATE until the camera arrives.
		SwitchState(CameraState.IN_GOAL_FAST, true);
	}
	
	public void SwingCamera (float strength) {
		// Above 10, the camera is pushed 2 units along z and snapped to random angles of up to
		// ±2×strength, then tweened for strength/10 s to 10% beyond them. For example, strength 20
		// jolts up to ±40° over 2 s. Weaker hits tween over 2 s to a ±strength offset.
		if (strength > 10) {
			Vector3 temp = transform.position;
			temp.z += 2;
			transform.position = temp;
			
			float pitchJolt = Random.Range(-strength*2, strength*2);
			float yawJolt = Random.Range(-strength*2, strength*2);
			float rollJolt = Random.Range(-strength*2, strength*2);
			
			Vector3 angles = transform.localEulerAngles;
			angles.x += pitchJolt;
			angles.y += yawJolt;
			transform.localEulerAngles = angles;
			
			angles.x += pitchJolt * 0.1f;
			angles.y += yawJolt * 0.1f;
			HOTween.To(transform, strength/10, new TweenParms().Prop("localEulerAngles", angles).Ease(EaseType.EaseOutElastic).Delay(0));
		} else {
			Vector3 angles = transform.localEulerAngles;
			float pitchJolt = Random.Range(-strength, strength);
			float yawJolt = Random.Range(-strength, strength);
			transform.localEulerAngles = angles;
			angles.x += pitchJolt;
			angles.y += yawJolt;
			HOTween.To(transform, 2, new TweenParms().Prop("localEulerAngles", angles).Ease(EaseType.EaseOutElastic).Delay(0));
		}
	}
	
	
	private CameraSpot[]	camSpots;
	private Transform		ballTrans;
	private Vector3 		ballPos;
	private float			tTime;
	

	private GameObject		cameraLookTarget;
	private CameraState		currentState;
	public 	CameraState		stateTransitionEnded;


  	public void SwitchState(CameraState _newState, bool force=false) {

		// Repeated requests for the current state are ignored unless force is set.
		if (_newState != currentState || force) {
			currentState = _newState;
					
			switch(_newState) {
				case CameraState.ABOVE_STADIUM:
				positionCamera(CameraState.ABOVE_STADIUM);
				break;

				case CameraState.PITCH_CENTER:
				positionCamera(CameraState.PITCH_CENTER);
				break;
					
				case CameraState.IN_GOAL:
				positionCamera(CameraState.IN_GOAL);
				break;
				
				case CameraState.IN_GOAL_FAST:
				positionCamera(CameraState.IN_GOAL_FAST);
				break;
			}
		}		
  	}
  	
  	
  	private void positionCamera(CameraState _state) {
  	  	
		CameraSpot tmpCamSpot = camSpots[(int)_state];
	  	
	  	// Running camera and look-target tweens are killed so the moves don't fight.
	  	// stateTransitionEnded stays NULL_STATE until the position tween completes, and BallScript
	  	// waits on it.
	  	HOTween.Kill(transform);
	  	HOTween.Kill(cameraLookTarget.transform);
	  	stateTransitionEnded = CameraState.NULL_STATE;
	  	HOTween.To(transform, tmpCamSpot.transDuration, new TweenParms().Prop("position", tmpCamSpot.camPos).Ease(EaseType.EaseInOutCubic).Delay(0.05f).OnComplete(onTweenCompleted));
	  	if (cameraLookTarget.transform.position != tmpCamSpot.camLook) {
	  		HOTween.To(cameraLookTarget.transform, tmpCamSpot.transDuration, new TweenParms().Prop("position", tmpCamSpot.camLook).Ease(EaseType.EaseInOutCubic).Delay(0.05f));
	  	}

	}

	void onTweenCompleted() {

		// Publishes the state whose position move just finished.
		stateTransitionEnded = currentState;

	}

  	
  	public void SetCamera(bool toFollow) {
  	}
}
