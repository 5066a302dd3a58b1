/*
 * On spawn, casts a ray toward the local player and, if it reaches them unblocked within 20 units,
 * plays the shared ringing sound and whitens the screen, fully when the source is on screen and
 * less otherwise. Two seconds after a hit, Update makes one more SetWhite call.
 */
using UnityEngine;

public class EarRapeScript : MonoBehaviour {

	public AudioClip earRing;
	bool hitPlayer = false;
	float time = 0;
	float otherSounds = 0.2f;
	float thisSound = 1f;
	float maxRange = 20f;
	float setTime = 2f;
	bool hasHitTime = false;

	// Use this for initialization
	void Start () {
		
		RaycastHit hit;
		
		// The first thing the ray hits must be the player object itself, so any obstacle in
		// between prevents the effect.
		if (Physics.Raycast(transform.position, GameManager.player.transform.position - transform.position, out hit, maxRange))
		{
			if (hit.transform.tag == "Player" && hit.transform.gameObject == GameManager.player)
			{
				Flash();
			}
		}

	}

	
	// Update is called once per frame
	void Update () {

		if (hitPlayer && !hasHitTime)
		{
			time += Time.deltaTime;
			
			if (time > setTime)
			{
				hasHitTime = true;
				WhiteScreen.SetWhite(0f, 0.15f);
			}
		}
	}
	
	void Flash()
	{
		GameManager.earRing.Play();
		// Integer Range returns 10 or 11, so the pitch is 1.0 or 1.1.
		GameManager.earRing.pitch = Random.Range(10, 12) * 0.1f;
		
		hitPlayer = true;
		Vector3 viewportPos = Camera.main.WorldToViewportPoint(transform.position);

		// Viewport coordinates outside 0..1 mean the source is off screen.
		if (viewportPos.x > 1f || viewportPos.x < 0f || viewportPos.y > 1f || viewportPos.y < 0f)
		{
			WhiteScreen.SetWhite(0.95f);
			WhiteScreen.SetWhite(0f, 0.15f);
		}
		else
		{
			WhiteScreen.SetWhite(1f);
		}
	}
}
