/*
 * Item with the same three fire RPC hooks as other items, all empty, and an Update whose held-item
 * check does nothing yet.
 */
using UnityEngine;

public class FlipPhoneScript : Photon.MonoBehaviour {

	int menu = 0;
	int buttonIndex = 0;
	
	void Start () {
	
	}

	void Update () {
		if (GameManager.grabItem == gameObject)
		{
			
		}
	}
	
	[RPC]
	public void Fire1(bool isAiming)
	{
		
	}
	
	[RPC]
	public void Fire1Down(bool isAiming)
	{
		
	}

	[RPC]
	public void Fire1Up(bool isAiming)
	{
		
	}
}
