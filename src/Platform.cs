/*
 * Passes ad, leaderboard, score and analytics requests to PlatformSdk as plain command strings,
 * with the score, event name or joined parameters added after a space. Video ads are the one call
 * that returns a result. ShowVideo hands that result straight to LocalVideoReward. That method
 * reads the static videoType, which a caller must set before ShowVideo, and resets it afterwards.
 */
using System.Collections.Generic;

/// <summary>
/// The game's bridge to the native ad, leaderboard and analytics SDK. A video's result is turned
/// into the game's events: 1 (watched or not) for a revive, 2 for a watched trial.
/// </summary>
public class Platform
{
    public static VideoType videoType = VideoType.VideoType_Normal;

    public static string VideoAdIsReady()
    {
        return PlatformSdk.IsVideoReady() ? "true" : "false";
    }

    public static void ShowVideo()
    {
        LocalVideoReward(PlatformSdk.ShowVideo());
    }

    public static void LocalVideoReward(string result)
    {
        // Only the exact reply "true" counts as watched. Any other string, null included, counts
        // as not watched.
        bool watched = result == "true";
        if (videoType == VideoType.VideoType_Saveme)
        {
            // A revive always gets event 1 with the watched flag, so listeners must handle the
            // false case too. A trial posts event 2 only when the video was watched.
            NotificationCenter.GetInstance().PostDispatchEvent(1u, watched);
        }
        else if (videoType == VideoType.VideoType_Try && watched)
        {
            NotificationCenter.GetInstance().PostDispatchEvent(2u, watched);
        }
        // The reset means a later video shown without setting videoType again posts no event at
        // all.
        videoType = VideoType.VideoType_Normal;
    }

    public static void ShowInterstitialForPausePage()
    {
        PlatformSdk.Call("ShowInterstitialForPausePage");
    }

    public static void ShowInterstitialForOverPage()
    {
        PlatformSdk.Call("ShowInterstitialForOverPage");
    }

    public static void ShowRank()
    {
        PlatformSdk.Call("ShowRank");
    }

    public static void SubmitScore(int score)
    {
        PlatformSdk.Call("SubmitScore " + score);
    }

    public static void TrackEvent(string name)
    {
        PlatformSdk.Call("TrackEvent " + name);
    }

    public static void TrackEvent(string name, Dictionary<string, string> parameters)
    {
        // string.Join over a dictionary formats each KeyValuePair as "[key, value]", so the
        // command reads like "TrackEvent name [a, 1],[b, 2]".
        PlatformSdk.Call("TrackEvent " + name + " " + string.Join(",", parameters));
    }

    public static void BackKey()
    {
        PlatformSdk.Call("BackKey");
    }
}
