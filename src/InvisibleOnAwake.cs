using UnityEngine;

[AddComponentMenu("Rendering/Invisible on Awake")]
public class InvisibleOnAwake : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Hides the renderer once, then disables this component.
		transform.renderer.enabled = false;
		this.gameObject.GetComponent<InvisibleOnAwake>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
