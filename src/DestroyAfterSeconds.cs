using UnityEngine;

public class DestroyAfterSeconds : Photon.MonoBehaviour {

	public Vector2 seconds;
	float randSecs;
	float time = 0;
	public GameObject objectToDestroy;
	public bool isPhoton = false;

	// Use this for initialization
	void Start () {
		// Lifetime is drawn once, between seconds.x and seconds.y.
		randSecs = Random.Range(seconds.x, seconds.y);
	}

	// Update is called once per frame
	void Update () {
		if (time > randSecs)
		{
			// Networked objects go through PhotonNetwork.Destroy, plain ones through a local
			// Destroy.
			if (isPhoton)
			{
				PhotonNetwork.Destroy(objectToDestroy);
			}
			else
			{
				Destroy(objectToDestroy);
			}
		}
		
		time += Time.deltaTime;
	}
}
