/*
 * Sets up the match-play panel from GameManager's selected and opponent clubs: scores reset to 0,
 * club names, country flags and each player model's club look.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MatchPlayBox : MonoBehaviour {

    // we need the ref to put the flag on it
    public GameObject gameManager;
    private GameManager gameManagerScript;

    public GameObject selectedTeamBox;
    public GameObject opponentTeamBox;
    public GameObject selectedPlayer;
    public GameObject opponentPlayer;
    public GameObject selectedScore;
    public GameObject opponentScore;
    private SpriteHolder spriteHolder;

    public List<Animator> flagAnimators = new List<Animator>();

    private GameObject[] countries = new GameObject[208];
    
    /// <summary>
    /// SetMatchPlayInfo depends on both cached components from the gameManager object.
    /// </summary>
    void Awake () {
        gameManagerScript = gameManager.GetComponent<GameManager>();
        spriteHolder = gameManager.GetComponent<SpriteHolder>();
    }

    public void SetMatchPlayInfo()
    {
        // Both score labels start at 0 for a new match.
        selectedScore.GetComponent<Text>().text = "0";
        opponentScore.GetComponent<Text>().text = "0";

        // Empty animator list
        flagAnimators.Clear();

        //Selected Team
        selectedTeamBox.SetActive(true);
        selectedTeamBox.GetComponentInChildren<Text>().text = gameManagerScript.selectedTeamObject.name;
        // set flag
        foreach (Transform child in selectedTeamBox.transform)
        {
            // Each child of a direct child tagged FlagBox gets the sprite named m- plus the
            // country; a missing name yields a null sprite.
            if (child.gameObject.tag == "FlagBox")
            {
                foreach (Transform itemObj in child.transform)
                {
                    itemObj.GetComponent<Image>().sprite = spriteHolder.GetSprite("m-" + gameManagerScript.selectedTeamObject.country);
                }
            }
        }

        //Opponent Team
        opponentTeamBox.GetComponentInChildren<Text>().text = gameManagerScript.opponentTeamObject.name;
        // set flag
        foreach (Transform child in opponentTeamBox.transform)
        {
            if (child.gameObject.tag == "FlagBox")
            {
                foreach (Transform itemObj in child.transform)
                {
                    itemObj.GetComponent<Image>().sprite = spriteHolder.GetSprite("m-" + gameManagerScript.opponentTeamObject.country);
                }
            }
        }

        //Players jersey and forms setup

        selectedPlayer.GetComponent<PlayerCustomisation>().setPlayerTexture(gameManagerScript.selectedTeamObject);
        // Each player object receives the whole ClubObject for its side.
        opponentPlayer.GetComponent<PlayerCustomisation>().setPlayerTexture(gameManagerScript.opponentTeamObject);

    }
}
