/*
 * Breaks a glass pane on a hard enough collision and replays the break on every client through a
 * buffered Photon RPC. Shard particles are scaled to the quality level and shown only within 200
 * units of the camera, and leaving the room restores the pane.
 */
using UnityEngine;

public class GlassScript : Photon.MonoBehaviour {
	public ParticleSystem mediumPart;
	public ParticleSystem highPart;
	public GameObject glass;
	public int numPartsOverride;
	public AudioSource sound1;
	public AudioSource sound2;

	public bool playerCanBreak;

	public float resistance = 3; //relative impact speed needed to break

	private float maxDist = 200;

	public bool isBroken;

	void Start() {

	}

	void Update() {

	}

	void OnCollisionEnter(Collision col) {
		// Items never break the glass, and players break it only when playerCanBreak is set.
		if (!playerCanBreak && col.gameObject.tag == "Player" || col.gameObject.tag == "Item") return;
		if (col.relativeVelocity.magnitude > resistance) {
			SendBreak();
		}
		Debug.Log(col.relativeVelocity.magnitude);
	}

	void OnLeftRoom() {
		Unbreak();
	}

    public void SendBreak() {
		photonView.RPC("Break", PhotonTargets.AllBuffered);
    }

	[RPC]
	private void Break() {
		// The isBroken guard keeps repeated or buffered Break calls from replaying the effects.
		if (!isBroken) {
			if (Random.Range(0, 2) == 0) {
				sound1.Play ();
			} else {
				sound2.Play ();
			}
			if (Vector3.Distance(transform.position, GameManager.playerCamera.transform.position) < maxDist) {
				int numParts;
				if (numPartsOverride == 0) {
					// Shard count follows the pane's x and y scale: a 2 by 1.5 pane gives 9, which
					// quality level 3 reduces to 2.
					numParts = (int) Mathf.Floor(transform.localScale.x * transform.localScale.y * 3);
				} else {
					numParts = numPartsOverride;
				}
				int qualitySetting = QualitySettings.GetQualityLevel();
				if (qualitySetting == 4) {
					highPart.Emit(numParts);
				}
				if (qualitySetting == 3) {
					highPart.Emit(Mathf.FloorToInt(numParts * 0.25f));
				}
				if (qualitySetting == 2) {
					mediumPart.Emit(numParts);
				}
				if (qualitySetting == 1) {
					mediumPart.Emit(Mathf.FloorToInt(numParts * 0.25f));
				}
				if (qualitySetting == 0) {
					mediumPart.Emit(Mathf.FloorToInt(numParts * 0.125f));
				}
				Debug.Log("Broke glass with " + numParts + " particles");
			}
            Debug.Log(Vector3.Distance(transform.position, GameManager.playerCamera.transform.position));
			glass.SetActive(false);
			isBroken = true;
		}
	}

	[RPC]
	private void Unbreak() {
		Debug.Log("Repaired glass");
		glass.SetActive(true);
		isBroken = false;
	}
}
