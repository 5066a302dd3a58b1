/*
 * Drives the menus and in-game UI of the loaded scene through text commands from the shared Play
 * base, then checks the rendered screen text and the game's static state. Each test starts from a
 * fresh scene. Tests that need a player call Join first; the others wait three frames for the main
 * menu. Admin-only features are reached through BecomeAdmin, which types the password that
 * MenuScript exposes. Console tests type into field 1 and press Return, while the bad-usage test
 * calls the console's Command method directly without joining.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 9: connecting, the main menu, joining, settings, credits, pause, spawn and debug menus, console.</summary>
public class MenuTests : Play
{
    [Fact]
    public void StartShowsConnectingThenMainMenu()
    {
        // The connecting text shows on the first frame, and two more frames bring the main menu
        // with its Join button.
        Do("frames 1");
        Assert.Contains("Connecting to cloud servers", Screen);
        Do("frames 2");
        Assert.Contains("Main menu", Screen);
        Assert.Contains("[Join]", Screen);
    }

    [Fact]
    public void PlayerNameIsCheckedAndSaved()
    {
        // An empty name shows a prompt and hides the Join button entirely.
        Do("frames 3", "field 1 ", "frames 1");
        Assert.Contains("Type a username.", Screen);
        Assert.DoesNotContain("[Join]", Screen);
        Do("field 1 two words", "frames 1");
        Assert.Contains("You can only use numbers", Screen);
        // A 21-character name is cut to its first 16 characters, both in memory and in the saved
        // preferences.
        Do("field 1 abcdefghijklmnopqrstu", "frames 1");
        Assert.Equal("abcdefghijklmnop", GameManager.playerName);
        Assert.Equal("abcdefghijklmnop", PlayerPrefs.GetString("playerName", null));
        Assert.Contains("[Join]", Screen);
    }

    [Fact]
    public void JoiningSpawnsThePlayerAndShowsTheHud()
    {
        Join();
        Assert.True(PhotonNetwork.inRoom);
        Assert.NotNull(GameManager.player);
        Assert.True(Find("HUD").GetActive());
        Assert.Contains("(Health) Health: 100", Screen);

        // Leaving through the pause menu and creating a private server named Test must end in a
        // room with a new player after 30 frames.
        Do("press Pause", "release Pause", "click Quit", "frames 1", "click Create private server...", "field 1 Test", "click Create \"Test\"", "frames 30");
        Assert.True(PhotonNetwork.inRoom);
        Assert.NotNull(GameManager.player);
    }

    [Fact]
    public void SettingsChangeQualityVolumeSensitivityAndFieldOfViewAndAreSaved()
    {
        // Slider 1 sets volume, slider 2 mouse acceleration and slider 4 field of view, and the
        // Mac button is expected to select quality level 0. Only acceleration and field of view
        // are checked in the saved preferences.
        Do("frames 3", "click Settings", "click Mac", "slide 1 0.5", "slide 2 0.2", "slide 4 100", "frames 1");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(0.2f, MenuScript.mouseAccl);
        Assert.Equal(100f, GameManager.fov);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("mouseAccl"));
        Assert.Equal(100f, PlayerPrefs.GetFloat("fov"));
        // A volume of 0.5 is shown as a percentage, 50%.
        Assert.Contains("Volume (50%)", Screen);
    }

    [Fact]
    public void CreditsLeadToTheContactScreenAndBack()
    {
        Do("frames 3", "click Credits", "frames 1");
        Assert.Contains("Programming:", Screen);
        Do("click Contact Brightline", "frames 1");
        Assert.Contains("contact@brightline.example", Screen);
        // Back from the contact screen returns to the credits, not to the main menu.
        Do("click Back", "frames 1");
        Assert.Contains("[Contact Brightline]", Screen);
    }

    [Fact]
    public void PauseMenuResumesKillsRespawnsAndQuits()
    {
        Join();
        Press("Pause");
        Assert.Contains("[Resume]", Screen);
        Do("click Resume");
        Assert.True(UnityEngine.Screen.lockCursor);
        Press("Pause");
        // Suicide leaves no player object until a Jump press respawns one at full health.
        Do("click Suicide", "frames 1");
        Assert.True(GameManager.isDead);
        Assert.Null(GameManager.player);
        Press("Jump");
        Assert.False(GameManager.isDead);
        Assert.Equal(100f, GameManager.player.GetComponent<PlayerCreated>().health);
        Press("Pause");
        Do("click Quit", "frames 1");
        Assert.False(PhotonNetwork.inRoom);
        // Quitting leaves the room and brings back the menu HUD.
        Assert.True(Find("Menu HUD").GetActive());
        Assert.Contains("Main menu", Screen);
    }

    [Fact]
    public void SpawnMenuPutsItemsInHandWaitsForNonAdminsAndOffersVehiclesToAdmins()
    {
        Join();
        Spawn("Spawn pistol");
        Assert.Equal("Pistol(Clone)", GameManager.grabItem.name);
        Spawn("Spawn UMP");
        // A second spawn that comes too soon is refused with a countdown message, and the pistol
        // stays in hand.
        Assert.Contains("more seconds", Screen);
        Assert.Equal("Pistol(Clone)", GameManager.grabItem.name);
        Assert.DoesNotContain("[Spawn heli]", Screen);
        BecomeAdmin();
        Spawn("Spawn heli");
        Assert.NotNull(Find("HueyLewis(Clone)"));
        // Spawning the helicopter from the menu must log no error from the menu's GUI code, and it
        // must relock the cursor.
        Assert.DoesNotContain("(in MenuScript.OnGUI)", Log);
        Assert.True(UnityEngine.Screen.lockCursor);
    }

    [Fact]
    public void DebugMenuNeedsThePasswordThenSetsTimeInvincibilityMoneyAndSpawnsOnClick()
    {
        Join();
        // A wrong password grants neither admin rights nor the Debug mode button.
        Do("press Pause", "release Pause", "click Debug", "field 1 wrong", "frames 1");
        Assert.False(MenuScript.isAdmin);
        Assert.DoesNotContain("Debug mode", Screen);
        Do("field 1 " + MenuScript.debugPasswordCorrect, "frames 1", "click Debug mode", "frames 1");
        Assert.True(MenuScript.isAdmin);
        Assert.True(GameManager.debug);
        Do("field 2 -5", "click Set time", "click Invincibility", "field 5 777", "click Set cash", "frames 1");
        // The time field accepts a negative value, and the comparison leaves room for float
        // rounding.
        Assert.True(DaylightCycle.time < -4.9f);
        Assert.True(MenuScript.isInvincible);
        Assert.Equal(777, GameManager.cash);
        GameManager.player.GetComponent<PlayerCreated>().Damage(50f);
        // While invincible, 50 damage leaves health at 100.
        Assert.Equal(100f, GameManager.playerHealth);
        // After choosing a prefab in spawn-on-click mode and going back, one Fire1 press places
        // it.
        Do("click Spawn entity on click", "frames 1", "click Effects/LaserDot.prefab", "click Back", "press Fire1", "frames 1");
        Assert.NotNull(Find("LaserDot(Clone)"));
    }

    [Fact]
    public void ConsoleRunsCommandsForAdmins()
    {
        Join();
        Do("key BackQuote", "frames 1");
        // The backquote key opens the console only for admins, and the 20 frames let it finish
        // opening.
        Assert.False(PConsole.on);
        BecomeAdmin();
        Do("key BackQuote", "frames 20");
        Assert.True(PConsole.on);
        Console("/time set 5");
        Assert.Equal(5f, DaylightCycle.time, 2);
        Console("/spawn Weapons/Pistol 0,0,2 false");
        Assert.NotNull(Find("Pistol(Clone)"));
        int lines = PConsole.log.Split('\n').Length;
        Console("/spam 3");
        // /spam 3 is expected to add four lines to the log.
        Assert.Equal(lines + 4, PConsole.log.Split('\n').Length);
        Console("/clear");
        // /clear leaves only the prompt.
        Assert.Equal("> ", PConsole.log);
        Console("/stay true");
        Console("/logCommands true");
        Console("/time add 1");
        Assert.True(PConsole.stayOpen);
        // /stay true keeps the console open. With logCommands on, each word of the next command is
        // echoed on its own prompt line.
        Assert.Contains("> time\n> add\n> 1\n", PConsole.log);
    }

    [Fact]
    public void ConsoleRejectsBadUsage()
    {
        // Runs without joining and calls the command parser directly to check each usage message.
        PConsole.Command("/time set");
        Assert.Contains("correct usage: /time <set/add> <float time>", PConsole.log);
        PConsole.Command("/time jump 5");
        Assert.Contains("there is no 'jump' option", PConsole.log);
        PConsole.Command("/time set soon");
        Assert.Contains("error parsing string 'soon' to float", PConsole.log);
        PConsole.stayOpen = true;
        // An unparsable bool sets stayOpen to false and prints the usage.
        PConsole.Command("/stay maybe");
        Assert.False(PConsole.stayOpen);
        Assert.Contains("correct usage: /stay <bool open>", PConsole.log);
        PConsole.Command("/spawn Weapons/Pistol 0,0,2");
        Assert.Contains("correct usage: /spawn", PConsole.log);
        PConsole.text = "hello";
        // Logging with the second argument true also empties the input text.
        PConsole.Log(PConsole.text, true);
        Assert.Equal(string.Empty, PConsole.text);
        // Of these two inputs, only "T" is read as true.
        Assert.True(PConsole.CheckBool("T"));
        Assert.False(PConsole.CheckBool("yes"));
    }
}
