/*
 * Turns the object each frame to face the player camera, ignoring height so it only yaws.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
	private Vector3 rot;
	private float lerpSpeed = 5;

	void Start ()
	{	
	}
	
	void Update ()
	{
		Vector3 p = GameManager.playerCamera.transform.position;
		Vector3 t = this.transform.position;
		
		Vector3 lookRot = new Vector3(p.x - t.x, 0.0f, p.z - t.z);
		transform.rotation = Quaternion.LookRotation(lookRot);
	}
}
