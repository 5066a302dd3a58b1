/*
 * A key item that, when fired while held, casts a 3-unit ray from the screen centre and toggles
 * the lock of a door whose id matches its own, telling all peers.
 */
using UnityEngine;

public class KeyScript : Photon.MonoBehaviour {
	public string id;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
	
	[RPC]
	public void Fire1(bool aiming){
	
	}
	
	[RPC]
	public void Fire1Down(bool aiming){
		// Only the held copy acts, so other instances ignore the RPC.
		if(GameManager.grabItem == gameObject) {
			Fire();
		}
	}
	
	[RPC]
	public void Fire1Up(bool aiming){
	
	}
	
	public void Fire () {
       	
       	Ray ray = CameraScript.gameCamera.camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
       	RaycastHit hit;
       if ( Physics.Raycast( ray, out hit, 3 ) )
       {
           GameObject target = hit.transform.gameObject;
           string targetTag = hit.transform.tag;
           
           // A door with a different id is left unchanged.
           if(targetTag == "Door" && target.GetComponent<DoorScript>().id == id) {
	           	if(target.GetComponent<DoorScript>().locked) {
	           		target.GetComponent<DoorScript>().pv.RPC("UnlockDoor", PhotonTargets.All);
	           	} else {
	           		target.GetComponent<DoorScript>().pv.RPC("LockDoor", PhotonTargets.All);
	           	}
	        }
       }
	}
	
	void UnlockDoor () {
	}
	
	[RPC]
	void SetID (string i) {
		id = i;
		Debug.Log("Key ID is ("+i+")");
	}
}
