using UnityEngine;

/// <summary>
/// On the local player: whether it aims (Fire2 held with an item in hand), whether the held gun is
/// reloading, and whether a solid collider other than the player's own stands between the camera and
/// the held item.
/// </summary>
public class AimScript : MonoBehaviour
{
	public static bool isAiming;
	public static bool gunIsReloading;
	public static bool gunIsInWall;

	void Update()
	{
		if (!GetComponent<PlayerCreated>().isPlayer)
		{
			return;
		}

		GameObject item = GameManager.grabItem;
		isAiming = item != null && Input.GetButton("Fire2");

		GunScript gun = item != null ? item.GetComponent<GunScript>() : null;
		gunIsReloading = gun != null && gun.isReloading;

		gunIsInWall = false;
		if (item != null)
		{
			Vector3 from = GameManager.playerCamera.transform.position;
			Vector3 to = item.transform.position;
			RaycastHit hit;
			gunIsInWall = Physics.Raycast(from, to - from, out hit, Vector3.Distance(from, to)) && hit.transform != transform;
		}
	}

	void OnDisable()
	{
		isAiming = false;
		gunIsReloading = false;
		gunIsInWall = false;
	}
}
