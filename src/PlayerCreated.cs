using UnityEngine;

/// <summary>
/// The player object's health and use key. For the local player (isPlayer, set by IsMe) health is
/// GameManager.playerHealth; other copies keep their own.
/// </summary>
public class PlayerCreated : Photon.MonoBehaviour
{
	public float health = 100f;
	public bool isPlayer = false;
	public bool lookingAtObj = false;

	public float useDistance = 3f;

	void Update()
	{
		if (!isPlayer)
		{
			return;
		}

		health = GameManager.playerHealth;
		if (health <= 0 && !GameManager.isDead)
		{
			Die();
		}
	}

	/// <summary>
	/// Looks from the centre of the screen for something to use and uses it on Use. It runs after
	/// every Update, so the vehicle entered here does not see the same key press as a request to
	/// get out.
	/// </summary>
	void LateUpdate()
	{
		if (!isPlayer)
		{
			return;
		}

		GameObject lookTarget = null;
		Ray ray = CameraScript.gameCamera.camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, useDistance))
		{
			lookTarget = FindUsable(hit.collider.transform);
		}
		lookingAtObj = lookTarget != null;

		if (lookTarget != null && Input.GetButtonDown("Use") && Screen.lockCursor)
		{
			Use(lookTarget);
		}
	}

	static GameObject FindUsable(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UseItem item = t.GetComponent<UseItem>();
			if ((item != null && !item.isBeingHeld) || t.GetComponent<GetInCar>() != null || t.GetComponent<EnableNPC>() != null
			    || t.GetComponent<ButtonScript>() != null || t.GetComponent<BusinessScript>() != null
			    || t.GetComponent<ContainerScript>() != null || t.GetComponent<StoreItemScript>() != null)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	void Use(GameObject target)
	{
		UseItem item = target.GetComponent<UseItem>();
		if (item != null)
		{
			if (GameManager.grabItem != null)
			{
				GameManager.grabItem.GetComponent<UseItem>().Drop();
			}
			item.Grab();
			return;
		}

		GetInCar vehicle = target.GetComponent<GetInCar>();
		if (vehicle != null)
		{
			target.SendMessage("Enter");
			// GetInCar.Exit makes a new player object, so the body goes while seated.
			if (vehicle.isInCar)
			{
				PhotonNetwork.Destroy(gameObject);
			}
			return;
		}

		EnableNPC npc = target.GetComponent<EnableNPC>();
		if (npc != null)
		{
			npc.playerObj = gameObject;
			npc.enabled = true;
			return;
		}

		ButtonScript button = target.GetComponent<ButtonScript>();
		if (button != null)
		{
			button.playerObj = gameObject;
			button.enabled = true;
			return;
		}

		if (target.GetComponent<BusinessScript>() != null)
		{
			target.GetComponent<BusinessScript>().Open();
		}
		if (target.GetComponent<ContainerScript>() != null)
		{
			target.GetComponent<ContainerScript>().Open();
		}
		if (target.GetComponent<StoreItemScript>() != null)
		{
			target.GetComponent<StoreItemScript>().Enter();
		}
	}

	public void Damage(float damage)
	{
		photonView.RPC("DoDamage", PhotonTargets.All, damage);
	}

	/// <summary>
	/// The local player loses health unless invincible, and starts bleeding when the damage is above
	/// 0; other copies only keep count.
	/// </summary>
	[RPC]
	public void DoDamage(float damage)
	{
		if (!isPlayer)
		{
			health -= damage;
			return;
		}

		if (!MenuScript.isInvincible)
		{
			GameManager.playerHealth -= damage;
			if (damage > 0)
			{
				GameManager.playerBleeding = true;
			}
		}
		health = GameManager.playerHealth;
		if (health <= 0 && !GameManager.isDead)
		{
			Die();
		}
	}

	/// <summary>
	/// The held item is dropped, the body stays as GameManager.deadPlayer and the screen goes black
	/// until the player respawns with Jump.
	/// </summary>
	void Die()
	{
		GameManager.isDead = true;
		GameManager.playerBleeding = false;
		if (GameManager.grabItem != null)
		{
			GameManager.grabItem.GetComponent<UseItem>().Drop();
		}

		GameManager.deadPlayer = gameObject;
		GameManager.player = null;
		rigidbody.isKinematic = false;
		GetComponent<MouseLook>().enabled = false;
		GetComponent<AimScript>().enabled = false;
		lookingAtObj = false;
		enabled = false;

		BlackScreen.blackScreenA = 1f;
	}
}
