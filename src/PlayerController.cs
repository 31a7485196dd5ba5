/*
 * Drives a player model's Animator through a set of movement and kick animations. Start fills
 * ACStates with one Animator state name per PlayerState value and kickPos with one position per
 * state, then enters KICK_HEAD. SwitchState sets a fixed yaw for most kicks and plays the matching
 * clip at once, from a set point, or after a delay through the PlayAnim coroutine; currentState
 * always records the requested state. Update samples head and foot positions only while in
 * KICK_GROUND_STRONG.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {

    public GameObject head;
    public GameObject foot;

    private Vector3 headPos;
    private Vector3 footPos;
    private Vector3 thisPos;
    /// <summary>
    /// Each value indexes ACStates and kickPos, and COUNT_OF_STATES sizes both, so a new state must
    /// go before it and get entries in Start.
    /// </summary>
    public enum PlayerState
    {
        IDLE,
        WALK,
        KICK_HEAD,
        KICK_HEAD_MIRROR,
        KICK_SCISSORS,
        KICK_VOLEY,
        KICK_GROUND_STRONG,
        RUN_START,
        TACKLE_FROWARD,
        COUNT_OF_STATES
    };

    private PlayerState currentState;
    private Animator animator;

    /// <summary>
    /// Each entry must match an Animator state name; the array index is the PlayerState value.
    /// </summary>
    private string[] ACStates;

    /// <summary>
    /// Start overwrites this array, so values set in the Inspector are replaced; states without a
    /// set position get a zero vector.
    /// </summary>
    public Vector3[] kickPos;

	void Start () {
        ACStates = new string[(int)PlayerState.COUNT_OF_STATES];
        ACStates[0] = "HalfSteps2Idle_StrafeFwdFootOverTOIdle";
        ACStates[1] = "player - walk";
        ACStates[2] = "striker - sut glavom - skok snazno";
        ACStates[3] = "HeadKickMirror";
        ACStates[4] = "striker - makazice - pravo";
        ACStates[5] = "player - kick - voley";
        ACStates[6] = "kick-ground-strong";
        ACStates[7] = "run - RunStart";
        ACStates[8] = "klizanje-pravo";

        kickPos = new Vector3[(int)PlayerState.COUNT_OF_STATES];
        kickPos[0] = new Vector3(0, 0, 0);
        kickPos[1] = new Vector3(0, 0, 0);
        kickPos[2] = new Vector3(1.72f, 1.95f, -0.37f);
        kickPos[3] = new Vector3(0, 0, 0);
        kickPos[4] = new Vector3(-0.0765f, 1.5113f, 0.2351f);
        kickPos[5] = new Vector3(-1.7023f, 0.9764f, -0.6191f);
        kickPos[6] = new Vector3(-0.3511f, 0.1958f, -1.0362f);
        kickPos[7] = new Vector3(0, 0, 0);
        kickPos[8] = new Vector3(0, 0, 0);

        animator = GetComponent<Animator>();
        currentState = PlayerState.KICK_HEAD;

        thisPos = this.transform.position;

        SwitchState(currentState);
	}
	
	// Update is called once per frame
	void Update () {
        if (currentState == PlayerState.KICK_GROUND_STRONG)
        {
            headPos = head.transform.position;
            footPos = foot.transform.position;
		}
	}

    /// <summary>
    /// RUN_START has no case, so requesting it plays nothing but still updates currentState.
    /// </summary>
    public void SwitchState(PlayerState _newState)
    {
        switch (_newState)
        {
            case PlayerState.IDLE:
                animator.Play(ACStates[(int)PlayerState.IDLE]);
                break;
            case PlayerState.WALK:
                animator.Play(ACStates[(int)PlayerState.WALK]);
                break;
            case PlayerState.KICK_HEAD:
                this.gameObject.transform.localEulerAngles = new Vector3(0, 90, 0);
                // Layer 0 and normalized time 0 restart the clip from its beginning even if it is
                // already playing.
                animator.Play(ACStates[(int)PlayerState.KICK_HEAD], 0, 0);
                break;
            case PlayerState.KICK_HEAD_MIRROR:
                this.gameObject.transform.localEulerAngles = new Vector3(0, 60, 0);
                animator.Play(ACStates[(int)PlayerState.KICK_HEAD_MIRROR], 0, 0);
                break;
            case PlayerState.KICK_SCISSORS:
                this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                // The clip starts 0.25825 s later through PlayAnim, while currentState changes at
                // once.
                StartCoroutine(PlayAnim(animator, ACStates[(int)PlayerState.KICK_SCISSORS], 0.25825f));
                break;
			case PlayerState.KICK_VOLEY:
				this.gameObject.transform.localEulerAngles = new Vector3(0, -90, 0);
                StartCoroutine(PlayAnim(animator, ACStates[(int)PlayerState.KICK_VOLEY], 0.48137772f));
				break;
            case PlayerState.KICK_GROUND_STRONG:
                this.gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
                thisPos = this.transform.position;
                // Normalized time 0.39 starts the clip 39% of the way through instead of at the
                // beginning.
                animator.Play(ACStates[(int)PlayerState.KICK_GROUND_STRONG], 0, 0.39f);
                break;
            case PlayerState.TACKLE_FROWARD:
                // No rotation is set here, so the tackle keeps whatever yaw the previous state
                // left.
                animator.Play(ACStates[(int)PlayerState.TACKLE_FROWARD], 0, 0.0f);
                break;
		}
        currentState = _newState;
	}

    /// <summary>
    /// Each call is a separate coroutine, so quick repeated switches can queue several delayed
    /// plays that all run.
    /// </summary>
    private IEnumerator PlayAnim(Animator tAnim, string tAnimName, float tDelay)
    {
        yield return new WaitForSeconds(tDelay);
        thisPos = this.transform.position;
        tAnim.Play(tAnimName, 0, 0);
    }

    private void PrintPosition() {
    }
}
