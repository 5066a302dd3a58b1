using UnityEngine;

/// <summary>Like WhiteScreen, in black: the panel fades toward blackScreenA.</summary>
public class BlackScreen : MonoBehaviour
{
	public static float blackScreenA;
	public static float blackScreenALerp;

	public float speed = 1f;
	public UnityEngine.UI.Image panel;

	void Update()
	{
		panel.color = new Color(0f, 0f, 0f, blackScreenALerp);

		blackScreenALerp = Mathf.MoveTowards(blackScreenALerp, blackScreenA, Time.deltaTime * speed);
	}
}
