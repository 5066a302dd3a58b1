using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD's texts. GameManager sets them every frame through SetHUD; a money change shows
/// beside its amount until GameManager clears it.
/// </summary>
public class UI_PlayerHUD : MonoBehaviour
{
	public Text nameText;
	public Text healthText;
	public Text cashText;
	public Text bankText;
	public Text levelText;
	public Text timeText;

	static UI_PlayerHUD hud;

	void Awake()
	{
		hud = this;
	}

	public static void SetHUD(string name, float health, string bank, int bankMod, string cash, int cashMod, int level, int xp, float time)
	{
		if (hud == null)
		{
			return;
		}

		hud.nameText.text = name;
		hud.healthText.text = "Health: " + Mathf.Round(health);
		hud.cashText.text = "Cash: $" + cash + Change(cashMod);
		hud.bankText.text = "Bank: $" + bank + Change(bankMod);
		hud.levelText.text = Level(level, xp);
		hud.timeText.text = "Time played: " + GameManager.GetTimeString(time);
	}

	/// <summary>" (+500)" or " (-120)"; nothing when there is no change.</summary>
	public static string Change(int mod)
	{
		if (mod == 0)
		{
			return string.Empty;
		}
		return " (" + (mod > 0 ? "+" : string.Empty) + mod.ToString("n0") + ")";
	}

	public static string Level(int level, int xp)
	{
		return "Level " + level + " (" + xp + " xp)";
	}
}
