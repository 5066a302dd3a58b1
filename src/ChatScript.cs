using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The room's chat, on a scene object with a PhotonView. Messages are kept here and the most recent
/// are drawn on screen while in a room.
/// </summary>
public class ChatScript : Photon.MonoBehaviour
{
	public static PhotonView pv;

	static List<string> messages = new List<string>();

	public int shownMessages = 6;

	void Awake()
	{
		pv = photonView;
		messages.Clear();
	}

	public static void AddMessage(string m)
	{
		messages.Add(m);
	}

	public static void SendChatRPC(PhotonTargets targets, string m)
	{
		pv.RPC("SendChatMessage", targets, m);
	}

	/// <summary>Shows the sender's name with the message.</summary>
	[RPC]
	void SendChatMessage(string m, PhotonMessageInfo info)
	{
		AddMessage(info.sender.name + ": " + m);
	}

	void OnGUI()
	{
		if (!PhotonNetwork.inRoom)
		{
			return;
		}

		GUILayout.BeginArea(new Rect(8, Screen.height - 200, 400, 150));
		for (int i = Mathf.Max(0, messages.Count - shownMessages); i < messages.Count; i++)
		{
			GUILayout.Label(messages[i]);
		}
		GUILayout.EndArea();
	}
}
