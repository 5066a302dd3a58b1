/*
 * Checks the networked parts of the scene after joining. Remote bodies are kinematic while the
 * local player is not, trigger zones and the coin change the player's custom properties, and the
 * hub button removes its duplicate and disconnects. A second test copies the helicopter under the
 * same view ID with another owner, so its broken state must arrive by sync. The last test loads
 * every prefab found under the Resources folder and expects no logged error.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 37 (Photon helpers, state sync); rule: every prefab under Resources loads.</summary>
public class NetworkTests : Play
{
    [Fact]
    public void RemoteBodiesAreKinematicZonesSetTheTeamTheCoinScoresAndTheHubButtonDisconnects()
    {
        Join();
        Assert.True(Get<Rigidbody>("Remote Crate").isKinematic);
        Assert.False(Get<Rigidbody>("PlayerPrefab(Clone)").isKinematic);

        Do("trigger \"Red Zone\" PlayerPrefab(Clone)");
        Assert.Equal(PunTeams.Team.red, PhotonNetwork.player.customProperties["team"]);
        Do("trigger \"Blue Zone\" PlayerPrefab(Clone)");
        Assert.Equal(PunTeams.Team.blue, PhotonNetwork.player.customProperties["team"]);

        Do("trigger Coin PlayerPrefab(Clone)");
        // The coin raises the score to 1 and removes itself.
        Assert.Equal(1, PhotonNetwork.player.customProperties["score"]);
        Assert.Null(Find("Coin"));

        // The copy that loading the scene again makes goes; one button stays.
        Object.Instantiate(Find("Hub Button"));
        Do("frames 2");
        Assert.Single(System.Array.FindAll(Screen.Split('\n'), line => line.Contains("[To hub]")));
        Do("click To hub", "frames 2");
        Assert.False(PhotonNetwork.connected);
        Assert.False(PhotonNetwork.inRoom);
        // Going to the hub loads level 0 and removes the button.
        Assert.Equal(0, Application.loadedLevel);
        Assert.DoesNotContain("[To hub]", Screen);
    }

    [Fact]
    public void ObservedStateIsSyncedToACopyOwnedElsewhere()
    {
        Join();
        Face("Vehicle Kiosk");
        Press("Use");
        Do("click Spawn Helicopter", "click Close", "frames 2");
        // The copy shares the spawned helicopter's view ID but has owner 2, so it receives the
        // local helicopter's observed state.
        GameObject remote = (GameObject)Object.Instantiate(Resources.Load("Heli"), new Vector3(60, 0, 0), Quaternion.identity);
        remote.name = "Remote Heli";
        PhotonView view = remote.GetComponent<PhotonView>();
        view.viewID = Get<PhotonView>("Heli(Clone)").viewID;
        view.ownerId = 2;
        Do("frames 7");
        Assert.False(remote.GetComponent<HelicopterController>().isBroken);
        // A ground impact of 30 breaks the local helicopter, and seven frames later the copy shows
        // both flags.
        Do("collide Heli(Clone) Ground 30", "frames 7");
        Assert.True(remote.GetComponent<HelicopterController>().isBroken);
        Assert.True(remote.GetComponent<HelicopterController>().isRekt);
    }

    [Fact]
    public void EveryPrefabUnderResourcesLoadsWithoutErrors()
    {
        string folder = Path.Combine(Application.dataPath, "Resources");
        string[] files = Directory.GetFiles(folder, "*.prefab", SearchOption.AllDirectories);
        Assert.NotEmpty(files);
        foreach (string file in files)
        {
            // Resources.Load takes a path relative to the Resources folder, without its extension
            // and with forward slashes, such as Weapons/Pistol.
            string path = Path.ChangeExtension(Path.GetRelativePath(folder, file), null).Replace('\\', '/');
            Assert.True(Resources.Load(path) is GameObject, path);
        }
        Assert.DoesNotContain("[Error]", Log);
    }
}
