using UnityEngine;

public class EnableObj : MonoBehaviour {

	public GameObject[] enableObj;
	public bool[] enableBool;

	// Use this for initialization
	void Start () {
		enableObj[0].SetActive(enableBool[0]);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
