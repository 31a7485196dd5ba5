/*
 * Wraps one game run for a test: the constructor redirects the console into a buffer, seeds the
 * random generator and loads the game through the Host, and Dispose restores the console. The
 * static helpers find scene objects by name, and the navigation helpers chain clicks and waits to
 * reach each screen. Test parallelization is turned off because the console, the random state and
 * the scene are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A game started through the host, with its printed output captured.</summary>
public sealed class Play : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// The console is saved before the constructor redirects it, so Dispose can put it back.
    /// </summary>
    private readonly TextWriter console = Console.Out;

    public Play(int seed = 1)
    {
        Console.SetOut(output);
        // The seed is set before loading, so the random draws made while loading repeat from run
        // to run.
        UnityEngine.Random.InitState(seed);
        Host.Load();
    }

    public void Dispose() { Console.SetOut(console); }

    public string Output { get { return output.ToString(); } }
    public GameManager Manager { get { return Get<GameManager>("Game Manager"); } }

    public static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }
    public static string Text(string name) { return Get<Text>(name).text; }
    public static bool Active(string name) { return Host.Find(name).activeInHierarchy; }
    public static bool InState(string name, string state) { return Get<Animator>(name).GetCurrentAnimatorStateInfo(0).IsName(state); }

    /// <summary>
    /// Two seconds carry the game from the intro to the open title screen.
    /// </summary>
    public void Start() { Host.Wait(2); }

    public void ToTeamSelection()
    {
        Start();
        Host.Click("Play");
        Host.Wait(1.5f);
    }

    public void ToDraw(string team = "Germany")
    {
        ToTeamSelection();
        Host.Click(team);
        Host.Click("Play");
        Host.Wait(1.5f);
    }

    public void ToMatch()
    {
        ToDraw();
        Host.Click("Play");
        Host.Wait(2.5f);
    }

    /// <summary>Plays shots as they come, touching where each is heading to save it; then waits for the last to be scored.</summary>
    public void Shots(params bool[] saves)
    {
        // Shots are counted from the printed lines; each pass waits up to 200 steps of 0.1
        // seconds, 20 seconds in all, for exactly one new shot line.
        int before = Regex.Matches(Output, "shot heading to").Count;
        foreach (bool save in saves)
        {
            for (int i = 0; i < 200 && Regex.Matches(Output, "shot heading to").Count == before; i++) Host.Wait(0.1f);
            MatchCollection shots = Regex.Matches(Output, @"shot heading to (\S+) (\S+)");
            Assert.Equal(++before, shots.Count);
            Match last = shots[shots.Count - 1];
            // A save touches the two screen coordinates printed with the last shot.
            if (save) Host.Command("touch " + last.Groups[1].Value + " " + last.Groups[2].Value);
        }
        Host.Wait(3.5f);
    }

    public static string[] Codes(string box)
    {
        // Returns the labels of the active children named Name in hierarchy order, so the index
        // gives the draw slot.
        return Host.Find(box).GetComponentsInChildren<Transform>().Where(t => t.name == "Name").Select(t => t.GetComponent<Text>().text).ToArray();
    }
}
