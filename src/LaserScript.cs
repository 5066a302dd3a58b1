/*
 * Each frame, places a spawned copy of laserTex where a ray from pos hits within 1500 units, and
 * hides it on a miss or while on is false.
 */
using UnityEngine;

public class LaserScript : MonoBehaviour {
    public GameObject laserTex;
	public GameObject pos;
	GameObject laser;
	bool on = true;

	void Start() {
		laser = (GameObject)Instantiate(laserTex);
	}

	void LateUpdate() {
		if (on) {
			RaycastHit hit;
			if (Physics.Raycast(pos.transform.position, pos.transform.forward, out hit, 1500)) {
				laser.SetActive(true);

				laser.transform.position = hit.point;
				// The orientation follows this object's rotation, not pos's, turned 90 degrees
				// about X.
				laser.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
			} else {
				laser.SetActive(false);
			}
		} else {
			laser.SetActive(false);
		}
	}
}
