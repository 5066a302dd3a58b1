using UnityEngine;

public class EnableCamera : MonoBehaviour {

	public GameObject newCamera;
	public GameObject oldCamera;

	// Use this for initialization
	void Start () {
		
		newCamera.SetActive(true);
		
		// Retag before deactivating so Camera.main resolves to the new camera.
		newCamera.tag = "MainCamera";
		oldCamera.tag = "Untagged";
		
		oldCamera.SetActive(false); // hide old camera
		
	}

	// Update is called once per frame
	void Update () {
	
	}
}
