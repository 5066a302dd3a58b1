/*
 * Holds one item's data: names, ids, description, icon, model, three numeric stats and one of six
 * categories, set by the constructor or in the inspector.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	public string itemName;
	
	public int itemID;
	
	public int itemSubID;
	
	public string itemDesc;
	public Sprite itemIcon;
	public GameObject itemModel;
	
	public float itemDamage;
	public float itemSpeed;
	public float itemValue;
	
	public ItemType itemType;
	
	public enum ItemType {
		weapon,
		grenade,
		explosive,
		consumable,
		ammo,
		quest,
	}
	
	public Item (int id, int subId, string name, string desc, ItemType type) {
		itemID = id;
		itemSubID = subId;
		itemName = name;
		itemDesc = desc;
		itemType = type;
	}
}
