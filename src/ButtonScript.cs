/*
 * Shows a vehicle spawn menu that, while enabled, swaps the player for a fixed camera and spawns
 * networked cars or helicopters within GameManager's limits.
 */
using UnityEngine;

public class ButtonScript : Photon.MonoBehaviour {

	public GameObject playerObj;
	public GameObject carSpawnPos, heliSpawnPos;
	public GameObject cameraObj;

	GameObject car;
	GameObject heli;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnGUI()
	{
		playerObj.SetActive(false);
		cameraObj.SetActive(true);
		Screen.lockCursor = false;
		GameManager.OverrideGUI();

		GUILayout.BeginArea(new Rect(Screen.width / 2, Screen.height / 2, 300, 300));
		// The button is drawn every frame, but a click spawns only while the shared count is below
		// its limit; the count rises before the spawn.
		if(GUILayout.Button("Spawn Car") && (GameManager.carNum < GameManager.carLimit))
		{
			GameManager.carNum += 1;
			SpawnVehicle(0);
		}

		if(GUILayout.Button("Spawn Helicopter") && (GameManager.heliNum < GameManager.heliLimit))
		{
			GameManager.heliNum += 1;
			SpawnVehicle(1);
		}

		if(GUILayout.Button("Close"))
		{
			playerObj.SetActive(true);
			cameraObj.SetActive(false);
			Screen.lockCursor = true;
			// Disabling the component stops OnGUI, so the restored player and cursor lock stay.
			enabled = false;
		}
		GUILayout.EndArea();
	}

	void SpawnVehicle(int type)
	{
		if(type == 0)
		{
			car = PhotonNetwork.Instantiate("Car", carSpawnPos.transform.position, Quaternion.identity, 0);
		}

		if(type == 1)
		{
			heli = PhotonNetwork.Instantiate("Heli", heliSpawnPos.transform.position, Quaternion.identity, 0);
		}
	}
}
