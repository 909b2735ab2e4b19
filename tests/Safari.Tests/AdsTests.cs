/*
 * Drives the Main scene's ad manager through its AdMob, Unity Ads, Vungle and Tapjoy paths, and
 * checks what each network writes to the captured log. Most tests reach Main through Play, call
 * the manager's methods, and run short stretches of frames so that results posted to later frames
 * arrive. Tests that need other ad ids set the fields through Unstarted before the manager starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests
{
    // Main with its AdManager built but not started, so its ids can be changed first.
    static AdManager Unstarted()
    {
        Play.Start("Main");
        return Play.Get<AdManager>("AdManager");
    }

    [Fact]
    public void AdMob_interstitial_banner_and_rewarded_video_show_and_load_again()
    {
        Play.ToMain();
        var ads = Play.Get<AdManager>("AdManager");
        ads.showInterstitial();
        // Showing uses up the interstitial, and it reports loaded again only once the reload has
        // finished a few frames later.
        Assert.False(ads.isInterstitialLoaded());
        Host.Run(0.06f);
        Assert.True(ads.isInterstitialLoaded());

        ads.setBannerViewInvisible(true);
        ads.setBannerViewInvisible(false);
        ads.destroyBanner();
        ads.RequestBanner(false);
        Host.Frame();

        ads.showRewardedVideo();
        Host.Run(0.06f);
        ads.showRewardedVideo();
        ads.destroyInterstitial();
        Assert.False(ads.isInterstitialLoaded());
        // With no interstitial loaded, this show writes nothing, so the expected list holds a
        // single interstitial line.
        ads.showInterstitial();
        // SkipWhile drops every line before the first one about an interstitial, and then only
        // AdMob lines are kept, so earlier start-up lines do not count.
        Assert.Equal(new[] { "AdMob: interstitial shown", "AdMob: SmartBanner banner at Top hidden", "AdMob: SmartBanner banner at Top shown",
            "AdMob: banner destroyed", "AdMob: Banner banner at Bottom shown", "AdMob: rewarded video shown", "AdMob: rewarded video shown" },
            Play.log.SkipWhile(l => !l.Contains("interstitial")).Where(l => l.StartsWith("AdMob")));
        Play.NoFaults();
    }

    [Fact]
    public void Without_a_Unity_Ads_game_id_Vungle_plays_the_ad()
    {
        var ads = Unstarted();
        Game.Set(ads, "androidGameIdUnity", "");
        // The Vungle stub reports playable on a later frame, so frames must run before
        // isVungleReady can be true.
        Host.Run(0.04f);
        Assert.Contains("Failed to initialize Unity Ads. Game ID is null or empty.", Play.log);
        Assert.False(ads.isUnityEnabled());
        Assert.True(ads.isVungleReady());
        ads.showAds();
        Assert.Equal("Vungle: video ad shown", Play.log.Last());
        Play.Send("AdManager", "OnApplicationPause", true);
        Play.Send("AdManager", "OnApplicationPause", false);
        Assert.Equal(new[] { "Vungle: paused", "Vungle: resumed" }, Play.log.TakeLast(2));
    }

    [Fact]
    public void An_empty_ad_unit_id_fails_to_load_and_is_asked_for_again()
    {
        var ads = Unstarted();
        Game.Set(ads, "androidInterstitialId", "");
        Game.Set(ads, "androidBannerId", "");
        Host.Run(0.1f);
        Assert.False(ads.isInterstitialLoaded());
        // More than two failures within 0.1 s shows that the load is asked for again after each
        // failure.
        Assert.True(Play.log.Count(l => l == "Interstitial Failed to load: Invalid ad unit id") > 2);
        // each banner that failed is destroyed before the next is asked for
        Assert.True(Play.log.Count(l => l == "AdMob: banner destroyed") > 2);
    }

    [Fact]
    public void Tapjoy_placement_is_requested_shown_and_requested_again_on_dismiss()
    {
        Play.ToMain();
        var ads = Play.Get<AdManager>("AdManager");
        ads.setTapJoy();
        Assert.False(ads.isTapJoyContentsReady());
        Host.Run(0.2f);
        Assert.True(ads.isTapJoyContentsReady() && ads.isTapJoyStarted());
        Assert.False(ads.isTapJoyConnected());
        ads.showTapJoy();
        // Showing consumes the content, and the second show logs only because dismissing asked for
        // it again within 0.2 s.
        Assert.False(ads.isTapJoyContentsReady());
        Host.Run(0.2f);
        ads.showTapJoy();
        Assert.Equal(2, Play.log.Count(l => l == "Tapjoy: play_video content shown"));
    }
}
