// The game's scene, built in code as Unity would load it: every object, component and public
// field, and each button's scene-wired calls. Sprites and audio clips are named placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game hierarchy in code and returns its root, which Host keeps and searches by
/// object name, so the names given here (Ball, Striker, Pitch, Net, Hand Right, GloveLeft, Post Bar
/// and the like) are the ones Host.Find and Host.Click look up. Objects come from the Add overloads
/// and from small helpers that assemble screens, buttons, flags, jerseys, hands and players; Build
/// then fills the components' public fields with references to one another. Button calls are
/// lambdas over locals, several of which are assigned only further down, and by the closing
/// SetActive(true) every one of them is set. The sprite holder is filled before the first
/// FindSprite call, and DressTypes feeds both the sprite list and the jersey thumbnails, so the
/// sprite names asked for exist.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Read twice: Build turns each entry into a "jersey_" sprite, and Jersey asks the holder for
    /// the same "jersey_" names, so both lists stay in step as long as both use this array.
    /// </summary>
    public static readonly string[] DressTypes = { "01", "02", "03", "05", "06", "07", "09", "10", "12" };

    /// <summary>Builds the scene under an inactive root, then activates it so Awake runs on a finished scene.</summary>
    public static GameObject Build()
    {
        GameObject root = new GameObject("Scene");
        // Every object added below hangs under this root and so stays inactive in the hierarchy
        // until the root is activated at the end of Build.
        root.SetActive(false);

        GameObject camera = Add("Main Camera", root, typeof(Camera), typeof(MainCameraController));
        // Unity's Camera.main returns the camera tagged MainCamera, and Host.Contacts goes through
        // Camera.main to project the ball icon to screen coordinates.
        camera.tag = "MainCamera";

        GameObject goal = Add("Goal", root);
        // The goal's children below use localPosition, so with the goal at z -52.5 the posts stand
        // at world x -3.66 and 3.66 and the bar at y 2.44, the same bounds Host.Cross tests.
        // BallInGoalCollider ends up at z -53.
        goal.transform.position = new Vector3(0, 0, -52.5f);
        GameObject net = Add("Net", goal, typeof(MeshRenderer), typeof(NetInit), typeof(NetCollision));
        net.tag = "Net";
        Add("Post Left", goal).transform.localPosition = new Vector3(-3.66f, 1.22f, 0);
        Add("Post Right", goal).transform.localPosition = new Vector3(3.66f, 1.22f, 0);
        Add("Post Bar", goal).transform.localPosition = new Vector3(0, 2.44f, 0);
        Add("BallInGoalCollider", goal, typeof(BoxCollider)).transform.localPosition = new Vector3(0, 1.22f, -0.5f);

        GameObject goalLine = Add("GoalLine", root, typeof(BoxCollider), typeof(MouseTarget));
        // z -51.5 is the plane where Host hands the headed ball to Cross.
        goalLine.transform.position = new Vector3(0, 0, -51.5f);
        BoxCollider line = goalLine.GetComponent<BoxCollider>();
        line.center = new Vector3(0, 1.5f, 0);
        // Centre y 1.5 and size 8 by 3 make the box span x -4 to 4 and y 0 to 3, covering the 7.32
        // by 2.44 goal mouth with a margin.
        line.size = new Vector3(8, 3, 0.02f);
        // Host.Load finds the containers as "Hand Right" and "Hand Left", and Host.Cross finds the
        // gloves inside them as "GloveRight" and "GloveLeft".
        GameObject handRight = Hand("Hand Right", "GloveRight", root), handLeft = Hand("Hand Left", "GloveLeft", root);
        GameObject shadowRight = Add("Glove Right Shadow", root), shadowLeft = Add("Glove Left Shadow", root);

        Add("Pitch", root).tag = "Pitch";
        GameObject defender = Player("Defender", root, new Vector3(-2.53f, 0, -42.26f), true);
        GameObject midfielder = Player("Midfielder", root, new Vector3(0, 0, -30), false);
        GameObject striker = Player("Striker", root, new Vector3(-2.53f, 0, -40.26f), true);
        // With the Player helper's head offset of y 1.8 and no rotation, the striker's head sits
        // at world (-2.53, 1.8, -40.26). Host fires the one-second head trigger on this object.
        GameObject strikerHead = striker.GetComponent<PlayerController>().head;
        strikerHead.tag = "StrikerHead";
        // Host.Trigger passes the head's GetComponent<Collider>() to the ball; a BoxCollider is a
        // Collider, so this component is what it finds.
        strikerHead.AddComponent<BoxCollider>();
        GameObject keeper = Add("Keeper", root);
        keeper.transform.position = new Vector3(0, 0, -52);

        // Host.Contacts reads this Rigidbody's isKinematic and velocity to detect kicks, header
        // crossings and landings.
        GameObject ball = Add("Ball", root, typeof(Rigidbody), typeof(AudioSource), typeof(TrailRenderer), typeof(BallScript));
        ball.transform.position = new Vector3(15, 0.5f, -39.5f);
        GameObject ballIcon = Add("Ball Icon", root), ballShadow = Add("Ball Shadow", root);
        GameObject trajectory = Add("Trajectory", root, typeof(LineRenderer));
        GameObject redTarget = Add("Red Target", root);
        GameObject fans = Add("Fans", root, typeof(AudioSource), typeof(SoundFXScript));
        fans.GetComponent<AudioSource>().volume = 0;

        GameObject manager = Add("Game Manager", root, typeof(GameManager), typeof(SpriteHolder));
        GameManager gm = manager.GetComponent<GameManager>();
        List<string> sprites = new List<string> { "button-bg-continent-150x80-blue", "button-bg-continent-150x80-green", "button-bg-continent-150x80-white", "button-bg-continent-150x80-square-orange", "shorts_base", "shirt_base" };
        foreach (ClubObject club in Clubs.teams) sprites.Add("m-" + club.country);
        foreach (string dress in DressTypes) sprites.Add("jersey_" + dress);
        // Each sprite is only a named object. FindSprite below reads from this holder, so the
        // array is assigned before the first of those calls.
        manager.GetComponent<SpriteHolder>().sprites = sprites.ConvertAll(n => new Sprite { name = n }).ToArray();

        IntroScreen intro = Add("Intro", root, typeof(IntroScreen)).GetComponent<IntroScreen>();
        intro.gameManager = manager;
        intro.mainCamera = camera;
        Add("ExampleClass", root, typeof(ExampleClass));
        Add("UnityAnalyticsIntegration", root, typeof(UnityAnalyticsIntegration));
        GameObject analytics = Add("GoogleAnalyticsV3", root, typeof(GoogleAnalyticsV3));
        Add("EventSystem", root, typeof(EventSystem), typeof(StandaloneInputModule));

        // The screens; calls to objects made further down go through these variables.
        TeamSelectionBox teams = null;
        // The Pause button's lambda reads this variable when clicked; it is assigned only once the
        // pause canvas exists further down.
        PauseManager pause = null;
        GameObject titleScreen = null, teamScreen = null, drawScreen = null, playScreen = null, resultScreen = null;
        // The pause buttons get their own canvas, so Host.Click, which skips buttons whose
        // enclosing Canvas is disabled, can reach or skip them separately from the screens on this
        // one.
        GameObject canvas = Add("Canvas", root, typeof(Canvas), typeof(ScreenManager));

        titleScreen = MakeScreen("Title Screen", canvas, typeof(GridLayoutGroup), typeof(BasicScreen));
        titleScreen.GetComponent<BasicScreen>().gridGroup = titleScreen.GetComponent<GridLayoutGroup>();
        // Two persistent listeners, added in this order: first the switch to the team screen, then
        // showContinent.
        MakeButton("Play", titleScreen, () => gm.swithState(teamScreen), () => teams.showContinent());
        MakeButton("Sound", titleScreen, gm.setSoundOn);
        MakeButton("More Games", titleScreen, gm.openMoreGames);
        MakeButton("Rate Us", titleScreen, gm.openRateUs);

        teamScreen = MakeScreen("Team Selection Screen", canvas, typeof(BasicScreen));
        List<GameObject> continents = new List<GameObject>();
        foreach (string continent in new[] { "Africa", "Asia", "Europe", "America" })
        {
            // A foreach loop variable is fresh in each pass, so each lambda keeps its own
            // continent name.
            GameObject button = MakeButton(continent, teamScreen, () => teams.changeContinent(continent));
            button.GetComponent<Image>().sprite = FindSprite(manager, "button-bg-continent-150x80-blue");
            continents.Add(button);
        }
        GameObject scroll = Add("Scroll", teamScreen, typeof(ScrollRect));
        GameObject list = Add("Teams", scroll, typeof(GridLayoutGroup), typeof(TeamSelectionBox));
        teams = list.GetComponent<TeamSelectionBox>();
        teams.gameManager = manager;
        // The team button is built fully (flag box, name box with its Text) and then deactivated.
        // Host.Click lists buttons with GetComponentsInChildren<Button>() without the
        // include-inactive flag, so it never clicks this one.
        teams.teamButton = Add("Team Button", list, typeof(Image), typeof(Button));
        Flag(teams.teamButton, manager);
        // The string third argument picks the tagging overload, so "Name Box" is an Image tagged
        // NameBox, and "Name" beneath it holds the Text.
        Add("Name", Add("Name Box", teams.teamButton, "NameBox"), typeof(Text));
        teams.teamButton.SetActive(false);
        teamScreen.GetComponent<BasicScreen>().gridGroup = list.GetComponent<GridLayoutGroup>();
        MakeButton("Play", teamScreen, teams.scrollingRectOut, () => gm.swithState(drawScreen));
        MakeButton("Back", teamScreen, () => gm.swithState(titleScreen));

        drawScreen = MakeScreen("Cup Draw Screen", canvas, typeof(Image), typeof(CupDrawScreen));
        drawScreen.GetComponent<CupDrawScreen>().gameManager = manager;
        GameObject row = Add("Buttons", drawScreen, typeof(GridLayoutGroup));
        drawScreen.GetComponent<CupDrawScreen>().gridGroup = row.GetComponent<GridLayoutGroup>();
        GameObject cupPlay = MakeButton("Play", row, () => gm.swithState(playScreen));
        MakeButton("Menu", row, () => gm.swithState(titleScreen));
        // slots runs 16, 8, 4, 2, giving Round 1 to Round 4 with 30 slots in all; halving 2 gives
        // 1 and ends the loop.
        for (int slots = 16, round = 1; slots >= 2; slots /= 2, round++)
        {
            GameObject box = Add("Round " + round, drawScreen, typeof(CupDrawBox));
            box.GetComponent<CupDrawBox>().gameManager = manager;
            GameObject slotRow = Add("Row", box);
            for (int i = 0; i < slots; i++)
            {
                GameObject slot = Add("Slot " + (i + 1), slotRow, typeof(Button), typeof(Animator));
                Add("Score", slot, typeof(Text));
                Add("Name", slot, typeof(Text));
                Flag(slot, manager);
            }
        }

        playScreen = MakeScreen("Match Play Screen", canvas, typeof(MatchPlayScreen));
        MatchPlayBox playBox = Add("Match Box", playScreen, typeof(MatchPlayBox)).GetComponent<MatchPlayBox>();
        playBox.gameManager = manager;
        playBox.selectedTeamBox = TeamBox("Selected Team", playBox.gameObject, manager);
        playBox.opponentTeamBox = TeamBox("Opponent Team", playBox.gameObject, manager);
        playBox.selectedScore = Add("Selected Score", playBox.gameObject, typeof(Text));
        playBox.opponentScore = Add("Opponent Score", playBox.gameObject, typeof(Text));
        playBox.selectedPlayer = defender;
        // The play box's selected side is the defender and its opponent side is the striker.
        playBox.opponentPlayer = striker;
        GameObject time = Add("Time", playScreen, typeof(Text));
        GameObject gloves = Add("Gloves", playScreen, typeof(GridLayoutGroup));
        playScreen.GetComponent<MatchPlayScreen>().gridGroup = gloves.GetComponent<GridLayoutGroup>();
        // Three glove images, numbered from 1, all start inactive.
        for (int i = 1; i <= 3; i++) Add("Glove " + i, gloves, typeof(Image)).SetActive(false);
        MakeButton("Pause", playScreen, () => pause.Pause());

        resultScreen = MakeScreen("Match In Screen", canvas, typeof(MatchInScreen));
        MatchInScreen result = resultScreen.GetComponent<MatchInScreen>();
        GameObject grid = Add("Grid", resultScreen, typeof(GridLayoutGroup), typeof(MatchInScreenBox));
        result.gridGroup = grid.GetComponent<GridLayoutGroup>();
        MatchInScreenBox resultBox = grid.GetComponent<MatchInScreenBox>();
        resultBox.gameManager = manager;
        resultBox.selectedTeamBox = TeamBox("Selected Team", grid, manager);
        resultBox.opponentTeamBox = TeamBox("Opponent Team", grid, manager);
        resultBox.selectedTeamScore = Add("Selected Score", grid, typeof(Text));
        resultBox.opponentTeamScore = Add("Opponent Score", grid, typeof(Text));
        resultBox.screenText = Add("Message", grid, typeof(Text));
        result.selectedJerseyThumb = Jersey("Selected Jersey", resultScreen, manager);
        result.opponentJerseyThumb = Jersey("Opponent Jersey", resultScreen, manager);
        // The result screen's Play next button is built through MakeButton and also stored in the
        // result box's playNextButton field.
        resultBox.playNextButton = MakeButton("Play next", resultScreen, () => gm.swithState(drawScreen));
        MakeButton("Menu", resultScreen, () => gm.swithState(titleScreen));

        GameObject hud = Add("HUD", canvas, typeof(FPSCounter));
        Add("FPS", hud, typeof(Text));
        canvas.GetComponent<ScreenManager>().HUDObject = hud;

        GameObject pauseCanvas = Add("Pause Canvas", root, typeof(Canvas), typeof(PauseManager));
        pause = pauseCanvas.GetComponent<PauseManager>();
        MakeButton("Resume", pauseCanvas, pause.Pause);
        MakeButton("Quit", pauseCanvas, pause.Quit);

        camera.GetComponent<MainCameraController>().redTarget = redTarget;
        camera.GetComponent<MainCameraController>().goal = goal;
        camera.GetComponent<MainCameraController>().playerStriker = striker;
        camera.GetComponent<MainCameraController>().ball = ball;

        MouseTarget target = goalLine.GetComponent<MouseTarget>();
        target.handRightContainer = handRight;
        target.handLeftContainer = handLeft;
        target.gloveRightShadow = shadowRight;
        target.gloveLeftShadow = shadowLeft;
        target.ball = ball;

        BallScript ballScript = ball.GetComponent<BallScript>();
        ballScript.gameManager = manager;
        ballScript.matchOverScreen = resultScreen;
        ballScript.selectedScore = playBox.selectedScore;
        ballScript.opponentScore = playBox.opponentScore;
        ballScript.gloveBox = gloves;
        ballScript.timeBox = time;
        ballScript.kickBallSound = new AudioClip { name = "kick ball" };
        ballScript.hitGrassSound = new AudioClip { name = "hit grass" };
        ballScript.hitGlovesSound = new AudioClip { name = "hit gloves" };
        ballScript.hitNetSound = new AudioClip { name = "hit net" };
        ballScript.hitPostSound = new AudioClip { name = "hit post" };
        ballScript.FansOleSound = new AudioClip { name = "fans ole" };
        ballScript.FansUhhhSound = new AudioClip { name = "fans uhhh" };
        ballScript.mouseTarget = goalLine;
        ballScript.ballIcon = ballIcon;
        ballScript.ballShadow = ballShadow;
        ballScript.keeper = keeper;
        ballScript.lineRendererMathObject = trajectory;
        ballScript.targetRed = redTarget;
        ballScript.defender = defender;
        ballScript.midfielder = midfielder;
        ballScript.striker = striker;

        gm.mainCamera = camera;
        // Listed in the order the screens were built: title, team selection, cup draw, match play,
        // result.
        gm.screens = new[] { titleScreen, teamScreen, drawScreen, playScreen, resultScreen };
        gm.scrollRect = scroll;
        gm.cupPlayButton = cupPlay;
        gm.ball = ball;
        gm.soundFans = fans;
        gm.continentButtons = continents.ToArray();
        gm.googleAnalytics = analytics.GetComponent<GoogleAnalyticsV3>();
        gm.soundFansSource = fans.GetComponent<AudioSource>();
        gm.soundBallSource = ball.GetComponent<AudioSource>();

        // This is the last step, so every field and captured local is set by the time the scene
        // becomes active.
        root.SetActive(true);
        return root;
    }

    private static GameObject Add(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's zero local position and identity local rotation, so
        // positions set afterwards are exact; components are added after parenting, onto an object
        // already inactive under the root.
        go.transform.SetParent(parent.transform, false);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    private static GameObject Add(string name, GameObject parent, string tag)
    {
        // Always adds an Image, so any object tagged through this overload also carries an Image.
        GameObject go = Add(name, parent, typeof(Image));
        go.tag = tag;
        return go;
    }

    private static Sprite FindSprite(GameObject manager, string name) { return manager.GetComponent<SpriteHolder>().GetSprite(name); }

    /// <summary>A screen: active, with the screens' animator controller, starting in "Closed".</summary>
    private static GameObject MakeScreen(string name, GameObject canvas, params Type[] components)
    {
        GameObject screen = Add(name, canvas, components);
        Animator animator = screen.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController { parameter = "Open", onTrue = "Open", onFalse = "Closed" };
        animator.Play("Closed");
        return screen;
    }

    private static GameObject MakeButton(string name, GameObject parent, params UnityAction[] calls)
    {
        GameObject button = Add(name, parent, typeof(Image), typeof(Button));
        // Each call becomes a persistent listener, added in the order given. Several buttons share
        // a name ("Play" on three screens, "Menu" on two); Host.Click clicks the first active
        // match in hierarchy order whose canvas is enabled.
        foreach (UnityAction call in calls) button.GetComponent<Button>().onClick.AddPersistentListener(call);
        // The label repeats the object's name, so Host.Show prints a button's own name as its
        // text.
        Add("Label", button, typeof(Text)).GetComponent<Text>().text = name;
        return button;
    }

    /// <summary>A FlagBox-tagged image holding a flag image.</summary>
    private static void Flag(GameObject parent, GameObject manager)
    {
        GameObject box = Add("Flag Box", parent, "FlagBox");
        // The flag box shows the white continent background; the flag itself goes on the child
        // "Flag" image.
        box.GetComponent<Image>().sprite = FindSprite(manager, "button-bg-continent-150x80-white");
        Add("Flag", box, typeof(Image));
    }

    private static GameObject TeamBox(string name, GameObject parent, GameObject manager)
    {
        GameObject box = Add(name, parent);
        Add("Name", box, typeof(Text));
        Flag(box, manager);
        return box;
    }

    private static GameObject Jersey(string name, GameObject parent, GameObject manager)
    {
        GameObject thumb = Add(name, parent, typeof(JerseyThumbCustomization));
        thumb.GetComponent<JerseyThumbCustomization>().gameManager = manager;
        List<string> parts = new List<string> { "shirt_base", "shorts_base" };
        foreach (string dress in DressTypes) parts.Add("jersey_" + dress);
        // Each part becomes a child image named after its sprite: the two bases first, then one
        // per DressTypes entry.
        foreach (string part in parts) Add(part, thumb, typeof(Image)).GetComponent<Image>().sprite = FindSprite(manager, part);
        return thumb;
    }

    /// <summary>A hand container holding a glove (tag TargetRed) over a skinned mesh.</summary>
    private static GameObject Hand(string name, string glove, GameObject root)
    {
        GameObject hand = Add(name, root);
        GameObject gloveObject = Add(glove, hand);
        // Both gloves carry the TargetRed tag, and Host.Cross picks the glove nearer the crossing
        // point.
        gloveObject.tag = "TargetRed";
        Add("Glove Mesh", gloveObject, typeof(SkinnedMeshRenderer));
        return hand;
    }

    private static GameObject Player(string name, GameObject root, Vector3 position, bool customised)
    {
        GameObject player = Add(name, root, typeof(Animator), typeof(PlayerController));
        player.transform.position = position;
        PlayerController controller = player.GetComponent<PlayerController>();
        controller.head = Add("Head", player);
        controller.head.transform.localPosition = new Vector3(0, 1.8f, 0);
        controller.foot = Add("Foot", player);
        // The foot is 0.1 above the player's origin, the head 1.8.
        controller.foot.transform.localPosition = new Vector3(0, 0.1f, 0);
        Add("Body", player, typeof(SkinnedMeshRenderer));
        // Only players built with customised set get PlayerCustomisation; in this scene that is
        // the defender and the striker, not the midfielder.
        if (customised) player.AddComponent<PlayerCustomisation>();
        return player;
    }
}
