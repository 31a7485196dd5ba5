/*
 * Runs the game's screen flow, its camera, ball and crowd-sound cues, and a cycle of full-screen
 * Google Mobile Ads interstitials. Start registers every screen GameObject in a StateMachine under
 * its object name, with its BasicScreen update, open and close handlers, and loads the first ad.
 * startManager must come after Start, because StartGame uses the state machine that Start builds;
 * it then activates screens[0]. swithState waits briefly, activates the target screen, applies
 * per-screen effects chosen by name, logs a screen name to Google Analytics and makes it the
 * current state. Each closed ad is destroyed and replaced by a newly loaded one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour
{

	private string bannerID = "YOUR_BANNER_AD_UNIT_ID";
    private string interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	/// <summary>
	/// States are keyed by each screen's GameObject name, so the case labels in nowSwitchState must
	/// match those names exactly.
	/// </summary>
	private StateMachine stateMachine;
    public GameObject mainCamera;
    private MainCameraController mainCameraController;

	/// <summary>
	/// Every entry needs a BasicScreen component; screens[0] is the screen StartGame opens first.
	/// </summary>
	public GameObject[] screens;
    public GameObject scrollRect;
    public GameObject cupPlayButton;

	public string selectedContinent;
	public string selectedTeam;
	/// <summary>
	/// Starts at 1.0, the top of the list in ScrollRect's normalized range, and is later
	/// overwritten with the position at the last team click.
	/// </summary>
	public float scrolRectVertical;

	public ClubObject selectedTeamObject;
    public ClubObject opponentTeamObject;

    public GameObject ball;
    public GameObject soundFans;
    public GameObject[] continentButtons;
    public GoogleAnalyticsV3 googleAnalytics;

    /// <summary>
    /// Reset to 0 on the title screen; match labels log cupRound - 1, so cupRound 3 is logged as
    /// "Round: 2".
    /// </summary>
    public int cupRound;

    public bool soundOn;

    public AudioSource soundFansSource;
    public AudioSource soundBallSource;

    public int lastRoundSelectedScore;
    public int lastRoundOpponentScore;

    InterstitialAd interstitial;


    /// <summary>
    /// Returns as soon as the request is sent, before loading finishes, so callers check IsLoaded
    /// before Show.
    /// </summary>
    public InterstitialAd CreateAndLoadInterstitial()
    {
        // This local shadows the field; the caller stores the returned object.
        InterstitialAd interstitial = new InterstitialAd(interstitialID);

        // Called when an ad request has successfully loaded.
        interstitial.AdLoaded += HandleInterstitialAdLoaded;

        // Called when an ad request failed to load.
        interstitial.AdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
        {
        };

        // Called when an ad is shown.
        interstitial.AdOpened += (object sender, System.EventArgs args) =>
        {
        };
        // Called when the ad is closing.
        interstitial.AdClosing += (object sender, System.EventArgs args) =>
        {
        };

        // Called when the ad is closed.
        interstitial.AdClosed += HandleInterstitialAdClosed;

        // Called when the ad click caused the user to leave the application.
        interstitial.AdLeftApplication += (object sender, System.EventArgs args) =>
        {
        };
		AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        interstitial.LoadAd(request);
        return interstitial;
    }

    void Start () {
        soundOn = true;
		selectedContinent = string.Empty;
		selectedTeam = string.Empty;

        mainCameraController = mainCamera.GetComponent<MainCameraController>();

		stateMachine = new StateMachine ();
		foreach (GameObject screen in screens) {
			stateMachine.addState (screen.name, screen.GetComponent<BasicScreen>().updateScreen);
			stateMachine.addEnterStateListener (screen.name, screen.GetComponent<BasicScreen>().openScreen);
			stateMachine.addExitStateListener (screen.name, screen.GetComponent<BasicScreen>().closeScreen);

			stateMachine.addEnterStateListener (screen.name, callMainEntry);
			stateMachine.addExitStateListener (screen.name, callMainExit);
		} 
		scrolRectVertical = 1.0f;

        // The first ad starts loading at startup so it may be ready by the first eligible match.
        interstitial = CreateAndLoadInterstitial();
	}

    private void HandleInterstitialAdLoaded(object sender, System.EventArgs args)
    {
    }
    /// <summary>
    /// Each interstitial is shown only once, so the closed one is destroyed and a new one loaded
    /// for the next show.
    /// </summary>
    private void HandleInterstitialAdClosed(object sender, System.EventArgs args)
    {
        interstitial.Destroy();
        interstitial = CreateAndLoadInterstitial();
    }

    private IEnumerator ShowInterstitialAd()
    {
        // After a one-second pause the ad is shown only if it has loaded by then; if not, this
        // chance is skipped without a retry.
        yield return new WaitForSeconds(1.0f);
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        
    }

	public void startManager () {
        StartCoroutine(StartGame());
	}

    private IEnumerator StartGame()
    {
        setContinentButtonsListeners();
        
        // The screen is activated and the frame allowed to end before setState, so the object is
        // already active when its enter listener runs.
        screens[0].SetActive(true);
        yield return new WaitForEndOfFrame();
        stateMachine.setState(screens[0].name);
        stateMachine.updateForCurrentState();
    }

	private void callMainEntry () {
	}

	private void callMainExit () {
	}

	public void swithState (GameObject _screen) {
        StartCoroutine(nowSwitchState(_screen));
	}

	/// <summary>
	/// The 0.05 s delay runs before anything else, so the target screen is activated and its
	/// effects applied one step after the button press.
	/// </summary>
	private IEnumerator nowSwitchState(GameObject _screen) {
        yield return new WaitForSeconds(0.05f);
        _screen.SetActive (true);
        // The logged name defaults to the object name; draw and match screens replace it, e.g.
        // continent "Asia" with cupRound 1 gives "Draw: Asia - Round: 1".
        string screenName = _screen.name;
		switch (_screen.name) {
			case "Title Screen":
                // Returning to the title stops the ball, fades the crowd out, moves the camera
                // above the stadium and resets the round count for a new cup.
                ball.GetComponent<BallScript>().startAction(false);
                soundFans.GetComponent<SoundFXScript>().FadeSound(false);
                mainCameraController.SwitchState(MainCameraController.CameraState.ABOVE_STADIUM, false);
                
                cupRound = 0;
			break;
            case "Cup Draw Screen":
                screenName = "Draw: " + selectedContinent + " - Round: " + cupRound;
                mainCameraController.SwitchState(MainCameraController.CameraState.PITCH_CENTER, false);
                break;
            case "Match Play Screen":
                screenName = "Match: " + selectedContinent + " - Round: " + (cupRound -1);
                mainCameraController.SwitchState(MainCameraController.CameraState.IN_GOAL, false);
                ball.GetComponent<BallScript>().startAction(true);
                soundFans.GetComponent<SoundFXScript>().FadeSound(true);
                break;
            case "Match In Screen":
                // An ad is requested only when cupRound is 2 or 4 at the moment this screen opens.
                if (cupRound == 2 || cupRound == 4)
                {
                    StartCoroutine(ShowInterstitialAd());
                }
                screenName = "Match over: " + selectedContinent + " - Round: " + (cupRound -1);
                break;
                
		}
        // Analytics is logged before the state changes, using the composed label rather than the
        // object name.
        googleAnalytics.LogScreen (screenName);
		stateMachine.setState (_screen.name);
		stateMachine.updateForCurrentState ();
	}

    public void OneButtonIsClicked(string _name, int _count) {
		selectedTeam = _name;
        // Captures the list's normalized scroll position at the moment of the click.
        scrolRectVertical = scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition;
    }

    private void setContinentButtonsListeners()
    {
        foreach (GameObject _button in continentButtons)
        {
            AddListenerToContinentButton(_button.GetComponent<Button>(), _button.name);
        }
    }

    void AddListenerToContinentButton(Button _button, string _name)
    {
        // Clearing first keeps repeated StartGame calls from stacking duplicate click handlers on
        // the same button.
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(() => { ContinentButtonIsClicked(_button.gameObject); });
    }

    /// <summary>
    /// All continent buttons are reset to the blue sprite before the clicked one turns green, so
    /// only one is highlighted; SpriteHolder must be on this GameObject.
    /// </summary>
    void ContinentButtonIsClicked(GameObject _continentBtn)
    {
        foreach (GameObject _button in continentButtons)
        {
            _button.GetComponent<Image>().sprite = GetComponent<SpriteHolder>().GetSprite("button-bg-continent-150x80-blue");
        }
        _continentBtn.GetComponent<Image>().sprite = GetComponent<SpriteHolder>().GetSprite("button-bg-continent-150x80-green");
    }

    public void openMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=QuanoRo.com");
    }

    public void openRateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.quanoro.goalkeeperpremier");
    }

    /// <summary>
    /// Toggles from the initial true set in Start; both audio sources are muted whenever soundOn is
    /// false.
    /// </summary>
    public void setSoundOn()
    {
        soundOn = !soundOn;
        soundFansSource.mute = !soundOn;
        soundBallSource.mute = !soundOn;
    }
}
