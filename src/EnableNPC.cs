using UnityEngine;

[AddComponentMenu("NPCs/Enable NPC")]
public class EnableNPC : MonoBehaviour {
	
	public MonoBehaviour NPCScript;
	public GameObject playerObj;
	public NPCType npcType;
	public string name;
	
	public enum NPCType {CarDealer, Dialogue, other};

	// Use this for initialization
	void OnEnable () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Both branches enable NPCScript and then switch this script off, so it acts on the first
		// Update only; without playerObj, GameManager.player is used.
		if (playerObj != null)
		{
			NPCScript.enabled = true;
			
			if (npcType == NPCType.CarDealer)
			{
				// The NPCScript object must carry the component matching npcType.
				NPCScript.GetComponent<NPC_CarDealer>().playerObj = playerObj; // set car dealer's player obj to playerObj
			}
			
			if (npcType == NPCType.Dialogue)
			{
				NPCScript.GetComponent<NPC_Dialogue>().StartDialogue(); // start a dialogue
			}
			
			enabled = false; // turn off this script
		}
		else
		{
			NPCScript.enabled = true;
			if (npcType == NPCType.CarDealer)
			{
				NPCScript.GetComponent<NPC_CarDealer>().playerObj = GameManager.player; // set car dealer's player obj
			}
			if (npcType == NPCType.Dialogue)
			{
				NPCScript.GetComponent<NPC_Dialogue>().StartDialogue(); // start a dialogue
			}
			Debug.Log("playerObj is null, using GameManager.player");
			
			enabled = false; // turn off this script
		}
		
		// Still logs on that frame; enabled = false only stops later Updates.
		Debug.Log("EnableNPC script still active");
	}
}
