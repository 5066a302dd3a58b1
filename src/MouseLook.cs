using UnityEngine;

/// <summary>
/// Turns the local player with the mouse while the cursor is locked, by MenuScript.mouseAccl, or
/// by MenuScript.aimAccl while aiming. IsMe enables it.
/// </summary>
public class MouseLook : MonoBehaviour
{
	public float sensitivity = 10f;
	public float maxPitch = 80f;

	void Update()
	{
		if (!Screen.lockCursor)
		{
			return;
		}

		float accl = AimScript.isAiming ? MenuScript.aimAccl : MenuScript.mouseAccl;
		Vector3 angles = transform.localEulerAngles;
		float pitch = angles.x > 180f ? angles.x - 360f : angles.x;

		pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * sensitivity * accl, -maxPitch, maxPitch);
		float yaw = angles.y + Input.GetAxis("Mouse X") * sensitivity * accl;

		transform.localEulerAngles = new Vector3(pitch, yaw, 0f);
	}
}
