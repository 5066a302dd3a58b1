/*
 * Keeps door ownership and lock state in step across clients with buffered RPCs, so players who
 * join later replay them. The owning client sends the door's position and rotation to the others
 * once per second. Locking snaps the door back to its start pose and makes it kinematic; unlocking
 * returns it to physics.
 */
using UnityEngine;

public class DoorScript : Photon.MonoBehaviour {

	public string id;
	public GameObject keyObj;
	
	/// <summary>
	/// Captured in Start; LockDoor puts the door back here.
	/// </summary>
	public Vector3 originRot;
	public Vector3 originPos;
	
	public bool locked = false;
	public bool owned = false;
	
	public PhotonView pv;
	public PhotonPlayer owner;
	float timer = 0f;
	/// <summary>
	/// Interval in seconds between position syncs.
	/// </summary>
	float time = 1f;
	
	void Start () {
		originRot = transform.eulerAngles;
		originPos = transform.position;
		
		pv = PhotonView.Get(this);
	}
	
	void Update () {
		// An unowned door has a null owner, so no client sends syncs for it.
		if (owner == PhotonNetwork.player)
		{
			timer += Time.deltaTime;
			
			if (timer >= time)
			{
				timer = 0f;
				
				pv.RPC("Sync", PhotonTargets.Others, transform.position, transform.rotation);
			}
		}
	}
	
	public void OwnDoor(PhotonPlayer ply)
	{
		string newid = GameManager.CreateID();
		
		keyObj = GameManager.SpawnItem(InventoryScript.GetItemInfo("Key", 2)); // spawn key item
		
		// The key and the door get the same new ID, both through buffered RPCs.
		keyObj.GetComponent<KeyScript>().photonView.RPC("SetID", PhotonTargets.AllBuffered, newid); // set key id
		
		pv.RPC("OwnDoorRPC", PhotonTargets.AllBuffered, ply, newid);
	}
	
	[RPC]
	void OwnDoorRPC(PhotonPlayer ply, string i)
	{
		id = i;
		Debug.Log("Door ID is (" + i + ")");
		owner = ply;
		owned = true;
	}
	
	public void UnOwnDoor(PhotonPlayer ply)
	{
		// Only this client's reference is cleared; keyObj is not part of the RPC.
		keyObj = null;
		
		pv.RPC("UnOwnDoorRPC", PhotonTargets.AllBuffered);
	}
	
	[RPC]
	void UnOwnDoorRPC()
	{
		id = null;
		owner = null;
		owned = false;
	}
	
	public void BreakOpen()
	{
		ForceUnlock();
	}
	
	public void ForceLock()
	{
		pv.RPC("LockDoor", PhotonTargets.AllBuffered);
	}
	
	public void ForceUnlock()
	{
		pv.RPC("UnlockDoor", PhotonTargets.AllBuffered);
	}
	
	[RPC]
	void LockDoor()
	{
		rigidbody.isKinematic = true;
		transform.eulerAngles = originRot;
		transform.position = originPos;
		locked = true;
	}
	
	[RPC]
	void UnlockDoor()
	{
		rigidbody.isKinematic = false;
		locked = false;
	}
	
	[RPC]
	void Sync(Vector3 pos, Quaternion rot)
	{
		transform.position = pos;
		transform.rotation = rot;
	}
}
