/*
 * Checks the rules the game rests on, with little or no scene: the state machine's listener order
 * and errors, reading of the colour table, decoding of kit codes, cup advancement, result
 * messages, points from saves, glove placement and sprite lookup. Tests that need the scene open a
 * Play and then set the manager's fields directly to reach each case.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the game's play rests on.</summary>
public class RuleTests
{
    [Fact]
    public void StateMachineRunsExitThenEnterListenersInOrderAndRejectsBadNames()
    {
        List<string> calls = new List<string>();
        StateMachine machine = new StateMachine();
        // Only B's update runs at the end, because updates follow the current state alone.
        machine.addState("A", () => calls.Add("update A"));
        machine.addState("B", () => calls.Add("update B"));
        machine.addEnterStateListener("A", () => calls.Add("enter A"));
        machine.addExitStateListener("A", () => calls.Add("exit A 1"));
        machine.addExitStateListener("A", () => calls.Add("exit A 2"));
        machine.addEnterStateListener("B", () => calls.Add("enter B 1"));
        machine.addEnterStateListener("B", () => calls.Add("enter B 2"));
        // Entering A runs its enter listener; switching to B runs A's exit listeners in the order
        // added, then B's enter listeners.
        machine.setState("A");
        machine.setState("B");
        machine.updateForCurrentState();
        Assert.Equal(new[] { "enter A", "exit A 1", "exit A 2", "enter B 1", "enter B 2", "update B" }, calls);

        // An unknown state name throws, and the message names the state.
        Assert.Contains("C", Assert.Throws<StateMachineException>(() => machine.setState("C")).Message);
        Assert.Throws<StateMachineException>(() => machine.addEnterStateListener("C", () => { }));
        // Adding a state name that already exists also throws.
        Assert.Throws<StateMachineException>(() => machine.addState("A", () => { }));
        // None of the failed calls ran a listener, so the six recorded calls are unchanged.
        Assert.Equal(6, calls.Count);
    }

    [Fact]
    public void ColorsTableReadsAlphaRedGreenBlue()
    {
        // Each row gives the expected colour for one table index, with alpha at 1.
        Assert.Equal(new Color(1, 0, 0, 1), ColorsTable.colors[1]);
        Assert.Equal(new Color(0, 0x99 / 255f, 0xCC / 255f, 1), ColorsTable.colors[4]);
        Assert.Equal(new Color(0x82 / 255f, 0x11 / 255f, 0x14 / 255f, 1), ColorsTable.colors[12]);
    }

    [Fact]
    public void KitCodesGiveDressTypeAndColours()
    {
        // In code 03121504 the first pair 03 gives dress type 3, the second pair 12 gives the
        // stripes colour and the fourth pair 04 the socks.
        ClubObject striped = new ClubObject(0, "A", "AAA", "Europe", 1, "03121504", "03000000", 0);
        Assert.Equal(3, striped.dressType);
        Assert.Equal(ColorsTable.colors[12], striped.stripesColor);
        Assert.Equal(ColorsTable.colors[4], striped.socksColor);

        // With dress type 6 the stripes colour comes out as entry 15, the third pair, and the
        // shorts as entry 4.
        ClubObject plain = new ClubObject(0, "B", "BBB", "Europe", 1, "06121504", "03000000", 0);
        Assert.Equal(6, plain.dressType);
        Assert.Equal(ColorsTable.colors[15], plain.stripesColor);
        Assert.Equal(ColorsTable.colors[4], plain.shortsColor);
    }

    [Fact]
    public void LaterRoundsKeepWinnersAndThePlayersRealScore()
    {
        using (Play play = new Play())
        {
            play.ToDraw();
            string[] round1 = Play.Codes("Round 1");
            string opponent = play.Manager.opponentTeamObject.country;
            // A 7 to 6 win for the player is set, then the draw screen is reopened to enter round
            // 1 results.
            play.Manager.lastRoundSelectedScore = 7;
            play.Manager.lastRoundOpponentScore = 6;
            play.Manager.swithState(Host.Find("Cup Draw Screen"));
            Host.Wait(1);

            string[] scores = Host.Find("Round 1").GetComponentsInChildren<Text>().Where(t => t.name == "Score").Select(t => t.text).ToArray();
            // Scores are read in slot order, so the index found in round 1 codes gives each side's
            // score.
            Assert.Equal("7", scores[System.Array.IndexOf(round1, "GER")]);
            Assert.Equal("6", scores[System.Array.IndexOf(round1, opponent)]);
            string[] round2 = Play.Codes("Round 2");
            for (int i = 0; i < 8; i++)
            {
                // For each pair the higher score goes on; on a tie the first slot of the pair
                // wins.
                int winner = int.Parse(scores[2 * i + 1]) > int.Parse(scores[2 * i]) ? 2 * i + 1 : 2 * i;
                Assert.Equal(round1[winner], round2[i]);
            }
            Assert.True(Play.Active("Play"));
            // A win leaves the Play button active and moves the cup to round 2.
            Assert.Equal(2, play.Manager.cupRound);

            play.Manager.lastRoundSelectedScore = 0;
            play.Manager.lastRoundOpponentScore = 1;
            play.Manager.swithState(Host.Find("Cup Draw Screen"));
            Host.Wait(1);
            // Only active buttons are found, so after a 0 to 1 loss the draw screen has no Play
            // button.
            Assert.DoesNotContain(Host.Find("Cup Draw Screen").GetComponentsInChildren<Button>(), b => b.name == "Play");

            play.Manager.cupRound = 0;
            play.Manager.lastRoundSelectedScore = 1;
            play.Manager.lastRoundOpponentScore = 0;
            // Reset to round 0 with a 1 to 0 win, each of five openings moves the cup on a round,
            // bringing the player to Round 4.
            for (int opening = 0; opening < 5; opening++)
            {
                play.Manager.swithState(Host.Find("Cup Draw Screen"));
                Host.Wait(0.1f);
            }
            // The first label in the player's Round 4 slot is the score, here 1.
            Assert.Equal("1", Host.Find("Round 4").GetComponentsInChildren<Text>().First(t => t.text == "GER").transform.parent.GetComponentInChildren<Text>().text);
            Assert.DoesNotContain(Host.Find("Cup Draw Screen").GetComponentsInChildren<Button>(), b => b.name == "Play");
        }
    }

    [Fact]
    public void ResultMessagesAndPlayNext()
    {
        using (Play play = new Play())
        {
            play.ToDraw();
            play.Manager.swithState(Host.Find("Match In Screen"));
            Host.Wait(1);
            MatchInScreenBox box = Play.Get<MatchInScreenBox>("Grid");
            string[] messages = new string[3];
            bool[] playNext = new bool[3];
            // Each row is selected score, opponent score and cup round: a win in round 1, a loss
            // in round 1 and a win in round 4.
            int[,] cases = { { 2, 1, 1 }, { 1, 2, 1 }, { 3, 0, 4 } };
            for (int i = 0; i < 3; i++)
            {
                play.Manager.lastRoundSelectedScore = cases[i, 0];
                play.Manager.lastRoundOpponentScore = cases[i, 1];
                play.Manager.cupRound = cases[i, 2];
                box.SetMatchInInfo();
                messages[i] = Play.Text("Message");
                playNext[i] = Host.Find("Play next").activeSelf;
            }
            Assert.Equal(new[] { "You won!!! Go to the next round!", "Sorry... Cup is over for you.", "You won the Cup!!!" }, messages);
            // Play next is shown only after the win that is not the final.
            Assert.Equal(new[] { true, false, false }, playNext);
        }
    }

    [Fact]
    public void ThreeSavesMakeAPointAndATiePlaysOn()
    {
        // With seed 5, eight saves give 2 points, and the two saves left over show as two gloves.
        using (Play play = new Play(5))
        {
            play.ToMatch();
            play.Shots(true, true, true, true, true, true, true, true);
            Assert.Equal("2", Play.Text("Selected Score"));
            Assert.Equal(2, Host.Find("Gloves").GetComponentsInChildren<Image>().Length);

            // The opponent label is set to 3 so the next point levels the score at 3 each.
            Play.Get<Text>("Opponent Score").text = "3";
            play.Shots(true);
            Assert.Equal("3", Play.Text("Selected Score"));
            // The ninth save makes the third point and clears the gloves, and the level score
            // keeps the match on.
            Assert.Empty(Host.Find("Gloves").GetComponentsInChildren<Image>());
            Assert.True(Play.Active("Match Play Screen"));
            Assert.False(Play.Active("Match In Screen"));

            // Once the opponent label reads 0, the next shot ends the match with the player on 3.
            Play.Get<Text>("Opponent Score").text = "0";
            play.Shots(true);
            Assert.True(Play.Active("Match In Screen"));
            Assert.Equal(3, play.Manager.lastRoundSelectedScore);
        }
    }

    [Fact]
    public void GlovesFollowTheTouchAboveTheGroundAndApart()
    {
        using (Play play = new Play())
        {
            play.ToMatch();
            // The touch is aimed at a point 0.05 above the ground; the gloves stop at a height of
            // 0.2.
            Vector3 low = Camera.main.WorldToScreenPoint(new Vector3(1, 0.05f, -51.5f));
            Host.Command("touch " + low.x + " " + low.y);
            Host.Wait(1);
            Vector3 right = Host.Find("Hand Right").transform.position, left = Host.Find("Hand Left").transform.position;
            Assert.Equal(0.2f, right.y, 3);
            Assert.Equal(0.2f, left.y, 3);
            // The hands stay 0.3 apart, centred on the touched x of 1 to one decimal place.
            Assert.Equal(0.3f, right.x - left.x, 2);
            Assert.Equal(1, (right.x + left.x) / 2, 1);
        }
    }

    [Fact]
    public void SpriteHolderGivesNullForAnUnknownName()
    {
        using (Play play = new Play())
        {
            SpriteHolder holder = Play.Get<SpriteHolder>("Game Manager");
            Assert.Equal("m-GER", holder.GetSprite("m-GER").name);
            // An unknown sprite name gives null rather than an exception.
            Assert.Null(holder.GetSprite("m-XXX"));
        }
    }
}
