using UnityEngine;

[AddComponentMenu("Vehicles/Destroy on Impact")]
public class ImpactBreakOff : Photon.MonoBehaviour {
	public float forceResistance;
	public bool isTrigger;
	private PhotonView pv;
	
	public bool isHelicopter;
	
	public GameObject helicopterObj;
	
	// Use this for initialization
	void Start () {
		pv = PhotonView.Get(this);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter() {
		// Only the owner sends it, so each blade is lost once. AllBuffered replays the destruction
		// for players who join later, so they see the same number of blades as everyone else.
		if(pv.isMine)
			pv.RPC("DestroyObject", PhotonTargets.AllBuffered);
	}
	
	void OnCollisionEnter(Collision col) {
		if(!isTrigger) {
			if(col.relativeVelocity.magnitude > forceResistance) {
				gameObject.SetActive(false);
			}
		}
	}
	
	[RPC]
	void DestroyObject() {
		if(isHelicopter) {
			helicopterObj.GetComponent<HelicopterController>().bladesLeft --;
			helicopterObj.GetComponent<HelicopterController>().metalImpact.Play();
		}
		
		if(isTrigger) {
			Destroy(gameObject);
		}
	}
}
