/*
 * Consumable item: on primary-fire press, if it is the item the local player holds, it adds
 * healHealth to the player's health, optionally stops bleeding, then network-destroys itself.
 */
using UnityEngine;

public class FirstAidScript : Photon.MonoBehaviour {

	public bool stopsBleeding;
	public float healHealth;
	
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
		if (GameManager.grabItem == this.gameObject) // if current item is this game object
		{
			GameManager.playerHealth += healHealth; // heal player
			
			if (stopsBleeding)
			{
				GameManager.playerBleeding = false;
			}
			
			// No upper limit is applied to health in this method.
			PhotonNetwork.Destroy(this.gameObject); // destroy item
		}
	}

	[RPC]
	public void Fire1Up(bool aiming)
	{
		
	}
}
