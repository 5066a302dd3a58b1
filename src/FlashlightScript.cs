/*
 * Item whose primary-fire press toggles the spotlight object; the other fire hooks do nothing.
 */
using UnityEngine;

[AddComponentMenu("Items/Flashlight Script")]
public class FlashlightScript : Photon.MonoBehaviour {

	public GameObject spotlight;

	void Start () {
	
	}

	void Update () {
	
	}
	
	[RPC]
	public void Fire1(bool aiming)
	{
		
	}
	
	[RPC]
	public void Fire1Down(bool aiming)
	{
		Toggle();
	}

	[RPC]
	public void Fire1Up(bool aiming)
	{
		
	}
	
	void Toggle()
	{
		// Flips the object's own active flag.
		spotlight.SetActive(!spotlight.GetActive());
	}
}
