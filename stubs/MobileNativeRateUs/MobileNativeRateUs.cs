// Plain stand-in for the native rate-us dialog plug-in: Start prints the dialog's title and
// message instead of showing a native dialog.
using System;

public class MobileNativeRateUs
{
    private readonly string title, message;
    private string appUrl;

    public MobileNativeRateUs(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void SetAndroidAppUrl(string url) { appUrl = url; }

    public void Start() { Console.WriteLine("rate us dialog: " + title + " - " + message + " (" + appUrl + ")"); }
}
