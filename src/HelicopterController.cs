/*
 * Flies a networked helicopter on a Rigidbody. Each physics step, the client that controls it
 * broadcasts its stick and mouse axes through ControllerRPC. While the craft is flown and not
 * broken, FixedUpdate first spools startupRPM up to startSpeed. It then turns the stored inputs
 * into lift, scaled by the share of blades left, plus yaw and mouse torque. Losing blades sets
 * isOutOfControl and then isBroken, collisions lower health or wreck the craft, and a wreck spawns
 * one explosion. Speed, torque and damage flags stream from the owner and drive the rotor
 * animation and sounds on other clients.
 */
using UnityEngine;

[AddComponentMenu("Vehicles/Helicopter Controller")]
public class HelicopterController : Photon.MonoBehaviour {
	/// <summary>
	/// Lift force targets for climbing, hovering and sinking; currentSpeed eases toward one of them
	/// each step.
	/// </summary>
	public float upSpeed = 20000.0f;
	public float hoverSpeed = 14000.0f;
	public float downSpeed = 9500.0f;
	public float torqueSpeed = 10000.0f;
	
	/// <summary>
	/// Spool-up threshold for startupRPM, which climbs 5 per physics step, so a value of 500 takes
	/// 100 steps before input has any effect.
	/// </summary>
	public float startSpeed;
	public float sensitivityX = 1.0f;
	public float sensitivityY = 1.0f;

	public float health;
	public float maxHealth;
	
	public Vector3 centerOfMass;
	
	public AudioSource engine;
	public AudioSource radio;
	public AudioSource broken;
	public AudioSource metalImpact;
	public AudioSource alarm;
	
	public bool isBroken;
	public bool isOutOfControl;
	public bool isRekt;
	public bool hasRekt;
	
	/// <summary>
	/// Lift is multiplied by bladesLeft/totalBlades, so with 3 of 4 blades left the craft gets 75
	/// percent of its thrust.
	/// </summary>
	public int bladesLeft;
	public int totalBlades;
	
	public float enginePitchMin = 0.2f;
	public float engineVolume;
	
	[HideInInspector]
	public int seatsTaken;
	public int seats;
	
	private string playerPrefab = "PlayerPrefab";
	
	private float h;
	private float v;
	private float hSet;
	private float vSet;
	private float mouseX;
	private float mouseY;
	private float mouseXPrev;
	private float mouseYPrev;
	private float mouseXAmount;
	private float mouseYAmount;
	private float mouseSpeedX = 2.0f;
	private float mouseSpeedY = 10.0f;
	
	private float xVel;
	private float yVel;
	private float zVel;
	
	private PhotonView pv;
	
	private float currentSpeed;
	private float currentTorque;
	
	private float startupRPM;
	
	public GameObject mainRotor;
	private float mainRotorX;
	private float mainRotorY;
	private float mainRotorZ;
	
	public GameObject tailRotor;
	private float tailRotorX;
	private float tailRotorY;
	private float tailRotorZ;
	
	private void Awake() {
		pv = PhotonView.Get(this);
		
		mouseX = Input.GetAxis("Mouse X");
		mouseY = Input.GetAxis("Mouse Y");
		
		mouseXPrev = Input.GetAxis("Mouse X");
		mouseYPrev = Input.GetAxis("Mouse Y");
		
		engine.pitch = 0.0f;
		
		rigidbody.centerOfMass = centerOfMass;
	}
	
	private void Update () {	
	
		if(GetComponent<GetInCar>().isInCar) {
			if(Input.GetButtonDown("Use")&&GetComponent<GetInCar>().isInCar) {		
				GetComponent<GetInCar>().Invoke("Exit",0.0f);
			}
		
			if(Input.GetButtonDown("Debug")&&GetComponent<GetInCar>().isControlling) {
				pv.RPC("DebugStart",PhotonTargets.All);
			}
			
			
			CameraScript.SetCameraRotationOffset(Vector3.up * (h) * 2 + rigidbody.angularVelocity * 5);
		}
	}
	
	private void FixedUpdate () {	
		
		if(GetComponent<GetInCar>().isControlling) {
			// Sent to all peers including this one; v, h and the mouse amounts used below are set
			// only by ControllerRPC.
			pv.RPC("ControllerRPC",PhotonTargets.All,Input.GetAxis("Vertical"),Input.GetAxis("Horizontal"),Input.GetAxis("Mouse X"),Input.GetAxis("Mouse Y"));
		}
		
		xVel = transform.InverseTransformDirection(rigidbody.velocity).x;
		yVel = transform.InverseTransformDirection(rigidbody.velocity).y;
		zVel = transform.InverseTransformDirection(rigidbody.velocity).z;
			
			
		if(GetComponent<GetInCar>().isBeingControlled&&!isBroken) {
			
			
			// During spool-up, lift rises linearly to hoverSpeed: with startSpeed 100 and
			// startupRPM 50, currentSpeed is 7000 for a hoverSpeed of 14000 and engine pitch is
			// 0.5.
			if(startupRPM<startSpeed) {
				startupRPM += 5;
				currentSpeed = (startupRPM/startSpeed)*hoverSpeed;
				engine.pitch = (startupRPM/startSpeed);
				
			}
			
			
			
			if(startupRPM>=startSpeed) {
				
				
				
				// Each step closes 10 percent of the gap to the target, e.g. from 14000 toward
				// 20000 the next value is 14600.
				if(v>0) {
					currentSpeed = Mathf.Lerp(currentSpeed,upSpeed,0.1f);
				}
				
				if(v<0) {
					currentSpeed = Mathf.Lerp(currentSpeed,downSpeed,0.1f);
				}
				
				if(v==0) {
					currentSpeed = Mathf.Lerp(currentSpeed,hoverSpeed,0.1f);
				}
				
				
				if(h>0) {
					currentTorque = Mathf.Lerp(currentTorque,torqueSpeed,0.1f);
				}
				
				if(h<0) {
					currentTorque = Mathf.Lerp(currentTorque,-torqueSpeed,0.1f);
				}
			
				if(h==0) {
					currentTorque = Mathf.Lerp(currentTorque,0.0f,0.1f);
				}
				
				
				
				mouseXAmount = Mathf.Clamp(mouseXAmount, -25000, 25000);
				mouseYAmount = Mathf.Clamp(mouseYAmount, -1000000, 1000000);
				
				
				
				
				// The float cast keeps the blade ratio from being integer division, which would
				// drop lift to zero as soon as one blade is lost.
				rigidbody.AddRelativeForce(0,currentSpeed*((float)bladesLeft/totalBlades),0);
				rigidbody.AddRelativeTorque(mouseXAmount,currentTorque,mouseYAmount);
				// Damps spin toward zero by a fixed amount; in FixedUpdate deltaTime is the fixed
				// step, so 0.02 s removes 0.012 rad/s per step.
				rigidbody.angularVelocity = Vector3.MoveTowards(rigidbody.angularVelocity, Vector3.zero, Time.deltaTime*0.6f);
				
				// Pitch is 0.9 plus a tenth of the lift ratio: 1.0 at hover, about 1.04 at an
				// upSpeed of 20000.
				engine.pitch = Mathf.Lerp(currentSpeed/hoverSpeed,1,0.9f);
				
			}
		} else {
			if(startupRPM>0) {
				// Spools down twice as fast as it spools up; currentSpeed takes the raw RPM here
				// so the rotors slow visually, and the clamp below stops it going negative.
				startupRPM -= 10;
				currentSpeed = startupRPM;
				if(!isBroken) {
					engine.pitch = startupRPM/startSpeed;
				}
			}
			
			if(startupRPM<0) {
				startupRPM = 0;
			}
		}
		
		// Debug keys for the pilot: keypad 8 and 2 move the craft 1 unit up or down per step, 9,
		// 3, 6, 4, 7 and 1 push with 100 times its mass along world axes, and 0 sets a fixed
		// heading and stops all motion.
		if(GetComponent<GetInCar>().isControlling&&GameManager.debug) {
			if(Input.GetKey(KeyCode.Keypad8)) {
	            transform.position += new Vector3(0,1,0);
	        }
	        
	        if(Input.GetKey(KeyCode.Keypad9)) {
	            rigidbody.AddForce(0,rigidbody.mass*100,0);
	        }
	        
	        if(Input.GetKey(KeyCode.Keypad2)) {
	            transform.position += new Vector3(0,-1,0);
	        }
			
			if(Input.GetKey(KeyCode.Keypad3)) {
	            rigidbody.AddForce(0,-rigidbody.mass*100,0);
	        }
	        
	        if(Input.GetKey(KeyCode.Keypad6)) {
	            rigidbody.AddForce(rigidbody.mass*100,0,0);
	        }
	        
	        if(Input.GetKey(KeyCode.Keypad4)) {
	            rigidbody.AddForce(-rigidbody.mass*100,0,0);
	        }
	        
	        if(Input.GetKey(KeyCode.Keypad7)) {
	            rigidbody.AddForce(0,0,rigidbody.mass*100);
	        }
	        
	        if(Input.GetKey(KeyCode.Keypad1)) {
	            rigidbody.AddForce(0,0,-rigidbody.mass*100);
	        }
	        
	        if(Input.GetKey(KeyCode.Keypad0)) {
				transform.eulerAngles = new Vector3(0,-90,0);
	        	rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
	        }
		}
		
		
		if(isBroken) {
			currentTorque = 0;
			currentSpeed = 0;
		}
		
		if(startupRPM == 0) {
			engine.enabled = false;
		} else if(!isBroken) {
			engine.enabled = true;
		}
		
		// Any missing blade sets isOutOfControl, and this class never clears it.
		if(bladesLeft<totalBlades && !isOutOfControl) {
			isOutOfControl = true;
		}
		
		if(bladesLeft<=0 && !isBroken) {
			isBroken = true;
		}
		
		// alarm.enabled is the once-only guard: this block enables it, so later steps do not
		// restart the sounds.
		if(isOutOfControl && !alarm.enabled && !isRekt && GetComponent<GetInCar>().isBeingControlled) {
			engine.Stop();
			engine.enabled = false;
			
			radio.enabled = true;
			radio.Play();
			
			broken.enabled = true;
			broken.Play();
			
			alarm.enabled = true;
			alarm.Play();
		}
		
		
		if(isBroken || isRekt) {
			
			if(!GetComponent<GetInCar>().isBeingControlled) {
				engine.Stop();
				engine.enabled = false;
				
				radio.enabled = false;
				broken.enabled = false;
				alarm.enabled = true;
			}
		}
		
		
		// hasRekt ensures the explosion and fire are spawned only once, by the owner for everyone.
		if(isRekt && !hasRekt) {
			// PhotonNetwork.Instantiate spawns for every client, so only the owner calls it; the
			// fire is parented so it moves with the wreck.
			if(pv.isMine) {
				PhotonNetwork.Instantiate("Effects/Explosion", transform.position, Quaternion.identity, 0);
				GameObject fire = PhotonNetwork.Instantiate("Effects/FireMediumBurnout", transform.localPosition, Quaternion.identity,0);
				fire.transform.parent = transform;
			}
			hasRekt = true;
			engine.enabled = false;
			radio.enabled = false;
			broken.enabled = false;
			alarm.enabled = false;
		}
		
		mainRotorX = mainRotor.transform.localEulerAngles.x;
		// The main rotor spins about local Y by currentSpeed*0.005 degrees per second, 1.4 degrees
		// per 0.02 s step at a hover of 14000; X and Z are reread so only the spin axis changes.
		mainRotorY -= (currentSpeed*Time.deltaTime)*0.005f;
		mainRotorZ = mainRotor.transform.localEulerAngles.z;
		
		mainRotor.transform.localEulerAngles = new Vector3(mainRotorX,mainRotorY,mainRotorZ);
		
		tailRotorX = tailRotor.transform.localEulerAngles.x;
		tailRotorY = tailRotor.transform.localEulerAngles.y;
		tailRotorZ += ((currentTorque*Time.deltaTime)*0.2f)+(-startupRPM)*0.01f;
		
		tailRotor.transform.localEulerAngles = new Vector3(tailRotorX,tailRotorY,tailRotorZ);
	}
	
	private void OnCollisionEnter(Collision col) {
		
		// Player and Item contacts never damage or wreck the craft.
		if(col.transform.tag != "Player" && col.transform.tag != "Item") {
			if(isBroken) {
				isRekt = true;
				Debug.Log("REKT");
			}
			
			// Impacts above 5 subtract their full relative speed from health, so an 8 m/s hit
			// costs 8.
			if(col.relativeVelocity.magnitude > 5 && col.transform.tag != "Player" && col.transform.tag != "Item") {
				health -= col.relativeVelocity.magnitude;
				Debug.Log(health);
			}
			
			if(col.relativeVelocity.magnitude > 25) {
				isBroken = true;
				isRekt = true;
				if(pv.isMine)
					PhotonNetwork.Instantiate("Effects/Explosion", transform.position, Quaternion.identity, 0);
			}
			
			if(GetComponent<GetInCar>().isInCar) {
				CameraScript.SetCameraLerpPositionOffset(transform.forward*col.relativeVelocity.magnitude*0.1f);
				// The camera roll kick is 4 times the impact speed, capped at 270: a speed of 40
				// gives 160, and 80 gives 270.
				CameraScript.SetCameraLerpRotationOffset(transform.right * -Mathf.Min(col.relativeVelocity.magnitude * 4, 90 * 3) );
			}
		Debug.Log(col.relativeVelocity.magnitude);
		}
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// The owner writes, and others read, currentSpeed, currentTorque, isBroken and isRekt in
		// this exact order, so any new value must go at the same position on both sides.
		if (stream.isWriting) {
			
			stream.SendNext(currentSpeed);
			stream.SendNext(currentTorque);
	
			stream.SendNext(isBroken);
			stream.SendNext(isRekt);
		}
		else {
			
			currentSpeed = (float)stream.ReceiveNext();
			currentTorque = (float)stream.ReceiveNext();
		
			isBroken = (bool)stream.ReceiveNext();
			isRekt = (bool)stream.ReceiveNext();
		}
	}
	
	[RPC]
	private void ControllerRPC(float tV, float tH, float mX, float mY) {
		v = tV;
		h = tH;
		mouseX = mX;
		mouseY = mY;
		
		// The previous raw axis value minus the scaled new one: with a previous value of 0,
		// sensitivity 1 and mX 0.5 this gives -1000, and mY 0.5 gives -5000.
		mouseXAmount = mouseXPrev-mouseX*mouseSpeedX*1000*sensitivityX;
		mouseYAmount = mouseYPrev-mouseY*mouseSpeedY*1000*sensitivityY;
		
		mouseXPrev = mX;
		mouseYPrev = mY;
	}
	
	[RPC]
	private void DebugStart() {
		startupRPM = startSpeed;
	}
	
	[RPC]
	private void GetOutOfCar() {
		GetComponent<GetInCar>().isBeingControlled = false;
    	GetComponent<GetInCar>().isControlling = false;
		CameraScript.gameCamera.transform.parent = null;
	}
}
