// Stand-in for the networking plug-in and its server (not the plug-in itself): one local client and
// an in-process server. Connecting, joining and creating rooms happen over the next frames;
// callbacks are sent to every script.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomOptions
{
    public int maxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

/// <summary>The room this client is in; the scripts only ask whether there is one.</summary>
public class Room
{
}

public static class PhotonNetwork
{
    static PhotonPlayer local;
    static Room current;
    static bool connecting;
    static int connectFrame;
    static bool isConnected;
    static bool isReady;
    static Action pending;
    static int nextViewID;
    static readonly List<GameObject> instantiated = new List<GameObject>();
    /// <summary>The server's copy of each view's last written state.</summary>
    internal static readonly Dictionary<int, List<object>> states = new Dictionary<int, List<object>>();

    static PhotonNetwork()
    {
        Engine.Resetting += Reset;
        Reset();
    }

    static void Reset()
    {
        local = new PhotonPlayer(1, string.Empty);
        current = null;
        connecting = false;
        isConnected = false;
        isReady = false;
        pending = null;
        nextViewID = 1;
        instantiated.Clear();
        states.Clear();
        PhotonView.nextSceneID = 1;
    }

    public static bool connected { get { return isConnected; } }
    public static bool connectedAndReady { get { return isConnected && isReady; } }
    public static PhotonPlayer player { get { return local; } }
    public static Room room { get { return current; } }
    public static bool inRoom { get { return current != null; } }
    public static bool isMasterClient { get { return current != null; } }

    public static string playerName
    {
        get { return local.name; }
        set { local.name = value; }
    }

    /// <summary>Connected on the next frame, ready for rooms on the one after.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (GameObject.Find("PhotonMono") == null)
        {
            new GameObject("PhotonMono").AddComponent<PhotonHandler>();
        }
        connecting = true;
        connectFrame = Time.frameCount;
        return true;
    }

    /// <summary>Run each frame by the handler: the connection's steps, the queued room operation, state sync.</summary>
    internal static void Tick()
    {
        if (connecting && Time.frameCount > connectFrame)
        {
            if (!isConnected)
            {
                isConnected = true;
            }
            else
            {
                connecting = false;
                isReady = true;
                Engine.Broadcast("OnConnectedToMaster");
            }
        }
        Action operation = pending;
        pending = null;
        if (operation != null)
        {
            operation();
        }
        if (current != null && Time.frameCount % 6 == 0)
        {
            PhotonView.SerializeAll();
        }
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return Queue(Enter);
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return Queue(Enter);
    }

    /// <summary>A room exists while someone is in it: here, only while this client is.</summary>
    public static bool JoinRoom(string roomName)
    {
        return Queue(() =>
        {
            Debug.LogWarning("JoinRoom failed: no room named \"" + roomName + "\"");
            Engine.Broadcast("OnPhotonJoinRoomFailed");
        });
    }

    static bool Queue(Action operation)
    {
        if (!connectedAndReady || current != null)
        {
            Debug.LogError("Room operation refused: " + (current != null ? "already in a room" : "not connected"));
            return false;
        }
        pending = operation;
        return true;
    }

    static void Enter()
    {
        current = new Room();
        Engine.Broadcast("OnJoinedRoom");
    }

    /// <summary>Destroys the objects this client instantiated, then tells every script.</summary>
    public static bool LeaveRoom()
    {
        if (current == null)
        {
            return false;
        }
        foreach (GameObject go in instantiated)
        {
            UnityEngine.Object.Destroy(go);
        }
        instantiated.Clear();
        states.Clear();
        current = null;
        Engine.Broadcast("OnLeftRoom");
        return true;
    }

    public static void Disconnect()
    {
        LeaveRoom();
        connecting = false;
        isConnected = false;
        isReady = false;
        Engine.Broadcast("OnDisconnectedFromPhoton");
    }

    /// <summary>Loads the prefab through Resources; the copy is this client's before its Awake runs.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (current == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate of " + prefabName + " outside a room");
            return null;
        }
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate: no prefab " + prefabName);
            return null;
        }
        GameObject go = (GameObject)Engine.Clone(prefab, position, rotation, copy =>
        {
            foreach (PhotonView view in copy.GetComponentsInChildren<PhotonView>(true))
            {
                view.ownerId = local.ID;
                view.viewID = local.ID * 1000 + nextViewID++;
            }
        });
        instantiated.Add(go);
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
        {
            Debug.LogError("PhotonNetwork.Destroy of null");
            return;
        }
        instantiated.Remove(targetGo);
        UnityEngine.Object.Destroy(targetGo);
    }
}

/// <summary>The hidden object that runs the stand-in each frame, as the plug-in's own does.</summary>
internal class PhotonHandler : UnityEngine.MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.Tick();
    }
}
