/*
 * Keeps the most recently woken stats panel in a static field so the static SetHUD can fill its
 * five texts; until some panel has run Awake, SetHUD does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The main menu's stats panel; GameManager sets it every frame through SetHUD.</summary>
public class UI_MenuStats : MonoBehaviour
{
	public Text nameText;
	public Text cashText;
	public Text bankText;
	public Text levelText;
	public Text timeText;

	static UI_MenuStats stats;

	void Awake()
	{
		stats = this;
	}

	public static void SetHUD(string name, string bank, string cash, int level, int xp, float time)
	{
		if (stats == null)
		{
			return;
		}

		stats.nameText.text = name;
		stats.cashText.text = "Cash: $" + cash;
		stats.bankText.text = "Bank: $" + bank;
		// Level 3 with 120 xp reads "Level 3 (120 xp)".
		stats.levelText.text = UI_PlayerHUD.Level(level, xp);
		stats.timeText.text = "Time played: " + GameManager.GetTimeString(time);
	}
}
