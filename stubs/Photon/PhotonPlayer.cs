// Stand-in for the networking plug-in (not the plug-in itself): players, their custom properties,
// and the team and score helpers the scripts call on them.
using System.Collections;
using UnityEngine;

public class PhotonPlayer
{
    public readonly int ID;
    public string name;
    public readonly Hashtable customProperties = new Hashtable();

    public PhotonPlayer(int id, string name)
    {
        ID = id;
        this.name = name;
    }

    /// <summary>Kept as the "team" property; the server reports the change in the log.</summary>
    public void SetTeam(PunTeams.Team team)
    {
        customProperties["team"] = team;
        Debug.Log("Player " + name + " is now in team " + team);
    }

    /// <summary>Adds to the "score" property; the server reports the new score in the log.</summary>
    public void AddScore(int scoreToAdd)
    {
        int score = customProperties["score"] is int ? (int)customProperties["score"] : 0;
        customProperties["score"] = score + scoreToAdd;
        Debug.Log("Player " + name + " has score " + (score + scoreToAdd));
    }
}

public class PunTeams
{
    public enum Team
    {
        none,
        red,
        blue
    }
}
