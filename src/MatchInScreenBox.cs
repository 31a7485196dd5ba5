/*
 * Fills the post-match panel from GameManager with both club names, country flags and last-round
 * scores, plus the Play Next button and a result message.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MatchInScreenBox : MonoBehaviour {

    // we need the ref to put the flag on it
    public GameObject gameManager;
    private GameManager gameManagerScript;

    public GameObject selectedTeamBox;
    public GameObject opponentTeamBox;
    public GameObject selectedTeamScore;
    public GameObject opponentTeamScore;
    public GameObject playNextButton;
    public GameObject screenText;
    private SpriteHolder spriteHolder;

    public List<Animator> flagAnimators = new List<Animator>();

    private GameObject[] countries = new GameObject[208];
    
    /// <summary>
    /// SetMatchInInfo depends on both cached components from the gameManager object.
    /// </summary>
    void Awake () {
        gameManagerScript = gameManager.GetComponent<GameManager>();
        spriteHolder = gameManager.GetComponent<SpriteHolder>();
    }

    public void SetMatchInInfo()
    {
        // Empty animator list
        flagAnimators.Clear();

        //Selected Team
        selectedTeamBox.SetActive(true);
        selectedTeamBox.GetComponentInChildren<Text>().text = gameManagerScript.selectedTeamObject.name;
        // set flag
        foreach (Transform child in selectedTeamBox.transform)
        {
            // Each child of a direct child tagged FlagBox gets the sprite named m- plus the
            // country; SpriteHolder returns null if no sprite has that name.
            if (child.gameObject.tag == "FlagBox")
            {
                foreach (Transform itemObj in child.transform)
                {
                    itemObj.GetComponent<Image>().sprite = spriteHolder.GetSprite("m-"+gameManagerScript.selectedTeamObject.country);
                }
            }
        }
        selectedTeamScore.GetComponent<Text>().text = gameManagerScript.lastRoundSelectedScore+ "";

        //Opponent Team
        opponentTeamBox.GetComponentInChildren<Text>().text = gameManagerScript.opponentTeamObject.name;
        // set flag
        foreach (Transform child in opponentTeamBox.transform)
        {
            if (child.gameObject.tag == "FlagBox")
            {
                foreach (Transform itemObj in child.transform)
                {
                    itemObj.GetComponent<Image>().sprite = spriteHolder.GetSprite("m-"+gameManagerScript.opponentTeamObject.country);
                }
            }
        }
        opponentTeamScore.GetComponent<Text>().text = gameManagerScript.lastRoundOpponentScore + "";


        // cupRound 4 here means the final was just played, since the draw screen increments
        // cupRound after showing the two-club final. The button is hidden after a loss or after
        // the final.
        if (gameManagerScript.lastRoundOpponentScore > gameManagerScript.lastRoundSelectedScore || gameManagerScript.cupRound==4)
        {
            playNextButton.SetActive(false);
        }
        else
        {
            playNextButton.SetActive(true);
        }

        if (gameManagerScript.lastRoundOpponentScore > gameManagerScript.lastRoundSelectedScore || gameManagerScript.cupRound == 4)
        {
            // Only a strictly higher opponent score counts as a loss, so equal scores show a win
            // message.
            if (gameManagerScript.lastRoundOpponentScore > gameManagerScript.lastRoundSelectedScore)
            {
                screenText.GetComponent<Text>().text = "Sorry... Cup is over for you.";
            }
            else
            {
                screenText.GetComponent<Text>().text = "You won the Cup!!!";
            }
        }
        else
        {
            screenText.GetComponent<Text>().text = "You won!!! Go to the next round!";
        }

    }
}
