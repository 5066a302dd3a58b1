/*
 * Lets the player grab an object under the screen centre and hold it in front of the player
 * camera. Fire1Down picks the object: it must have a non-kinematic rigidbody unless the X toggle
 * is off. Update then pulls it toward a point objDist ahead of the camera, zeroes its velocity and
 * draws a line to it. The scroll wheel changes objDist. Fire1Up throws the object toward that
 * point and lets go.
 */
using UnityEngine;

public class GravityGunScript : Photon.MonoBehaviour
{
	public Material rigidbodyOnlyToggle;
	GameObject obj;

	bool rigidbodyOnly = true;

	Vector3 lerp;

	float objDist;

	public LineRenderer lineRenderer;

	void Start()
	{
	}

	void Update()
	{
		if (GameManager.grabItem == gameObject)
		{
			if (Input.GetKeyDown(KeyCode.X))
			{
				rigidbodyOnly = !rigidbodyOnly;
			}
		}

		if (obj != null)
		{
			#region Position lerping
			// The object moves Time.deltaTime * 10 of the remaining gap each frame, about one
			// sixth at 60 fps, so it eases in. Lerp clamps that factor to 1, so below 10 fps it
			// snaps.
			obj.transform.position = Vector3.Lerp(obj.transform.position, GameManager.playerCamera.transform.position + (GameManager.playerCamera.transform.forward * objDist), Time.deltaTime * 10f);
			#endregion

			#region Nullify velocity
			if (obj.rigidbody)
			{
				if (!(obj.rigidbody.isKinematic))
				{
					// Clearing velocity stops gravity and collisions from building up speed while
					// the lerp holds the object.
					obj.rigidbody.velocity = Vector3.zero;
				}
			}
			#endregion

			#region Linerenderer
			lineRenderer.SetPosition(0, transform.position);
			lineRenderer.SetPosition(1, obj.transform.position);
			lineRenderer.enabled = true;
			#endregion
		}
		else
		{
			lineRenderer.enabled = false;
		}

		if (rigidbodyOnly)
		{
			rigidbodyOnlyToggle.color = Color.green;
		}
		else
		{
			rigidbodyOnlyToggle.color = Color.red;
		}

		// Holding Sprint adds the scroll amount nine more times, so one notch of 1 becomes 10.
		objDist += Input.mouseScrollDelta.y;
		if (Input.GetButton("Sprint"))
		{
			objDist += (Input.mouseScrollDelta.y) * 9f;
		}
	}

	#region RPCs
	[RPC]
	public void Fire1(bool aiming)
	{

	}

	[RPC]
	public void Fire1Down(bool aiming)
	{
		if (GameManager.grabItem == gameObject)
		{
			RaycastHit hit;
			Ray ray = CameraScript.gameCamera.camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
			Vector3 origin = transform.position;
			if (Physics.Raycast(ray, out hit, 1000f))
			{
				GameObject hitObj = hit.transform.gameObject;
				if (hitObj.rigidbody && !(hitObj.rigidbody.isKinematic))
				{
					obj = hitObj;
					// Starting at the current camera-to-object distance means the hold point
					// begins where the object already sits.
					objDist = Vector3.Distance(GameManager.playerCamera.transform.position, obj.transform.position);
				}
				else
				{
					if (!rigidbodyOnly)
					{
						obj = hitObj;
						objDist = Vector3.Distance(GameManager.playerCamera.transform.position, obj.transform.position);
					}
				}
			}
		}
	}

	[RPC]
	public void Fire1Up(bool aiming)
	{
		if (obj != null && obj.rigidbody)
		{
			// The throw speed is ten times the gap still left to the hold point. For example, 0.5
			// units short gives 5 units per second toward it.
			obj.rigidbody.velocity = (GameManager.playerCamera.transform.position + (GameManager.playerCamera.transform.forward * objDist) - obj.transform.position) * 10f;
		}
		obj = null;
		objDist = 0f;
	}
	#endregion
}
