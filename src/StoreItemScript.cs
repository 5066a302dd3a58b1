using UnityEngine;

/// <summary>A shop counter that the player uses; its GunStoreItem shows while isInStore.</summary>
public class StoreItemScript : MonoBehaviour
{
	public bool isInStore = false;

	public void Enter()
	{
		isInStore = true;
		GameManager.UnlockCursor();
	}

	public void Exit()
	{
		isInStore = false;
		GameManager.LockCursor();
	}
}
