using UnityEngine;

[RequireComponent(typeof(Collider))]
public class OnCollideSwitchTeam : MonoBehaviour
{
    public PunTeams.Team TeamToSwitchTo;

    // you can either use OnTriggerEnter() and a isTrigger Collider or OnCollisionEnter if you have a rigidbody on the sender
    public void OnTriggerEnter(Collider other)
    {
        PhotonView pv = other.GetComponent<PhotonView>();
        // Only the client that owns the entering object acts, and it sets the team of its own
        // player.
        if (pv != null && pv.isMine)
        {
            PhotonNetwork.player.SetTeam(this.TeamToSwitchTo);
        }
    }
}
