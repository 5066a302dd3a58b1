using UnityEngine;

public class EnableAfterTime : MonoBehaviour {

	public float time;
	float currentTime;
	public bool enable;
	public MonoBehaviour component;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		currentTime += Time.deltaTime;
		
		// After time seconds, set component to enable, then switch this script off so it acts only
		// once.
		if (currentTime > time)
		{
			component.enabled = enable;
			enabled = false;
		}
	}
}
