/*
 * Drives a networked car on Unity WheelColliders, where the client that holds control samples
 * input every physics step and broadcasts it through Photon RPCs. Every copy then turns throttle,
 * steering and horn into rear-wheel motor torque and front steer angles. Health drops through the
 * DoDamage RPC on hard collisions or on entering water. UpdateHealth turns low health into smoke
 * and then fire, after which Update counts a short delay and spawns the explosion object. The
 * GetInCar flags decide which branches run, and the speed arrays are indexed by upgrade tiers set
 * through RPCs.
 */
using UnityEngine;

[AddComponentMenu("Vehicles/Car Controller")]

//Config
public class CarController : Photon.MonoBehaviour
{

    public WheelCollider wheelFR;
    public WheelCollider wheelFL;
    public WheelCollider wheelRR;
    public WheelCollider wheelRL;

    public GameObject dWheelFR;
    public GameObject dWheelFL;
    public GameObject dWheelRR;
    public GameObject dWheelRL;

    public Mesh carMesh;

    public GameObject[] frontLights;
    public GameObject[] brakeLights;

    public ParticleSystem engineSmoke;
    public ParticleSystem engineFire;
    public ParticleSystem engineFireSmoke;
    public GameObject explosion;
    public bool engineIsSmoking;
    public bool hasBurstIntoFlames;

    /// <summary>
    /// speed and maxSpeed are indexed by speedUpgrade and maxSpeedUpgrade, and each cost array
    /// pairs with its tier array. FixedUpdate indexes them without clamping, so the inspector tier
    /// values must stay within the array lengths.
    /// </summary>
    public float[] speed;
    public int[] speedUpgradeCost;
    public int speedUpgrade = 0;
    public float[] maxSpeed;
    public int[] maxSpeedUpgradeCost;
    public int maxSpeedUpgrade = 0;
    public float backSpeed;

    public float health;
    public float maxHealth;
    /// <summary>
    /// Health at or below this starts the engine smoke; Awake also uses it as the starting health
    /// of a car flagged as smoking.
    /// </summary>
    public float smokingHealth;
    /// <summary>
    /// Minimum relative collision speed that counts as a crash.
    /// </summary>
    public float crashResistance;
    public bool broken;

    public Vector3 centerOfMass;
    public float wheelHeight = 0.5f;

    public float maxBackSpeed = 15;

    public float turnRad = 25;
    public float flipVelocity = 25000;
    public float antiRoll = 5000;
    public float brakeForce = 50;
    public float reverseBrakeForce = 25;
    public float parkingBrake = 20;

    public AudioSource engine;
    public AudioSource horn;
    public AudioSource wind;
    public AudioSource crash;
    public AudioSource startup;

    /// <summary>
    /// Multiplies collision damage, so values above 1 make crashes hurt more.
    /// </summary>
    public float armor = 1;
    public float engineVolume;
    public float enginePitchMin = 0.2f;
    public float hornVolume = 1;

	public bool isHorn;
    [HideInInspector]
    public int seatsTaken;
    public int seats;

    /// <summary>
    /// Steering and throttle values, written by ControllerRPC from the controller's input axes and
    /// zeroed while nobody drives.
    /// </summary>
    public float h;
    public float v;
    private float hSet;
    private float vSet;
    private float xVel;
    private float yVel;
    private float zVel;
    private float xWorldVel;
    private float yWorldVel;
    private float zWorldVel;
    private float xRotVel;
    private float yRotVel;
    private float zRotVel;

    private string playerPrefab = "PlayerPrefab";

	private float wheelRotSpeed;

	private float wheelFRRotSpeed;
	private float wheelFLRotSpeed;
	private float wheelFRRot;
	private float wheelFLRot;
	private float wheelRRRotSpeed;
	private float wheelRLRotSpeed;

	private bool allWheelsAreGrounded;
	private bool anyWheelsAreGrounded;
	private bool frontWheelsAreGrounded;
	private bool backWheelsAreGrounded;
	private bool leftWheelsAreGrounded;
	private bool rightWheelsAreGrounded;

    private float downforceMultiplier = 4;
    /// <summary>
    /// Seconds between catching fire and spawning the explosion.
    /// </summary>
    private float explosionTime = 0.3f;

    private bool explosionTiming;
    private bool hasExploded;
    private float explosionTimer;

    /// <summary>
    /// Yaw quadrant: 0 for yaw from 315 to 45 degrees, then 1, 2 and 3 for each further 90 degrees.
    /// </summary>
    private int direction;

    private PhotonView pv;

    /// <summary>
    /// Applies the inspector starting state: center of mass, audio kept off until someone drives,
    /// and smoke or fire according to engineIsSmoking and broken.
    /// </summary>
    private void Awake()
    {
        pv = PhotonView.Get(this);
        rigidbody.centerOfMass = centerOfMass;
        engine.volume = engineVolume;
        engine.enabled = false;
        wind.enabled = false;
        if (engineIsSmoking)
        {
            engineSmoke.Play();
            health = smokingHealth;
        }
        else
        {
            engineSmoke.Stop();
        }

        if (broken)
        {
            // A broken car arms explosionTiming, so with health at 0 Update explodes it after
            // explosionTime.
            BurstIntoFlames();
            health = 0;
        }
        else
        {
            StopFlames();
        }
    }

    /// <summary>
    /// A player camera parented to this car means the local player is inside, so Exit on GetInCar
    /// runs before the car disappears.
    /// </summary>
    void OnDestroy()
    {
        if (GameManager.playerCamera.transform.parent == this.transform)
        {
            GetComponent<GetInCar>().Exit();
        }
    }

    private void Update()
    {

        //Do explosion stuff

        if (health <= 0 && !hasExploded)
        {
            // The countdown runs only while health is at or below 0 and after BurstIntoFlames has
            // armed it, and hasExploded makes it fire once. With explosionTime 0.3 at 60 fps, the
            // explosion comes after roughly 18 to 19 frames.
            if (explosionTiming)
            {
                explosionTimer += Time.deltaTime;
            }

            if (explosionTiming && explosionTimer > explosionTime)
            {
                hasExploded = true;
                Instantiate(explosion, transform.position, transform.rotation);
            }

            Debug.Log (explosionTiming + ", " + hasExploded + ", " + explosionTimer + ", " + explosionTime);
        }

        if (this.GetComponent<GetInCar>().isInCar)
        {
            if (Input.GetButtonDown("Use") && GetComponent<GetInCar>().isInCar)
            {
                GetComponent<GetInCar>().Invoke("Exit", 0);
            }
            // The camera's rotation offset grows with steering input and with the body's angular
            // velocity scaled by 5.
            CameraScript.SetCameraRotationOffset(Vector3.up * h * 2 + rigidbody.angularVelocity * 5);
        }

        // Headlights are set every frame and stay on only while the car is driven at night.
        if (this.GetComponent<GetInCar>().isBeingControlled && !DaylightCycle.isDay)
        {
            foreach (GameObject l in frontLights)
            {
                l.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject l in frontLights)
            {
                l.SetActive(false);
            }
        }
    }

	void FixedUpdate()
	{

		if (GetComponent<GetInCar> ().isControlling)
		{
			// Only the client holding control samples input, and it sends the input to All each
			// physics step, so its own v and h also arrive through ControllerRPC.
			pv.RPC("ControllerRPC", PhotonTargets.All, Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"), Input.GetButton("Horn"));
		}

		// Velocity is expressed in local space, so zVel is forward speed and xVel is sideways
		// slip.
		xVel = transform.InverseTransformDirection(rigidbody.velocity).x;
		yVel = transform.InverseTransformDirection(rigidbody.velocity).y;
		zVel = transform.InverseTransformDirection(rigidbody.velocity).z;

		xWorldVel = rigidbody.velocity.x;
		yWorldVel = rigidbody.velocity.y;
		zWorldVel = rigidbody.velocity.z;

		xRotVel = transform.InverseTransformDirection(rigidbody.angularVelocity).x;
		yRotVel = transform.InverseTransformDirection(rigidbody.angularVelocity).y;
		zRotVel = transform.InverseTransformDirection(rigidbody.angularVelocity).z;

		//wheels

		allWheelsAreGrounded = wheelFR.isGrounded && wheelRR.isGrounded && wheelFL.isGrounded && wheelRL.isGrounded;
		anyWheelsAreGrounded = wheelFR.isGrounded || wheelRR.isGrounded || wheelFL.isGrounded || wheelRL.isGrounded;

		frontWheelsAreGrounded = wheelFR.isGrounded && wheelFL.isGrounded;
		backWheelsAreGrounded = wheelRR.isGrounded && wheelRL.isGrounded;

		// The left and right side flags gate the anti-roll torque at the end of this method.
		leftWheelsAreGrounded = wheelFL.isGrounded && wheelRL.isGrounded;
		rightWheelsAreGrounded = wheelFR.isGrounded && wheelRR.isGrounded;

        //Do Wind
        wind.volume = Mathf.Abs(zVel) / 100 - 0.5f;

		//Drive if you are being controlled

		if (GetComponent<GetInCar>().isBeingControlled && health > 0) 
		{

            // Audio turns on once when driving begins. The wind volume set above is abs(zVel)/100
            // minus 0.5, clamped by Unity to 0..1, so it is silent below 50 units/s and full from
            // 150.
            if (!engine.enabled)
            {
                engine.enabled = true;
                horn.enabled = true;
                wind.enabled = true;
            }

            // With no throttle input the rear brakes are set to 10 on every copy; any throttle
            // releases them.
            if (v == 0)
            {
                pv.RPC("SetBrake", PhotonTargets.All, 10f);
            }
            else
            {
                pv.RPC("SetBrake", PhotonTargets.All, 0f);
            }

			// Brake lights reset every step and are lit again only by the braking cases below.
			foreach (GameObject l in brakeLights) 
			{
				l.SetActive(false);
			}

			if (v >= 0) 
			{

				// Above the tier's top speed the torque is cut to 0, so the car coasts rather than
				// brakes. Example: speed 500 with v 0.5 gives 250.
				if (Mathf.Abs (zVel) <= maxSpeed [maxSpeedUpgrade]) 
				{
					vSet = v * speed [speedUpgrade];
				} 
				else 
				{
					vSet = 0;
				}

				// Pressing forward while rolling backward faster than 0.25 brakes with
				// reverseBrakeForce.
				if (zVel < -0.25f && v > 0)
				{
					SetBrake (reverseBrakeForce);

					foreach (GameObject l in brakeLights) 
					{
						l.SetActive (true);
					}
				}
			}
			else 
			{
				// Reverse input drives backward with backSpeed up to maxBackSpeed only once
				// forward speed is at most 0.25; otherwise it brakes with brakeForce and cuts the
				// torque.
				if (zVel <= 0.25f) 
				{

					if (Mathf.Abs (zVel) <= maxBackSpeed) 
					{
						vSet = v * backSpeed;
					}
					else 
					{
						vSet = 0;
					}

				} 
				else 
				{

					vSet = 0;
					SetBrake (brakeForce);

					foreach (GameObject l in brakeLights) 
					{
						l.SetActive (true);
					}

				}
			}

			// Rear-wheel drive: only the rear colliders get motor torque.
			wheelRR.motorTorque = vSet;
			wheelRL.motorTorque = vSet;

			// Lerping by 0.85 per physics step makes the horn fade in almost at once.
			if (isHorn) 
			{
				horn.volume = Mathf.Lerp (horn.volume, hornVolume, 0.85f);
			}
			else 
			{
				horn.volume = Mathf.Lerp (horn.volume, 0, 0.75f);
			}

			// Example: with maxSpeed 40 and zVel 20, the pitch is 0.5 + enginePitchMin; the speed
			// part caps at 1.
			engine.pitch = Mathf.Min (Mathf.Abs (zVel) / maxSpeed [maxSpeedUpgrade], 1) + enginePitchMin;

            // eulerAngles.y lies in [0, 360), so a yaw of 100 gives 1 and 200 gives 2.
            if (transform.eulerAngles.y < 45 || transform.eulerAngles.y >= 315)
            {
                direction = 0;
            }
            if (transform.eulerAngles.y >= 45)
            {
                if (transform.eulerAngles.y < 135)
                {
                    direction = 1;
                }
            }
            if (transform.eulerAngles.y >= 135)
            {
                if (transform.eulerAngles.y < 225)
                {
                    direction = 2;
                }
            }
            if (transform.eulerAngles.y >= 225)
            {
                if (transform.eulerAngles.y < 315)
                {
                    direction = 3;
                }
            }
		} 
		else 
		{

			//If you're not being controlled
			SetBrake (parkingBrake);

            // Without a driver or with health gone, the parking brake holds the car and the audio
            // switches off.
            if (engine.enabled)
            {
                engine.enabled = false;
                horn.enabled = false;
                wind.enabled = false;
            }

			// Clearing the inputs stops the last driver's values from persisting.
			v = 0;
			h = 0;
			isHorn = false;
		}

        //Steer using h

        if (GetComponent<GetInCar>().isBeingControlled)
        {

            // Steering narrows with speed because the divisor is max(abs(zVel)*0.075, 1). Full
            // turnRad applies up to about 13.3 units/s; at 40 units/s a turnRad of 25 gives about
            // 8.3 degrees.
            hSet = h * turnRad / Mathf.Max(Mathf.Abs(zVel * 0.075f), 1);

            wheelFR.steerAngle = hSet;
            wheelFL.steerAngle = hSet;

            //Flip s
            if (rigidbody.angularVelocity.x < 0.25)
            {
                if (rigidbody.angularVelocity.x > -0.25)
                {
                    if (rigidbody.angularVelocity.y < 0.25)
                    {
                        if (rigidbody.angularVelocity.y > -0.25)
                        {
                            if (rigidbody.angularVelocity.z < 0.25)
                            {
                                if (rigidbody.angularVelocity.z > -0.25)
                                {
                                    if (!wheelFR.isGrounded || !wheelRR.isGrounded || !wheelFL.isGrounded || !wheelRL.isGrounded)
                                    {
                                        // Flip assist: when every world angular-velocity component
                                        // is within ±0.25 and at least one wheel is off the
                                        // ground, steering rolls the car about its forward axis.
                                        rigidbody.AddRelativeTorque(0, 0, -h * flipVelocity);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Debug keypad controls, usable only by the controlling client.
            if (GetComponent<GetInCar>().isControlling && GameManager.debug)
            {
                if (Input.GetKey(KeyCode.Keypad9))
                {
                    // Moves the transform directly, outside the physics step.
                    transform.position += new Vector3(0, 1, 0);
                }

                if (Input.GetKey(KeyCode.Keypad7))
                {
                    // Scaling by mass gives an acceleration of 100 units/s² whatever the car
                    // weighs.
                    rigidbody.AddForce(Vector3.up * rigidbody.mass * 100);
                }

                if (Input.GetKey(KeyCode.Keypad3))
                {
                    transform.position += new Vector3(0, -1, 0);
                }

                if (Input.GetKey(KeyCode.Keypad1))
                {
                    rigidbody.AddForce(-Vector3.up * rigidbody.mass * 100);
                }

                if (Input.GetKey(KeyCode.Keypad6))
                {
                    rigidbody.AddForce(transform.right * rigidbody.mass * 100);
                }

                if (Input.GetKey(KeyCode.Keypad4))
                {
                    rigidbody.AddForce(-transform.right * rigidbody.mass * 100);
                }

                if (Input.GetKey(KeyCode.Keypad8))
                {
                    rigidbody.AddForce(transform.forward * rigidbody.mass * 100);
                }

                if (Input.GetKey(KeyCode.Keypad2))
                {
                    rigidbody.AddForce(-transform.forward * rigidbody.mass * 100);
                }

                if (Input.GetKey(KeyCode.Keypad0))
                {
                    // Uprights the car to zero rotation and stops all motion.
                    transform.eulerAngles = Vector3.zero;
                    rigidbody.velocity = Vector3.zero;
                    rigidbody.angularVelocity = Vector3.zero;
                }
            }
        }

		//Visuals

		wheelRotSpeed = -zVel * 2;

		// A visual wheel's spin speed refreshes only while that wheel is grounded; airborne wheels
		// keep spinning and slowly wind down.
		if (wheelFR.isGrounded) 
		{
			wheelFRRotSpeed = wheelRotSpeed;
		}
		if (wheelFL.isGrounded) 
		{
			wheelFLRotSpeed = wheelRotSpeed;
		}
		if (wheelRR.isGrounded) 
		{
			wheelRRRotSpeed = wheelRotSpeed;
		}
		if (wheelRL.isGrounded) 
		{
			wheelRLRotSpeed = wheelRotSpeed;
		}

		// Front wheels accumulate an angle so that spin and steer angle can be written together as
		// local Euler angles; rear wheels simply rotate step by step.
		wheelFRRot += -wheelFRRotSpeed;
		wheelFLRot += -wheelFLRotSpeed;

		dWheelRR.transform.Rotate(Vector3.up * wheelRRRotSpeed);
		dWheelRL.transform.Rotate(Vector3.up * wheelRLRotSpeed);

		float stopSpeed = 0.2f;

		// With a 0.02 s step the lerp factor is 0.004, so each step loses 0.4% of the spin speed.
		wheelFRRotSpeed = Mathf.Lerp(wheelFRRotSpeed, 0, Time.deltaTime * stopSpeed);
		wheelFLRotSpeed = Mathf.Lerp(wheelFLRotSpeed, 0, Time.deltaTime * stopSpeed);
		wheelRRRotSpeed = Mathf.Lerp(wheelRRRotSpeed, 0, Time.deltaTime * stopSpeed);
		wheelRLRotSpeed = Mathf.Lerp(wheelRLRotSpeed, 0, Time.deltaTime * stopSpeed);

		dWheelFR.transform.localEulerAngles = new Vector3 (wheelFRRot, hSet, 90);
		dWheelFL.transform.localEulerAngles = new Vector3 (wheelFLRot, hSet, 90);

		WheelHit dWheelFRHit;
		WheelHit dWheelFLHit;
		WheelHit dWheelRRHit;
		WheelHit dWheelRLHit;

		// Each visual wheel sits at its ground contact, raised by wheelHeight and led by 0.03 s of
		// velocity; wheels without a contact are not moved.
		Vector3 upVel = new Vector3 (0, wheelHeight, 0) + rigidbody.velocity * 0.03f;

		if (wheelFR.GetGroundHit (out dWheelFRHit)) 
		{
			dWheelFR.transform.position = dWheelFRHit.point + upVel;
		}
		if (wheelFL.GetGroundHit (out dWheelFLHit)) 
		{
			dWheelFL.transform.position = dWheelFLHit.point + upVel;
		}
		if (wheelRR.GetGroundHit (out dWheelRRHit)) 
		{
			dWheelRR.transform.position = dWheelRRHit.point + upVel;
		}
		if (wheelRL.GetGroundHit (out dWheelRLHit)) 
		{
			dWheelRL.transform.position = dWheelRLHit.point + upVel;
		}

        if (leftWheelsAreGrounded || rightWheelsAreGrounded)
        {
            // The torque grows with steering and forward speed. Example: h 1, antiRoll 5000 and
            // zVel 10 give -50000 about the forward axis.
            rigidbody.AddRelativeTorque(0, 0, -h * antiRoll * zVel);
        }
        // DoDamage can push health negative, so it is floored here.
        if (health < 0)
        {
            health = 0;
        }
	}

	void OnCollisionEnter(Collision col)
	{
		// Only contacts on a collider sharing this object's name count, and the break handles one
		// contact per collision, so damage is applied once.
		foreach (ContactPoint c in col.contacts) 
		{
            if (c.thisCollider.name == this.gameObject.name)
            {
                // Players and items never damage the car. The sound plays on every copy, but only
                // the owner sends damage, buffered so that later joiners replay it.
                if (col.relativeVelocity.magnitude > crashResistance && col.transform.tag != "Player" && col.transform.tag != "Item")
                {
                    crash.Play();
                    if(pv.isMine)
                    {
                        pv.RPC("DoDamage", PhotonTargets.AllBuffered,col.relativeVelocity.magnitude * armor);
                        pv.RPC("UpdateHealth", PhotonTargets.AllBuffered);
                    }
                }

                if (GetComponent<GetInCar>().isInCar)
                {
                    CameraScript.SetCameraLerpPositionOffset(transform.forward * col.relativeVelocity.magnitude * 0.05f);

                    // The camera tilt grows with impact speed, capped at 90.
                    CameraScript.SetCameraLerpRotationOffset(transform.right * -Mathf.Min(col.relativeVelocity.magnitude * 4, 90));
                }
                break;
            }
		}
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Water")
        {
            // Entering water deals damage equal to the sender's current health, which drives
            // health to 0 and then to fire and the explosion.
            photonView.RPC("DoDamage", PhotonTargets.AllBufferedViaServer, health);
            photonView.RPC("UpdateHealth", PhotonTargets.AllBufferedViaServer);
        }
    }

    [RPC]
    void UpdateHealth()
    {
        // Smoke starts only once per smoking state, and flames take over at 0.
        if (health <= smokingHealth && !engineIsSmoking)
        {
            engineIsSmoking = true;
            engineSmoke.Play();
        }
        if (health <= 0)
        {
            BurstIntoFlames();
        }
    }

    [RPC]
    void SetBrake(float brake)
    {
        wheelRR.brakeTorque = brake;
        wheelRL.brakeTorque = brake;
    }

    [RPC]
    void ControllerRPC(float tV, float tH, bool isHornH)
    {
        v = tV;
        h = tH;
        isHorn = isHornH;
    }

    [RPC]
    void BurstIntoFlames()
    {
        // hasBurstIntoFlames makes repeated calls harmless, and arming explosionTiming starts
        // Update's countdown.
        if (!hasBurstIntoFlames)
        {
            engineFire.Play();
            engineFireSmoke.Play();
            engineSmoke.Stop();
            hasBurstIntoFlames = true;
            explosionTiming = true;
        }
    }

    [RPC]
    void StopFlames()
    {
        engineFire.Stop();
        engineFireSmoke.Stop();
        // Smoke returns if the car is still damaged enough.
        if (health <= smokingHealth)
        {
            engineSmoke.Play();
        }
    }

    public void Damage(float damage)
    {
        // Public damage entry, buffered so that late joiners get the same health.
        photonView.RPC("DoDamage", PhotonTargets.AllBuffered, damage);
    }

    [RPC]
    public void DoDamage(float damage)
    {
        health -= damage;
        // Health is not floored here; FixedUpdate clamps it to 0.
        UpdateHealth();
    }

    void OnLeftRoom()
    {
        // Leaving the room forces an exit from the car.
        GetComponent<GetInCar>().Invoke("Exit", 0.0f);
    }

    [RPC]
    void FixCar()
    {
        // Restores the mesh and full health and clears every fire and explosion flag, so the car
        // can be destroyed again.
        GetComponent<MeshFilter>().mesh = carMesh;
        health = maxHealth;
        hasBurstIntoFlames = false;
        engineIsSmoking = false;
        explosionTiming = false;
        hasExploded = false;
        explosionTimer = 0;
        engineSmoke.Stop();
        StopFlames();
    }

    [RPC]
    void SetSpeedUpgrade(int u)
    {
        // Example: with 3 speed tiers, u 5 becomes 2 and u -1 becomes 0.
        speedUpgrade = Mathf.Clamp(u, 0, speed.Length - 1);
    }

    [RPC]
    void SetMaxSpeedUpgrade(int u)
    {
        maxSpeedUpgrade = Mathf.Clamp(u, 0, maxSpeed.Length - 1);
    }

    public int GetSpeedUpgradeCost()
    {
        // Returns the next tier's cost; at the top tier the index clamps, so it returns the last
        // cost again.
        return speedUpgradeCost[Mathf.Clamp(speedUpgrade + 1, 0, speedUpgradeCost.Length - 1)];
    }

    public int GetMaxSpeedUpgradeCost()
    {
        return maxSpeedUpgradeCost[Mathf.Clamp(maxSpeedUpgrade + 1, 0, maxSpeedUpgradeCost.Length - 1)];
    }
}
