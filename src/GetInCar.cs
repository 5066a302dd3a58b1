/*
 * Moves the local player into a vehicle seat and out again, sharing seat use over Photon. Enter
 * takes the first free seat in camPosSeat and announces it with a buffered TakeSeat RPC. Taking
 * seat 0 makes this client the driver: it marks the vehicle as controlled, then sends its
 * position, rotation and velocity to others every frame. Exit respawns the player beside the
 * vehicle and frees the seat. camPosSeats, seatModel and camPosSeat are all indexed by the same
 * seat number.
 */
using UnityEngine;

[AddComponentMenu("Vehicles/GetInCar")]
public class GetInCar : Photon.MonoBehaviour {
	private MonoBehaviour vehicleScript;
	[HideInInspector]
	public bool isBeingControlled;
	[HideInInspector]
	public bool wasBeingControlled;
	[HideInInspector]
	public bool isControlling;
	[HideInInspector]
	public bool isInCar;

	[HideInInspector]
	public int seatsTaken = 0;
	[HideInInspector]
	public int seats = 0;

	public VehicleType vehicleType;

	public enum VehicleType{
		car,
		helicopter,
		boat,
		plane
	};

	public GameObject[] camPosSeats;
	public GameObject[] seatModel;
	public int[] camPosSeat;
	public int seatTaken = -1;

	[HideInInspector]
	public CarController cc;

	void Start() {
		seats = camPosSeats.Length;
		if (vehicleType == VehicleType.car) {
			vehicleScript = GetComponent<CarController>();
			cc = GetComponent<CarController>();
		}
		if (vehicleType == VehicleType.helicopter) {
			vehicleScript = GetComponent<HelicopterController>();
		}
		if (vehicleType == VehicleType.boat) {
			vehicleScript = GetComponent<BoatController>();
		}
		if (vehicleType == VehicleType.plane) {
			vehicleScript = GetComponent<PlaneController>();
		}
		foreach (GameObject o in seatModel) {
			o.SetActive(false);
		}
	}

	void Update () {
		//send update position rpc if im driving
		if (isControlling) {
			// The driver, or the owner while nobody drives, pushes the vehicle's state to all
			// other clients every frame through UpdatePos.
			photonView.RPC("UpdatePos", PhotonTargets.Others, transform.position, transform.rotation, rigidbody.velocity);
		}
		//send update position rpc just to make it move somewhat smoothly if im not the owner
		if ((!isBeingControlled) && (photonView.isMine)) {
			photonView.RPC("UpdatePos", PhotonTargets.Others, transform.position, transform.rotation, rigidbody.velocity);
		}
	}

	void Enter() {
		if (seatsTaken < seats) {
			if (seatTaken == -1) {
				bool foundSpot = false;
				for (int i = 0; i < seats; i++) {
					// camPosSeat holds 1 for an occupied seat and 0 for a free one; foundSpot
					// stops any later free seat from also being taken.
					if ((camPosSeat[i] == 0) && (!foundSpot)) {
						foundSpot = true;
						seatTaken = i;
						photonView.RPC("TakeSeat", PhotonTargets.AllBufferedViaServer, 1, i, 1);
						if (i == 0) {
							photonView.RPC("SetControlled", PhotonTargets.AllBuffered, GameManager.playerName, true);
							isControlling = true;
						}
					}
				}
				isInCar = true;
				Screen.lockCursor = true;
				CameraScript.SetCameraParent(camPosSeats[seatTaken]);
				CameraScript.SetCameraFollowObj(camPosSeats[seatTaken]);
				// The camera starts 0.6 units above the player's position.
				GameManager.playerCamera.transform.position = GameManager.player.transform.position + new Vector3(0, 0.6f, 0);
				// For vehicles other than helicopters and planes, the seat camera takes the
				// player's current look direction.
				if (!((vehicleType == VehicleType.helicopter) || (vehicleType == VehicleType.plane))) {
					camPosSeats[seatTaken].transform.rotation = GameManager.playerCamera.transform.rotation;
				}
				CameraScript.moveSpeed = CameraScript.carCamMoveSpeed;
				CameraScript.rotSpeed = CameraScript.carCamRotSpeed;
				if (cc != null) cc.startup.Play();
			}
		}
	}

	public void ExitRpc() {
	}

	[RPC]
	
	public void Exit() {
		Debug.Log("Exiting vehicle");
		// Spawns a new player 2 units up and 4 units along world Z from the vehicle, carrying over
		// the vehicle's velocity.
		GameManager.player = PhotonNetwork.Instantiate(GameManager.playerPrefab, transform.position + new Vector3(0, 2, 4), Quaternion.identity, 0);
		GameManager.player.GetComponent<IsMe>().enabled = true;
		GameManager.player.rigidbody.velocity = rigidbody.velocity;
		if (isControlling) {
			photonView.RPC("SetControlled", PhotonTargets.AllBuffered, GameManager.playerName, false);
		}

		isControlling = false;
		isInCar = false;
		CameraScript.ResetOffsets();
		CameraScript.SetCameraParent(null);
		CameraScript.SetCameraFollowObj(GameManager.player);
		// Frees the seat for everyone: num -1 lowers seatsTaken and taken 0 hides the seat model.
		photonView.RPC("TakeSeat", PhotonTargets.AllBuffered, -1, seatTaken, 0);
		seatTaken = -1;
		if (vehicleType == VehicleType.boat) {
			GetComponent<BoatController>().v = 0;
		}
		if (vehicleType == VehicleType.car) {
			GetComponent<CarController>().v = 0;
		}
	}
	
	[RPC]
	private void SetControlled(string playerControlling, bool beingControlled) {
		isBeingControlled = beingControlled;
	}

	[RPC]
	void UpdatePos(Vector3 pos, Quaternion rot, Vector3 vel) {
		transform.position = pos;
		transform.rotation = rot;
		rigidbody.velocity = vel;
	}

	[RPC]
	void TakeSeat(int num, int seat, int taken) {
		// Ignores out-of-range seats. A seat can be claimed only while it is free, but a release
		// always applies. The seat model stays hidden for the local player's own seat, seatTaken.
		if ((seat < 0) || (seat >= camPosSeat.Length) || (seat >= seatModel.Length)) return;
		if ((camPosSeat[seat] == 0) || (taken == 0)) {
			seatsTaken += num;
			camPosSeat[seat] = taken;
			if (taken == 0) {
				seatModel[seat].SetActive(false);
			}
			if ((taken == 1) && (seat != seatTaken)) {
				seatModel[seat].SetActive(true);
			}
		}
	}

	void OnLeaveRoom() {
		Exit();
	}

	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			stream.SendNext(isBeingControlled);
		} else {
			// Clients that are not the owner take isBeingControlled from the owner's stream.
			isBeingControlled = (bool) stream.ReceiveNext();
		}
	}
}
