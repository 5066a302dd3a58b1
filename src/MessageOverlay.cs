/*
 * Shows every object in Objects at start and while out of a room, and hides them all once
 * OnJoinedRoom is called.
 */
using UnityEngine;

public class MessageOverlay : MonoBehaviour
{
    public GameObject[] Objects;

    public void Start()
    {
        SetActive(true);
    }
    
    public void OnJoinedRoom()
    {
        SetActive(false);
    }
    public void OnLeftRoom()
    {
        SetActive(true);
    }

    private void SetActive(bool enable)
    {
        foreach(GameObject obj in Objects)
        {
            obj.SetActive(enable);
        }
    }
}
