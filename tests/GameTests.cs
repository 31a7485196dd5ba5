/*
 * Drives the whole game through the Host and the Play helper, and checks what a player would see:
 * which objects are active, animator states, label text, sprite names, camera position and the
 * lines the game prints. Each test opens a Play in a using block so the console is redirected for
 * the test and restored at the end. Navigation helpers such as ToDraw and ToMatch reach a screen
 * with clicks and waits before the checks begin. VectorNear lets positions be compared within a
 * distance instead of exactly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does, through the scene and the host.</summary>
public class GameTests
{
    /// <summary>
    /// Title first, so Skip(1) leaves the four screens that must stay inactive while the title is
    /// up.
    /// </summary>
    private static readonly string[] Screens = { "Title Screen", "Team Selection Screen", "Cup Draw Screen", "Match Play Screen", "Match In Screen" };

    [Fact]
    public void IntroHandsOverToTheTitleScreen()
    {
        using (Play play = new Play())
        {
            // Half a second is too early for the title; Start then waits two more seconds, 2.5
            // seconds in all, by which time the title is open.
            Host.Wait(0.5f);
            Assert.False(Play.Active("Title Screen"));
            play.Start();
            // Checks only that the camera ends closer than z = -25 on the depth axis, not an exact
            // position.
            Assert.True(Camera.main.transform.position.z > -25);
            Assert.True(Play.Active("Title Screen") && Play.InState("Title Screen", "Open"));
            Assert.All(Screens.Skip(1), s => Assert.False(Play.Active(s)));
            Assert.Equal(60, Application.targetFrameRate);
            // The printed line must match word for word, including the dash and the punctuation.
            Assert.Contains("rate us dialog: Like this game? - Please rate to support future updates!", play.Output);
            Assert.Contains("analytics started", play.Output);
        }
    }

    [Fact]
    public void SwitchingScreensMovesCameraBallAndSound()
    {
        using (Play play = new Play())
        {
            play.ToMatch();
            Assert.False(Play.Active("Cup Draw Screen"));
            Assert.False(Play.Get<Animator>("Cup Draw Screen").GetBool("Open"));
            Assert.True(Play.InState("Match Play Screen", "Open"));
            Assert.True(Play.Get<BallScript>("Ball").actionStarted);
            // Fans volume is compared to three decimal places, so 0.1504 would pass and 0.151
            // would not.
            Assert.Equal(0.15f, Play.Get<AudioSource>("Fans").volume, 3);
            // VectorNear accepts any position within 0.05 world units of the expected one.
            Assert.Equal(new Vector3(0, 1.2f, -56.2f), Camera.main.transform.position, new VectorNear(0.05f));
            Assert.Contains("analytics screen: Match: Europe - Round: 0", play.Output);

            // The method name is spelled as the game manager declares it; the 3.5 second wait
            // covers the closing and opening transitions.
            play.Manager.swithState(Host.Find("Title Screen"));
            Host.Wait(3.5f);
            Assert.False(Play.Active("Match Play Screen"));
            Assert.True(Play.InState("Title Screen", "Open"));
            Assert.False(Play.Get<BallScript>("Ball").actionStarted);
            Assert.Equal(0, Play.Get<AudioSource>("Fans").volume);
            Assert.Equal(new Vector3(-35, 25, 50), Camera.main.transform.position, new VectorNear(0.05f));
            // Returning to the title resets the cup round, so a new cup begins at round 0.
            Assert.Equal(0, play.Manager.cupRound);

            // The click sequence goes forward, back through Menu and forward again; afterwards the
            // world origin must project to pixel (640, 360) within one pixel.
            Host.Click("Play");
            Host.Wait(0.1f);
            Host.Click("Play");
            Host.Wait(0.1f);
            Host.Click("Menu");
            Host.Wait(0.5f);
            Host.Click("Play");
            Host.Wait(0.1f);
            Host.Click("Play");
            Host.Wait(3);
            Vector3 centre = Camera.main.WorldToScreenPoint(new Vector3());
            Assert.Equal(640, centre.x, 1.0);
            Assert.Equal(360, centre.y, 1.0);
        }
    }

    [Fact]
    public void TeamSelectionShowsAContinentsClubsAndRecordsTheTeam()
    {
        using (Play play = new Play())
        {
            play.ToTeamSelection();
            // Without the true argument only active buttons are returned, so shown holds the clubs
            // of the open continent; with true, hidden clubs are counted too, 209 in all.
            Button[] shown = Host.Find("Teams").GetComponentsInChildren<Button>();
            Assert.Equal(209, Host.Find("Teams").transform.GetComponentsInChildren<Button>(true).Length);
            Assert.Equal(53, shown.Length);
            Assert.Contains(shown, b => b.name == "Germany");

            Host.Click("Africa");
            Host.Wait(1);
            shown = Host.Find("Teams").GetComponentsInChildren<Button>();
            Assert.Equal(53, shown.Length);
            Assert.Contains(shown, b => b.name == "Algeria");
            Assert.DoesNotContain(shown, b => b.name == "Germany");
            // A vertical normalized position of 1 is the top of a ScrollRect, so switching
            // continent scrolls the list back to the start.
            Assert.Equal(1, Play.Get<ScrollRect>("Scroll").verticalNormalizedPosition, 3);
            // The selected continent's button is green and the others stay blue.
            Assert.Equal("button-bg-continent-150x80-green", Play.Get<Image>("Africa").sprite.name);
            Assert.Equal("button-bg-continent-150x80-blue", Play.Get<Image>("Europe").sprite.name);

            // No wait is needed, because the click records the team and its continent at once.
            Host.Click("Algeria");
            Assert.Equal("Algeria", play.Manager.selectedTeam);
            Assert.Equal("Africa", play.Manager.selectedContinent);
        }
    }

    [Fact]
    public void NewCupDrawsSixteenClubsWithThePlayers()
    {
        using (Play play = new Play())
        {
            play.ToDraw("Germany");
            // Draw slots show country codes, so the comparison list is built from each European
            // club's country field.
            string[] europe = Clubs.teams.Where(c => c.leagueName == "Europe").Select(c => c.country).ToArray();
            // The first pass checks the draw that ToDraw made under Play's seed 1; each later pass
            // reseeds with 1 to 5, resets the round to 0 and reopens the draw screen to draw
            // again.
            for (int seed = 0; seed < 6; seed++)
            {
                if (seed > 0)
                {
                    UnityEngine.Random.InitState(seed);
                    play.Manager.cupRound = 0;
                    Play.Get<CupDrawScreen>("Cup Draw Screen").openScreen();
                }
                string[] drawn = Play.Codes("Round 1");
                Assert.Equal(16, drawn.Distinct().Count());
                Assert.All(drawn, code => Assert.Contains(code, europe));
                Assert.Contains("GER", drawn);
                // Opponents sit in adjacent slots, so XOR with 1 gives the partner: slot 4 faces 5
                // and slot 5 faces 4.
                int own = System.Array.IndexOf(drawn, "GER");
                Assert.Equal(drawn[own ^ 1], play.Manager.opponentTeamObject.country);
                // Each new draw leaves the cup at round 1, whichever seed was used.
                Assert.Equal(1, play.Manager.cupRound);
            }
            // The player's slot is found through its label's parent; its first image is the orange
            // square background and its second the flag.
            Transform slot = Host.Find("Round 1").GetComponentsInChildren<Text>().First(t => t.text == "GER").transform.parent;
            Assert.Equal("button-bg-continent-150x80-square-orange", slot.GetComponentsInChildren<Image>()[0].sprite.name);
            Assert.Equal("m-GER", slot.GetComponentsInChildren<Image>()[1].sprite.name);
            // Round 2 slots stay empty until round 1 results are in.
            Assert.All(Play.Codes("Round 2"), code => Assert.Empty(code));
        }
    }

    [Fact]
    public void MatchScreenShowsTeamsAndBuildsKits()
    {
        using (Play play = new Play())
        {
            play.ToMatch();
            ClubObject own = play.Manager.selectedTeamObject, opponent = play.Manager.opponentTeamObject;
            // Show prints the box's contents to the captured output; the expected line lists each
            // side's name, background and flag, then both scores.
            Host.Show("Match Box");
            Assert.Contains("Match Box: Germany | [button-bg-continent-150x80-white] [m-GER] " + opponent.name + " | [button-bg-continent-150x80-white] [m-" + opponent.country + "] 0 | 0 |", play.Output);
            // The first pixel of the generated kit texture is expected to be the socks colour;
            // colours are compared as strings so rounding in the float channels does not fail the
            // test.
            Color kit = ((Texture2D)Play.Get<PlayerCustomisation>("Defender").GetComponentInChildren<Renderer>().material.mainTexture).GetPixels()[0];
            Assert.Equal(own.socksColor.ToString(), kit.ToString());
            // The defender wears the player's kit and the striker the opponent's.
            kit = ((Texture2D)Play.Get<PlayerCustomisation>("Striker").GetComponentInChildren<Renderer>().material.mainTexture).GetPixels()[0];
            Assert.Equal(opponent.socksColor.ToString(), kit.ToString());
            Assert.Equal(own.stripesColor, own.clone().stripesColor);
        }
    }

    [Fact]
    public void TheMatchPlaysShotsUntilTheResult()
    {
        // The seed fixes the random shots, and the expected scores below hold for seed 3.
        using (Play play = new Play(3))
        {
            play.ToMatch();
            // One shot without a touch is scored, so the opponent leads 1 to 0; the clock then
            // reads whole minutes with an apostrophe, or ET.
            play.Shots(false);
            Assert.Contains("trigger: BallInGoalCollider", play.Output);
            Assert.Equal("1", Play.Text("Opponent Score"));
            Assert.Matches(@"^(\d+'|ET)$", Play.Text("Time"));

            // Each of the eight touches prints a glove contact; the clip names played by the
            // ball's source must all be among the four listed.
            play.Shots(true, true, true, true, true, true, true, true);
            Assert.Equal(8, Regex.Matches(play.Output, "contact: Glove").Count);
            Assert.Superset(new HashSet<string> { "kick ball", "hit net", "fans uhhh", "hit gloves" }, new HashSet<string>(Play.Get<AudioSource>("Ball").played.Select(c => c.name)));
            Assert.True(Play.Active("Match In Screen"));
            // Eight saves give the player 2 points against the opponent's 1, and the match ends on
            // the result screen with the ball stopped.
            Assert.Equal(2, play.Manager.lastRoundSelectedScore);
            Assert.Equal(1, play.Manager.lastRoundOpponentScore);
            Assert.False(Play.Get<BallScript>("Ball").actionStarted);
        }
    }

    [Fact]
    public void ResultScreenShowsTheMatchAndAnAdAfterRoundTwo()
    {
        using (Play play = new Play())
        {
            play.ToDraw();
            // The scores are set directly, then the manager is switched to the result screen
            // without playing a match.
            play.Manager.lastRoundSelectedScore = 2;
            play.Manager.lastRoundOpponentScore = 1;
            play.Manager.swithState(Host.Find("Match In Screen"));
            Host.Wait(1.5f);
            Assert.Equal("You won!!! Go to the next round!", Play.Text("Message"));
            Assert.Equal("2", Play.Text("Selected Score"));
            Assert.True(Play.Active("Play next"));
            Image[] jersey = Host.Find("Selected Jersey").GetComponentsInChildren<Image>();
            // Only one jersey layer is enabled, and its shirt base takes the team's base colour.
            Assert.Equal(new[] { "jersey_03" }, jersey.Where(i => i.enabled && i.name.StartsWith("jersey")).Select(i => i.name));
            Assert.Equal(play.Manager.selectedTeamObject.baseColor, jersey.First(i => i.name == "shirt_base").color);
            // No ad appears on the first result screen; it appears only on the second visit, after
            // Play next.
            Assert.DoesNotContain("interstitial ad shown", play.Output);

            Host.Click("Play next");
            Host.Wait(1.5f);
            play.Manager.swithState(Host.Find("Match In Screen"));
            Host.Wait(1.5f);
            Assert.Contains("interstitial ad shown", play.Output);
        }
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        using (Play play = new Play())
        {
            play.Start();
            // Escape is sent as a key command; once paused, game time must not move during a one
            // second wait.
            Host.Command("key Escape");
            Host.Wait(0.1f);
            float paused = Time.time;
            Host.Wait(1);
            Assert.True(Play.Get<Canvas>("Pause Canvas").enabled);
            Assert.Equal(paused, Time.time);
            Host.Click("Resume");
            Assert.False(Play.Get<Canvas>("Pause Canvas").enabled);
            // Resume hides the pause canvas and puts the time scale back to 1.
            Assert.Equal(1, Time.timeScale);
            Host.Command("key Escape");
            Host.Wait(0.1f);
            // Quit from the pause menu sets the engine's quit flag.
            Host.Click("Quit");
            Assert.True(Engine.QuitRequested);
        }
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        using (Play play = new Play())
        {
            play.Start();
            // The Sound button toggles mute on both the fans and the ball, so two clicks restore
            // sound.
            Host.Click("Sound");
            Assert.True(Play.Get<AudioSource>("Fans").mute && Play.Get<AudioSource>("Ball").mute);
            Host.Click("Sound");
            Assert.False(Play.Get<AudioSource>("Fans").mute || Play.Get<AudioSource>("Ball").mute);
        }
    }

    [Fact]
    public void MoreGamesAndRateUsOpenStorePages()
    {
        using (Play play = new Play())
        {
            play.Start();
            // Each button prints an open url line, one for the developer page and one for the
            // game's page.
            Host.Click("More Games");
            Host.Click("Rate Us");
            Assert.Contains("open url https://play.google.com/store/apps/developer?id=", play.Output);
            Assert.Contains("open url https://play.google.com/store/apps/details?id=", play.Output);
        }
    }

    [Fact]
    public void FpsCounterShowsRateAndColour()
    {
        using (Play play = new Play())
        {
            play.Start();
            // The rate is shown with two decimals, and green at this rate.
            Assert.Equal("50.00 FPS", Play.Text("FPS"));
            Assert.Equal(Color.green, Play.Get<Text>("FPS").color);
        }
    }

    [Fact]
    public void NetTurnsElasticWhenAsked()
    {
        using (Play play = new Play())
        {
            // The net starts on the stopped shader; ElasticOn swaps in the moving one and passes
            // it the amount and the impact point.
            Material material = Play.Get<Renderer>("Net").material;
            Assert.Equal("Example/Normal Extrusion Stop", material.shader.name);
            Play.Get<NetInit>("Net").ElasticOn(0.4f, new Vector3(1, 2, -52));
            Assert.Equal("Example/Normal Extrusion", material.shader.name);
            Assert.Equal(0.4f, material.GetFloat("_Amount"));
            // The point is stored as a Vector4 with w set to 1.
            Assert.Equal(new Vector4(1, 2, -52, 1), material.GetVector("_Point"));
        }
    }

    [Fact]
    public void ScreenManagerOpensAndClosesAPanel()
    {
        using (Play play = new Play())
        {
            play.ToDraw();
            // Leaving for the title closes the draw screen, so OpenPanel below starts from a
            // closed panel.
            play.Manager.swithState(Host.Find("Title Screen"));
            Host.Wait(1);
            Assert.False(Play.Active("Cup Draw Screen"));
            ScreenManager screens = Play.Get<ScreenManager>("Canvas");
            // The flag animators are taken while the screen is closed so the same slots are
            // checked before and after opening.
            Animator[] slots = Play.Get<CupDrawBox>("Round 1").flagAnimators.ToArray();

            screens.OpenPanel(Play.Get<Animator>("Cup Draw Screen"));
            Host.Wait(0.1f);
            Assert.True(Play.Active("Cup Draw Screen") && Play.Get<Animator>("Cup Draw Screen").GetBool("Open"));
            // Right after opening, the slots are still closed and the first button under Buttons
            // is selected; half a second later every slot is open.
            Assert.All(slots, s => Assert.True(s.GetCurrentAnimatorStateInfo(0).IsName("Closed")));
            Assert.Same(Host.Find("Buttons").transform.GetComponentsInChildren<Button>()[0].gameObject, EventSystem.current.currentSelectedGameObject);
            Host.Wait(0.5f);
            Assert.All(slots, s => Assert.True(s.GetCurrentAnimatorStateInfo(0).IsName("Open")));

            // CloseCurrent clears Open at once, but the panel is deactivated only after its
            // closing time, so it is checked after 0.8 seconds.
            screens.CloseCurrent();
            Assert.False(Play.Get<Animator>("Cup Draw Screen").GetBool("Open"));
            Host.Wait(0.8f);
            Assert.False(Play.Active("Cup Draw Screen"));
        }
    }
}

/// <summary>
/// Treats two vectors as equal when their distance is below the tolerance, for Assert.Equal on
/// positions.
/// </summary>
public class VectorNear : System.Collections.Generic.IEqualityComparer<Vector3>
{
    private readonly float tolerance;
    public VectorNear(float tolerance) { this.tolerance = tolerance; }
    public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < tolerance; }
    /// <summary>
    /// The hash is constant, so every vector lands in one bucket and any hashed use falls back to
    /// Equals.
    /// </summary>
    public int GetHashCode(Vector3 v) { return 0; }
}
