// Plain stand-in for the Google Analytics plug-in: no analytics service is reached; LogScreen
// prints the screen name.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogScreen(string title) { Console.WriteLine("analytics screen: " + title); }
}
