/*
 * Shows a player's chat. The owner types into an on-screen text field, and Return either focuses
 * it or sends the text. The text is wrapped in a rich-text size tag chosen by the talk mode and
 * sent by RPC to every copy. SetMessage restarts a display timer on each copy, and Update shows
 * the owner's screen text, or other players' attached text, until that time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerChat : Photon.MonoBehaviour
{
	private float xpos;
	/// <summary>
	/// Worked out once from the screen size when the component is created.
	/// </summary>
	private float ypos = Screen.height - 24;
	private float width;
	private float widthLerpSpeed = 0.2f;
	private float minWidth;
	private float maxWidth = Screen.width / 2;
	private float lerpWidth;

	private float height = 24;

	private float timeSinceChat;

	float timeStart = 0.5f;
	float timePerLetter = 0.2f;

	float timeTil;

	string chat = string.Empty;

	private bool chatboxFocused;
	private int talkMode;

	private Text screenText;
	public Text text;

	private PhotonView pv;

	// 글자 크기 변경.
	private int maxLength = 100;
	private float size = 100;
	private float smallSize = 50;
	private float largeSize = 400;

	// Use this for initialization
	void Start()
	{
		pv = PhotonView.Get(this);
		screenText = GameObject.Find("ChatText").GetComponent<Text>();
		screenText.text = string.Empty;

		text.text = string.Empty;
	}

	// Update is called once per frame
	void Update()
	{
		if (pv.isMine)
		{
			if (screenText == null)
			{
				screenText = GameObject.Find("ChatText").GetComponent<Text>();
			}

			if (Input.GetButtonDown("Talk"))
			{
				talkMode = 0;
			}
			if (Input.GetButtonDown("Yell"))
			{
				talkMode = 1;
			}
			if (Input.GetButtonDown("Whisper"))
			{
				talkMode = 2;
			}
		}

		timeSinceChat += Time.deltaTime;

		// Once timeTil has passed since the last message, the owner's screen text or other
		// players' attached text is hidden.
		if (timeSinceChat > timeTil)
		{
			if (pv.isMine)
			{
				screenText.enabled = false;
			}
			if (!pv.isMine)
			{
				text.enabled = false;
			}
		}
		else
		{
			if (pv.isMine)
			{
				screenText.enabled = true;
			}
			if (!pv.isMine)
			{
				text.enabled = true;
			}
		}

		if (chatboxFocused)
		{
			lerpWidth = maxWidth;
		}
		else
		{
			lerpWidth = minWidth;
		}

		// The box width moves 20% of the way per frame between minWidth and half the screen width.
		width = Mathf.Lerp(width, lerpWidth, widthLerpSpeed);
	}

	void OnGUI()
	{
		if (pv.isMine)
		{
			// Inside the box, Return sends any text and drops focus; anywhere else, it focuses the
			// box.
			if (Event.current.type == EventType.keyDown && Event.current.keyCode == KeyCode.Return && pv.isMine)
			{
				if (GUI.GetNameOfFocusedControl() == "chatbox")
				{
					if (chat != string.Empty)
					{
						if (talkMode == 0)
						{
							// With a size of 100, "hi" becomes <size=100>hi</size>.
							chat = "<size=" + size + ">" + chat + "</size>";
						}
						if (talkMode == 1)
						{
							chat = "<size=" + largeSize + ">" + chat + "</size>";
						}
						if (talkMode == 2)
						{
							chat = "<size=" + smallSize + ">" + chat + "</size>";
						}

						SendMessage(chat);
					}

					GUI.FocusControl(string.Empty);
				}
				else
				{
					GUI.FocusControl("chatbox");
				}
			}

			if (GUI.GetNameOfFocusedControl() == "chatbox")
			{
				chatboxFocused = true;
			}
			else
			{
				chatboxFocused = false;
			}

			GUI.SetNextControlName("chatbox");
			chat = GUI.TextField (new Rect (xpos - 4 + 4 * (width / maxWidth), ypos, width, height), chat);
			string mode = string.Empty;
			if (talkMode == 0)
			{
				mode = "Talk";
			}
			if (talkMode == 1)
			{
				mode = "Yell";
			}
			if (talkMode == 2)
			{
				mode = "Whisper";
			}

			GUI.Label(new Rect(xpos + width + 4, ypos, 64, height), mode);

			// Trims the typed text to 100 characters; the size tag added when sending is not
			// counted.
			if (chat.Length > maxLength)
			{
				chat = chat.Remove(maxLength);
			}
		}
	}

	void SendMessage(string t)
	{
		pv.RPC("SetMessage", PhotonTargets.All, t);

		screenText.text = t;
		chat = string.Empty;
	}

	[RPC]
	void SetMessage(string t)
	{
		timeSinceChat = 0;

		// The tag counts toward the time: "<size=100>hi</size>" has 19 characters, so it shows for
		// 0.5 + 0.2 × 19 = 4.3 s.
		timeTil = timeStart + (timePerLetter * t.Length);

		text.text = t;
	}
}
