/*
 * Lets a player view, buy and sell a business over a Photon room, and pays hourly income into the
 * business safe. Start fills a default description and profit rate from businessType and caches
 * the safe and door scripts. OnGUI's buttons lead to BuyBusiness or SellBusiness, which pay
 * through SetBusiness. A successful payment sends the buffered SetOwned RPC so every client
 * records owned and owner, while isMine is set only on the paying client and gates income.
 */
using UnityEngine;

public class BusinessScript : Photon.MonoBehaviour
{

	public string name = "Untitled Business";
	public string details = string.Empty;
	public BusinessTypes businessType;
	public int income;
	public int price;

	public GameObject door;
	public GameObject safe;

	public bool owned = false;
	public PhotonPlayer owner;
	public bool isMine = false;
	public bool isOpen = false;
	/// <summary>
	/// buying lasts from a buy or sell request until SetOwned arrives or payment fails; purchasing
	/// is the step showing the Pocket and Credit choices; usingCredit keeps the choice for
	/// SetBusiness.
	/// </summary>
	bool buying = false;
	bool purchasing = false;
	bool usingCredit = false;

	/// <summary>
	/// Shared by every business: with price 10000 a sale refunds FloorToInt(7500) = 7500.
	/// </summary>
	public static float sellPrice = 0.75f;

	public static float landProfit = 0.1f;
	public static float waterProfit = 0.1f;
	public static float airProfit = 0.05f;
	public static float weaponProfit = 0.1f;
	public static float foodProfit = 0.25f;
	/// <summary>
	/// Set from the rate matching businessType only when details is empty in Start.
	/// </summary>
	public float itemProfit = 0;
	
	private ContainerScript safeScript;
	private DoorScript doorScript;

	public enum BusinessTypes
	{
		generic,
		land,
		water,
		air,
		weapon,
		food
	}

	// Use this for initialization
	void Start()
	{
		// Paired with the unsubscribe in OnDestroy so the static event stops calling a destroyed
		// business.
		EventManager.OnHourChanged += OnHourChanged;

		// Add override if no details specified
		if(details == string.Empty)
		{
			// Example: landProfit 0.1 gives a "10%" text and itemProfit 0.1; a generic business
			// matches no branch and keeps empty details.
			if(businessType == BusinessTypes.land)
			{
				details = "Any purchases made in this vehicle dealership will yield " + (landProfit * 100) + "% of the purchased vehicle's price.";
				itemProfit = landProfit;
			}
			if(businessType == BusinessTypes.water)
			{
				details = "Any purchases made in this vehicle dealership will yield " + (waterProfit * 100) + "% of the purchased vehicle's price.";
				itemProfit = waterProfit;
			}
			if(businessType == BusinessTypes.air)
			{
				details = "Any purchases made in this vehicle dealership will yield " + (airProfit * 100) + "% of the purchased vehicle's price.";
				itemProfit = airProfit;
			}
			if(businessType == BusinessTypes.weapon)
			{
				details = "Any purchases made in this weapon shop will yield " + (weaponProfit * 100) + "% of the purchased weapon's price.";
				itemProfit = weaponProfit;
			}
			if(businessType == BusinessTypes.food)
			{
				details = "Any purchases made in this food shop will yield " + (foodProfit * 100) + "% of the purchased food's price.";
				itemProfit = foodProfit;
			}


		}

		// GetComponent
		safeScript = safe.GetComponent<ContainerScript>();
		doorScript = door.GetComponent<DoorScript>();
	}

	void OnDestroy()
	{
		EventManager.OnHourChanged -= OnHourChanged;
	}

	void OnHourChanged()
	{
		// Every client gets the hour event, but only the client whose payment set isMine adds
		// income.
		if(isMine)
		{
			MakeIncome();
		}
	}

	public void MakeIncome()
	{
		safeScript.AddStorage(income);
	}

	public void MakeIncome(int amount)
	{
		if(owned)
		{
			safeScript.AddStorage(amount);
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
	
	void OnGUI()
	{
		if(PhotonNetwork.inRoom)
		{
			if(isOpen)
			{
				if(GameManager.OverrideGUI())
				{
					return;
				}
				
				GameManager.StartGUI();
	
				GUILayout.Label(name);
				if(details != string.Empty)
				{
					GUILayout.Label("Details: " + details);
				}
				if(owned)
				{
					GUILayout.Label("Owned by " + owner.name);
				}
				else
				{
					GUILayout.Label("Unowned");
				}
				GUILayout.Label("Stats");
				GUILayout.Label("Price: $" + price.ToString("n0"));
				GUILayout.Label("Sell price: $" + Mathf.FloorToInt(price * sellPrice).ToString("n0"));
				GUILayout.Label("Income per hour: $" + income.ToString("n0"));
				if(itemProfit != 0)
				{
					GUILayout.Label("Profit per item: " + (itemProfit * 100) + "%");
				}
				GUILayout.Space(15);
				if(!owned)
				{
					if(!buying)
					{
						GUI.color = Color.green;
						// Buying takes two clicks: the first sets purchasing, which swaps the
						// button for the Pocket and Credit choices on the next GUI pass.
						if(purchasing)
						{
							GUILayout.BeginHorizontal();
							if(GUILayout.Button("Pocket ($" + price + ")"))
							{
								purchasing = false;
								usingCredit = false;
								BuyBusiness();
							}
							if(GUILayout.Button("Credit ($" + GameManager.Interest(price) + ")"))
							{
								purchasing = false;
								usingCredit = true;
								BuyBusiness();
							}
							GUILayout.EndHorizontal();
						}
						else if(GUILayout.Button("Purchase business"))
						{
							purchasing = true;
						}
						GUI.color = Color.white;
					}
					else
					{
						GUILayout.Button("Completing purchase...");
					}
	
				}
				else if(buying)
				{
					GUILayout.Button("Completing transaction...");
				}
	
				if(owned && isMine && GUILayout.Button("Sell business"))
				{
					SellBusiness();
				}
	
				if(GUILayout.Button("Close"))
				{
					Close();
				}
				GameManager.EndGUI();
			}
			else
			{
				// Closing the panel drops a half-made choice, so it reopens on the Purchase
				// button.
				purchasing = false;
			}

		}
		else
		{
			if(isOpen)
			{
				Close();
			}
		}
	}

	/// <summary>
	/// SetBusiness sets isMine to true only when the payment succeeds, so the income, safe and door
	/// steps below follow a successful payment.
	/// </summary>
	public void BuyBusiness()
	{
		if(!owned)
		{
			buying = true;
			SetBusiness(true, PhotonNetwork.player);
			if(isMine)
			{
				// Set global income and own storage
				GameManager.globalIncome += income;
				safeScript.Own();
				doorScript.OwnDoor(PhotonNetwork.player);
			}
		}
	}

	public void SellBusiness()
	{
		if(owned)
		{
			if(isMine)
			{
				// Remove global income
				GameManager.globalIncome -= income;
			}

			buying = true;
			safeScript.Disown();
			doorScript.UnOwnDoor(owner);
			SetBusiness(false, null);
		}
	}

	public void ToggleBusiness()
	{
		if(!owned)
		{
			BuyBusiness();
		}
		else
		{
			SellBusiness();
		}
	}

	/// <summary>
	/// o is true for a purchase. A purchase charges -price, to the bank when usingCredit is set,
	/// else to cash; a sale always credits FloorToInt(price * sellPrice) to cash, because the
	/// credit branch needs o. When the GameManager call returns true, SetOwned goes to all clients
	/// through the server and is buffered for later joiners; otherwise buying is cleared and an
	/// error shows.
	/// </summary>
	public void SetBusiness(bool o, PhotonPlayer ply)
	{
		int priceToSet;

		if(!o) // You're selling, add money.
		{
			priceToSet = Mathf.FloorToInt(price * sellPrice);
		}
		else // You are buying, subtract money.
		{
			priceToSet = -price;
		}

		if(usingCredit && o)
		{
			if(GameManager.AddBank(priceToSet, true))
			{
				this.photonView.RPC("SetOwned", PhotonTargets.AllBufferedViaServer, o, ply);
				isMine = o;
				Debug.Log("Purchasing business");
			}
			else
			{
				buying = false;
				GameManager.MakeErrorBoxMoney();
			}
		}
		else if(GameManager.AddCash(priceToSet))
		{
			this.photonView.RPC("SetOwned", PhotonTargets.AllBufferedViaServer, o, ply);
			isMine = o;
			Debug.Log("Purchasing business");
		}
		else
		{
			buying = false;
			GameManager.MakeErrorBoxMoney();
		}
	}

	/// <summary>
	/// Also clears the local isMine flag, which SetOwned leaves untouched.
	/// </summary>
	[RPC]
	public void ResetOwnership()
	{
		owned = false;
		owner = null;
		isMine = false;
	}

	/// <summary>
	/// Runs on each client, the sender included; clearing buying ends the "Completing..." label.
	/// </summary>
	[RPC]
	public void SetOwned(bool o, PhotonPlayer p)
	{
		owned = o;
		owner = p;

		buying = false;
	}

	public void Open()
	{
		isOpen = true;
		GameManager.UnlockCursor();
	}

	public void Close()
	{
		isOpen = false;
		GameManager.LockCursor();
	}
}
