/*
 * Runs a looping clock in static time and, each frame, eases the sky, water, sun light, ambient
 * light and fog toward day or night values. Update picks day or night speed from whether time lies
 * in (-9, 5), applies tint and lighting bands, wraps time into -12..12 and rotates the sun object
 * about Y from it. The master client writes time into the Photon stream, and in the other cases
 * the client overwrites its time with the received value. GetTimeString formats a clock value, and
 * FloatInRange is the strict range test used throughout.
 */
using UnityEngine;

public class DaylightCycle : Photon.MonoBehaviour {
	/// <summary>
	/// Set to this object in Start; Update reads its light and turns its transform, so Start must
	/// run before the first Update.
	/// </summary>
	public static GameObject sun;

	/// <summary>
	/// Clock value where 24 units make one full cycle, kept between timeMin and timeMax by the wrap
	/// at the end of Update.
	/// </summary>
	public static float time = 8.0f;

	public static bool isDay = false;

	/// <summary>
	/// Clock units per second, and also the rate for the colour and light easing; night runs 1.75
	/// times faster than day.
	/// </summary>
	public static float timeSpeedD = 0.01f;
	public static float timeSpeedN = 0.0175f;

	public static float timeInDay = 24f;
	public static float timeMin = -12f;
	public static float timeMax = 12f;

	/// <summary>
	/// Scales only the easing rates, not the clock advance, and is reset to 1 at the end of each
	/// Update, so a value set elsewhere lasts one frame.
	/// </summary>
	public static float timeSpeedMult = 1f;

	public Material sky;
	public Material water;
	public Material minimapWater;
	
	Color c_sunrise = new Color(0.9f, 0.65f, 0.5f);
	Color c_ambientnight = new Color(0.12f, 0.12f, 0.15f);
	Color c_ambientday = new Color(0.4f, 0.4f, 0.4f);
	Color c_fognight = new Color(0.12f, 0.12f, 0.15f);
	Color c_fogday = new Color(0.4f, 0.4f, 0.4f);

	// Use this for initialization
	void Start () {
		sun = this.gameObject;
		sky.SetFloat("_Blend", 0f);
		water.SetFloat("_Blend", 0f);
		minimapWater.SetFloat("_Blend", 0f);
		sun.light.intensity = 0.5f;
		RenderSettings.ambientLight = c_ambientday;
		sky.SetColor("_Tint", Color.gray);
	}
	
	// Update is called once per frame
	void Update () {
		// Day is any time not strictly inside (-9, 5), so 5..12, -12..-9 and both endpoints count
		// as day, e.g. 8 is day and 0 is night.
		if (!FloatInRange(time, -9f, 5f))
		{
			isDay = true;
			// Exponential easing: at 60 fps t is about 0.0167 × 0.01 = 0.000167, so each frame
			// covers that fraction of the remaining gap.
			sky.SetFloat("_Blend", Mathf.Lerp(sky.GetFloat("_Blend"), 0f, Time.deltaTime * timeSpeedD * timeSpeedMult));
			// Reads the sky's blend, not the water's, so the water follows the sky's current
			// value.
			water.SetFloat("_Blend", Mathf.Lerp(sky.GetFloat("_Blend"), 0f, Time.deltaTime * timeSpeedD * timeSpeedMult));
			minimapWater.SetFloat("_Blend", Mathf.Lerp(sky.GetFloat("_Blend"), 0f, Time.deltaTime * timeSpeedD * timeSpeedMult));
			sun.light.intensity = Mathf.Lerp(sun.light.intensity, 0.5f, Time.deltaTime * timeSpeedD * timeSpeedMult);
			RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, c_ambientday, Time.deltaTime * timeSpeedD * timeSpeedMult);
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, c_fogday, Time.deltaTime * timeSpeedD * timeSpeedMult);
			// At 0.01 per second, the ten day units (5 to 12 plus -12 to -9) take 1000 s; the 14
			// night units at 0.0175 take 800 s.
			time += timeSpeedD * Time.deltaTime;
		}
		else
		{
			isDay = false;
			sky.SetFloat("_Blend", Mathf.Lerp(sky.GetFloat("_Blend"), 1f, Time.deltaTime * timeSpeedN * timeSpeedMult));
			water.SetFloat("_Blend", Mathf.Lerp(sky.GetFloat("_Blend"), 0f, Time.deltaTime * timeSpeedN * timeSpeedMult));
			minimapWater.SetFloat("_Blend", Mathf.Lerp(sky.GetFloat("_Blend"), 0f, Time.deltaTime * timeSpeedN * timeSpeedMult));
			time += timeSpeedN * Time.deltaTime;
		}
		
		
		
		
		// Exact values 5, 7, -9 and -7.5 fall in no band, so the tint is left as it is for that
		// frame.
		if (FloatInRange(time, 5f, 7f))
		{
			sky.SetColor("_Tint", Color.Lerp(sky.GetColor("_Tint"), c_sunrise, Time.deltaTime * timeSpeedD * timeSpeedMult));
		}
		
		if (FloatInRange(time, 7f, 12f) || FloatInRange(time, -12f, -9f))
		{
			sky.SetColor("_Tint", Color.Lerp(sky.GetColor("_Tint"), Color.gray, Time.deltaTime * timeSpeedD * timeSpeedMult));
		}
		
		// This dusk band lies inside the night branch but eases with the day rate.
		if (FloatInRange(time, -9f, -7.5f))
		{
			sky.SetColor("_Tint", Color.Lerp(sky.GetColor("_Tint"), c_sunrise, Time.deltaTime * timeSpeedD * timeSpeedMult));
			sun.light.intensity = Mathf.Lerp(sun.light.intensity, 0f, Time.deltaTime * timeSpeedD * timeSpeedMult);
			RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, c_ambientnight, Time.deltaTime * timeSpeedD * timeSpeedMult);
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, c_fognight, Time.deltaTime * timeSpeedD * timeSpeedMult);
		}
		
		if (FloatInRange(time, -7.5f, 5f))
		{
			sky.SetColor("_Tint", Color.Lerp(sky.GetColor("_Tint"), Color.gray, Time.deltaTime * timeSpeedN * timeSpeedMult));
			sun.light.intensity = Mathf.Lerp(sun.light.intensity, 0f, Time.deltaTime * timeSpeedN * timeSpeedMult);
			RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, c_ambientnight, Time.deltaTime * timeSpeedN * timeSpeedMult);
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, c_fognight, Time.deltaTime * timeSpeedN * timeSpeedMult);
		}
		
		// Wraps by a full cycle, e.g. 12.003 becomes -11.997.
		if (time > timeMax)
		{
			time -= timeInDay;
		}

		if (time < timeMin)
		{
			time += timeInDay;
		}
		
		// 360 / timeInDay is 15 degrees per unit, so time -12 gives 0°, 0 gives 180° and 12 gives
		// 360°.
		sun.transform.localRotation = Quaternion.Euler(0, (time + timeInDay * 0.5f) * (360 / timeInDay), 0);
		
		if (timeSpeedMult != 1f)
		{
			timeSpeedMult = 1f;
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting && PhotonNetwork.isMasterClient)
		{
			stream.SendNext(time);
		}
		else
		{
			time = (float)stream.ReceiveNext();	
		}
	}
	
	/// <summary>
	/// Worked examples: 8.5 gives "08:30 am"; -3.25 gives hour 8.75 and "08:45 pm"; 0.5 gives
	/// "12:30 am"; exactly 0 gives "12:00 pm".
	/// </summary>
	public static string GetTimeString(float time)
    {
    	float hour = time;
    	float min = time;
        
        if (hour < 0)
        {
        	hour = hour + 12;
        }
        
        if (Mathf.Floor(hour) == 0)
        {
        	hour += 12;
        }
        
        // The fraction is taken against floor, so negative times count upward from the next lower
        // integer: -3.25 leaves 0.75, which is 45 minutes.
        min = Mathf.Floor((min - Mathf.Floor(min)) * 60);
        
        string hourStr = Mathf.Abs(Mathf.Floor(hour)).ToString();
        string minStr = Mathf.Abs(min).ToString();
        
        if (hourStr.Length == 1) // if hour string only has 1 character
        {
	        hourStr = hourStr.Insert(0, "0"); // insert 0 to string
        }
        
        if (minStr.Length == 1)
        {
	        minStr = minStr.Insert(0, "0");
        }
        
        string AMorPM = string.Empty;
        
        // The sign of the raw time picks the suffix, and zero falls to "pm".
        if (time > 0)
        {
        	AMorPM = "am";
        }
        else
        {
        	AMorPM = "pm";
        }


        return hourStr + ":" + minStr + " " + AMorPM;
    }
	
	/// <summary>
	/// Both bounds are exclusive, so a value equal to min or max returns false.
	/// </summary>
	public static bool FloatInRange(float var, float min, float max)
	{
		if (var > min && var < max)
		{
			return true;
		}
		
		return false;
	}
}
