using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 9: connecting, the main menu, joining, settings, credits, pause, spawn and debug menus, console.</summary>
public class MenuTests : Play
{
    [Fact]
    public void StartShowsConnectingThenMainMenu()
    {
        Do("frames 1");
        Assert.Contains("Connecting to cloud servers", Screen);
        Do("frames 2");
        Assert.Contains("Main menu", Screen);
        Assert.Contains("[Join]", Screen);
    }

    [Fact]
    public void PlayerNameIsCheckedAndSaved()
    {
        Do("frames 3", "field 1 ", "frames 1");
        Assert.Contains("Type a username.", Screen);
        Assert.DoesNotContain("[Join]", Screen);
        Do("field 1 two words", "frames 1");
        Assert.Contains("You can only use numbers", Screen);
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
        Assert.True(Find("HUD").activeSelf);
        Assert.Contains("(Health) Health: 100", Screen);
    }
}
