using UnityEngine;

/// <summary>
/// Class to control basic weapon traits. 
/// </summary>

[AddComponentMenu("Weapons/Gun Script")]
public class GunScript : Photon.MonoBehaviour
{
	#region Variables
	#region Editable
	public GameObject gunGoTo;
	public GameObject muzzle;

	public AudioClip shotSound;

	public float rateOfFire = 0.1f;
	public float reloadTime = 1f;

	public float minSpread = 0.4f;
	public float maxSpread = 2.0f;
	public float aimSpread = 0.5f;

	public float spreadPerShot = 0.25f;
	public float spreadCooldownMult = 0.75f;

	[HideInInspector]
	public float spread;

	public int bulletsPerShot = 1;
	public float damage = 20f;

	public Vector3 hipKick;
	public Vector3 aimKick;

	public int bulletsInMag;
	public int maxBulletsInMag;

	public bool isAutomatic;
	#endregion

	#region Private
	public GameObject bulletObj;
	GameObject bullet;
	float timePassed;
	bool canFire;
	[HideInInspector]
	public bool isReloading = true;

	float posDiffMultiplier = 1f;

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
	/// <summary>
	/// Sets up vars.
	/// </summary>
	void Start()
	{
		pv = PhotonView.Get(this);
		timePassed = rateOfFire;
	}

	/// <summary>
	/// Updates time and canFire.
	/// </summary>
	void Update()
	{
		#region Time
		timePassed += Time.deltaTime;
		// canFire becomes true once rateOfFire has passed since the last shot, unless a reload is
		// running.
		if (timePassed > rateOfFire)
		{
			if (!isReloading)
			{
				canFire = true;
			}
		}
		#endregion

		#region Getting parent pos
		if (transform.parent != null)
		{
			posPrev = transform.parent.position;
		}
		#endregion

		#region Reloading
		if (isReloading)
		{
			canFire = false;
			// Polled every frame; the reload finishes only once timePassed reaches reloadTime.
			OnReloadComplete();
		}
		#endregion

		#region Spread updating
		if (spread > minSpread)
		{
			// Spread recovers by spreadCooldownMult each second and is kept between minSpread and
			// maxSpread, so with the defaults it can build up by only 1.6 above the minimum.
			spread -= spreadCooldownMult * Time.deltaTime;
		}
		spread = Mathf.Clamp(spread, minSpread, maxSpread);
		#endregion
	}
	#endregion

	#region RPCs
	/// <summary>
	/// RPC to update vars manually.
	/// </summary>
	/// <param name="fire">Can fire bool.</param>
	[RPC]
	public void UpdateVars(bool fire)
	{
		canFire = fire;
	}

	/// <summary>
	/// Called while Fire1 is pressed.
	/// </summary>
	/// <param name="aiming">Whether or not the player is aiming.</param>
	[RPC]
	public void Fire1(bool aiming)
	{
		if (!AimScript.gunIsInWall)
		{
			if (isAutomatic)
			{
				DoFire(aiming);
			}
		}
	}
	
	/// <summary>
	/// Called while Fire1 is pressed down.
	/// </summary>
	/// <param name="aiming">Whether or not the player is aiming.</param>	
	[RPC]
	public void Fire1Down(bool aiming)
	{
		if (!AimScript.gunIsInWall)
		{
			if (!isAutomatic)
			{
				DoFire(aiming);
			}
		}
	}
	
	/// <summary>
	/// Called while Fire1 is pressed up.
	/// </summary>	
	/// <param name="aiming">Whether or not the player is aiming.</param>
	[RPC]
	public void Fire1Up(bool aiming)
	{

	}
	#endregion

	#region Private
	void DoFire(bool aiming)
	{
		#region Firing stuff
		// The local holder fires real shots and only while the cursor is locked; other clients
		// replay them with real = false, so damage is dealt once.
		if (GameManager.grabItem == gameObject)
		{
			if (canFire)
			{
				if (Screen.lockCursor)
				{
						Fire(true, aiming);
				}
			}
		}
		else
		{
			if (canFire)
			{
				Fire(false, aiming);
			}
		}
		#endregion
	}

	/// <summary>
	/// RPC Reload call.
	/// </summary>
	[RPC]
	public void Reload()
	{
		if (!AimScript.gunIsInWall)
		{
			if (!isReloading)
			{
				isReloading = true;
				// Reuses the fire timer as the reload clock.
				timePassed = 0f;
			}
		}
	}

	/// <summary>
	/// Instantiates a bullet - you're probably looking for this method.
	/// </summary>
	/// <param name="real">Whether or not the method should do real damage.</param>
	/// <param name="aiming">Whether or not the player is aiming.</param>
	[RPC]
	public void Fire(bool real, bool aiming)
	{
		#region Bullet init
		if (bulletsInMag > 0)
		{
			GameObject flash = (GameObject)Instantiate(Resources.Load("Effects/MuzzleFlash"), muzzle.transform.position, muzzle.transform.rotation);
			flash.transform.parent = muzzle.transform;

			// Each shot spawns bulletsPerShot bullets, and all of them together use one round from
			// the magazine.
			for (int i = 1; i <= bulletsPerShot; i++)
			{
				bullet = Instantiate(bulletObj, muzzle.transform.position, muzzle.transform.rotation) as GameObject;
				if (aiming)
				{
					// When aiming, spread is scaled: 1.0 × 0.5 gives 0.5.
					if(bullet.GetComponent<BulletScript>())
						bullet.GetComponent<BulletScript>().spread = spread * aimSpread;
				}
				else
				{
					if(bullet.GetComponent<BulletScript>())
						bullet.GetComponent<BulletScript>().spread = spread;
				}

				//setting damage
				bullet.GetComponent<BulletScript>().doDamage = real;
				bullet.GetComponent<BulletScript>().damage = damage;
			}
			#endregion

			#region CameraScript shake
			if (GameManager.grabItem == gameObject)
			{
				if (aiming)
				{
					CameraScript.SetCameraSecondaryLerpRotationOffset(aimKick);
				}
				else
				{
					CameraScript.SetCameraSecondaryLerpRotationOffset(hipKick);
				}
			}
			#endregion

			#region Vars
			canFire = false;
			timePassed = 0f;
			#endregion

			GameManager.MakeSound(shotSound, transform.position, transform, 95f, 105f);

			#region Spread and ammo
			spread += spreadPerShot;
			bulletsInMag--;

			if (GameManager.grabItem == gameObject)
				photonView.RPC("UpdateAmmo", PhotonTargets.Others, bulletsInMag);
			#endregion
		}
	}

	/// <summary>
	/// RPC method to update ammo.
	/// </summary>
	[RPC]
	public void UpdateAmmo(int ammo)
	{
		bulletsInMag = ammo;
	}

	public void OnReloadComplete()
	{
		if (timePassed >= reloadTime)
		{
			canFire = true;
			isReloading = false;
			timePassed = 0f;
			bulletsInMag = maxBulletsInMag;
		}
	}

	public void Drop()
	{
		GameManager.grabItem = null;
		gameObject.transform.parent = null;
		GetComponent<Rigidbody>().isKinematic = false;
	}
	#endregion
	#endregion
}
