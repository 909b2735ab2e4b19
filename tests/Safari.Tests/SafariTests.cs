/*
 * Plays the safari scene as a player would, reaching it through Play.ToSafari and then driving the
 * lion with joystick drags, taps and controller calls. Covers the play clock and pausing, menu and
 * ad timers, wild animals by distance, kills and respawns, switching the player animal, and the
 * follow camera with its fog and ground checks. Expected positions and clock readings are worked
 * from the time that the Host.Run and Host.Frame calls add up to.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SafariTests
{
    static Movement Move(GameObject animal) => animal.GetComponent<Movement>();
    static Animator Anim(GameObject animal) => animal.GetComponent<Animator>();

    /// <summary>
    /// Feeds one joystick move at a screen point. The tests show the stick resting at (150, 150),
    /// and a drag farther out clamped to 30 pixels.
    /// </summary>
    static void Drag(float x, float y) =>
        Play.Get<JoystickController>("Joystick").Move(new PointerEventData(EventSystem.current) { position = new Vector2(x, y) });

    // The clock reads exactly `seconds` at the next frame.
    static void SetClock(AnimalController controller, float seconds)
    {
        // Time at the next frame is taken as (frameCount + 1) × fixedDeltaTime, so starting the
        // clock there leaves zero elapsed and only tempTime showing.
        controller.gameStartedTime = (Time.frameCount + 1) * Time.fixedDeltaTime;
        controller.tempTime = seconds;
    }

    [Fact]
    public void Safari_starts_with_the_lion_as_player_followed_by_the_camera()
    {
        var controller = Play.ToSafari();
        var lion = Play.Player;
        Assert.Equal("lion(Clone)", lion.name);
        Assert.Same(lion.transform, controller.currentAnimal);
        Assert.Equal(("lion", false), (controller.currentAnimalName, Move(lion).AI));
        Assert.Equal(Play.Get<cam_cs>("Main").target, lion.transform);
        Assert.Contains("AdMob: interstitial shown", Play.log);
        var music = Play.Get<AudioSource>("AudioManager");
        Assert.Equal(("safari_music", true), (music.clip.name, music.isPlaying));
        Play.NoFaults();
    }

    [Fact]
    public void Clock_leaves_out_paused_time()
    {
        var controller = Play.ToSafari();
        var time = Play.Get<Text>("TextTime");
        SetClock(controller, 0);
        Host.Run(1.5f);
        // The clock rounds up, so 1.5 s elapsed shows 00:02.
        Assert.Equal("00:02", time.text);
        controller.Pause();
        Host.Run(10);
        Assert.Equal("00:02", time.text);
        Assert.False(controller.isPlaying());
        // Pause toggles, so this second call resumes play. One more second makes 2.5 s of play,
        // shown as 00:03, with the ten paused seconds left out.
        controller.Pause();
        Host.Run(1);
        Assert.Equal("00:03", time.text);
    }

    [Fact]
    public void Clock_rounds_up_and_shows_hours_from_an_hour()
    {
        var controller = Play.ToSafari();
        SetClock(controller, 0.2f);
        Host.Frame();
        Assert.Equal("00:01", controller.textTime.text);
        SetClock(controller, 3724.2f);
        Host.Frame();
        // 3724.2 s rounds up to 3725 s, which is 1 h 2 min 5 s, and from one hour on an hours
        // field is added.
        Assert.Equal("01:02:05", controller.textTime.text);
    }

    [Fact]
    public void Menu_toggles_and_goMain_destroys_the_banner_and_loads_Main()
    {
        var controller = Play.ToSafari();
        controller.setMenu();
        Assert.True(GameObject.Find("Menu"));
        controller.setMenu();
        Assert.False(GameObject.Find("Menu"));
        controller.goMain();
        Host.Frame();
        Assert.Contains("AdMob: banner destroyed", Play.log);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Play.NoFaults();
    }

    [Fact]
    public void Joystick_walks_runs_and_walks_back_and_release_stops()
    {
        Play.ToSafari();
        var lion = Play.Player;
        var stick = GameObject.Find("Stick").transform;
        Drag(150, 165);
        // A drag 15 pixels above the centre walks at speed 0.05 without running.
        Assert.Equal((0.05f, true, false), (Move(lion).speed, Anim(lion).GetBool("walk"), Anim(lion).GetBool("run")));
        Drag(150, 250);
        // The 100-pixel drag is clamped to 30 pixels, which puts the stick at y 180, and the lion
        // runs at 0.2.
        Assert.Equal(new Vector3(150, 180, 0), stick.position);
        Assert.Equal((0.2f, true), (Move(lion).speed, Anim(lion).GetBool("run")));
        Host.Run(1);
        Assert.Equal(10, lion.transform.position.z, 1);
        Drag(180, 150);
        Host.Run(0.2f);
        // A drag straight to the right turns the lion to a yaw of 30 degrees in 0.2 s.
        Assert.Equal(30, lion.transform.eulerAngles.y, 1);
        Drag(150, 100);
        // A drag below the centre walks the lion backwards at −0.05.
        Assert.Equal((-0.05f, -6f, true), (Move(lion).speed, Move(lion).turnAngle, Anim(lion).GetBool("walkback")));
        Play.Get<JoystickController>("Joystick").Stop();
        Assert.Equal((0f, false), (Move(lion).speed, Anim(lion).GetBool("walkback")));
        Assert.Equal(new Vector3(150, 150, 0), stick.position);
    }

    [Fact]
    public void Attack_roars_while_the_sound_is_on_and_stops_after_a_second()
    {
        var controller = Play.ToSafari();
        var lion = Play.Player;
        var roar = lion.GetComponent<AudioSource>();
        controller.Run();
        controller.Attack();
        Assert.True(Anim(lion).GetBool("attack") && Anim(lion).GetBool("run"));
        Assert.Equal(("lion_roar", true), (roar.clip.name, roar.isPlaying));
        Host.Run(1.02f);
        // At 1.02 s, just past one second, the attack flag is cleared and the roar has stopped.
        Assert.False(Anim(lion).GetBool("attack") || roar.isPlaying);

        Play.Get<AudioManager>("AudioManager").mute();
        controller.Attack();
        Assert.True(Anim(lion).GetBool("attack"));
        // While muted, the attack still animates but plays no roar.
        Assert.False(roar.isPlaying);
    }

    [Fact]
    public void Wild_animals_notice_chase_and_attack_at_their_distances()
    {
        Play.ToSafari();
        var rhino = Play.Wild("rhino", new Vector3(0, 0, 30));
        var wildass = Play.Wild("wildass", new Vector3(30, 0, 0));
        Host.Frame();
        Assert.Equal(("randomMove", "randomMove"), (Move(rhino).state, Move(wildass).state));
        rhino.transform.position = new Vector3(0, 0, 4);
        wildass.transform.position = new Vector3(4, 0, 0);
        Host.Frame();
        // At 4 units the rhino already attacks while the wild ass only chases, so each kind has
        // its own distances.
        Assert.Equal(("attack", "chase"), (Move(rhino).state, Move(wildass).state));
        Assert.True(Anim(rhino).GetBool("attack"));
        wildass.transform.position = new Vector3(1.5f, 0, 0);
        Host.Run(2);
        Assert.Equal("attack", Move(wildass).state);
        Assert.True(wildass.transform.forward.x > 0.9f);
    }

    [Fact]
    public void Pause_stops_every_animal()
    {
        var controller = Play.ToSafari();
        var rhino = Play.Wild("rhino", new Vector3(0, 0, 10));
        Drag(150, 250);
        Host.Frame();
        controller.Pause();
        Host.Frame();
        // Positions are taken one frame after pausing, so the following second must leave them
        // unchanged.
        var (lionAt, rhinoAt) = (Play.Player.transform.position, rhino.transform.position);
        Host.Run(1);
        Assert.Equal((lionAt, rhinoAt), (Play.Player.transform.position, rhino.transform.position));
        // Pause also clears the walk and run flags, not just movement.
        Assert.False(Anim(rhino).GetBool("run") || Anim(Play.Player).GetBool("walk"));
    }

    [Fact]
    public void Attack_kills_an_animal_within_reach_and_its_area_gets_another()
    {
        var controller = Play.ToSafari();
        var enemies = Play.Get<EnemyManager>("EnemyManager");
        var rhino = Play.Wild("rhino", new Vector3(0, 0, 6));
        controller.Attack();
        Host.Frame();
        // One frame after the attack, the rhino is retagged Finish, plays its death animation, and
        // its area's count drops to 0.
        Assert.Equal(("Finish", true), (rhino.tag, Anim(rhino).GetBool("death")));
        Assert.Equal((1, 0), (controller.killedCnt, enemies.getEnemyCnt("rhino", 0)));
        // By 3.1 s the body is removed and a new rhino for area 0 spawns within one unit of (0, 0,
        // 40).
        Host.Run(3.1f);
        Assert.False(rhino);
        Assert.Equal(1, enemies.getEnemyCnt("rhino", 0));
        var next = Host.Objects.Last(o => o.tag == "rhino");
        Assert.Equal(0, next.GetComponent<ObjectManager>().getArea());
        Assert.InRange(Vector3.Distance(next.transform.position, new Vector3(0, 0, 40)), 0, 1);
        Play.NoFaults();
    }

    [Fact]
    public void Video_ad_counts_down_in_the_last_5_seconds_of_each_180()
    {
        var controller = Play.ToSafari();
        SetClock(controller, 177.1f);
        Host.Frame();
        // 2.9 s remain until 180, shown rounded up as 3.
        Assert.Equal("Video Ads in 3", controller.textAd.text);
        Host.Run(3);
        Assert.Contains("Unity Ads: video ad shown", Play.log);
        Assert.Equal(180, controller.playTimeCheck);
        Host.Frame();
        // The countdown text clears on the frame after the ad.
        Assert.Equal("", controller.textAd.text);
    }

    [Fact]
    public void Seven_kills_show_an_ad_after_3_seconds_and_skip_the_window_timed_ad()
    {
        var controller = Play.ToSafari();
        controller.killedCnt = 7;
        Host.Run(0.04f);
        // Seven kills start a 3-second countdown of their own, apart from the 180-second window.
        Assert.Equal("Video Ads in 3", controller.textAd.text);
        Host.Run(1.5f);
        Assert.Equal("Video Ads in 2", controller.textAd.text);
        Host.Run(1.5f);
        Assert.Single(Play.log, "Unity Ads: video ad shown");
        Assert.Equal((0, 1), (controller.killedCnt, controller.videoPlayed));

        SetClock(controller, 179.5f);
        Host.Run(1);
        Assert.Single(Play.log, "Unity Ads: video ad shown");
        // Because a video was already played, the window at 180 passes without a second ad;
        // passing it moves playTimeCheck to 180 and clears videoPlayed.
        Assert.Equal((180, 0), (controller.playTimeCheck, controller.videoPlayed));
    }

    [Fact]
    public void ShowAds_by_name_picks_the_network()
    {
        var controller = Play.ToSafari();
        controller.showAds("vungle");
        controller.showAds("unity");
        controller.showAds("adcolony");
        // Only the vungle and unity names show an ad; adcolony writes no ad line.
        Assert.Equal(new[] { "Vungle: video ad shown", "Unity Ads: video ad shown" }, Play.log.FindAll(l => l.EndsWith("ad shown")));
    }

    [Fact]
    public void Select_panel_slides_between_show_and_hide()
    {
        var controller = Play.ToSafari();
        var panel = GameObject.Find("SelectAnimal").transform;
        var button = Play.Get<Image>("BtnMove");
        controller.moveSelctAnimal();
        Assert.Equal("iconShow", button.sprite.name);
        Host.Run(1);
        // Showing slides the panel to y 900 within a second, and hiding brings it back to 600.
        Assert.Equal(900, panel.position.y, 1);
        controller.moveSelctAnimal();
        Assert.Equal("iconHide", button.sprite.name);
        Host.Run(1);
        Assert.Equal(600, panel.position.y, 1);
    }

    [Fact]
    public void ChangeAnimal_makes_that_animal_the_player_and_returns_the_old_one_to_AI()
    {
        var controller = Play.ToSafari();
        var lion = Play.Player;
        var rhino = GameObject.FindGameObjectWithTag("rhino");
        controller.changeAnimal("rhino");
        Assert.Equal(("player", "lion"), (rhino.tag, lion.tag));
        // The new player starts standing still under player control, while the old one goes back
        // to AI with its own tag.
        Assert.Equal((false, 0f, true), (Move(rhino).AI, Move(rhino).speed, Move(lion).AI));
        Assert.Equal(rhino.transform, Play.Get<cam_cs>("Main").target);
        controller.changeAnimal("lion");
        Assert.Equal(("rhino", "player"), (rhino.tag, lion.tag));
    }

    [Fact]
    public void Camera_follows_at_the_scaled_offset_freezes_turns_and_moves()
    {
        Play.ToSafari();
        var lion = Play.Player.transform;
        var cam = Play.Get<cam_cs>("Main");
        lion.localScale = new Vector3(2, 2, 2);
        Host.Run(0.5f);
        // At scale 2 the distance equals the length of (0, 6, −12), about 13.42.
        Assert.Equal(new Vector3(0, 6, -12).magnitude, Vector3.Distance(cam.transform.position, lion.position), 2);
        Assert.Equal(15, cam.transform.eulerAngles.x, 2);

        cam.rotate("left");
        Host.Frame();
        // Rotating left lowers the yaw by 2 degrees, to 358.
        Assert.Equal(358, cam.transform.eulerAngles.y, 2);

        cam.toggleCamera();
        var at = cam.transform.position;
        lion.position = new Vector3(10, 0, 10);
        Host.Frame();
        // toggleCamera freezes the camera, so moving the lion leaves it in place, while moveCamera
        // still steps it 0.3 forward.
        Assert.Equal(at, cam.transform.position);
        cam.moveCamera("foward");
        Assert.Equal(0.3f, Vector3.Distance(at, cam.transform.position), 3);
    }

    [Fact]
    public void Camera_switches_the_fog_when_it_crosses_the_water_level()
    {
        Play.ToSafari();
        var cam = Play.Get<cam_cs>("Main");
        cam.waterLevel = 100;
        Host.Frame();
        // A water level above the camera selects dense exponential fog with blue at 1; a level
        // below selects thin fog with blue at 0.7.
        Assert.Equal((0.1f, FogMode.Exponential, 1f), (RenderSettings.fogDensity, RenderSettings.fogMode, RenderSettings.fogColor.b));
        cam.waterLevel = -1;
        Host.Frame();
        Assert.Equal((0.005f, 0.7f), (RenderSettings.fogDensity, RenderSettings.fogColor.b));
    }

    [Fact]
    public void Animals_keep_to_the_ground_slide_off_slopes_and_slow_in_water()
    {
        Play.ToSafari();
        var lion = Play.Player.transform;
        lion.position = new Vector3(0, 5, 0);
        Host.Frame();
        Assert.Equal(0, lion.position.y, 3);

        var slope = new GameObject("Slope") { layer = 8 };
        slope.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        slope.transform.position = new Vector3(200, 0, 0);
        slope.transform.rotation = Quaternion.Euler(40, 0, 0);
        lion.position = new Vector3(200, 0, 0);
        Host.Run(2);
        // On the 40-degree slope on layer 8, the lion slides to z above 1.
        Assert.True(lion.position.z > 1);

        lion.position = new Vector3(-40, 0, 0);
        lion.rotation = Quaternion.identity;
        Drag(150, 250);
        Host.Run(0.1f);
        float z = lion.position.z;
        Host.Frame();
        Assert.True(Move(Play.Player).onwater);
        // On water, one running frame covers 0.16 units instead of 0.2.
        Assert.Equal(0.16f, lion.position.z - z, 3);
        lion.position = new Vector3(0, 0, 0);
        Host.Frame();
        Assert.False(Move(Play.Player).onwater);
    }

    [Fact]
    public void Tap_on_the_floor_walks_the_animal_there()
    {
        Play.ToSafari();
        var lion = Play.Player;
        Move(lion).Joistick = false;
        Move(lion).Touch = true;
        Host.Frame();
        // A ray from the screen centre onto the Floor layer gives the point the tap should lead
        // to.
        Physics.Raycast(Camera.main.ScreenPointToRay(new Vector2(640, 360)), out RaycastHit floor, 1000, LayerMask.GetMask("Floor"));
        Host.Click(new Vector2(640, 360));
        Host.Run(0.5f);
        Assert.Equal((0.05f, true), (Move(lion).speed, Anim(lion).GetBool("walk")));
        Host.Run(6);
        // The lion stops 1.4 to 1.5 units short of the tapped point and stands still.
        Assert.InRange(Vector3.Distance(lion.transform.position, floor.point), 1.4f, 1.5f);
        Assert.Equal((0f, false), (Move(lion).speed, Anim(lion).GetBool("walk")));
    }
}
