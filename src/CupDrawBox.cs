/*
 * Drives a cup-draw panel whose children are rows of country buttons. SetCupRound fills each
 * button with a club's country name and flag sprite and collects the buttons' Animators.
 * setMyResult writes scores into the same buttons, and resetCup blanks them again. All three walk
 * the children row by row, then button by button, so the i-th button pairs with the i-th club in
 * the list passed in. Awake must run first, because it fetches the GameManager and SpriteHolder
 * used here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CupDrawBox : MonoBehaviour
{
    public GameObject gameManager;
    private GameManager gameManagerScript;
    private SpriteHolder spriteHolder;

    public List<Animator> flagAnimators = new List<Animator>();

    /// <summary>
    /// Filled in walk order by SetCupRound; with a fixed length of 208, a panel with more buttons
    /// would throw.
    /// </summary>
    private GameObject[] countries = new GameObject[208];

    private ClubObject[] cupClubsContinental = new ClubObject[30];

    private void Awake()
    {
        gameManagerScript = gameManager.GetComponent<GameManager>();
        spriteHolder = gameManager.GetComponent<SpriteHolder>();
    }

    /// <summary>
    /// The club list needs at least as many entries as there are buttons. Each button needs at
    /// least two Text children: the first for the score, cleared here, and the second for the
    /// country.
    /// </summary>
    public void SetCupRound(List<ClubObject> cupClubsContinental)
    {
        flagAnimators.Clear();

        List<GameObject> list = new List<GameObject>();

        foreach (Transform row in transform)
        {
            foreach (Transform button in row)
            {
                list.Add(button.gameObject);
            }
        }


        for (int i = 0; i < list.Count; i++)
        {
            GameObject country = list[i];
            country.SetActive(true);
            Text[] texts = country.GetComponentsInChildren<Text>();
            texts[0].text = string.Empty;
            texts[1].text = cupClubsContinental[i].country;

            foreach (Transform box in country.transform)
            {
                if (box.gameObject.tag == "FlagBox")
                {
                    foreach (Transform flag in box.transform)
                    {
                        flag.gameObject.SetActive(true);
                        flag.GetComponent<Image>().sprite = spriteHolder.GetSprite("m-" + cupClubsContinental[i].country);

                    }

                    // Highlights the flag box of each club whose country matches the selected
                    // team's country. Other boxes keep their current sprite until resetCup
                    // restores the white one.
                    if (cupClubsContinental[i].country == gameManagerScript.selectedTeamObject.country)
                    {
                        box.gameObject.GetComponent<Image>().sprite = spriteHolder.GetSprite("button-bg-continent-150x80-square-orange");
                    }

                }


            }

            Animator flagAnimator = country.GetComponent<Animator>();
            flagAnimators.Add(flagAnimator);

            countries[i] = country;
        }
    }

    /// <summary>
    /// Changes only the first Text of each button, turning the score into a string by concatenation
    /// with an empty string.
    /// </summary>
    public void setMyResult(List<ClubObject> cupClubsContinental)
    {
        List<GameObject> list = new List<GameObject>();

        foreach (Transform row in transform)
        {
            foreach (Transform button in row)
            {
                list.Add(button.gameObject);
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            GameObject country = list[i];
            Text[] texts = country.GetComponentsInChildren<Text>();
            texts[0].text = cupClubsContinental[i].score + string.Empty;
        }
    }

    /// <summary>
    /// Clears both Texts on every button, sets each flag box to the white background, and hides its
    /// flags.
    /// </summary>
    public void resetCup()
    {
        List<GameObject> list = new List<GameObject>();

        foreach (Transform row in transform)
        {
            foreach (Transform button in row)
            {
                Text[] texts = button.gameObject.GetComponentsInChildren<Text>();
                texts[0].text = string.Empty;
                texts[1].text = string.Empty;

                foreach (Transform box in button)
                {
                    if (box.gameObject.tag == "FlagBox")
                    {
                        box.gameObject.GetComponent<Image>().sprite = spriteHolder.GetSprite("button-bg-continent-150x80-white");

                        foreach (Transform flag in box.transform)
                        {
                            flag.gameObject.SetActive(false);
                        }

                    }
                }

            }
        }
    }
}
