/*
 * Runs a bank teller menu in OnGUI: menu 0 picks deposit or withdraw, 1 moves money from bank to
 * cash, and 2 moves it from cash to bank, each move happening only when the first GameManager call
 * returns true.
 */
using UnityEngine;

public class NPC_BankTeller : MonoBehaviour
{
	int menu = 0;
	string[] menuName = new string[] {"Main menu", "Withdraw", "Deposit"};

	int amount = 0;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnGUI()
	{
		GameManager.UnlockCursor();
		GameManager.OverrideGUI();
		GameManager.StartGUI();

		if (menu == 0)
		{
			GUILayout.Label("Welcome! Feel free to make any sized deposit or withdrawal.");

			if (GUILayout.Button("Deposit"))
			{
				// The menu checks below are separate ifs, so the chosen page already draws in this
				// same OnGUI pass.
				menu = 2;
			}

			if (GUILayout.Button("Withdraw"))
			{
				menu = 1;
			}

			if (GUILayout.Button("Close"))
			{
				GameManager.LockCursor();
				// Disabling the component stops OnGUI, so the teller stays closed until something
				// enables it again.
				enabled = false;
			}

			amount = 0;
		}

		// Read before the buttons so "all" moves the balance from this pass; e.g. with bank 500,
		// 500 goes to cash only if AddBank(-500, false) returns true.
		int playerCash = GameManager.cash;
		int playerBank = GameManager.bank;

		if (menu == 1)
		{
			// TryParse writes 0 when the text is not a number, so an empty field or letters show
			// as 0; a negative amount shows as 0 too.
			int.TryParse(GUILayout.TextField(amount.ToString()), out amount);
			amount = Mathf.Max(amount, 0);

			if (GUILayout.Button("Withdraw"))
			{
				if (GameManager.AddBank(-amount, false))
				{
					GameManager.AddCash(amount);
				}
			}

			if (GUILayout.Button("Withdraw all"))
			{
				if (GameManager.AddBank(-playerBank, false))
				{
					GameManager.AddCash(playerBank);
				}
			}

			GUILayout.Space(15);

			if (GUILayout.Button("Back"))
			{
				menu = 0;
			}
		}

		if (menu == 2)
		{
			int.TryParse(GUILayout.TextField(amount.ToString()), out amount);
			amount = Mathf.Max(amount, 0);

			if (GUILayout.Button("Deposit"))
			{
				if (GameManager.AddCash(-amount))
				{
					GameManager.AddBank(amount, false);
					amount = 0;
				}
			}

			if (GUILayout.Button("Deposit all"))
			{
				if (GameManager.AddCash(-playerCash))
				{
					GameManager.AddBank(playerCash, false);
					amount = 0;
				}
			}

			GUILayout.Space(15);

			if (GUILayout.Button("Back"))
			{
				menu = 0;
			}
		}

		GameManager.EndGUI();
	}
}
