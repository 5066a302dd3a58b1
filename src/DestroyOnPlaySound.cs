using UnityEngine;

public class DestroyOnPlaySound : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The clip must be playing by the first Update, or the object is removed at once.
		if (!audio.isPlaying)
		{
			Destroy(this.gameObject);
		}
	}
}
