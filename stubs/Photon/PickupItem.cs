// Stand-in for the networking plug-in's pickup (not the plug-in itself): the local player's
// trigger entering it picks it up for everyone; the object in its field hears OnPickedUp.
using UnityEngine;

public class PickupItem : Photon.MonoBehaviour
{
    /// <summary>Gets OnPickedUp(this) when the item is picked up.</summary>
    public GameObject onPickedUpReceiver;
    public bool PickupIsMine;

    void OnTriggerEnter(Collider other)
    {
        PhotonView view = other.GetComponent<PhotonView>();
        if (view != null && view.isMine)
        {
            photonView.RPC("PickUp", PhotonTargets.AllViaServer);
        }
    }

    [RPC]
    void PickUp(PhotonMessageInfo info)
    {
        PickupIsMine = info.sender == PhotonNetwork.player;
        if (onPickedUpReceiver != null)
        {
            onPickedUpReceiver.SendMessage("OnPickedUp", this);
        }
        gameObject.SetActive(false);
    }
}
