/*
 * Counts elapsed seconds and destroys its object on the first frame the count passes lifetime.
 */
using UnityEngine;

public class DestroyPartAfterLifetime : MonoBehaviour {
	
	public float lifetime;
	float time = 0;
	
	void Start () {
	
	}
	
	void Update () {
		time += Time.deltaTime;
		
		if (time > lifetime)
		{
			Destroy(this.gameObject);
		}
	}
}
