// Stand-in for the networking plug-in (not the plug-in itself): network views, RPCs and state
// sync for one local client. An RPC runs the [RPC] methods whose parameters take its arguments,
// here at once for targets that include this client.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return PhotonView.Get(this); } }
    }
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender;

    public PhotonMessageInfo(PhotonPlayer sender)
    {
        this.sender = sender;
    }
}

/// <summary>Values written, then read back in the same order.</summary>
public class PhotonStream
{
    readonly List<object> values;
    int read;

    public PhotonStream(bool write, List<object> values)
    {
        isWriting = write;
        this.values = values;
    }

    public bool isWriting { get; private set; }

    public void SendNext(object obj) { values.Add(obj); }

    public object ReceiveNext() { return values[read++]; }
}

public class PhotonView : Photon.MonoBehaviour
{
    internal static int nextSceneID = 1;

    public int viewID;
    /// <summary>0 for a view of the scene, which is the master client's.</summary>
    public int ownerId;
    public Component observed;
    public ViewSynchronization synchronization;

    public static PhotonView Get(Component component)
    {
        return component.GetComponent<PhotonView>();
    }

    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
    }

    void Awake()
    {
        if (viewID == 0)
        {
            viewID = nextSceneID++;
        }
    }

    /// <summary>
    /// Checks that a method fits for every target, as the receivers would; runs it here for the
    /// targets that include this client.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogError("RPC " + methodName + " not sent: not in a room");
            return;
        }
        parameters = parameters ?? new object[1];
        List<KeyValuePair<UnityEngine.MonoBehaviour, MethodInfo>> calls = new List<KeyValuePair<UnityEngine.MonoBehaviour, MethodInfo>>();
        foreach (UnityEngine.MonoBehaviour script in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name == methodName && m.IsDefined(typeof(RPC), true) && Fits(m.GetParameters(), parameters))
                {
                    calls.Add(new KeyValuePair<UnityEngine.MonoBehaviour, MethodInfo>(script, m));
                }
            }
        }
        if (calls.Count == 0)
        {
            List<string> types = new List<string>();
            foreach (object p in parameters)
            {
                types.Add(p == null ? "null" : p.GetType().Name);
            }
            Debug.LogError("PhotonView " + viewID + " (" + name + ") has no RPC method " + methodName + " that takes (" + string.Join(", ", types) + ")");
            return;
        }
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered)
        {
            return;
        }
        foreach (KeyValuePair<UnityEngine.MonoBehaviour, MethodInfo> call in calls)
        {
            object[] args = parameters;
            if (call.Value.GetParameters().Length == parameters.Length + 1)
            {
                args = new object[parameters.Length + 1];
                parameters.CopyTo(args, 0);
                args[parameters.Length] = new PhotonMessageInfo(PhotonNetwork.player);
            }
            Engine.Invoke(call.Key, call.Value, args);
        }
    }

    /// <summary>Each argument goes into its parameter as it is (null into a class); a last PhotonMessageInfo is filled in.</summary>
    static bool Fits(ParameterInfo[] ps, object[] args)
    {
        int count = ps.Length;
        if (count == args.Length + 1 && ps[count - 1].ParameterType == typeof(PhotonMessageInfo))
        {
            count--;
        }
        if (count != args.Length)
        {
            return false;
        }
        for (int i = 0; i < count; i++)
        {
            Type t = ps[i].ParameterType;
            if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The views' state sync: each synced view of this client writes its observed script's state to
    /// the server; a view owned elsewhere reads the last state the server holds for its ID.
    /// </summary>
    internal static void SerializeAll()
    {
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
        {
            if (view.observed == null || view.synchronization == ViewSynchronization.Off)
            {
                continue;
            }
            List<object> state;
            PhotonStream stream;
            if (view.isMine)
            {
                state = new List<object>();
                stream = new PhotonStream(true, state);
                PhotonNetwork.states[view.viewID] = state;
            }
            else if (PhotonNetwork.states.TryGetValue(view.viewID, out state))
            {
                stream = new PhotonStream(false, state);
            }
            else
            {
                continue;
            }
            MethodInfo m = view.observed.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                Engine.Invoke(view.observed, m, new object[] { stream, new PhotonMessageInfo(PhotonNetwork.player) });
            }
        }
    }
}
