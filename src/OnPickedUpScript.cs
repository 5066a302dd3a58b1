/*
 * When told of a pickup, adds one to the local player's score if the pickup is theirs, else only
 * logs.
 */
using UnityEngine;

public class OnPickedUpScript : MonoBehaviour
{
    public void OnPickedUp(PickupItem item)
    {
        if (item.PickupIsMine)
        {
            Debug.Log("I picked up something. That's a score!");
            PhotonNetwork.player.AddScore(1);
        }
        else
        {
            Debug.Log("Someone else picked up something. Lucky!");
        }
    }
}
