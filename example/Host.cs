// The host: does for the game what Unity's player does for a built game. It loads the scene, runs
// frames of 0.02 s, passes the player's commands from standard input and makes the physics
// contacts the ball meets, printing what happens.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 0.02f;
    public static GameObject Root;
    private static GameObject ball, icon, head, goalTrigger, net, pitch, handRight, handLeft;
    private static float kickTime;
    private static bool wasKinematic, headed, grounded, iconShown;

    public static void Main()
    {
        Load();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>Starts from an empty world and loads the scene.</summary>
    public static void Load()
    {
        Engine.Clear();
        Root = Scene.Build();
        ball = Find("Ball");
        icon = Find("Ball Icon");
        head = Find("Striker").GetComponent<PlayerController>().head;
        goalTrigger = Find("BallInGoalCollider");
        net = Find("Net");
        pitch = Find("Pitch");
        handRight = Find("Hand Right");
        handLeft = Find("Hand Left");
        kickTime = -1;
        wasKinematic = headed = iconShown = false;
        grounded = true;
    }

    /// <summary>The first object of that name, active ones first.</summary>
    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (Transform t in Root.GetComponentsInChildren<Transform>(true))
        {
            if (t.name != name) continue;
            if (t.gameObject.activeInHierarchy) return t.gameObject;
            if (found == null) found = t.gameObject;
        }
        return found;
    }

    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.Frame(FrameTime);
            Contacts();
        }
    }

    /// <summary>Runs one command: wait S, click NAME, touch X Y, key NAME, show NAME.</summary>
    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        string[] xy = arg.Split(' ');
        float seconds, x = 0, y = 0;
        KeyCode key;
        switch (words[0])
        {
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                Wait(seconds);
                break;
            case "click":
                Click(arg);
                break;
            case "touch" when xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y):
                Engine.Touch(new Vector2(x, y));
                break;
            case "key" when Enum.TryParse(arg, out key):
                Engine.PressKey(key);
                break;
            case "show":
                Show(arg);
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>Clicks the active button of that name, unless its canvas is hidden.</summary>
    public static void Click(string name)
    {
        foreach (Button button in Root.GetComponentsInChildren<Button>())
        {
            Canvas canvas = button.GetComponentInParent<Canvas>();
            if (button.name != name || (canvas != null && !canvas.enabled)) continue;
            button.onClick.Invoke();
            return;
        }
        Console.WriteLine("no active button: " + name);
    }

    /// <summary>Prints the active texts and image sprites under that object.</summary>
    public static void Show(string name)
    {
        GameObject go = Find(name);
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine(name + ": not shown");
            return;
        }
        StringBuilder text = new StringBuilder(name + ":");
        foreach (Transform t in go.GetComponentsInChildren<Transform>())
        {
            Text label = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            if (label != null && label.text != string.Empty) text.Append(" " + label.text + " |");
            if (image != null && image.enabled && image.sprite != null) text.Append(" [" + image.sprite.name + "]");
        }
        Console.WriteLine(text);
    }

    /// <summary>
    /// The part Unity's physics plays: the ball reaches the striker's head one second after a kick;
    /// the headed ball crossing z -51.5 meets a glove, the goal and net, a post, or nothing, at the
    /// point its icon marks; a flying ball dropping to y 0.11 meets the pitch, once a flight.
    /// </summary>
    private static void Contacts()
    {
        Rigidbody body = ball.GetComponent<Rigidbody>();
        Vector3 position = ball.transform.position;
        if (wasKinematic && !body.isKinematic)
        {
            kickTime = Time.time;
            headed = grounded = false;
        }
        wasKinematic = body.isKinematic;
        if (kickTime >= 0 && Time.time - kickTime >= 1 - 1e-4f)
        {
            kickTime = -1;
            headed = true;
            Trigger(head);
        }
        if (icon.activeSelf && !iconShown)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(icon.transform.position);
            Console.WriteLine("shot heading to " + Math.Round(screen.x) + " " + Math.Round(screen.y));
        }
        iconShown = icon.activeSelf;
        if (headed && position.z <= -51.5f)
        {
            headed = false;
            Cross(icon.transform.position, body.velocity);
        }
        if (!body.isKinematic && !grounded && body.velocity.y < 0 && position.y <= 0.11f)
        {
            grounded = true;
            Collide(pitch, position, body.velocity);
        }
    }

    private static void Cross(Vector3 point, Vector3 velocity)
    {
        float toRight = Vector3.Distance(handRight.transform.position, point), toLeft = Vector3.Distance(handLeft.transform.position, point);
        bool nearPost = Math.Abs(Math.Abs(point.x) - 3.66f) < 0.11f && point.y < 2.55f;
        bool nearBar = Math.Abs(point.y - 2.44f) < 0.11f && Math.Abs(point.x) < 3.77f;
        if (Math.Min(toRight, toLeft) < 0.5f)
        {
            Collide(Find(toRight <= toLeft ? "GloveRight" : "GloveLeft"), point, velocity);
        }
        else if (Math.Abs(point.x) < 3.66f && point.y > 0 && point.y < 2.44f)
        {
            Trigger(goalTrigger);
            Collide(net, point, velocity);
        }
        else if (nearPost || nearBar)
        {
            Collide(Find(nearBar ? "Post Bar" : point.x < 0 ? "Post Left" : "Post Right"), point, velocity);
        }
    }

    private static void Trigger(GameObject other)
    {
        Console.WriteLine("trigger: " + other.name);
        ball.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    private static void Collide(GameObject other, Vector3 point, Vector3 velocity)
    {
        Console.WriteLine("contact: " + other.name);
        ball.SendMessage("OnCollisionEnter", new Collision(other, point, velocity));
        other.SendMessage("OnCollisionEnter", new Collision(ball, point, -velocity));
    }
}
