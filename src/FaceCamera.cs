using UnityEngine;

public class FaceCamera : MonoBehaviour {

	public Vector3 offset;
	
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		transform.LookAt(GameManager.playerCamera.transform.position); // always face camera
		// offset is added in degrees on top of the look rotation each frame.
		transform.Rotate(offset);
	}
}
