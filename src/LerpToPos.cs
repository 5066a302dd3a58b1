/*
 * Each frame eases this object's position and/or rotation toward fixed targets, in local or world
 * space as flagged, by moving a deltaTime-scaled share of the remaining gap.
 */
using UnityEngine;

[AddComponentMenu ("Movement/Lerp to Position")]
public class LerpToPos : MonoBehaviour
{
	
	public bool lerpPosition;
	public bool positionIsLocal;
	public Vector3 position;
	public float moveSpeed;
	
	public bool lerpRotation;
	public bool rotationIsLocal;
	public Vector3 rotation;
	public float rotateSpeed;
	
	private float xRot;
	private float yRot;
	private float zRot;

	void Start () {	
	}
	
	void Update () {
		//movement
		if(lerpPosition)
		{
			// Covers Time.deltaTime * moveSpeed of the remaining distance each frame, so motion
			// slows near the target: at speed 5 and 0.02 s per frame it closes 10% of the gap per
			// frame.
			if(positionIsLocal)
			{transform.localPosition = Vector3.Lerp(transform.localPosition, position, Time.deltaTime * moveSpeed);}
			else
			{transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * moveSpeed);}
		}
		
		//rotation
		if(lerpRotation)
		{
			if(rotationIsLocal)
			{
				// LerpAngle wraps across 360, so going from 350 to 10 turns 20 degrees rather than
				// 340.
				xRot = Mathf.LerpAngle (transform.localEulerAngles.x, rotation.x, Time.deltaTime * rotateSpeed);
				yRot = Mathf.LerpAngle (transform.localEulerAngles.y, rotation.y, Time.deltaTime * rotateSpeed);
				zRot = Mathf.LerpAngle (transform.localEulerAngles.z, rotation.z, Time.deltaTime * rotateSpeed);
				transform.localEulerAngles = new Vector3(xRot, yRot, zRot);
			}
			else
			{
				xRot = Mathf.LerpAngle (transform.eulerAngles.x, rotation.x, Time.deltaTime * rotateSpeed);
				yRot = Mathf.LerpAngle (transform.eulerAngles.y, rotation.y, Time.deltaTime * rotateSpeed);
				zRot = Mathf.LerpAngle (transform.eulerAngles.z, rotation.z, Time.deltaTime * rotateSpeed);
				transform.eulerAngles = new Vector3(xRot, yRot, zRot);
			}
		}
	}
}
