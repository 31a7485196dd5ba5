using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Holoville.HOTween;

public class TeamSelectionBox : MonoBehaviour {

    // buttons that hold the team
    public GameObject teamButton;

    // we need the ref to put the flag on it
    public GameObject gameManager;
    private GameManager gameManagerScript;
    private SpriteHolder spriteHolder;

    private ScrollRect scrollRect;

    public List<GameObject> openTeams = new List<GameObject>();

    /// <summary>
    /// Indexed in the same order as Clubs.teams, which openButtons relies on, so more than 208
    /// clubs would overflow it.
    /// </summary>
    private GameObject[] countries = new GameObject[208];

    private void Awake()
    {
        gameManagerScript = gameManager.GetComponent<GameManager>();
        scrollRect = GetComponentInParent<ScrollRect>();
        spriteHolder = gameManager.GetComponent<SpriteHolder>();
        
        int count = 0;
        foreach (ClubObject club in Clubs.teams)
        {
            // Instantiate the button from the model cos need the same object across cloned teams        
            GameObject t = Instantiate(teamButton);
            t.transform.SetParent(transform, false);
            t.name = club.name;

            // put country on the box
            foreach (Transform row in t.transform)
            {
                if (row.gameObject.tag == "FlagBox")
                {
                    foreach (Transform item in row.transform)
                    {
                        item.GetComponent<Image>().sprite = spriteHolder.GetSprite("m-"+club.country);
                    }
                }

                if (row.gameObject.tag == "NameBox")
                {
                    foreach (Transform item in row.transform)
                    {
                        item.GetComponent<Text>().text = club.name;
                    }
                }   
            }
            
            // make just continental on the list
            if (club.leagueName == "Europe")
            {
                t.SetActive(true);
                openTeams.Add(t);
                AddListenerToButton(t.GetComponentInChildren<Button>(), club.name, openTeams.Count - 1);
            }
            countries[count] = t;
            count++;
        }

        // SET UP CONTINENT
        gameManagerScript.selectedContinent = "Europe";
        gameManagerScript.scrolRectVertical = 1;
    }

    public void changeContinent(string _continent)
    {
        gameManagerScript.selectedContinent = _continent;
        gameManagerScript.scrolRectVertical = 1;
        // Unrestricted movement lets the tween push the normalized position to 2, beyond the
        // normal 0..1 range, to slide the list out of view.
        scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        HOTween.To(scrollRect, 0.25f, new TweenParms()
                .Prop("verticalNormalizedPosition", 2f)//if you want to have relative use  RelativeProp("anchoredPosition", new Vector3(50,0,0)) so tween will start at current position and go relative 50 px from that position  
                .Ease(EaseType.EaseOutCubic)
                .Delay(0)
                .OnComplete(setContinentCountries)
          );
    }

    private void setContinentCountries()
    {
        closeOpenedTeams();
        openButtons(gameManagerScript.selectedContinent);
        // Kills the finished slide-out tween so it cannot fight the slide-in.
        HOTween.Kill(scrollRect);
        HOTween.To(scrollRect, 0.4f, new TweenParms()
                .Prop("verticalNormalizedPosition", gameManagerScript.scrolRectVertical)//if you want to have relative use  RelativeProp("anchoredPosition", new Vector3(50,0,0)) so tween will start at current position and go relative 50 px from that position  
                .Ease(EaseType.EaseOutCubic)
                .Delay(0)
                .OnComplete(restrictMovement)
          );
    }

    private void restrictMovement()
    {
        scrollRect.movementType = ScrollRect.MovementType.Elastic;
    }

    public void showContinent()
    {
        // An empty continent means none has been chosen yet, so Europe is set and the list is
        // rebuilt.
        if (gameManagerScript.selectedContinent == "")
        {
            // set the default continent

            gameManagerScript.selectedContinent = "Europe";
            scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
            // Starts out of view so the list slides in.
            scrollRect.verticalNormalizedPosition = 2f;
            HOTween.To(scrollRect, 0.4f, new TweenParms()
                .Prop("verticalNormalizedPosition", 2f)//if you want to have relative use  RelativeProp("anchoredPosition", new Vector3(50,0,0)) so tween will start at current position and go relative 50 px from that position  
                .Ease(EaseType.EaseOutCubic)
                .Delay(0f)
                .OnComplete(setContinentCountries)
          );
        }
        else
        {
            scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
            scrollRect.verticalNormalizedPosition = 2f;
            HOTween.To(scrollRect, 0.8f, new TweenParms()
                .Prop("verticalNormalizedPosition", gameManagerScript.scrolRectVertical)//if you want to have relative use  RelativeProp("anchoredPosition", new Vector3(50,0,0)) so tween will start at current position and go relative 50 px from that position  
                .Ease(EaseType.EaseOutCubic)
                .Delay(0f)
                .OnComplete(restrictMovement)
          );
        }
    }

    private void scrollingRectUp()
    {
        openButtons(gameManagerScript.selectedContinent);
        HOTween.Kill(scrollRect);
        scrollRect.verticalNormalizedPosition = 5f;
        HOTween.To(scrollRect, 0.5f, new TweenParms()
            .Prop("verticalNormalizedPosition", gameManagerScript.scrolRectVertical)//if you want to have relative use  RelativeProp("anchoredPosition", new Vector3(50,0,0)) so tween will start at current position and go relative 50 px from that position  
            .Ease(EaseType.EaseOutCubic)
            .Delay(0f)
      );
    }

    public void scrollingRectOut()
    {
        HOTween.To(scrollRect, 1f, new TweenParms()
            .Prop("verticalNormalizedPosition", 3f)//if you want to have relative use  RelativeProp("anchoredPosition", new Vector3(50,0,0)) so tween will start at current position and go relative 50 px from that position  
            .Ease(EaseType.EaseOutBack)
            .Delay(0f)
        );

    }

    private void closeOpenedTeams()
    {
        foreach(GameObject team in openTeams)
        {
            team.SetActive(false);
        }
        openTeams.Clear();
    }

    private void openButtons(string _continent)
    {
        int count = 0;
        int countOpenTeams = 0;
        foreach (ClubObject club in Clubs.teams)
        {
            // make just continental on the list
            if (club.leagueName.Contains(_continent))
            {
                openTeams.Add(countries[count]);
                countries[count].SetActive(true);
                // Listeners are replaced rather than added, so repeated continent switches do not
                // stack click handlers.
                AddListenerToButton(countries[count].GetComponentInChildren<Button>(), club.name, countOpenTeams);
                countOpenTeams++;
            }
            else
            {
                // Hidden clubs lose their handlers but are not deactivated here; closeOpenedTeams
                // deactivates them.
                RemoveListenerToButton(countries[count].GetComponentInChildren<Button>());
            }
            count++;
        }

    }

    private void AddListenerToButton(Button _button, string _teamName, int _count)
    {
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(() => gameManagerScript.OneButtonIsClicked(_teamName, _count));
    }

    private void RemoveListenerToButton(Button _button)
    {
        if (_button != null)
        {
            _button.onClick.RemoveAllListeners();
        }
    }

    private IEnumerator PlayAnim(Animator tAnim, string tAnimName, float tDelay)
    {
        yield return new WaitForSeconds(tDelay);
        tAnim.Play(tAnimName);
    }

    private IEnumerator CloseAnim(Animator tAnim, string tAnimName, float tDelay)
    {
        yield return new WaitForSeconds(tDelay);
        tAnim.Play(tAnimName);
    }

}
