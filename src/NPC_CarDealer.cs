using UnityEngine;

[AddComponentMenu("NPCs/Car Dealer")]
public class NPC_CarDealer : Photon.MonoBehaviour
{
	public enum VehicleType
	{
		Land,
		Air,
		Water,
	}

	public VehicleType vehicleType = VehicleType.Land;

	public GameObject carSpawn;
	public string[] carList;
	public string[] carNamesList;
	public float[] carPricesList;

	public GameObject playerObj;
	public BusinessScript businessScript;
	float profit = 0f;
	
	GameObject car;
	int carListSize;
	int carListNumPrev = -1;
	int carListNum = 0;
	bool isInShop = false;
	bool left = false;
	bool right = false;
	bool playerObjNull = false;

	// Use this for initialization
	void Start ()
	{
		// Multiplier applied to the price to get the business income. For example, price 20000
		// with profit 0.1 gives MakeIncome(2000), floored to an int.
		if (vehicleType == VehicleType.Land)
		{
			profit = BusinessScript.landProfit;
		}
		
		if (vehicleType == VehicleType.Air)
		{
			profit = BusinessScript.airProfit;
		}
		
		if (vehicleType == VehicleType.Water)
		{
			profit = BusinessScript.waterProfit;
		}
	}

	void OnEnable()
	{
		// carList, carNamesList and carPricesList are all read with the same carListNum. The name
		// and price arrays must be at least as long as carList.
		carListSize = carList.Length;
		carListNumPrev = -1;

		EnterShop();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isInShop == true)
		{
			if (Input.GetButtonDown ("Menu Left"))
			{
				MoveLeft();
			}
			if (Input.GetButtonDown ("Menu Right"))
			{
				MoveRight();
			}

			// Keys and buttons only set flags, and the index moves here once per frame. If both
			// inputs arrive in the same frame, the last one wins.
			if (left == true)
			{
				carListNum -= 1;
			}
			if (right == true)
			{
				carListNum += 1;
			}

			// Wraps the index around. With 5 cars, 5 becomes 0 and -1 becomes 4. This holds only
			// for single steps.
			if (carListNum > carListSize - 1)
			{
				carListNum -= carListSize;
			}
			if (carListNum < 0)
			{
				carListNum += carListSize;
			}

			//if the player is too far away from the shop and has not left already, take the player out of the shop.
			if (Vector3.Distance(GameManager.player.transform.position, transform.position) > 3)
			{
				PhotonNetwork.Destroy(car);
				ExitShop();
			}

			carListNumPrev = carListNum;
			left = false;
			right = false;
		}
	}

	void OnGUI()
	{
		if (isInShop == true)
		{
			//set the GUI to work properly
			GameManager.UnlockCursor();
			GameManager.OverrideGUI();
			GameManager.StartGUI();

			//the horizontal for left button, cancel button & right button
			GUILayout.BeginHorizontal();

			//left button
			if (carListSize > 1)
			{
				if (GUILayout.Button("<-"))
				{
					MoveLeft();
				}
			}

			//the purchase button
			if (GameManager.PurchaseButton("Purchase", -Mathf.FloorToInt(carPricesList[carListNum])))
			{
				ExitShop();
				if (businessScript != null)
				{
					businessScript.MakeIncome(Mathf.FloorToInt(carPricesList[carListNum] * profit));
				}
				// PhotonNetwork.Instantiate loads the prefab by name from a Resources folder, so
				// carList holds resource names.
				car = PhotonNetwork.Instantiate(carList[carListNum], carSpawn.transform.position, carSpawn.transform.rotation, 0);
			}
			//right button
			if (carListSize > 1)
			{
				if (GUILayout.Button("->"))
				{
					MoveRight();
				}
			}
			//end horizontal
			GUILayout.EndHorizontal();

			//if the cancel button was clicked, end the shopkeeper
			if (GUILayout.Button("Cancel"))
			{
				ExitShop();
			}

			//display the item we are currently selecting & the price
			GUILayout.Label(carNamesList[carListNum] + " - $" + carPricesList[carListNum].ToString("n0"));
			
			//end the gui
			GameManager.EndGUI();
		}
	}

	void MoveLeft()
	{
		left = true;
		right = false;
	}

	void MoveRight()
	{
		left = false;
		right = true;
	}

	void EnterShop()
	{
		isInShop = true;
		car = null;

		GameManager.isTalkingToNPC = true;

		MenuScript.menu = -1;

		Debug.Log("Entered shop");
	}

	void ExitShop()
	{
		isInShop = false;

		GameManager.LockCursor();
		playerObjNull = false;

		GameManager.isTalkingToNPC = false;
		
		Debug.Log("Left shop");

		enabled = false;
	}
}
