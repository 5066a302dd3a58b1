using UnityEngine;

[RequireComponent(typeof(PhotonView), typeof(Rigidbody))]
public class OnAwakePhysicsSettings : Photon.MonoBehaviour 
{
	void Awake() 
	{
		// Copies owned by other clients are made kinematic, so local collisions cannot push them.
		if (!this.photonView.isMine) {
			Rigidbody rigidbody = GetComponent<Rigidbody>();
			if (rigidbody != null) {
				rigidbody.isKinematic = true;
				// we don't want to be able to push the other player because that is not interactive!
			}
		}
	}
}
