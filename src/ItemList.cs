/*
 * Fills a static 14-row table of item data in Awake; rows are looked up by the name in column 0.
 */
using UnityEngine;

public class ItemList : MonoBehaviour {
	
	/// <summary>
	/// Column 0 is the lookup name, column 1 the label the inventory shows, and column 2 the
	/// resource path used to spawn the item; columns 3 to 5 hold two numbers as text and a
	/// description. Adding a row needs the first dimension raised, or the assignment throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static string[,] items = new string[14,6];
	
	void Awake() {
		// i advances after each row and ends at 14, which equals the table's row count.
		int i = 0;
		items[i,0] = "Briefcase";
		items[i,1] = "Briefcase";
		items[i,2] = "Items/Briefcase";
		// Numbers are kept as text; ConvertItemInfo in InventoryScript parses such strings with
		// float.Parse, which throws on text that is not numeric.
		items[i,3] = "100";
		items[i,4] = "60";
		items[i,5] = "Holds dough/chedder/smackers/cash/money.";
		i++;
			
		items[i,0] = "Flaregun";
		items[i,1] = "Flare Gun";
		items[i,2] = "Weapons/Flaregun";
		items[i,3] = "150";
		items[i,4] = "75";
		items[i,5] = "Shoot flares into the sky.";
		i++;
		
		items[i,0] = "grenadeHE";
		items[i,1] = "HE Grenade";
		items[i,2] = "Weapons/grenadeHE";
		items[i,3] = "1500";
		items[i,4] = "1100";
		items[i,5] = "Blows stuff up.";
		i++;
		
		items[i,0] = "grenadeSmoke";
		items[i,1] = "Smoke Grenade";
		items[i,2] = "Weapons/grenadeSmoke";
		items[i,3] = "200";
		items[i,4] = "85";
		items[i,5] = "It's blindingly amazing.";
		i++;
		
		items[i,0] = "grenadeFlash";
		items[i,1] = "Flash Grenade";
		items[i,2] = "Weapons/grenadeFlash";
		items[i,3] = "450";
		items[i,4] = "250";
		items[i,5] = "";
		i++;
		
		items[i,0] = "Wallcharge";
		items[i,1] = "C4";
		items[i,2] = "Weapons/Wallcharge";
		items[i,3] = "23500";
		items[i,4] = "12500";
		items[i,5] = "Blows stuff up remotely.";
		i++;
		
		items[i,0] = "LightmagSmall";
		items[i,1] = "Small Litemag";
		items[i,2] = "Items/LightmagSmall";
		items[i,3] = "50";
		items[i,4] = "25";
		items[i,5] = "Makes less light.";
		i++;
		
		items[i,0] = "LightmagLarge";
		items[i,1] = "Large Litemag";
		items[i,2] = "Items/LightmagLarge";
		items[i,3] = "150";
		items[i,4] = "45";
		items[i,5] = "Makes more light.";
		i++;
		
		items[i,0] = "LightmagHeavy";
		items[i,1] = "Heavy Litemag";
		items[i,2] = "Items/LightmagHeavy";
		items[i,3] = "450";
		items[i,4] = "275";
		items[i,5] = "Makes a lot of light.";
		i++;
		
		// TakeOutItem spawns this path together with the key id saved in the inventory slot.
		items[i,0] = "Key";
		items[i,1] = "Key";
		items[i,2] = "Items/Key";
		items[i,3] = "";
		items[i,4] = "";
		items[i,5] = "Unlocks things.";
		i++;
		
		items[i,0] = "Mac10";
		items[i,1] = "Mac 10";
		items[i,2] = "Weapons/Mac10";
		items[i,3] = "900";
		items[i,4] = "650";
		items[i,5] = "";
		i++;

		items[i,0] = "UMP";
		items[i,1] = "UMP";
		items[i,2] = "Weapons/UMP";
		items[i,3] = "1300";
		items[i,4] = "950";
		items[i,5] = "";
		i++;
		
		items[i,0] = "Molotov";
		items[i,1] = "Molotov";
		items[i,2] = "Weapons/Molotov";
		items[i,3] = "250";
		items[i,4] = "125";
		items[i,5] = "";
		i++;
		
		items[i,0] = "Bandage";
		items[i,1] = "Bandage";
		items[i,2] = "Items/Bandage";
		items[i,3] = "75";
		items[i,4] = "50";
		items[i,5] = "";
		i++;
	}
}
