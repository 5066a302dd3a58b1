using UnityEngine;

public class UI_HealthbarScript : MonoBehaviour {
    RectTransform rect;
    Vector2 origin;
	// Use this for initialization
	void Start () {
        rect = GetComponent<RectTransform>();
        origin = transform.position;
	}
	
	// Update is called once per frame
	void Update () {

        rect.sizeDelta = new Vector2(GameManager.playerHealthLerp * 2f, 16f);

        // Health 60 gives width 120 and shifts left by 40, half the lost width.
        transform.position = origin + new Vector2(-(100f - GameManager.playerHealthLerp),0f);

	}
}
