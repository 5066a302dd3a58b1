/*
 * Flies a networked aircraft built on a Rigidbody with three wheel colliders. The pilot's copy
 * sends stick and mouse input through ControllerRPC each physics step. Every copy that is being
 * controlled then spools startupRPM up and eases currentSpeed toward one of three target speeds.
 * It also sets the rear brakes and applies thrust, torque, damping and a downward force that
 * shrinks with forward speed. Collisions lower health and set isBroken and isRekt, and
 * OnPhotonSerializeView keeps speed, torque and both flags matched across peers.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour
{
	public float fullSpeed; // 동력 RPM
	public float midSpeed; // 정지 RPM
	public float lowSpeed; // 역추진 RPM

	public float rollSpeed; // 롤 찌르기 속도
	public float pitchSpeed; // 피치 찌르기 속도
	public float yawSpeed; // 요 찌르기 속도
	public float agility; // 기체 방향이 바뀌는 속도

	public float takeoffSpeed = 40; // 이륙 속도
	public float brakeTorque = 40; // 역추진 브레이크
	public float parkingBrake = 15; // 정지
	public float startSpeed; // 시동 RPM

	public float health = 100f; // 체력.
	public float maxHealth = 100f; // 최대 체력.

	private float gravity = 9.81f; // 중력 가속도

	public GameObject centerOfMass; // 무게중심

	public GameObject mainRotor;

	public WheelCollider wheelF;
	public WheelCollider wheelRR;
	public WheelCollider wheelRL;

	public GameObject dWheelF;
	public GameObject dWheelRR;
	public GameObject dWheelRL;

	public bool isBroken;
	public bool isRekt;
	public bool hasRekt;

	private float lift;

	public AudioSource engine;
	public float enginePitchMin = 0.2f;
	public float engineVolume;

	private float currentSpeed;
	private float currentTorque;

	private float h;
	private float v;

	private float hSet;
	private float vSet;

	private float mouseX;
	private float mouseY;

	private float mouseXPrev;
	private float mouseYPrev;

	private float mouseSpeedX = 2; // 마우스 속도
	private float mouseSpeedY = 10; // 마우스 속도

	private float mouseXAmount;
	private float mouseYAmount;

	private float xVel;
	private float yVel;
	private float zVel;

	private float startupRPM;

	private float mainRotorX;
	private float mainRotorY;
	private float mainRotorZ;

	private PhotonView pv;

	void Awake()
	{
		pv = PhotonView.Get(this);

		mouseX = Input.GetAxis("Mouse X");
		mouseY = Input.GetAxis("Mouse Y");

		// Previous mouse values start from the current axes, so the first ControllerRPC has
		// something to subtract from.
		mouseXPrev = Input.GetAxis("Mouse X");
		mouseYPrev = Input.GetAxis("Mouse Y");

		engine.pitch = 0;
		// Rigidbody.centerOfMass is in the body's local space, so the marker's localPosition only
		// lines up when the marker is a direct child.
		GetComponent<Rigidbody>().centerOfMass = centerOfMass.transform.localPosition;
	}

	void Update()
	{
		if (GetComponent<GetInCar>().isInCar)
		{
			if (Input.GetButtonDown("Use") && GetComponent<GetInCar>().isInCar)
			{
				// Exit is called on GetInCar by name through Invoke with no delay.
				GetComponent<GetInCar>().Invoke("Exit", 0.0f);
			}

			if (Input.GetButtonDown("Debug") && GetComponent<GetInCar>().isControlling)
			{
				pv.RPC("DebugStart", PhotonTargets.All);
			}
			// The camera turns by twice the yaw input plus five times the body's angular velocity,
			// so both stick input and spins show in the view.
			CameraScript.SetCameraRotationOffset(Vector3.up * h * 2f + GetComponent<Rigidbody>().angularVelocity * 5f);
		}
	}

	void FixedUpdate()
	{
		if (GetComponent<GetInCar>().isControlling)
		{
			// Input is sent to all peers, the sender included, so the local copy also gets its v
			// and h only through ControllerRPC and never reads the axes directly. No mouse movement
			// is sent while the pilot's cursor is unlocked.
			pv.RPC("ControllerRPC", PhotonTargets.All, Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"), Screen.lockCursor ? Input.GetAxis("Mouse X") : 0f, Screen.lockCursor ? Input.GetAxis("Mouse Y") : 0f);
		}

		// Velocity is taken in the plane's own axes; zVel, the forward part, drives the downward
		// force further on.
		xVel = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).x;
		yVel = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).y;
		zVel = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z;

		if (GetComponent<GetInCar>().isBeingControlled && !isBroken) // 조종중이고 망가지지 않았을 때
		{
			// Spool-up adds 5 per physics step, so a startSpeed of 100 takes 20 steps. Until then
			// currentSpeed just follows startupRPM and no thrust is applied.
			if (startupRPM < startSpeed)
			{
				startupRPM += 5;
				currentSpeed = startupRPM;
			}

			// This is not an else, so the flight code already runs on the step that reaches
			// startSpeed. A startSpeed that isn't a multiple of 5 is overshot (102 ends at 105),
			// so the ratio below can exceed 1.
			if (startupRPM >= startSpeed)
			{
				if (v > 0) // 조종간이 전방일 때.
				{
					// A factor of 0.5 × deltaTime closes about 1% of the gap per step at a 0.02 s
					// step, which makes throttle response slow.
					currentSpeed = Mathf.Lerp(currentSpeed, fullSpeed * (startupRPM / startSpeed), 0.5f * Time.deltaTime);

					SetBrake(0);
				}

				if (v < 0) // 조종간이 후방일 때.
				{
					currentSpeed = Mathf.Lerp(currentSpeed, lowSpeed * (startupRPM / startSpeed), 0.5f * Time.deltaTime);

					SetBrake(brakeTorque);
				}

				if (v == 0) // 조종간이 중립일 때.
				{
					currentSpeed = Mathf.Lerp(currentSpeed, midSpeed * (startupRPM / startSpeed), 0.5f * Time.deltaTime);

					SetBrake(parkingBrake);
				}

				// Yaw torque moves 10% of the way to +yawSpeed, -yawSpeed or zero each step,
				// whatever the step length.
				if (h > 0)
				{
					currentTorque = Mathf.Lerp(currentTorque, yawSpeed, 0.1f);
				}
				if (h < 0)
				{
					currentTorque = Mathf.Lerp(currentTorque, -yawSpeed, 0.1f);
				}
				if (h == 0)
				{
					currentTorque = Mathf.Lerp(currentTorque, 0, 0.1f);
				}

				// Bounds the mouse torque values that ControllerRPC produced before they are
				// applied.
				mouseXAmount = Mathf.Clamp(mouseXAmount, -25000, 25000);
				mouseYAmount = Mathf.Clamp(mouseYAmount, -1000000, 1000000);

				GetComponent<Rigidbody>().AddForce(transform.forward * currentSpeed);
				// The pilot's copy applies this torque only while the pilot's cursor is locked, which
				// keeps menu clicks from steering; the other copies follow what the pilot sends.
				if (Screen.lockCursor || !GetComponent<GetInCar>().isControlling)
				{
					// Pitch comes from the negated mouse Y value, yaw from currentTorque and roll
					// from the mouse X value, all on local axes.
					GetComponent<Rigidbody>().AddRelativeTorque(-mouseYAmount, currentTorque, mouseXAmount);
				}
				// Spin decays toward zero by 0.6 × deltaTime rad/s per step, which is 0.012 at
				// 0.02 s.
				GetComponent<Rigidbody>().angularVelocity = Vector3.MoveTowards(GetComponent<Rigidbody>().angularVelocity, Vector3.zero, Time.deltaTime * 0.6f);
				// Velocity is bent toward the nose while its magnitude is kept. With an agility of
				// 2 at 0.02 s, it moves 4% of the way per step.
				GetComponent<Rigidbody>().velocity = Vector3.Lerp(GetComponent<Rigidbody>().velocity, transform.forward * GetComponent<Rigidbody>().velocity.magnitude, Time.deltaTime * agility);
				// Pitch works out to 0.9 × currentSpeed/fullSpeed + 0.1, which gives 1 at full
				// speed and 0.1 at a standstill.
				engine.pitch = Mathf.Lerp(currentSpeed / fullSpeed, 1, 0.1f);
			}
			else
			{
				engine.pitch = Mathf.Lerp((currentSpeed / fullSpeed) * (startupRPM / startSpeed), 1, 0.1f);
			}
		}
		else
		{
			// With no one controlling the plane, or with it broken, the engine spools down 1 per
			// step and currentSpeed follows. The clamp below stops it going negative from values
			// that aren't whole numbers.
			if (startupRPM > 0)
			{
				startupRPM -= 1;
				currentSpeed = startupRPM;
				if (!isBroken)
				{
					engine.pitch = startupRPM / startSpeed;
				}
			}
			if (startupRPM < 0) startupRPM = 0;

			SetBrake(parkingBrake);
		}

		// With a takeoffSpeed of 40, a zVel of 0 gives 9.81 × mass downward and a zVel of 40 gives
		// 4.81 × mass. From a zVel of about 78.5 upward, the force is clamped to zero.
		Vector3 lift = -Vector3.up * Mathf.Clamp(gravity - (zVel / takeoffSpeed) * 5, 0, Mathf.Infinity) * GetComponent<Rigidbody>().mass;

		// 망가졌다면 램 에어 압력이 생기지 않음.
		if (isRekt || isBroken)
		{
			GetComponent<Rigidbody>().AddForce(-Vector3.up * gravity * GetComponent<Rigidbody>().mass);
		}
		else
		{
			GetComponent<Rigidbody>().AddForce(lift);
		}

		// 디버그용 코드.
		if (GetComponent<GetInCar>().isControlling && GameManager.debug)
		{
			// The up and down arrows move the plane 1 unit per physics step. The left and right
			// arrows and the keypad keys push with 100 × mass along world axes, and Keypad5 levels
			// the plane and stops it.
			if (Input.GetKey(KeyCode.UpArrow))
			{
				transform.position += new Vector3(0, 1, 0);
			}
			if (Input.GetKey(KeyCode.LeftArrow))
			{
				GetComponent<Rigidbody>().AddForce(0, GetComponent<Rigidbody>().mass * 100f, 0);
			}
			if (Input.GetKey(KeyCode.DownArrow))
			{
				transform.position += new Vector3(0, -1, 0);
			}
			if (Input.GetKey(KeyCode.RightArrow))
			{
				GetComponent<Rigidbody>().AddForce(0, -GetComponent<Rigidbody>().mass * 100f, 0);
			}
			if (Input.GetKey(KeyCode.Keypad6))
			{
				GetComponent<Rigidbody>().AddForce(GetComponent<Rigidbody>().mass * 100f, 0, 0);
			}
			if (Input.GetKey(KeyCode.Keypad4))
			{
				GetComponent<Rigidbody>().AddForce(-GetComponent<Rigidbody>().mass * 100f, 0, 0);
			}
			if (Input.GetKey(KeyCode.Keypad8))
			{
				GetComponent<Rigidbody>().AddForce(0, 0, GetComponent<Rigidbody>().mass * 100f);
			}
			if (Input.GetKey(KeyCode.Keypad2))
			{
				GetComponent<Rigidbody>().AddForce(0, 0, -GetComponent<Rigidbody>().mass * 100f);
			}
			if (Input.GetKey(KeyCode.Keypad5))
			{
				transform.eulerAngles = Vector3.zero;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
		}

		if (isBroken)
		{
			// Zeroing here stops the rotor below and makes OnPhotonSerializeView send zero speed
			// and torque.
			currentTorque = 0;
			currentSpeed = 0;
		}

		// The engine sound goes off only at exactly 0, which the clamp above guarantees once
		// spool-down ends.
		if (startupRPM == 0)
		{
			engine.enabled = false;
		}
		else if (!isBroken)
		{
			engine.enabled = true;
		}

		if (isBroken || isRekt)
		{
			// A broken or destroyed plane that no one controls stays silent, even while it is
			// still spooling down.
			if (!GetComponent<GetInCar>().isBeingControlled)
			{
				engine.enabled = false;
			}
		}

		// 파괴되었을 때 폭발.
		if (isRekt && !hasRekt)
		{
			// hasRekt keeps the explosion and the parented fire to one spawn per object. Unlike
			// the owner's explosion in OnCollisionEnter, these are spawned on each copy locally.
			Instantiate(Resources.Load("Effects/Explosion"), transform.position, Quaternion.identity);
			GameObject obj = (GameObject)Instantiate(Resources.Load("Effects/FireMediumBurnout"), transform.localPosition, Quaternion.identity);
			obj.transform.parent = transform;

			hasRekt = true;
			engine.enabled = false;
		}

		mainRotorX = mainRotor.transform.localEulerAngles.x;
		mainRotorY = mainRotor.transform.localEulerAngles.y;
		// The rotor angle builds up in degrees, so a currentSpeed of 500 at 0.02 s turns it 20°
		// per step. Its x and y angles are kept as they are.
		mainRotorZ -= currentSpeed * Time.deltaTime * 2;
		mainRotor.transform.localEulerAngles = new Vector3(mainRotorX, mainRotorY, mainRotorZ);

		WheelHit hit;
		if (wheelF.GetGroundHit(out hit))
		{
			// The visible wheel sits 0.4 above the contact point, shifted along velocity by 0.03 s
			// at the front and 0.01 s at the rear. It stays put while the wheel is off the ground.
			dWheelF.transform.position = hit.point + new Vector3(0, 0.4f, 0) + GetComponent<Rigidbody>().velocity * 0.03f;
		}

		if (wheelRR.GetGroundHit(out hit))
		{
			dWheelRR.transform.position = hit.point + new Vector3(0, 0.4f, 0) + GetComponent<Rigidbody>().velocity * 0.01f;
		}

		if (wheelRL.GetGroundHit(out hit))
		{
			dWheelRL.transform.position = hit.point + new Vector3(0, 0.4f, 0) + GetComponent<Rigidbody>().velocity * 0.01f;
		}
	}

	/// <summary>
	/// Only the rear wheels get brake torque; nothing in this class sets brakes on the front wheel.
	/// </summary>
	void SetBrake(float brake)
	{
		wheelRR.brakeTorque = brake;
		wheelRL.brakeTorque = brake;
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position + transform.forward * 4, 0.5f);
		Gizmos.DrawWireSphere(transform.position + transform.forward * 4 + (transform.up * (zVel * lift) + transform.forward * currentSpeed) * 0.00005f, 0.5f);
	}

	// 충돌체 체력 감소.
	// https://docs.unity3d.com/ScriptReference/Collision.html 참고.
	void OnCollisionEnter(Collision col)
	{
		// Only the first contact on a collider named like this object, hitting something not
		// tagged Player or Item, is handled. The break makes one collision count once.
		foreach (ContactPoint contact in col.contacts)
		{
			if (contact.thisCollider.name == gameObject.name && col.transform.tag != "Player" && col.transform.tag != "Item") // 나 자신이랑 충돌했고, 다른 컬라이더가 플레이어나 아이템이 아닐 때.
			{
				// A hit while already broken marks the plane as isRekt, whatever the speed.
				if (isBroken)
				{
					isRekt = true;
					Debug.Log("REKT");
				}

				// Damage equals the impact speed once it is above 5, so a 12 m/s hit removes 12
				// health.
				if (col.relativeVelocity.magnitude > 5f && col.transform.tag != "Player" && col.transform.tag != "Item")
				{
					health -= col.relativeVelocity.magnitude;
					Debug.Log(health);
				}

				// Above 25 the plane breaks at once. Only the owner spawns the networked
				// explosion, so peers don't each create one.
				if (col.relativeVelocity.magnitude > 25f)
				{
					isBroken = true;
					isRekt = true;
					if (pv.isMine)
						PhotonNetwork.Instantiate("Effects/Explosion", transform.position, Quaternion.identity, 0);
				}

				if (GetComponent<GetInCar>().isInCar)
				{
					CameraScript.SetCameraLerpPositionOffset(transform.forward * col.relativeVelocity.magnitude * 0.1f);
					// The rotation kick is 4 per unit of speed, capped at 270, which is reached at
					// 67.5.
					CameraScript.SetCameraLerpRotationOffset(transform.right * -Mathf.Min(col.relativeVelocity.magnitude * 4, 270));
				}
				Debug.Log(col.relativeVelocity.magnitude);
				break;
			}
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			// The write order must match the read order below: speed, torque, isBroken, isRekt.
			stream.SendNext(currentSpeed);
			stream.SendNext(currentTorque);
			stream.SendNext(isBroken);
			stream.SendNext(isRekt);
		}
		else
		{
			currentSpeed = (float)stream.ReceiveNext();
			currentTorque = (float)stream.ReceiveNext();
			isBroken = (bool)stream.ReceiveNext();
			isRekt = (bool)stream.ReceiveNext();
		}
	}

	[RPC]
	void ControllerRPC(float tV, float tH, float mX, float mY)
	{
		v = tV;
		h = tH;
		mouseX = mX;
		mouseY = mY;

		// Each torque value is the previous raw axis value minus the scaled new one. For example,
		// with mouseXPrev 0, mX 0.5 and rollSpeed 100, the roll value is 0 − 0.5 × 2 × 100 = −100.
		mouseXAmount = mouseXPrev - mouseX * mouseSpeedX * rollSpeed;
		mouseYAmount = mouseYPrev - mouseY * mouseSpeedY * pitchSpeed;

		mouseXPrev = mX;
		mouseYPrev = mY;
	}

	[RPC]
	void DebugStart()
	{
		// Skips spool-up, so the next FixedUpdate runs the flight code with a startup ratio of
		// exactly 1.
		startupRPM = startSpeed;
	}

	[RPC]
	void GetOutOfCar()
	{
		// Clears both control flags and unparents the game camera on each peer that runs this RPC.
		GetComponent<GetInCar>().isBeingControlled = false;
		GetComponent<GetInCar>().isControlling = false;
		CameraScript.gameCamera.transform.parent = null;
	}
}
