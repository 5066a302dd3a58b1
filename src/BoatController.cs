using UnityEngine;

/// <summary>
/// The driver's axes reach every copy through ControllerRPC, as with CarController; while driven,
/// v pushes the boat along its heading and h turns it.
/// </summary>
public class BoatController : Photon.MonoBehaviour
{
	public float speed = 2000f;
	public float turnSpeed = 45f;

	public float h;
	public float v;

	private PhotonView pv;

	void Awake()
	{
		pv = PhotonView.Get(this);
	}

	void Update()
	{
		if (GetComponent<GetInCar>().isInCar && Input.GetButtonDown("Use"))
		{
			GetComponent<GetInCar>().Invoke("Exit", 0);
		}
	}

	void FixedUpdate()
	{
		if (GetComponent<GetInCar>().isControlling)
		{
			pv.RPC("ControllerRPC", PhotonTargets.All, Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"));
		}

		if (GetComponent<GetInCar>().isBeingControlled)
		{
			rigidbody.AddForce(transform.forward * v * speed);
			transform.Rotate(new Vector3(0f, h * turnSpeed * Time.deltaTime, 0f));
		}
		else
		{
			v = 0;
			h = 0;
		}
	}

	[RPC]
	void ControllerRPC(float tV, float tH)
	{
		v = tV;
		h = tH;
	}
}
