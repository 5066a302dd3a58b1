using UnityEngine;
using System.Collections.Generic;
#pragma warning disable 1587

/// <summary> Controls the game console </summary>
public class PConsole : MonoBehaviour
{
	/// <summary> Bool which controls whether or not the console is on </summary>
	public static bool on = false;

	/// <summary> Bool which controls wjether or not the console closes when you press enter </summary>
	public static bool stayOpen = false;
	
	/// <summary> Controls whether or not console commands are logged in the console </summary>
	public static bool logCommands = false;

	/// <summary>
	/// log always ends with "&gt; ", so the next entry follows a prompt.
	/// </summary>
	public static string log = "> ";
	public static string text = string.Empty;

	Vector2 scrollPosition = new Vector2();
	bool autoScrollView = true;

	/// <summary>
	/// Top edge of the 300 px window. At maxPos (-8) the window is nearly fully shown. At minPos
	/// (-450) it sits above the screen and is hidden.
	/// </summary>
	float pos = -400;
	float minPos = -450;
	float maxPos = -8;

	/// <summary> Function called for initialisation </summary>
	void Start ()
	{
	}

	/// <summary> Function called once every frame </summary>
	void Update ()
	{
		if (on)
		{
			// Moves a share of the remaining distance each frame. At 60 fps that is 0.0167 * 10,
			// about 17%.
			pos = Mathf.Lerp(pos, maxPos, Time.deltaTime * 10);
			// While open, and unless stayOpen is set, the cursor is unlocked every frame.
			if (!stayOpen)
			{
				GameManager.UnlockCursor();
				MenuScript.menu = -1;
			}
		}
		else
		{
			pos = Mathf.Lerp(pos, minPos, Time.deltaTime * 10);
		}
	}

	void OnGUI()
	{
		// The backquote toggle is read inside this block, so only admins can open the console.
		if (MenuScript.isAdmin == true)
		{
			// Resets to the default skin so that GUI.skin.box is the built-in box style.
			GUI.skin = null;
			//the console window
			GUILayout.BeginArea(new Rect(0, pos, Screen.width, 300));
			GUILayout.BeginVertical(GUI.skin.box, GUILayout.ExpandHeight(true));
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);

			//automatically scroll to the bottom of the console window
			if (autoScrollView == true)
			{
				// An oversized y value is clamped by the scroll view to its bottom.
				scrollPosition = new Vector2(0, 100000000);
			}
			//text with all the contents of the window
			GUILayout.Label(log, MenuScript.guiSkin.GetStyle("ConsoleLog"), GUILayout.ExpandHeight(true));
			//end the window
			GUILayout.EndScrollView();


			//check for button presses
			if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.BackQuote && MenuScript.isAdmin == true)
			{
				on = !on;
				GameManager.LockCursor();
			}
			// Input starting with "/" is logged and run as a command, and the command clears the
			// field only on success. Any other text is logged and cleared.
			if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return)
			{
				if (text.StartsWith("/"))
				{
					Log(text);
					Command(text);
				}
				else
				{
					Log(text, true);
				}
			}

			//text box at the bottom of the window
			GUILayout.BeginHorizontal();
			text = GUILayout.TextField(text);
			//remove the tilde character
			text = text.Replace("`", string.Empty);
			autoScrollView = GUILayout.Toggle(autoScrollView, "Auto scroll view", GUILayout.Width(110));
			GUILayout.EndHorizontal();


			//end the window
			GUILayout.EndVertical();
			GUILayout.EndArea();

			// Past 16000 characters the whole log is replaced with a notice instead of being
			// trimmed.
			if (log.Length > 16000)
			{
				log = "<color=red>> Maximum characters reached, clearing console</color>\n> ";
			}
		}
	}

	/// <summary> Logs a message to the console </summary>
	/// <param name='message'>
	/// The message to log
	/// </param>
	public static void Log(object message)
	{
		if (message != string.Empty)
		{
			log += message + "\n> ";
		}
	}

	/// <summary> Logs a message to the console and optionally deletes whatever is in the console text box. </summary>
	/// <param name='message'>
	/// The message to log
	/// </param>
	/// <param name='clear'>
	/// Whether or not to clear the console box
	/// </param>
	public static void Log(object message, bool clear)
	{
		Log(message);

		if (clear == true)
		{
			text = string.Empty;
		}
	}

	/// <summary>
	/// Logs an error to the console in red.
	/// </summary>
	/// <param name='reason'>
	/// The message to log
	/// </param>
	public static void LogError(object reason)
	{
		Log("<color=red>Error: " + reason + "</color>");
	}

	/// <summary>
	/// Logs an error to the console in red and optionally clears the console input field.
	/// </summary>
	/// <param name='reason'>
	/// The message to log
	/// </param>
	public static void LogError(object reason, bool clear)
	{
		LogError(reason);
		
		if (clear == true)
		{
			text = string.Empty;
		}
	}

	/// <summary>
	/// Debugs a string str in yellow.
	/// </summary>
	/// <param name='str'>
	/// The string to debug in yellow.
	/// </param>
	public static void DLog(object str)
	{
		Log("<color=yellow>Debug: " + str + "</color>");
	}

	public static void DLog()
	{
		DLog("debug code ran");
	}

	/// <summary>
	/// Processes a command.
	/// </summary>
	/// <param name='command'>
	/// The command to process
	/// </param>
	public static void Command(string command)
	{
		// StringSplitOptions.None keeps empty entries. For example, "/time  set 5" gives 4 parts
		// and fails the length check.
		string[] commands = SplitString(" ", command);

		//remove the slash from the command
		commands[0] = commands[0].Remove(0, 1);


		string correctUsage = string.Empty;

		#region Time command
		//time changing command
		correctUsage = "correct usage: /time <set/add> <float time>";

		if (commands[0] == "time")
		{
			if (commands.Length == 3)
			{
				if (commands[1] == "set")
				{
					float time;
				
					if (float.TryParse(commands[2], out time) == true)
					{
						DaylightCycle.time = time;
						Log("Set time to " + DaylightCycle.time);

						text = string.Empty;
					}
					else
					{
						LogError("error parsing string '" + commands[2] + "' to float");
					}
				}
				else if (commands[1] == "add")
				{
					float time;
					
					if (float.TryParse(commands[2], out time) == true)
					{
						Log("Added " + time + " time to " + DaylightCycle.time + " making it " + (DaylightCycle.time + time));
						DaylightCycle.time += time;

						text = string.Empty;
					}
					else
					{
						LogError("error parsing string '" + commands[2] + "' to float");
					}
				}
				else
				{
					LogError("there is no '" + commands[1] + "' option in the /time command, " + correctUsage);
				}
			}
			else
			{
				LogError(correctUsage);
				// A wrong argument count returns early and skips the logCommands echo.
				return;
			}
		}
		#endregion

		#region Spawn command
		//Spawn object
		correctUsage = "correct usage: /spawn <string dir> <Vector3 relative position> <bool photon>";

		if (commands[0] == "spawn")
		{
			if (commands.Length == 4)
			{
				Vector3 position = Vector3.zero;
				// The position is written as comma-separated values without spaces, such as
				// "0,2,5". It needs at least three parts, and any part that fails to parse becomes
				// 0.
				string[] vector3 = SplitString(",", commands[2]);

				float.TryParse(vector3[0], out position.x);
				float.TryParse(vector3[1], out position.y);
				float.TryParse(vector3[2], out position.z);

				// "true" or "t" in any case spawns over the network. Anything else spawns a local
				// copy through Resources.Load.
				if (CheckBool(commands[3]) == true)
				{
					PhotonNetwork.Instantiate(commands[1], GameManager.playerCamera.transform.position + position, Quaternion.identity, 0);
				}
				else
				{
					Instantiate(Resources.Load(commands[1]), GameManager.playerCamera.transform.position + position, Quaternion.identity);
				}
			}
			else
			{
				LogError(correctUsage);
				return;
			}
		}
		#endregion

		correctUsage = "correct usage: /clear";
		#region Clear command
		//clear log
		if (commands[0] == "clear")
		{
			log = "> ";
			text = string.Empty;
		}
		#endregion

		correctUsage = "correct usage: /stay <bool open>";
		#region Stay command
		//stay open
		if (commands[0] == "stay")
		{
			if (commands.Length == 2)
			{
				// bool.TryParse accepts only "true" or "false" in any case, and on failure it sets
				// stayOpen to false.
				if (bool.TryParse(commands[1], out stayOpen) == true)
				{
					text = string.Empty;
				}
				else
				{
					LogError(correctUsage);
				}
			}
			else
			{
				LogError(correctUsage);
				return;
			}
		}
		#endregion

		correctUsage = "correct usage: /logCommands <bool>";
		#region Log commands command

		//Log commands
		if (commands[0] == "logCommands")
		{
			if (commands.Length == 2)
			{
				if (bool.TryParse(commands[1], out logCommands) == true)
				{
					text = string.Empty;
				}
				else
				{
					LogError(correctUsage);
				}
			}
			else
			{
				LogError(correctUsage);
				return;
			}
		}

		#endregion

		correctUsage = "correct usage: /spam <int times>";
		#region Spam command
		if (commands[0] == "spam")
		{
			if (commands.Length == 2)
			{
				int times;

				if (int.TryParse(commands[1], out times) == true)
				{
					text = string.Empty;
				}
				else
				{
					LogError(correctUsage);
				}
				
				// If parsing failed, times is 0 and nothing is logged.
				for (int i = 0; i < times; i++)
				{
					Log(Random.Range(0, 99999999));
				}
			}
			else
			{
				LogError(correctUsage);
				return;
			}
		}
		#endregion

		//if we're logging commands, log all the commands
		if (logCommands == true)
		{
			// Echoes every part, including the command name, one per line.
			for (int i = 0; i < commands.Length; i++)
			{
				Log(commands[i]);
			}
		}
	}

	/// <summary>
	/// Checks if the string 'b' equals true
	/// </summary>
	/// <returns>
	/// True if the string 'b' equals true
	/// </returns>
	/// <param name='b'>
	/// string variable B
	/// </param>
	public static bool CheckBool(string b)
	{
		// Case-insensitive. Only "true" and "t" count as true.
		return (b.ToLower() == "true" || b.ToLower() == "t");
	}

	/// <summary>
	/// Splits the string 'haystack' by 'needle' and returns an array Strings.
	/// </summary>
	/// <returns>
	/// The split string.
	/// </returns>
	/// <param name="needle">
	/// String to split by
	/// </param>
	/// <param name="haystack">
	/// String to split
	/// </param>
	public static string[] SplitString(string needle, string haystack)
	{
		return haystack.Split(new string[] { needle }, System.StringSplitOptions.None);
	}
}
