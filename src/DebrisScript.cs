/*
 * Launches the object at a random upward tilt, then each frame moves it a fixed step forward plus
 * a growing downward drift; it destroys itself when the client leaves the room.
 */
using UnityEngine;

public class DebrisScript : Photon.MonoBehaviour {
	float angle = 35f;
	float debrisSpeed = 0.6f;
	float totalGrav;
	float gravity = 0.2f;
	
	void Start () {
		// A pitch of -90 points straight up, so the random range keeps the launch within 35
		// degrees of vertical.
		transform.eulerAngles = new Vector3(Random.Range(-90f - angle, -90f + angle), Random.Range(0, 360), 0);
	}

	void Update () {
		
		Vector3 forward = Vector3.Normalize(transform.forward * debrisSpeed + new Vector3(0, -totalGrav, 0));
		
		RaycastHit hit;
		
		if (Physics.Raycast(transform.position, forward, out hit, debrisSpeed))
		{
			GameObject other = hit.transform.gameObject;
		}
		
		totalGrav += gravity * Time.deltaTime;
		
		// The step is not scaled by deltaTime, so distance travelled depends on frame rate.
		transform.position += transform.forward * debrisSpeed + new Vector3(0, -totalGrav, 0);
		
	}

	void OnLeftRoom()
	{
		Delete();
	}
	
	void Delete()
	{
		Destroy(gameObject);
	}
}
