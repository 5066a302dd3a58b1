/*
 * Implements a thrown grenade whose fuse only runs after it is thrown. Fire1Down drops it from the
 * hand and pushes it along the game camera's forward, with random upward and sideways bias. An
 * aimed throw is weaker and, on the first throw, starts the fuse at 3 of 5 seconds. Update counts
 * the timer and, at timerLength, spawns the explosion prefab and destroys the grenade. The holder,
 * marked isMine when it fired, sends SyncPos every frame to other clients, which copy the state.
 */
using UnityEngine;

[AddComponentMenu("Weapons/Grenade Script")]
public class GrenadeScript : Photon.MonoBehaviour
{
	#region Vars
	#region Editable
	public float spread = 2f;
	public float damage = 100f;
	float timerLength = 5f;

	float posDiffMultiplier = 1f;

	public bool setExplosionRotation;
	public GameObject explosion;
	#endregion

	#region Private
	float timer;

	bool thrown = false;
	bool isMine;

	Vector3 pos;
	Vector3 posPrev;
	Vector3 posDiff;
	Vector3 posDiffLerp;

	float xMod;
	float yMod;
	float zMod;

	PhotonView pv;
	#endregion
	#endregion

	#region Methods
	#region Unity
	void Start()
	{
		pv = PhotonView.Get(this);
	}

	void Update()
	{
		#region Getting parent pos
		if (pv.isMine)
		{
			if (transform.parent != null)
			{
				posPrev = transform.parent.position;
			}
		}
		#endregion

		#region Instantiate explosion
		// The check comes before the timer increment. Destroy takes effect at the end of the
		// frame, so the rest of Update still runs this time.
		if (timer >= timerLength)
		{
			GameObject expl = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
			if (setExplosionRotation)
			{
				expl.transform.rotation = transform.rotation;
			}
			Destroy(gameObject);
		}
		#endregion

		#region Thrown timer
		if (thrown)
		{
			timer += Time.deltaTime;
		}
		#endregion

		if (isMine)
		{
			if (thrown)
			{
				// Only other clients receive this, so the owner's own physics is never
				// overwritten.
				photonView.RPC("SyncPos", PhotonTargets.Others, transform.position, transform.eulerAngles, rigidbody.velocity, rigidbody.isKinematic);
			}
		}
	}
	#endregion

	#region RPCs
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
		if (GameManager.grabItem == gameObject)
		{
			isMine = true;
		}

		float yMod = Random.Range(0f, spread);
		float xMod = Random.Range(spread, -spread);

		#region Dropping
		if (GameManager.grabItem == gameObject)
		{
			GetComponent<UseItem>().Drop();
		}
		#endregion

		if (thrown)
		{
			photonView.RPC("SyncPos", PhotonTargets.Others, transform.position, transform.eulerAngles, rigidbody.velocity, rigidbody.isKinematic);
		}

		if (!aiming)
		{
			// Each term is scaled by mass, so the velocity change is the same for any mass. The
			// upward term is at most 25 * 2 = 50 against 1500 forward.
			rigidbody.AddForce((CameraScript.gameCamera.transform.forward * 1500F * rigidbody.mass) + (CameraScript.gameCamera.transform.up * 25F * yMod * rigidbody.mass) + (CameraScript.gameCamera.transform.right * 10F * xMod * rigidbody.mass));
		}
		else
		{
			if (!thrown)
			{
				// Only the first throw sets this, leaving 2 seconds of fuse. Later calls don't
				// reset it.
				timer = 3f;
			}
			rigidbody.AddForce((CameraScript.gameCamera.transform.forward * 1250F * rigidbody.mass) + (CameraScript.gameCamera.transform.up * 15F * yMod * rigidbody.mass) + (CameraScript.gameCamera.transform.right * 7F * xMod * rigidbody.mass));
		}

		thrown = true;
	}

	[RPC]
	void SyncPos(Vector3 pos, Vector3 rot, Vector3 vel, bool isKin)
	{
		transform.position = pos;
		transform.eulerAngles = rot;
		
		// Position and rotation are always applied. Velocity is copied only for a non-kinematic
		// body.
		if (!isKin)
		{
			rigidbody.velocity = vel;
		}
	}
	#endregion
	#endregion
}
