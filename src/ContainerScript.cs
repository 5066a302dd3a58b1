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
				if (dist > maxDist) {
					Close();
				} 

			}

			if (hasDoor) {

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

				string am = string.Empty;
				if (amount != 0) {
					am = GUILayout.TextField(amount.ToString());
				} else {
					am = GUILayout.TextField(am);
				}

				int putinto = 0;
				if (int.TryParse(am, out putinto) && putinto >= 0) {
					amount = putinto;
				} else {
					if (am == string.Empty) {
						amount = 0;
					}
				}

			
				if (GUILayout.Button("Deposit")) {

					int auto = amount;
					int asset = GameManager.cash;
					int auts = maxStored - stored;

					if (asset - auto >= 0 && stored + auto <= maxStored) {
						AddStorage(auto);
						GameManager.AddCash(-auto);
					} else if (asset - auto >= 0 && stored + auto > maxStored) {
						AddStorage(auts);
						GameManager.AddCash(-auts);
					} else if (asset - auto < 0 && stored + auto <= maxStored) {
						AddStorage(asset);
						GameManager.AddCash(-asset);
					} else if (asset - auto < 0 && stored + auto > maxStored) {

						if (asset < auts) {
							AddStorage(asset);
							GameManager.AddCash(-asset);
						}
						if (asset > auts) {
							AddStorage(auts);
							GameManager.AddCash(-auts);
						}
						if (asset == auts) {
							AddStorage(asset);
							GameManager.AddCash(-asset);
						}
					}

				}
				if (GUILayout.Button("Withdraw")) {

					int store = amount;
					int setore = stored;

					if (stored - store >= 0) {
						AddStorage(-store);
						GameManager.AddCash(store);
					} else {
						AddStorage(-setore);
						GameManager.AddCash(setore);
					}

				}

				if (GUILayout.Button("Withdraw all")) {

					int nint = stored;

					AddStorage(-nint);
					GameManager.AddCash(nint);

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
