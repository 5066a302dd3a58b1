/*
 * Hides the crosshair image while the player aims a held item that isn't reloading, or while the
 * player's PlayerCreated reports lookingAtObj, and shows it otherwise.
 */
using UnityEngine;

public class CrosshairScript : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		bool lookingAtObj = false;
		if (GameManager.player != null) {
			lookingAtObj = GameManager.player.GetComponent<PlayerCreated>().lookingAtObj;
		}

		if (AimScript.isAiming && GameManager.grabItem != null && !AimScript.gunIsReloading || lookingAtObj) {
			GetComponent<UnityEngine.UI.Image>().enabled = false;
		} else {
			GetComponent<UnityEngine.UI.Image>().enabled = true;
		}

	}

}
