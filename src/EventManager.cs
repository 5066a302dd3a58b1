using UnityEngine;

public class EventManager : MonoBehaviour {

	float hour;

	public delegate void HourChanged();
	public static event HourChanged OnHourChanged;

	// Use this for initialization
	void Start () {
		hour = Mathf.Floor(DaylightCycle.time);
	}
	
	// Update is called once per frame
	void Update () {
		// Fires whenever the whole hour changes, including the wrap from 11 to -12.
		if (hour != Mathf.Floor(DaylightCycle.time))
		{
			hour = Mathf.Floor(DaylightCycle.time);
			OnHourChanged();
			Debug.Log("Hour changed! ("+hour+")");
		}
	}
}
