/*
 * Moves and turns the camera each frame toward a followed object plus a stack of offsets, all in
 * static fields so other scripts drive the camera through the static setters. Start finds the
 * anchor objects by name. Update decays the temporary offsets toward zero, adds a curve-shaped
 * bobble, and eases the position and each Euler angle toward the target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Camera Script")]
public class CameraScript : Photon.MonoBehaviour
{
	public static GameObject defaultPos;
	public static GameObject followObj;
	public static GameObject gunPos;
	public static GameObject gameCamera;

	public static float playerCamMoveSpeed = 15;
	public static float playerCamRotSpeed = 35;
	public static float carCamMoveSpeed = 15;
	public static float carCamRotSpeed = 20;
	public static float snapbackSpeed = 0.25f;
	public static float snapbackRotSpeed = 0.10f;

	public static Vector3 cameraOffset;
	public static Vector3 cameraOffsetLerp;
	public static Vector3 cameraSecondaryOffsetLerp;
	public static Vector3 rotOffset;
	public static Vector3 rotOffsetSecondary;
	public static Vector3 rotOffsetLerp;
	public static Vector3 rotBobbleOffsetLerp;
	public static Vector3 rotSecondaryOffsetLerp;

	public bool doOffset;
	
	public static float moveSpeed;
	public static float rotSpeed;

	public AnimationCurve smoothCurve;

	float aTime = 1;
	/// <summary>
	/// Cycles from 0 to aTime as the input to smoothCurve; static so the bobble setter can move it.
	/// </summary>
	public static float aTimer = 0;

	Vector3 rotGoTo;
	Vector3 rotBobbleGoTo;
	float rotX;
	float rotY;
	float rotZ;
	
	// Use this for initialization
	void Start()
	{
		followObj = GameObject.Find("DefaultCameraPos");
		gunPos = GameObject.Find("GunGoTo");
		defaultPos = GameObject.Find("DefaultCameraPos");
		gameCamera = GameObject.Find("Player Camera"); moveSpeed = playerCamMoveSpeed;
		rotSpeed = playerCamRotSpeed;
	}
	
	// Update is called once per frame
	void Update()
	{	
		aTimer += Time.deltaTime;
		
		if(aTimer > aTime)
		{
			// Subtracting keeps the overshoot: 1.02 becomes 0.02.
			aTimer -= aTime;
		}
		
		float smoothness = smoothCurve.Evaluate(aTimer);
		

		// If no target, set to default
		if(followObj == null)	
		{
			followObj = defaultPos;
			SetCameraPositionOffset(Vector3.zero);
			SetCameraRotationOffset(Vector3.zero);
		}

		if(doOffset)
		{
			// Calculate offset
			cameraOffsetLerp = Vector3.Lerp(cameraOffsetLerp, Vector3.zero, snapbackSpeed);
			cameraSecondaryOffsetLerp = Vector3.Lerp(cameraSecondaryOffsetLerp, Vector3.zero, snapbackSpeed);
			rotOffsetLerp = Vector3.Lerp(rotOffsetLerp, Vector3.zero, snapbackRotSpeed);
			rotSecondaryOffsetLerp = Vector3.Lerp(rotSecondaryOffsetLerp, Vector3.zero, snapbackRotSpeed);
			rotBobbleOffsetLerp = Vector3.Lerp(rotBobbleOffsetLerp, Vector3.zero, snapbackRotSpeed);
		}
		else
		{
			cameraOffsetLerp = Vector3.zero;
			cameraSecondaryOffsetLerp = Vector3.zero;
			rotOffsetLerp = Vector3.zero;
			rotSecondaryOffsetLerp = Vector3.zero;
		}

		// The bobble takes the curve's shape over its cycle, scaled by the bobble offset.
		rotBobbleGoTo = rotBobbleOffsetLerp * smoothness;
		rotGoTo = followObj.transform.eulerAngles + (rotOffset + rotOffsetLerp + rotOffsetSecondary + rotSecondaryOffsetLerp + rotBobbleGoTo);

		// Time.deltaTime * moveSpeed is the fraction of the gap closed per frame: at 60 fps and
		// speed 15 it is 0.25.
		transform.position = Vector3.Lerp(transform.position, followObj.transform.position + cameraOffset + cameraOffsetLerp + cameraSecondaryOffsetLerp, Time.deltaTime * moveSpeed);
		// LerpAngle per axis turns from 350 to 10 degrees by 20 through 0, not 340 back.
		rotX = Mathf.LerpAngle(transform.eulerAngles.x, rotGoTo.x, Time.deltaTime * rotSpeed);
		rotY = Mathf.LerpAngle(transform.eulerAngles.y, rotGoTo.y, Time.deltaTime * rotSpeed);
		rotZ = Mathf.LerpAngle(transform.eulerAngles.z, rotGoTo.z, Time.deltaTime * rotSpeed);
		transform.eulerAngles = new Vector3(rotX, rotY, rotZ);
	}

	public static void SetCameraFollowObj(GameObject obj)
	{
		followObj = obj;
	}

	public static void SetCameraFollowObjDefault()
	{
		followObj = defaultPos;
	}

	public static void SetCameraParent(GameObject par)
	{
		if(par != null)
		{
			gameCamera.transform.parent = par.transform;
		}
		else
		{
			gameCamera.transform.parent = null;
		}
	}

	public static void SetCameraPositionOffset(Vector3 offset)
	{
		cameraOffset = offset;
	}

	public static void SetCameraLerpPositionOffset(Vector3 offset)
	{
		cameraOffsetLerp = offset;
	}

	public static void SetCameraSecondaryLerpPositionOffset(Vector3 offset)
	{
		cameraSecondaryOffsetLerp = offset;
	}

	public static void SetCameraRotationOffset(Vector3 offset)
	{
		rotOffset = offset;
	}

	public static void SetCameraSecondaryRotationOffset(Vector3 offset)
	{
		rotOffsetSecondary = offset;
	}

	public static void SetCameraLerpRotationOffset(Vector3 offset)
	{
		rotOffsetLerp = offset;
	}

	public static void SetCameraBobbleLerpRotationOffset(Vector3 offset) 
	{
		rotBobbleOffsetLerp = offset;
		aTimer = 0.25f;// Fastforward to upsweep
	}

	public static void SetCameraSecondaryLerpRotationOffset(Vector3 offset)
	{
		rotSecondaryOffsetLerp = offset;
	}

	/// <summary>
	/// Clears every offset except the bobble offset, which is left as it is.
	/// </summary>
	public static void ResetOffsets()
	{
		SetCameraPositionOffset(Vector3.zero);
		SetCameraLerpPositionOffset(Vector3.zero);
		SetCameraSecondaryLerpPositionOffset(Vector3.zero);
		SetCameraRotationOffset(Vector3.zero);
		SetCameraSecondaryRotationOffset(Vector3.zero);
		SetCameraLerpRotationOffset(Vector3.zero);
		SetCameraSecondaryLerpRotationOffset(Vector3.zero);
	}
}
