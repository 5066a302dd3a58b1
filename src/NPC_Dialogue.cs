/*
 * Enabling the component opens a dialogue box showing dialogue[dialogueNum] and unlocks the
 * cursor; Close hides it and locks the cursor again, while the component itself stays enabled.
 */
using UnityEngine;

public class NPC_Dialogue : Photon.MonoBehaviour
{
	public enum DialogueType
	{
		mission,
		dialogue
	}

	public string[] dialogue;
	bool isInDialogue = false;
	public int dialogueNum = 0;

	public bool loopDialogue = false;

	// Use this for initialization
	void OnEnable ()
	{
		// Since OnEnable starts it, the box reopens only after the component is disabled and
		// enabled again.
		StartDialogue();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnGUI()
	{
		if (isInDialogue)
		{
			GameManager.OverrideGUI();
			GameManager.StartGUI();

			GUILayout.Label(dialogue[dialogueNum]);

			if (GUILayout.Button("Close"))
			{
				EndDialogue();
			}

			GameManager.EndGUI();
		}
	}

	public void StartDialogue()
	{
		isInDialogue = true;
		GameManager.UnlockCursor();
	}
	
	public void EndDialogue()
	{
		isInDialogue = false;
		GameManager.LockCursor();
	}

	void StealCar()
	{
		MissionInfo.SetMission(MissionInfo.uGoToThe + MissionInfo.lUsedCarLot + " and " + MissionInfo.lGetA + MissionInfo.lCar + ".");
	}
}
