/*
 * Eases this object's position and rotation toward other objects each frame, per axis, in local or
 * world space. Each enabled axis moves by a fraction of the remaining gap, so it slows as it nears
 * the target and never overshoots.
 */
using UnityEngine;

[AddComponentMenu("Movement/Lerp to Object")]
public class LerpToObj : MonoBehaviour {
	public bool lerpPosition;
	public bool positionIsLocal;
	public bool lerpX;
	public bool lerpY;
	public bool lerpZ;
	public GameObject positionObject;
	public float moveSpeed;
	
	public bool lerpRotation;
	public bool rotationIsLocal;
	public bool lerpXRotation;
	public bool lerpYRotation;
	public bool lerpZRotation;
	public GameObject rotationObject;
	public float rotateSpeed;
	
	private float xRot;
	private float yRot;
	private float zRot;
	
	private float xPos;
	private float yPos;
	private float zPos;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(lerpPosition) {
			if(positionIsLocal) {
				// Axes that are not selected keep the current position.
				xPos = transform.localPosition.x; yPos = transform.localPosition.y; zPos = transform.localPosition.z;
				// The factor is deltaTime*moveSpeed: a moveSpeed of 5 at 0.02 s per frame covers
				// 10 percent of the gap, and because Lerp clamps the factor to 1, a product of 1
				// or more snaps straight to the target.
				if(lerpX) xPos = Mathf.Lerp(transform.localPosition.x, positionObject.transform.localPosition.x, Time.deltaTime*moveSpeed);
				if(lerpY) yPos = Mathf.Lerp(transform.localPosition.y, positionObject.transform.localPosition.y, Time.deltaTime*moveSpeed);
				if(lerpZ) zPos = Mathf.Lerp(transform.localPosition.z, positionObject.transform.localPosition.z, Time.deltaTime*moveSpeed);
				transform.localPosition = new Vector3(xPos,yPos,zPos);
			} else {
				// World mode reads and writes transform.position, so the target's world position
				// is followed even when the two objects have different parents.
				xPos = transform.position.x; yPos = transform.position.y; zPos = transform.position.z;
				if(lerpX) xPos = Mathf.Lerp(transform.position.x, positionObject.transform.position.x, Time.deltaTime*moveSpeed);
				if(lerpY) yPos = Mathf.Lerp(transform.position.y, positionObject.transform.position.y, Time.deltaTime*moveSpeed);
				if(lerpZ) zPos = Mathf.Lerp(transform.position.z, positionObject.transform.position.z, Time.deltaTime*moveSpeed);
				transform.position = new Vector3(xPos,yPos,zPos);
			}
		}
		
		if(lerpRotation) {
			if(rotationIsLocal) {
				// In local mode the current local angle is blended toward the target's local
				// angle; axes that are not selected keep the current angle.
				xRot = transform.localEulerAngles.x; yRot = transform.localEulerAngles.y; zRot = transform.localEulerAngles.z;
				// LerpAngle takes the short way across 0/360, so going from 350 toward 10 passes
				// through 0 rather than back through 180.
				if(lerpXRotation) xRot = Mathf.LerpAngle(transform.localEulerAngles.x, rotationObject.transform.localEulerAngles.x, Time.deltaTime*rotateSpeed);
				if(lerpYRotation) yRot = Mathf.LerpAngle(transform.localEulerAngles.y, rotationObject.transform.localEulerAngles.y, Time.deltaTime*rotateSpeed);
				if(lerpZRotation) zRot = Mathf.LerpAngle(transform.localEulerAngles.z, rotationObject.transform.localEulerAngles.z, Time.deltaTime*rotateSpeed);
				transform.localEulerAngles = new Vector3(xRot,yRot,zRot);
			} else {
				// World mode applies the same per-axis rules and rotateSpeed factor to the
				// eulerAngles of both objects.
				xRot = transform.eulerAngles.x; yRot = transform.eulerAngles.y; zRot = transform.eulerAngles.z;
				if(lerpXRotation) xRot = Mathf.LerpAngle(transform.eulerAngles.x, rotationObject.transform.eulerAngles.x, Time.deltaTime*rotateSpeed);
				if(lerpYRotation) yRot = Mathf.LerpAngle(transform.eulerAngles.y, rotationObject.transform.eulerAngles.y, Time.deltaTime*rotateSpeed);
				if(lerpZRotation) zRot = Mathf.LerpAngle(transform.eulerAngles.z, rotationObject.transform.eulerAngles.z, Time.deltaTime*rotateSpeed);
				transform.eulerAngles = new Vector3(xRot,yRot,zRot);
				
			}
		}
		
	}
}
