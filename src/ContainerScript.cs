/*
 * Shared storage box in a Photon room: a player opens it if the ownership rules allow, a GUI panel
 * then moves cash between the player's GameManager balance and the box's stored count, and the box
 * closes itself when the player moves away or leaves the room. Open, close, ownership and storage
 * changes go through RPCs, so isOpen, owner and stored are mirrored on every client. isOpenMe is
 * set only on the client that opened the box. Update turns the optional door toward its open or
 * closed rotation each frame.
 */
using UnityEngine;

public class ContainerScript : Photon.MonoBehaviour
{
	public enum ContainerTypes { cash, ammo }
	public ContainerTypes containerType;

	public string name = "Container";
	public string prefix = "$";
	public string suffix = string.Empty;
	public int stored = 0;
	public int maxStored = 0;

	/* if false, doesn't need to be claimed
	   if true, needs to be claimed */
	public bool ownable = false;
	public PhotonPlayer owner;
	/// <summary>
	/// Written only by the SetOwned RPC, together with owner.
	/// </summary>
	public bool owned = false;

	public bool hasDoor = false;
	public GameObject doorObj;
	public Vector3 doorOpenRot;
	public Vector3 doorClosedRot;
	float doorRotSpeed = 0.1f;

	float maxDist = 6f;
	int amount = 0;

	Quaternion doorToRot;
	
	public bool isOpen;
	/// <summary>
	/// Drives the GUI panel and the distance check on this client only; isOpen is the state every
	/// client sees.
	/// </summary>
	public bool isOpenMe;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (PhotonNetwork.inRoom) {
			
			if (isOpen) {
				if (hasDoor) {
					doorToRot = Quaternion.Euler(doorOpenRot);
				}
			} else {
				doorToRot = Quaternion.Euler(doorClosedRot);
			}

			if (isOpenMe) {

				if (GameManager.player == null) {
					Close();
					return;
				}

				float dist;
				dist = Vector3.Distance(transform.position, GameManager.player.transform.position);
				// Beyond maxDist (6 units) from the local player, the session closes for everyone
				// through Close.
				if (dist > maxDist) {
					Close();
				} 

			}

			if (hasDoor) {

				// A fixed Lerp factor of 0.1 covers a tenth of the remaining angle each frame, so
				// the door slows as it nears its target.
				doorObj.transform.localRotation = Quaternion.Lerp(doorObj.transform.localRotation, doorToRot, doorRotSpeed);

			}

		}

	}

	void OnGUI () {

		if (PhotonNetwork.inRoom) {

			if (isOpenMe) {

				GameManager.OverrideGUI();
				GameManager.StartGUI();

				GUILayout.Label(name);
				GUILayout.Space(15);

				GUILayout.Label(prefix + stored.ToString("n0") + suffix);

				string amountText = string.Empty;
				// An amount of 0 shows an empty field.
				if (amount != 0) {
					amountText = GUILayout.TextField(amount.ToString());
				} else {
					amountText = GUILayout.TextField(amountText);
				}

				int typedAmount = 0;
				// Negative or unparsable text leaves amount at its last value; only an empty field
				// resets it to 0.
				if (int.TryParse(amountText, out typedAmount) && typedAmount >= 0) {
					amount = typedAmount;
				} else {
					if (amountText == string.Empty) {
						amount = 0;
					}
				}

			
				if (GUILayout.Button("Deposit")) {

					int cash = GameManager.cash;
					int space = maxStored - stored;

					// A deposit is limited by both the player's cash and the free space. For
					// example, with cash 100, stored 80, maxStored 100 and amount 50, the second
					// branch deposits only the 20 units of space.
					if (cash - amount >= 0 && stored + amount <= maxStored) {
						AddStorage(amount);
						GameManager.AddCash(-amount);
					} else if (cash - amount >= 0 && stored + amount > maxStored) {
						AddStorage(space);
						GameManager.AddCash(-space);
					} else if (cash - amount < 0 && stored + amount <= maxStored) {
						AddStorage(cash);
						GameManager.AddCash(-cash);
					} else if (cash - amount < 0 && stored + amount > maxStored) {

						if (cash < space) {
							AddStorage(cash);
							GameManager.AddCash(-cash);
						}
						if (cash > space) {
							AddStorage(space);
							GameManager.AddCash(-space);
						}
						if (cash == space) {
							AddStorage(cash);
							GameManager.AddCash(-cash);
						}
					}

				}
				if (GUILayout.Button("Withdraw")) {

					int all = stored;

					// Asking for more than is stored withdraws everything instead.
					if (stored - amount >= 0) {
						AddStorage(-amount);
						GameManager.AddCash(amount);
					} else {
						AddStorage(-all);
						GameManager.AddCash(all);
					}

				}

				if (GUILayout.Button("Withdraw all")) {

					int all = stored;

					AddStorage(-all);
					GameManager.AddCash(all);

				}

				if (GUILayout.Button("Close")) {
					Close();
				}

				GameManager.EndGUI();

			}

		} else {

			if (isOpen) {
				Close();
			}

		}


	}

	public void Open () {

		// Open is refused when the box is ownable and is either unclaimed or claimed by another
		// player.
		if (ownable && owned && PhotonNetwork.player != owner || ownable && !owned) {
			return;
		}

		photonView.RPC("OpenPhoton", PhotonTargets.All);

		GameManager.UnlockCursor();
		isOpenMe = true;
	}

	public void Close () {

		photonView.RPC("ClosePhoton", PhotonTargets.All);

		GameManager.LockCursor();
		isOpenMe = false;
	}

	public void Own () {

		photonView.RPC("SetOwned", PhotonTargets.AllBuffered, new object[2]{ true, PhotonNetwork.player });

	}

	public void Disown () {

		photonView.RPC("SetOwned", PhotonTargets.AllBuffered, new object[2]{ false, null });

	}

	[RPC]
	void OpenPhoton () {
		isOpen = true;
	}

	[RPC]
	void ClosePhoton () {

		Debug.Log("Close()");
		isOpen = false;

	}

	[RPC]
	void SetOwned (bool o, PhotonPlayer ply) {

		owned = o;
		owner = ply;

	}

	public void AddStorage (int n) {

		// The RPC is buffered, so clients that join later replay every delta in order to rebuild
		// stored.
		photonView.RPC("AddStorageRPC", PhotonTargets.AllBuffered, new object[] {n});

	}

	[RPC]
	void AddStorageRPC (int n) {
		stored += n;
	}

	[RPC]
	void SetStorage (int n) {
		stored = n;
	}

}
