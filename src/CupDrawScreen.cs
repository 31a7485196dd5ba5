/*
 * Runs a 16-club continental knockout cup across repeated openings of this screen, keeping the
 * surviving clubs in cupClubsContinental between calls. When GameManager.cupRound is 0 it draws a
 * fresh bracket from the selected continent. On later openings it simulates the other ties, writes
 * in the player's last result, passes the list to the previous round's draw box and keeps only the
 * winners. Clubs sit in adjacent pairs (0-1, 2-3, ...), each pair one tie, and the player's club
 * and its partner are written back to GameManager. Each opening fills draw box cupRound, then
 * increments cupRound.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CupDrawScreen : BasicScreen {

    public GameObject gameManager;

    private GameManager gameManagerScript;
    private CupDrawBox[] cupDrawBoxes;

    private List<ClubObject> cupClubsContinental = new List<ClubObject>();

    /// <summary>
    /// Refreshes cupDrawBoxes and joins every box's flag animators in child order, so the screen
    /// manager can stagger them.
    /// </summary>
    public override List<Animator> GetAnimators()
    {
        cupDrawBoxes = GetComponentsInChildren<CupDrawBox>();

        List<Animator> returnList = new List<Animator>();
        foreach(CupDrawBox cdb in cupDrawBoxes)
        {
            returnList.AddRange( cdb.flagAnimators);
        }
        return returnList;
    }

    public override void openScreen()
    {
        gameManagerScript = gameManager.GetComponent<GameManager>();
        cupDrawBoxes = GetComponentsInChildren<CupDrawBox>();

        // A new cup re-enables every grandchild named Play and resets each draw box before
        // base.openScreen runs.
        if(gameManagerScript.cupRound == 0)
        {
            foreach (Transform row in transform)
            {
                foreach (Transform item in row)
                {
                    if (item.gameObject.name == "Play")
                    {
                        item.gameObject.SetActive(true);
                    }
                }
            }
            foreach(CupDrawBox cdb in cupDrawBoxes)
            {
                cdb.resetCup();
            }
        }
        base.openScreen();

        if(gameManagerScript.cupRound > 0)
        {
            // SIMULATE OTHER CONTINENT MATCHES
            for (int i = 0; i < cupClubsContinental.Count / 2; i++)
            {
                // Integer Random.Range excludes its maximum, so simulated scores run 0 to 4; on a
                // tie a coin flip gives one side an extra goal, so every simulated tie has a
                // winner.
                cupClubsContinental[i*2].score = Random.Range(0, 5);
                cupClubsContinental[i * 2+1].score = Random.Range(0, 5);
                if (cupClubsContinental[i * 2].score == cupClubsContinental[i * 2+1].score) {
                    if (Random.Range(0.0f, 1.0f) > 0.5f) {
                        cupClubsContinental[i * 2].score++;
                    }
                    else {
                        cupClubsContinental[i * 2 + 1].score++;
                    }
                } 
            }

            for (int i = 0; i < cupClubsContinental.Count; i++)
            {
                // The player's tie was really played, so its random scores are replaced by the
                // stored last-round scores, matched by club name.
                if(cupClubsContinental[i].name == gameManagerScript.selectedTeamObject.name) {
                    cupClubsContinental[i].score = gameManagerScript.lastRoundSelectedScore;
                }
                if (cupClubsContinental[i].name == gameManagerScript.opponentTeamObject.name)
                {
                    cupClubsContinental[i].score = gameManagerScript.lastRoundOpponentScore;
                }
            }

            // SET TEAM RESULT TO DRAW BOX
            cupDrawBoxes[gameManagerScript.cupRound-1].setMyResult(cupClubsContinental);

            // REMOVE LOSERS FROM THE LIST
            for (int i = (cupClubsContinental.Count / 2)-1; i >= 0; i--)
            {
                // Pairs are walked from last to first so each RemoveAt shifts only entries already
                // handled; on equal scores the even-index club advances. Example: 16 clubs become
                // 8, and the winner of tie 3 (indices 6 and 7) ends at index 3.
                if (cupClubsContinental[i * 2+1].score  > cupClubsContinental[i * 2].score)
                {
                    cupClubsContinental.RemoveAt(i * 2);
                }
                else
                {
                    cupClubsContinental.RemoveAt(i * 2+1);
                }
            }
            // UPDATE NEW TEAM SELECTED TO FIGHT AGAINST
            for (int i = 0; i < cupClubsContinental.Count; i++)
            {
                // Survivors pair up the same way, 2k against 2k+1. After the final only one club
                // remains, so opponentTeamObject is left unchanged.
                if (cupClubsContinental[i].name == gameManagerScript.selectedTeam)
                {
                    gameManagerScript.selectedTeamObject = cupClubsContinental[i];
                    if (i % 2 == 0 && i + 1 < cupClubsContinental.Count)
                    {
                        gameManagerScript.opponentTeamObject = cupClubsContinental[i + 1];
                    }
                    else if (i % 2 == 1)
                    {
                        gameManagerScript.opponentTeamObject = cupClubsContinental[i - 1];
                    }
                }
            }
            // IF TEAM IS LOSING HIDE PLAY NEXT BUTTON
            if (gameManagerScript.lastRoundSelectedScore < gameManagerScript.lastRoundOpponentScore || gameManagerScript.cupRound > 3)
            {
                // Runs after a loss or once cupRound passes 3: the ties of 16, 8, 4 and 2 clubs
                // use rounds 0 to 3, so 4 means the final is done. Only active buttons named Play
                // are hidden.
                Button[] panelButtons = GetComponent<Image>().gameObject.GetComponentsInChildren<Button>();
                foreach (Button but in panelButtons)
                {
                    if (but.gameObject.name == "Play")
                    {
                        but.gameObject.SetActive(false);
                    }
                }
            }
            
        }

        // SET UP CUP FIRST ROUND  - NEW CUP
        else
        {
            // The old bracket is dropped; scores are then set on new ClubObject instances, not on
            // those in Clubs.teams.
            cupClubsContinental.Clear();

            int selectedTeamPos = -1;
            int count = 0;
            List<int> numberPosition = new List<int>();
            List<ClubObject> listContinentClubs = new List<ClubObject>();

            foreach (ClubObject cObj in Clubs.teams)
            {
                // A club qualifies when its leagueName contains selectedContinent; count is its
                // index in listContinentClubs.
                if (cObj.leagueName.Contains(gameManagerScript.selectedContinent))
                {
                    listContinentClubs.Add(new ClubObject(cObj.id, cObj.name, cObj.country, cObj.leagueName, cObj.leagueLevel, cObj.homeColorsCode, cObj.awayColorsCode, cObj.stadiumCapacity));
                    if (cObj.name == gameManagerScript.selectedTeam)
                    {
                        selectedTeamPos = count;
                    }
                    numberPosition.Add(count);
                    count++;
                }
            }
            // ARRAY HOLDING SHUFFLED NUMBERS
            for (int i = numberPosition.Count-1; i > 0; i--)
            {
                // Swaps each position i, from the end, with a random position from 0 to i-1,
                // shuffling the club indices.
                int index = Random.Range(0, i);
                int temp = numberPosition[i];
                numberPosition[i] = numberPosition[index];
                numberPosition[index] = temp;
            }

            // MAKE SURE ONE IS THE PLAYER SELECTED
            bool playerIncluded = false;
            // Needs at least 16 continental clubs, since the first 16 shuffled entries form the
            // bracket.
            for (int i = 0; i < 16; i++)
            {
                if(numberPosition[i] == selectedTeamPos)
                {
                    playerIncluded = true;
                }
            }
            if (!playerIncluded)
            {
                // Overwriting a random slot drops one drawn club, and a duplicate cannot occur
                // because selectedTeamPos was not among the first 16.
                numberPosition[Random.Range(0, 16)] = selectedTeamPos;
            }
            // FILL ARRAY TO USE ON CUP CONTINENTAL
            for (int i = 0; i < 16; i++)
            {
                // List order sets the pairing: entries 0 and 1 meet, 2 and 3 meet, and so on.
                cupClubsContinental.Add(new ClubObject(
                    listContinentClubs[numberPosition[i]].id, 
                    listContinentClubs[numberPosition[i]].name, 
                    listContinentClubs[numberPosition[i]].country, 
                    listContinentClubs[numberPosition[i]].leagueName,
                    listContinentClubs[numberPosition[i]].leagueLevel,
                    listContinentClubs[numberPosition[i]].homeColorsCode, 
                    listContinentClubs[numberPosition[i]].awayColorsCode, 
                    listContinentClubs[numberPosition[i]].stadiumCapacity));
            }

            // SET SELECTED TEAM AND ITS OPPONENT
            for (int i = 0; i < cupClubsContinental.Count; i++)
            {
                if(cupClubsContinental[i].name == gameManagerScript.selectedTeam)
                {
                    gameManagerScript.selectedTeamObject = cupClubsContinental[i];
                    // With 16 entries an even index always has a partner at i+1.
                    if (i%2==0)
                    {
                        gameManagerScript.opponentTeamObject = cupClubsContinental[i+1];
                    }
                    else
                    {
                        gameManagerScript.opponentTeamObject = cupClubsContinental[i - 1];                        
                    }
                }
            }

            // SIMULATE OTHER CONTINENT MATCHES
            for (int i = 0; i < cupClubsContinental.Count/2; i++)
            {
                // The player's tie is simulated too; the next opening overwrites it with the real
                // result.
                cupClubsContinental[i * 2].score = Random.Range(0, 5);
                cupClubsContinental[i * 2 + 1].score = Random.Range(0, 5);
                if (cupClubsContinental[i * 2].score == cupClubsContinental[i * 2 + 1].score)
                {
                    if (Random.Range(0.0f, 1.0f)>0.5f)
                    {
                        cupClubsContinental[i * 2].score++;
                    }
                    else
                    {
                        cupClubsContinental[i * 2 + 1].score++;
                    }
                }
            }
        }

        // Box 0 gets 16 clubs, box 1 gets 8, and so on to box 4 with the lone winner, so a cup
        // played through the final uses five boxes.
        cupDrawBoxes[gameManagerScript.cupRound].SetCupRound(cupClubsContinental);

        gameManagerScript.cupRound++;
    }

}
