/*
 * Drives the world's shared systems through input and frame steps and checks what the screen, the
 * renderers and the global settings show. These systems are the day cycle and water, chat, the
 * camera and the objects that follow it, the HUD, quality-based detail, timed effects, and the two
 * time-string formatters. Waits are given as frame counts, so each check falls inside a window
 * that the expected timing must hit. The last two tests call the static time formatters directly,
 * with no scene. The test that starts with the game unjoined checks the banner before joining.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 32 to 36: day and night, underwater, chat, camera, HUD, level of detail and timed helpers; then the chat and time-string rules.</summary>
public class WorldTests : Play
{
    /// <summary>Opens the chat box with Return, types the text and sends it with Return.</summary>
    static void Say(string text)
    {
        Do("key Return", "field 1 " + text, "key Return", "frames 1");
    }

    static int Count(string name)
    {
        int n = 0;
        // FindObjectsOfType returns only active objects, so objects that are inactive but not
        // destroyed are not counted.
        foreach (Object o in Object.FindObjectsOfType(typeof(Transform)))
        {
            if (o.name == name)
            {
                n++;
            }
        }
        return n;
    }

    [Fact]
    public void NightFallsHoursPassAndWaterFogsTheCamera()
    {
        Join();
        // Negative times are afternoon and evening: -6 reads as 6 pm. Over 600 frames the clock is
        // expected to move forward by only 0.1 to 0.3 hours.
        DaylightCycle.time = -6f;
        Light sun = Find("Sun").GetComponent<Light>();
        Material sky = Get<DaylightCycle>("Sun").sky;
        float fog = RenderSettings.fogColor.r;
        float ambient = RenderSettings.ambientLight.r;
        Do("frames 600");
        Assert.False(DaylightCycle.isDay);
        Assert.InRange(DaylightCycle.time, -5.9f, -5.7f);
        Assert.True(sun.intensity < 0.45f);
        Assert.True(RenderSettings.fogColor.r < fog && RenderSettings.ambientLight.r < ambient);
        Assert.True(sky.GetFloat("_Blend") > 0.1f);

        // The test starts just before 5 am so that the hour rolls over. The change is logged,
        // isDay turns true, and the time reads "05:00 am".
        DaylightCycle.time = 4.999f;
        Do("frames 10");
        Assert.True(DaylightCycle.isDay);
        Assert.Contains("[Log] Hour changed! (5)", Log);
        Assert.Equal("05:00 am", DaylightCycle.GetTimeString(DaylightCycle.time));

        // Below y -7.5 the camera turns on fog and the underwater audio and turns off the day
        // audio. Moving back up reverses all three.
        Do("move PlayerPrefab(Clone) 0 -10 120", "frames 30");
        Assert.True(Find("Player Camera").transform.position.y < -7.5f);
        Assert.True(RenderSettings.fog);
        Assert.True(Get<AudioSource>("Below").enabled);
        Assert.False(Get<AudioSource>("Day").enabled);
        Do("move PlayerPrefab(Clone) 0 1 0", "frames 30");
        Assert.False(RenderSettings.fog);
        Assert.True(Get<AudioSource>("Day").enabled);
    }

    [Fact]
    public void ChatIsShownForItsLengthAndLeavingIsAnnounced()
    {
        Join();
        Say("hello");
        // Talk mode wraps text in size 100. Here the sent text "<size=100>hello</size>" has 22
        // characters, and 0.5 + 0.2 × 22 = 4.9 s, which falls between the 280 and 300 frame
        // checks.
        Assert.Contains("(ChatText) <size=100>hello</size>", Screen);
        Do("frames 280");
        Assert.Contains("(ChatText)", Screen);
        Do("frames 20");
        Assert.DoesNotContain("(ChatText)", Screen);

        // The test quits to the menu and joins again, and the player's own departure is then shown
        // in chat.
        Do("press Pause", "release Pause", "click Quit", "frames 2", "click Join", "frames 30");
        Assert.Contains(GameManager.playerName + ": left the room", Screen);
    }

    [Fact]
    public void CameraFollowsShakesAndHelpersTrackIt()
    {
        Vector3 menuCam = Find("Menu Camera").transform.position;
        Vector3 drone = Find("Drone").transform.position;
        Join();
        Transform cam = Find("Player Camera").transform;
        Transform player = Find("PlayerPrefab(Clone)").transform;
        Assert.True(Vector3.Distance(cam.position, player.position) < 0.1f);
        Assert.NotEqual(menuCam, Find("Menu Camera").transform.position);
        Assert.False(Get<FaceCamera>("Billboard").enabled);

        BecomeAdmin();
        Do("press Pause", "release Pause", "click Debug", "click Debug mode", "click Smack camera (bobble)", "frames 5");
        // The absolute dot product is used because q and -q are the same rotation. Just under 1
        // means the camera is tilted away from the player, and it settles back within 120 frames.
        Assert.True(Mathf.Abs(Dot(cam.rotation, player.rotation)) < 0.9999f);
        Do("frames 120");
        Assert.True(Mathf.Abs(Dot(cam.rotation, player.rotation)) > 0.99999f);

        Do("frames 60");
        Transform billboard = Find("Billboard").transform;
        Assert.True(Get<FaceCamera>("Billboard").enabled);
        // The billboard's forward points away from the camera, while the dealer turns only on the
        // ground plane to face it.
        Assert.True(Dot(billboard.forward, Unit(cam.position - billboard.position)) < -0.99f);
        Transform dealer = Find("Car Dealer").transform;
        Vector3 toCam = cam.position - dealer.position;
        Assert.True(Dot(dealer.forward, Unit(new Vector3(toCam.x, 0f, toCam.z))) > 0.99f);
        // Within 180 frames the drone is expected to cover more than half its starting distance to
        // the camera.
        Assert.True(Vector3.Distance(Find("Drone").transform.position, cam.position) < Vector3.Distance(drone, cam.position) / 2f);
        Transform flag = Find("Flag").transform;
        Assert.True(flag.position.y > 7f);
        Assert.InRange(flag.eulerAngles.y, 45f, 90f);

        // Axes that are not lerped stay where they are.
        LerpToObj lerp = Get<LerpToObj>("Drone");
        lerp.lerpX = false;
        lerp.lerpZ = false;
        lerp.transform.position = new Vector3(3, 4, -3);
        lerp.transform.eulerAngles = new Vector3(20, 0, 10);
        Do("frames 1");
        // The drone's x and z position stay put, and so do its x and z rotation.
        Assert.Equal(3, lerp.transform.position.x, 3);
        Assert.Equal(-3, lerp.transform.position.z, 3);
        Assert.Equal(20, lerp.transform.eulerAngles.x, 1);
        Assert.Equal(10, lerp.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void HudShowsHealthFadesHidesAndFlashesWhiteThenBlack()
    {
        Do("frames 3");
        Assert.Contains("(Banner) Not in a room", Screen);
        Join();
        Assert.DoesNotContain("(Banner)", Screen);
        Assert.False(Get<Image>("Crosshair").enabled);
        Face("Crate");
        Assert.True(Get<Image>("Crosshair").enabled);
        BecomeAdmin();
        Spawn("Spawn HE grenade");
        // Health must still read 100 with no bleeding once the grenade's 320 frames have passed.
        Do("press Fire1", "release Fire1", "move grenadeHE(Clone) 0 1 -20.2", "frames 320"); // reaches the player's body, not its centre
        Assert.Equal(100f, GameManager.playerHealth);
        Assert.False(GameManager.playerBleeding);

        GameManager.playerHealth = 60;
        Do("frames 120");
        // At 60 health the bar is 120 wide. After 360 more frames the health text has faded to an
        // alpha between 0 and 1, and F5 removes it.
        Assert.InRange(Get<RectTransform>("Health Bar").sizeDelta.x, 119.9f, 120.1f);
        Do("frames 360");
        Assert.Matches(@"\(Health\) Health: 60 \[alpha 0\.\d\d\]", Screen);
        Do("key F5");
        Assert.DoesNotContain("(Health)", Screen);

        Spawn("Spawn flash grenade");
        Press("Fire1");
        // The flash grenade is placed close to the player, and the white overlay is expected to be
        // nearly opaque by 300 frames.
        Do("move grenadeFlash(Clone) 0 1 -1.2", "frames 300");
        Assert.True(Get<Image>("White Screen").color.a > 0.9f);

        Do("press Pause", "release Pause", "click Suicide", "frames 60");
        Assert.True(Get<Image>("Black Screen").color.a > 0.95f);
    }

    [Fact]
    public void DetailHiddenAtLowQualityAndTimedHelpersRun()
    {
        Assert.False(Get<MeshRenderer>("Spawn Point").enabled);
        // The Mac quality setting hides the tower's renderer, and Ultra shows it again.
        Do("frames 3", "click Settings", "click Mac", "frames 30");
        Assert.False(Get<MeshRenderer>("Tower").enabled);
        Do("click Ultra", "click Back", "frames 30");
        Assert.True(Get<MeshRenderer>("Tower").enabled);

        AudioSource bell = Get<AudioSource>("Church Bell");
        Do("frames 220");
        // The bell begins between 220 and 240 frames after the start.
        Assert.False(bell.isPlaying);
        Do("frames 20");
        Assert.True(bell.isPlaying);

        Join();
        BecomeAdmin();
        Spawn("Spawn smoke grenade");
        Press("Fire1");
        Spawn("Spawn HE grenade");
        Press("Fire1");
        Do("frames 300");
        Assert.Equal(1, Count("SmokeCloud(Clone)"));
        // An HE explosion is expected to leave 7 to 11 debris pieces, all gone within 130 frames.
        // The smoke cloud lasts longer but is gone within 1200 more frames.
        Assert.InRange(Count("ExplosionDebris(Clone)"), 7, 11);
        Transform debris = Find("ExplosionDebris(Clone)").transform;
        float y0 = debris.position.y;
        Do("frames 30");
        float y1 = debris.position.y;
        Do("frames 30");
        // The change in height over the second 30 frames is lower than over the first, as gravity
        // gives.
        Assert.True(debris.position.y - y1 < y1 - y0);
        Do("frames 70");
        Assert.Equal(0, Count("ExplosionDebris(Clone)"));
        Do("frames 1200");
        Assert.Equal(0, Count("SmokeCloud(Clone)"));

        Material screen = Get<MeshRenderer>("Video Screen").material;
        HashSet<string> shown = new HashSet<string>();
        // The screen is sampled for 120 frames, and it must show more than one texture whose name
        // begins with "frame".
        for (int i = 0; i < 120; i++)
        {
            Do("frames 1");
            shown.Add(screen.mainTexture.name);
        }
        Assert.True(shown.Count > 1);
        Assert.All(shown, frame => Assert.StartsWith("frame", frame));
    }

    [Fact]
    public void ChatModesSetTheSizeAndLongTextIsCut()
    {
        Join();
        // Yell sets size 400 and Whisper sets size 50. Talk returns to size 100 and cuts a
        // 150-character message to 100.
        Press("Yell");
        Say("hey");
        Assert.Contains("Yell", Screen);
        Assert.Contains("(ChatText) <size=400>hey</size>", Screen);
        Press("Whisper");
        Say("psst");
        Assert.Contains("(ChatText) <size=50>psst</size>", Screen);
        Press("Talk");
        Say(new string('x', 150));
        string sent = "<size=100>" + new string('x', 100) + "</size>";
        Assert.Contains("(ChatText) " + sent, Screen);
        // 0.5 s and 0.2 s a character of the sent text: 117 characters show for 23.9 s.
        Do("frames 1425");
        Assert.Contains("(ChatText)", Screen);
        Do("frames 20");
        Assert.DoesNotContain("(ChatText)", Screen);
    }

    [Fact]
    public void DaylightTimeStringReadsAsAClock()
    {
        Assert.Equal("08:15 am", DaylightCycle.GetTimeString(8.25f));
        // 10.125 hours is 10 hours and 7.5 minutes. The half minute is dropped, giving "07". Hour
        // 0 reads as 12 am.
        Assert.Equal("10:07 am", DaylightCycle.GetTimeString(10.125f));
        Assert.Equal("12:30 am", DaylightCycle.GetTimeString(0.5f));
        // A negative time t reads as hour 12 + t, in pm: -11.5 gives 12:30 pm and -4.75 gives
        // 07:15 pm.
        Assert.Equal("12:30 pm", DaylightCycle.GetTimeString(-11.5f));
        Assert.Equal("07:15 pm", DaylightCycle.GetTimeString(-4.75f));
        Assert.Equal("01:30 pm", DaylightCycle.GetTimeString(-10.5f));
        // Half an hour after 01:30 pm comes 02:00 pm, not 01:00 pm again.
        Assert.Equal("02:00 pm", DaylightCycle.GetTimeString(-10f));
    }

    [Fact]
    public void PlayedTimeStringIsHoursMinutesSeconds()
    {
        // Seconds become H:MM:SS with fractions dropped. 3725 s is 1 h 2 min 5 s. Hours are not
        // wrapped, so 360000 s reads as 100 hours.
        Assert.Equal("0:00:00", GameManager.GetTimeString(0f));
        Assert.Equal("0:01:01", GameManager.GetTimeString(61.9f));
        Assert.Equal("1:02:05", GameManager.GetTimeString(3725f));
        Assert.Equal("0:59:59", GameManager.GetTimeString(3599.5f));
        Assert.Equal("100:00:00", GameManager.GetTimeString(360000f));
    }
}
