using UnityEngine;

public class EnableObj : MonoBehaviour {

	public GameObject[] enableObj;
	public bool[] enableBool;

	// Use this for initialization
	void Start () {
		// enableBool is read by the same index, so it must be at least as long as enableObj.
		for (int i = 0; i < enableObj.Length; i++) {
			enableObj[i].SetActive(enableBool[i]);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
