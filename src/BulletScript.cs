using UnityEngine;

/// <summary>
/// One shot: tilted by a random spread, cast forward from where it was fired. A real bullet damages
/// the player or car it hits; a replayed one only shows.
/// </summary>
public class BulletScript : MonoBehaviour
{
	public float spread;
	public float damage;
	public bool doDamage;
	public float range = 1000f;

	// Start, not Awake: GunScript sets the fields after Instantiate.
	void Start()
	{
		transform.Rotate(new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), 0f));

		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, range))
		{
			transform.position = hit.point;
			if (doDamage)
			{
				PlayerCreated player = hit.transform.GetComponent<PlayerCreated>();
				if (player != null)
				{
					player.Damage(damage);
				}
				CarController car = hit.transform.GetComponent<CarController>();
				if (car != null)
				{
					car.Damage(damage);
				}
			}
		}

		Destroy(gameObject);
	}
}
