/*
 * Eases the camera toward a random point near where it started, facing lookAt each frame, and
 * picks a new point once within half a unit.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MoveCam : MonoBehaviour
{
	private Vector3 originalPos;
	private Vector3 randomPos = new Vector3();
	private Transform camTransform;
	public Transform lookAt;

	void Start()
	{
		camTransform = GetComponent<Camera>().transform;
		originalPos = camTransform.position;
		
		// Integer Random.Range excludes the max, so the x and y offsets are -2 to 1 and the z
		// offset is -1 or 0.
		randomPos = originalPos + new Vector3(Random.Range(-2, 2), Random.Range (-2, 2), Random.Range(-1, 1));
	}
	
	void Update()
	{
		camTransform.position = Vector3.Slerp(camTransform.position, randomPos, Time.deltaTime);
		camTransform.LookAt(lookAt);
		
		//reset randomness
		if (Vector3.Distance(camTransform.position, randomPos) < 0.5f)
		{
			randomPos = originalPos + new Vector3(Random.Range(-2, 2), Random.Range (-2, 2), Random.Range(-1, 1));
		}
	}
}
