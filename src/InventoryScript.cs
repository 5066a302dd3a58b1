/*
 * Keeps a six-slot inventory of item names and shows them on a sliding GUI panel. While the panel
 * is open, keys 1 to 6 put the held GameManager.grabItem into a slot, take a stored item back out,
 * or swap the two. Stored items are destroyed over the network and later respawned from their
 * ItemList path.
 */
using UnityEngine;

public class InventoryScript : MonoBehaviour {
	/// <summary>
	/// Static, so every instance shares the slots; column 0 holds the ItemList name and column 1 a
	/// key's id, which is passed to SpawnItem on take-out.
	/// </summary>
	public static string[,] slots = new string[6,2];
	
	public AnimationCurve movementCurve;
	
	private bool isOpen = false;
	
	private float guiPos;
	
	private float guiMult = 200f;
	private float guiAdd = -200f;
	private float guiSpeed = 0.1f;
	
	void Start () {

	}
	
	void Update () {
		if(isOpen) {
			if(Input.GetKeyDown(KeyCode.Alpha1)) {
				ToggleSlot(0);
			}
			if(Input.GetKeyDown(KeyCode.Alpha2)) {
				ToggleSlot(1);
			}
			if(Input.GetKeyDown(KeyCode.Alpha3)) {
				ToggleSlot(2);
			}
			if(Input.GetKeyDown(KeyCode.Alpha4)) {
				ToggleSlot(3);
			}
			if(Input.GetKeyDown(KeyCode.Alpha5)) {
				ToggleSlot(4);
			}
			if(Input.GetKeyDown(KeyCode.Alpha6)) {
				ToggleSlot(5);
			}
		}
		
		if(isOpen) {
			// Moves 0.1 per frame, so a full open or close takes 10 frames.
			guiPos = Mathf.MoveTowards(guiPos, 1, guiSpeed);
		} else {
			guiPos = Mathf.MoveTowards(guiPos, 0, guiSpeed);
		}
		
		if(Input.GetButtonDown("Inventory")) {
			isOpen = !isOpen;
		}
	}
	
	void OnGUI() {
		if (GameManager.playerHealth > 0 && PhotonNetwork.inRoom) {
			// x is -200 plus 200 times the curve at guiPos, so a curve running from 0 to 1 slides
			// the panel from x -200 to 0.
			GUILayout.BeginArea(new Rect((guiAdd+(movementCurve.Evaluate(guiPos)*(guiMult))), (Screen.height-500)/2, 200, 600));
			GUILayout.BeginVertical("box", GUILayout.ExpandHeight(false));
			
			for(int i = 0; i<slots.GetLength(0); i++) {
				// Each label uses the display name from column 1 of ItemList.
				GUILayout.Label((i+1)+". " + GetItemInfo(slots[i,0],1 ));
			}
			

			
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
    }
	
	public static string GetItemName() {
		return GameManager.grabItem.GetComponent<UseItem>().name;
	}
	
	public static string GetKeyID() {
		return GameManager.grabItem.GetComponent<KeyScript>().id;
	}
	
	public void ToggleSlot(int slot) {
		string s = slots[slot,0];
		GameObject item = GameManager.grabItem;
		// Four cases, chosen by whether the slot and the hand hold something; when both are empty
		// it only logs.
		if(s == null && item == null) {
			Debug.Log("s is null and item is null");
		}
		
		if(s != null && item == null) {
			Debug.Log("s is not null and item is null");
			TakeOutItem(slot);
		}
		
		if(s == null && item != null) {
			Debug.Log("s is null and item is not null");
			PutAwayItem(slot);
		}
		
		if(s != null && item != null) {
			Debug.Log("s is not null and item is not null");
			SwapItem(slot);
		}
	}
	
	public void PutAwayItem(int slot) {
		slots[slot,0] = GetItemName();
		if(GetItemName() == "Key") {
			slots[slot,1] = GetKeyID();
		}
		PhotonNetwork.Destroy(GameManager.grabItem);
	}
	
	public void TakeOutItem(int slot) {
		string filepath = GetItemInfo(slots[slot,0], 2);
			string e = slots[slot,1];
		if(filepath != string.Empty && filepath != null) {
			GameManager.SpawnItem(filepath, e);
			slots[slot,0] = null;
			slots[slot,1] = string.Empty;
		} else {
			Debug.LogError("InventoryScript.TakeOutItem(): item not found! (\""+filepath.ToString()+"\")");
		}
	}
	
	public void SwapItem(int slot) {
		
		string s = slots[slot,0];
		string e = slots[slot,1];
		slots[slot,0] = GetItemName();
		if(GetItemName() == "Key") {
			slots[slot,1] = GetKeyID();
		}
		PhotonNetwork.Destroy(GameManager.grabItem);
		
		// The old slot contents were saved before being overwritten, so the stored item is
		// respawned after the held one is put away.
		string filepath = GetItemInfo(s, 2);
		
		if(filepath != string.Empty) {
			GameManager.SpawnItem(filepath, e);
		} else {
			Debug.LogError("InventoryScript.TakeOutItem(): item not found! ("+filepath+")");
		}
	}
	
	public static string GetItemInfo(string name, int n) {
		// A linear search on column 0 returns column n of the first match, or an empty string if
		// nothing matches; for example, ("Key", 2) gives "Items/Key".
		for(int i = 0; i<ItemList.items.GetLength(0); i++) {
			if(name == ItemList.items[i,0]){
				return ItemList.items[i,n];
			}
		}
		
		return string.Empty;
	}
	
	public static float ConvertItemInfo(string i) {
		return float.Parse(i);
	}
}
