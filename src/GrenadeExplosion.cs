/*
 * Runs the whole blast once, in Awake, as soon as the object is instantiated. Within radius it
 * breaks doors and glass, pushes rigidbodies and damages the local player by distance. A sphere
 * shakeRadMult times wider shakes that player's camera. It then spawns debris and destroys itself.
 */
using UnityEngine;

public class GrenadeExplosion : MonoBehaviour
{
	#region Editable
	public float radius = 20.0F;
	public float shakeRadMult = 5.0F;
	public float damage = 400F;
	public float power = 75000.0F;
	#endregion

	#region private vars
	bool hasExploded = false;
	#endregion

	#region Methods
	#region Unity
	void Awake()
	{
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
		foreach (Collider hit in colliders)
		{
			GameObject hitObj = hit.gameObject;

			if (hitObj.transform.tag == "Door")
			{
				hitObj.GetComponent<DoorScript>().BreakOpen();
			}

			if (hit && hit.rigidbody)
			{
				hit.rigidbody.AddExplosionForce(power, explosionPos, radius, 3.0F);
			}

			if (hitObj.transform.tag == "Glass")
			{
				// The Glass tag sits on a child collider, and its GlassScript is on the parent.
				hit.transform.parent.gameObject.GetComponent<GlassScript>().SendBreak();
			}
			
			if (hitObj == GameManager.player)
			{
				// Damage falls linearly to zero at the edge: clamp(1 - dist/radius, 0, 1) *
				// damage. For example, 5 of 20 units gives 0.75 * 400 = 300.
				hitObj.GetComponent<PlayerCreated>().Damage(Mathf.Clamp(-(Vector3.Distance(hitObj.transform.position, transform.position) / radius) + 1f, 0f, 1f) * damage);
			}

			if (hitObj.transform.tag == "Vehicle")
			{

			}
		}

		colliders = Physics.OverlapSphere(explosionPos, radius * shakeRadMult);
		foreach (Collider hit in colliders)
		{
			GameObject hitObj = hit.gameObject;
			if (hitObj == GameManager.player)
			{
				float dist = Vector3.Distance(transform.position, GameManager.player.transform.position);
				// This is the same falloff over radius * shakeRadMult (100 by default), so at 25 m
				// the random offset, drawn up to ±100 per axis, is scaled by 0.75.
				float mult = Mathf.Clamp(-(dist / (radius * shakeRadMult)) + 1f, 0f, 1f);
				CameraScript.SetCameraBobbleLerpRotationOffset(new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), 0f) * mult);
				PConsole.Log("GrenadeExplosion - setBob: " + mult + " - player distance: " + dist + "m");
			}
		}

		for (int i = 0; i < (Random.Range(7, 12)); i++)
		{
			Instantiate(Resources.Load("ExplosionDebris"), transform.position, Quaternion.identity);
		}
		
		Destroy(gameObject);
		hasExploded = true;
	}
	#endregion
	#endregion
}
