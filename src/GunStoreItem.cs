/*
 * Shows one store item. Start maps the type enum to a label, then reads price, display name and
 * spawn path from InventoryScript by item name, using fields 3, 1 and 2. While
 * storeScript.isInStore is set, Update eases the model toward GameManager.itemGoTo facing the main
 * camera. Otherwise it eases the model back to defPos. OnGUI lists the item's details with
 * Purchase and Close buttons, and either button leaves the store.
 */
using UnityEngine;

public class GunStoreItem : MonoBehaviour
{
	public StoreItemScript storeScript;

	public enum GunType
	{
		pistol,
		smg,
		rifle,
		shotgun,
		sniper,
		special,
		explosive,
		equipment,
		grenade,
		throwable
	}

	string showName;

	public string name;
	string dir;

	public GunType type;
	string typeString;

	int price;

	public GameObject gunModel;
	public GameObject defPos;
	public GameObject lerpPos;

	float lerpSpeed = 10f;

	void Start()
	{
		// Each of the ten enum members gets its own label.
		if (type == GunType.pistol)
		{
			typeString = "Pistol";
		}
		if (type == GunType.rifle)
		{
			typeString = "Assault Rifle";
		}
		if (type == GunType.shotgun)
		{
			typeString = "Shotgun";
		}
		if (type == GunType.smg)
		{
			typeString = "SMG";
		}
		if (type == GunType.sniper)
		{
			typeString = "Sniper Rifle";
		}

		if (type == GunType.special)
		{
			typeString = "Special Weapon";
		}
		if (type == GunType.explosive)
		{
			typeString = "Explosive";
		}
		if (type == GunType.equipment)
		{
			typeString = "Equipment";
		}
		if (type == GunType.grenade)
		{
			typeString = "Grenade";
		}
		if (type == GunType.throwable)
		{
			typeString = "Throwable";
		}

		// int.Parse throws if field 3 isn't integer text, which stops Start before the name and
		// path are read.
		price = int.Parse(InventoryScript.GetItemInfo(name, 3));
		showName = InventoryScript.GetItemInfo(name, 1);
		dir = InventoryScript.GetItemInfo(name, 2);
	}

	void Update()
	{
		if (storeScript.isInStore)
		{
			gunModel.transform.position = Vector3.Lerp(gunModel.transform.position, GameManager.itemGoTo.transform.position, Time.deltaTime * lerpSpeed);
			// The camera rotation is composed with a quarter turn about the camera's own up axis.
			gunModel.transform.rotation = Quaternion.Lerp(gunModel.transform.rotation, Camera.main.transform.rotation * Quaternion.Euler(0f, 90f, 0f), Time.deltaTime * lerpSpeed);
		}
		else
		{
			gunModel.transform.position = Vector3.Lerp(gunModel.transform.position, defPos.transform.position, Time.deltaTime * lerpSpeed);
			gunModel.transform.rotation = Quaternion.Lerp(gunModel.transform.rotation, defPos.transform.rotation, Time.deltaTime * lerpSpeed);
		}
	}

	void OnGUI()
	{
		if (storeScript.isInStore)
		{
			// When this returns true, nothing is drawn this frame.
			if (GameManager.OverrideGUI())
			{
				return;
			}
			GameManager.OverrideGUI();

			GameManager.StartGUI();
			{
				GUILayout.Label("Name: " + showName);
				GUILayout.Label("Type: " + typeString);
				// "n0" adds group separators and drops decimals, so 12500 shows as 12,500 in an
				// English culture.
				GUILayout.Label("Price: $" + price.ToString("n0"));

				#region Purchase button
				// The price is passed as a negative amount. On true, the item at dir is spawned
				// before the store exits.
				if (GameManager.PurchaseButton("Purchase weapon", -price))
				{
					GameManager.SpawnItem(dir);
					storeScript.Exit();
				}
				#endregion

				if (GUILayout.Button("Close"))
				{
					storeScript.Exit();
				}
			}
			GameManager.EndGUI();
		}
	}
}
