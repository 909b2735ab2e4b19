/*
 * Covers the menu side of the game: the Loading scene's dots and timed switch to Main, the Main
 * buttons, music and mute, the privacy web view, the more-games list served by Play's loopback
 * server, and the Tapjoy hooks into scene events. Each test starts a fresh run through Play,
 * advances frames with Host, and reads state back through object lookups, fields and the captured
 * log. Lookups are checked with Assert.True and Assert.False, because a missing or destroyed Unity
 * object converts to false.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TapjoyUnity;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Loading_counts_dots_then_loads_Main_after_3_seconds()
    {
        Play.Start();
        var text = Play.Get<Text>("LoadingText");
        var seen = new List<string>();
        // The runs add up to 1.2, 1.7, 2.2 and 2.7 seconds. The dots grow by one each half second,
        // wrap from three back to none, and Main is still not loaded at 2.7.
        foreach (float t in new[] { 1.2f, 0.5f, 0.5f, 0.5f })
        {
            Host.Run(t);
            seen.Add(text.text);
        }
        Assert.Equal(new[] { "LOADING.", "LOADING..", "LOADING...", "LOADING" }, seen);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        // Another 0.4 brings the run to 3.1 s, past the 3-second switch.
        Host.Run(0.4f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Play.NoFaults();
    }

    [Fact]
    public void Play_hides_the_button_and_loads_the_safari()
    {
        Play.ToMain();
        Play.Send("Main", "btnPlay");
        Assert.False(GameObject.Find("BtnPlay"));
        Assert.Equal("LOADING...", Play.Get<Text>("MainText").text);
        // The stub SceneManager swaps scenes at the end of a frame, so NewSafari becomes active
        // only after one more frame.
        Host.Frame();
        Assert.Equal("NewSafari", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StartGame_loads_the_world_level_through_the_coroutine()
    {
        Play.ToMain();
        Play.Send("SceneController", "startGame");
        Host.Run(0.04f);
        Assert.Equal("WORLD", SceneManager.GetActiveScene().name);
        // The player animal appears one frame after WORLD becomes active.
        Host.Frame();
        Assert.Equal("lion(Clone)", Play.Player.name);
        Play.NoFaults();
    }

    [Fact]
    public void Music_loops_and_mute_stops_it_and_the_click_sound()
    {
        Play.ToMain();
        var source = Play.Get<AudioSource>("AudioManager");
        var audio = Play.Get<AudioManager>("AudioManager");
        Assert.True(source.isPlaying && source.loop);
        Assert.Equal(("main_music", 0.1f), (source.clip.name, source.volume));

        audio.mute();
        // While muted, the click writes no "click once" line and the music stays stopped; a second
        // mute call turns both back on.
        audio.playClickedSound(1);
        Assert.False(source.isPlaying);
        Assert.Equal("btn_sound_off", Play.Get<Image>("BtnSound").sprite.name);
        Assert.DoesNotContain(Play.log, l => l.Contains("click once"));

        audio.mute();
        audio.playClickedSound(1);
        Assert.True(source.isPlaying);
        Assert.Equal("btn_sound_on", Play.Get<Image>("BtnSound").sprite.name);
        Assert.Contains(Play.log, l => l.Contains("click once"));
    }

    [Fact]
    public void Privacy_page_opens_in_the_web_view_and_closes()
    {
        Play.ToMain();
        Play.Send("WebView", "StartWebView");
        var view = Play.Get<WebViewObject>("WebViewObject");
        Assert.False(GameObject.Find("BtnPrivacy"));
        Assert.True(GameObject.Find("PrivacyPanel"));
        Assert.Equal(("http://app-site.example/privacy.php", true), (view.url, view.visible));
        Assert.Equal(new[] { 100, 100, 100, 100 }, view.margins);
        // The close button sits 100 pixels in from the right and top edges, matching the 100-pixel
        // margins of the web view.
        Assert.Equal(new Vector3(Screen.width - 100, Screen.height - 100, 0), GameObject.Find("BtnClose").transform.position);

        Play.Send("WebView", "closeWebView");
        // Destruction completes with the frame, so the web view object and the close button are
        // gone only after it.
        Host.Frame();
        Assert.False(view.visible);
        Assert.False(GameObject.Find("WebViewObject"));
        Assert.True(GameObject.Find("BtnPrivacy"));
        Assert.False(GameObject.Find("PrivacyPanel"));
        Assert.False(GameObject.Find("BtnClose"));
    }

    [Fact]
    public void More_games_list_makes_buttons_and_saves_icons_passing_over_empty_and_failed_ones()
    {
        Play.ToMain();
        Host.Run(0.5f);
        var helper = Play.Get<WebDBHelper>("MoreGames");
        Assert.False(helper.isImageDownLoading());
        string Icon(string game) => Path.Combine(Application.persistentDataPath, game + ".png");
        var png = BigGustave.Png.Open(File.ReadAllBytes(Icon("Ocean Dive")));
        Assert.Equal((215, 149), (png.Width, png.Height));
        Assert.True(File.Exists(Icon("Jungle Run")));
        // These two entries leave no icon file, but Desert Race still gets a button, which is
        // clicked below.
        Assert.False(File.Exists(Icon("Desert Race")));
        Assert.False(File.Exists(Icon("Sky Glide")));
        // a smaller icon, red on its left half and blue on its right, is scaled to the same size
        png = BigGustave.Png.Open(File.ReadAllBytes(Icon("Savanna Cup")));
        // Pixel 20 lies in the red left half and pixel 195 in the blue right half of the 215-wide
        // result, so scaling kept the halves apart.
        Assert.Equal((215, 149, 255, 255), (png.Width, png.Height, png.GetPixel(20, 70).R, png.GetPixel(195, 70).B));

        Play.Send("Desert Race", "OnClicked");
        Assert.Equal("Application.OpenURL market://details?id=com.example.desertrace", Play.log.Last());

        var paid = helper.getPaidUrl();
        // The paid request completes over one frame, after which its url and text can be read.
        Host.Frame();
        Assert.Equal(Play.server.url + "paid/Safari", paid.url);
        Assert.Equal("com.example.safari.paid", paid.text.Trim());
        Assert.True(helper.isDownLoadedPaid());

        var form = helper.POST(Play.server.url + "scores", new Dictionary<string, string> { ["name"] = "lion", ["score"] = "7" });
        Assert.Null(form.error);
        // The form's text echoes the posted body, encoded in the order the dictionary was filled.
        Assert.Equal("name=lion&score=7", form.text);
        Assert.Contains("name=lion&score=7", Play.server.posted);
    }

    [Fact]
    public void Tapjoy_is_bound_once_to_the_scene_events_and_queries()
    {
        Play.Start();
        Assert.Equal(string.Empty, Play.Get<TapjoyCallbacksSample>("TapjoyUnity").GetFyberUserId());
        Host.Run(3.1f);
        Assert.True(ApiBindingAndroid.installed);
        // Assert.Single with a value checks that the line occurs exactly once, so the scene hooks
        // were bound only once across the switch from Loading to Main.
        Assert.Single(Play.log, "Tapjoy: scene loaded Main");
        Assert.Single(Play.log, "Tapjoy: scene unloaded Loading");
        Assert.Equal(1, UnityDependency.sceneCount());
        Assert.Equal("Main", UnityDependency.GetActiveScene().name);
        // The path comes from the stub Scene, which builds it from the scene name.
        Assert.Equal("Assets/Scenes/Main.unity", UnityDependency.GetSceneAt(0).path);
        Assert.Equal("{\"x\":1,\"y\":2}", UnityDependency.ToJson(new Vector2(1, 2)));
    }
}
