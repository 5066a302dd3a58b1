/*
 * A throwable C4 charge synced over Photon: Fire1Down throws it, the thrower's client streams its
 * position while thrown, and Trigger C4 starts a beep on all clients. When the beep ends, each
 * client spawns an explosion locally and calls PhotonNetwork.Destroy.
 */
using UnityEngine;

[AddComponentMenu("Weapons/C4 Script")]

public class C4Script : Photon.MonoBehaviour
{
	public GameObject explosion;
	public AudioSource beep;

	public bool timing = false;
	public bool thrown = false;
	bool hasStuck = false;
	bool isMine = false;

	public float spread = 2;

	Vector3 pos;
	Vector3 posPrev;
	Vector3 posDiff;
	Vector3 posDiffLerp;
	float posDiffMultiplier = 1;
	float xMod;
	float yMod;
	float zMod;

	public float damage = 100;

	PhotonView pv;

	// Use this for initialization
	void Start()
	{
		pv = PhotonView.Get(this);
	}

	// Update is called once per frame
	void Update()
	{
		if(timing && !beep.isPlaying)
		{
				timing = false;
				Instantiate(explosion, transform.position, Quaternion.identity);
				PhotonNetwork.Destroy(gameObject);
		}

		if(pv.isMine && transform.parent != null)
		{
			posPrev = transform.parent.position;
		}


		if(Input.GetButtonDown("Trigger C4") && isMine)
		{
			photonView.RPC("StartTimer", PhotonTargets.All);
		}

		// Sent every frame while thrown; receivers overwrite transform and physics state in
		// SyncPos.
		if(isMine && thrown)
		{
			photonView.RPC("SyncPos", PhotonTargets.Others, transform.position, transform.eulerAngles, rigidbody.velocity, rigidbody.isKinematic, rigidbody.collider.enabled);
		}
	}

	[RPC]
	public void Fire1(bool aiming)
	{
	}

	[RPC]
	public void Fire1Up(bool aiming)
	{
	}

	[RPC]
	public void Fire1Down(bool aiming)
	{
		Debug.Log("throwing c4");
		if(GameManager.grabItem == this.gameObject)
		{
			// Set only on the client holding this item, so only that client can trigger the charge
			// and stream its position.
			isMine = true;
			Debug.Log("mine");
		}
		float rY = UnityEngine.Random.Range(0.0f, spread);
		float rX = UnityEngine.Random.Range(spread,-spread);

		if(GameManager.grabItem == this.gameObject)
		{
			GetComponent<UseItem>().Drop();
		}

		thrown = true;

		// Forces are scaled by mass so the throw does not depend on the charge's mass; aiming
		// halves the forward push, 500 instead of 1000.
		if(!aiming)
		{
			rigidbody.AddForce(CameraScript.gameCamera.transform.forward * 1000 * rigidbody.mass + CameraScript.gameCamera.transform.up * 15 * rY * rigidbody.mass + CameraScript.gameCamera.transform.right * 10 * rX * rigidbody.mass);
		}
		else
		{
			rigidbody.AddForce(CameraScript.gameCamera.transform.forward * 500 * rigidbody.mass + CameraScript.gameCamera.transform.up * 10 * rY * rigidbody.mass + CameraScript.gameCamera.transform.right * 7 * rX * rigidbody.mass);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, 0.25f);
	}

	[RPC]
	public void StartTimer()
	{
		timing = true;
		beep.Play();
	}

	[RPC]
	public void ResetC4()
	{
		isMine = false;
		thrown = false;
		timing = false;
	}

	[RPC]
	void SyncPos(Vector3 pos, Vector3 rot, Vector3 vel, bool isKin, bool col)
	{
		transform.position = pos;
		transform.eulerAngles = rot;
		// Velocity is written only for a non-kinematic body, since a kinematic one moves by its
		// transform.
		if(!isKin)
		{
			rigidbody.velocity = vel;
		}
		rigidbody.isKinematic = isKin;
		rigidbody.collider.enabled = col;
	}
}
