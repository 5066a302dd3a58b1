using UnityEngine;

/// <summary>
/// Set-up for the local player: enables mouse look and hides the player's own visible model and
/// chat text.
/// </summary>
public class IsMe : MonoBehaviour {
	
	public GameObject visiblePlayerModel;
	public GameObject invisiblePlayerModel;
	
	public UnityEngine.UI.Text playerChatText;
	
	public PlayerChat playerChatScript;
	
	public string playerModelName;

	// Use this for initialization
	void Start () {
		GetComponent<MouseLook>().enabled = true;
		GetComponent<PlayerCreated>().isPlayer = true;
		
		visiblePlayerModel.SetActive(false);
		
		playerChatText.enabled= false;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
