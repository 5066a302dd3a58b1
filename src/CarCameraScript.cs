using UnityEngine;

[AddComponentMenu("Vehicles/Car Camera Controller")]

public class CarCameraScript : MonoBehaviour {

	public GameObject carCam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
