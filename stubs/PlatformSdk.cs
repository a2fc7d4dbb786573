// Stand-in for the native ad, leaderboard and analytics SDK that Platform wraps: it prints a line for
// each call, and has a video ready only when the example's `ad ready` or a test's own call says so.
using System;

public static class PlatformSdk
{
    public static bool videoReady;

    public static bool IsVideoReady()
    {
        return videoReady;
    }

    /// <summary>Plays the video when one is ready; the answer says whether it was watched.</summary>
    public static string ShowVideo()
    {
        Call(videoReady ? "ShowVideo: watched" : "ShowVideo: none ready");
        return videoReady ? "true" : "false";
    }

    public static void Call(string what)
    {
        Console.WriteLine("[platform] " + what);
    }
}
