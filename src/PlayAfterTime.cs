using UnityEngine;

public class PlayAfterTime : MonoBehaviour
{
	public AudioSource audio;
	public float time;

	private float currentTime;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Plays the clip once after time seconds, then disables itself so it never plays again.
		currentTime += Time.deltaTime;
		if (currentTime > time)
		{
			audio.Play();
			enabled = false;
		}
	}
}
