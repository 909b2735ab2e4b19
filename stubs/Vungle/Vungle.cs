// Stand-in for the Vungle SDK. There is no ad service here: init with an Android app id makes an ad
// playable, told on a later frame to adPlayableEvent; playing one logs a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Vungle
{
    public static event Action<bool> adPlayableEvent;

    static bool playable;

    static Vungle() => Host.runStarted += () =>
    {
        playable = false;
        adPlayableEvent = null;
    };

    public static void init(string androidAppId, string iosAppId, string winAppId)
    {
        Host.Post(() =>
        {
            playable = !string.IsNullOrEmpty(androidAppId);
            adPlayableEvent?.Invoke(playable);
        });
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (playable) Debug.Log("Vungle: video ad shown");
    }

    public static void onPause() => Debug.Log("Vungle: paused");
    public static void onResume() => Debug.Log("Vungle: resumed");
}
