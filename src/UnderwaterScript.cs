/*
 * Switches fog, skybox and ambience between surface and underwater looks, depending on whether
 * this object is below a fixed height of -7.5. Start saves the scene's fog and skybox so they can
 * be restored when the object leaves the water. Every frame, the day and night ambience volumes
 * drift toward targets picked by DaylightCycle.isDay. A bird sound plays at random intervals
 * during the day.
 */
using UnityEngine;
public class UnderwaterScript : MonoBehaviour
{
    Color defaultFogColor;

    float defaultFogDensity;

    float underwaterLevel = -7.5f;
    bool defaultFog = true;
    /// <summary>
    /// Starts true, so if the object begins above water, the first Update takes the surface branch.
    /// That branch restores the settings saved in Start and turns on the above-water ambience.
    /// </summary>
    bool wasUnderWater = true;
    Material defaultSkybox;
    float defaultStartDistance;
    public Material sky;
    public AudioSource ambienceAbove;
    public AudioSource ambienceAboveNight;
    public AudioSource ambienceBelow;
    public AudioSource bird;
    private bool isUnderWater;
    private float time = 10f;
    private float minTime = 10f;
    private float maxTime = 30f;


    private float timer = 0f;

    private float minNightVolume = 0f;

    private float maxDayVolume = 0.25f;
    private float maxNightVolume = 0.4f;
    private float minDayVolume = 0.05f;

    [SerializeField]
    private float dayVolume;
    [SerializeField]
    private float nightVolume;
    private float dayFade;
    private float nightFade;
    /// <summary>
    /// Applied per frame, not per second: moving from 0.05 to 0.25 takes 0.2 / 0.00005 = 4000
    /// frames.
    /// </summary>
    private float volumeSpeed = 0.00005f;
    void Start()
    {

        defaultFog = RenderSettings.fog;

        defaultFogColor = RenderSettings.fogColor;
        defaultFogDensity = RenderSettings.fogDensity;
        defaultSkybox = RenderSettings.skybox;
        defaultStartDistance = RenderSettings.fogStartDistance;

        dayVolume = maxDayVolume;
        nightVolume = minNightVolume;

        // Uses the same RGB as the underwater fog color set below.
        camera.backgroundColor = new Color(0f, 0.1f, 0.2f, 1f);
    }
    void Update()
    {
        if(DaylightCycle.isDay)
        {
            dayVolume = Mathf.MoveTowards(dayVolume, maxDayVolume, volumeSpeed);
            nightVolume = Mathf.MoveTowards(nightVolume, minNightVolume, volumeSpeed);
        }
        else //Night time
        {
            dayVolume = Mathf.MoveTowards(dayVolume, minDayVolume, volumeSpeed);
            nightVolume = Mathf.MoveTowards(nightVolume, maxNightVolume, volumeSpeed);
        }
        
        
        ambienceAbove.volume = dayVolume;
        ambienceAboveNight.volume = nightVolume;


        isUnderWater = transform.position.y < underwaterLevel;

        if (!isUnderWater)
        {
            // The timer only advances above water, so bird calls wait while the object is
            // submerged.
            timer += Time.deltaTime;
        }


        // Time still accumulates at night, so after a night longer than the current interval, the
        // bird plays on the first daytime frame.
        if (timer > time && DaylightCycle.isDay)
        {
            timer = 0f;
            // The next call comes after a random 10 to 30 seconds, with pitch varied by up to 25
            // percent.
            time = Random.Range(minTime,maxTime);
            bird.pitch = Random.Range(0.75f, 1.25f);
            bird.Play();
        }


   


        // RenderSettings and the ambience sources are only touched on the frame the state flips,
        // not every frame.
        if (isUnderWater != wasUnderWater)
        {
            if (isUnderWater)
            {
                RenderSettings.fog = true;
                RenderSettings.fogColor = new Color(0f, 0.1f, 0.2f, 0.6f);
                RenderSettings.fogDensity = 0.1f;
                RenderSettings.fogStartDistance = 0f;
                RenderSettings.skybox = sky;
                ambienceAbove.enabled = false;
                ambienceBelow.enabled = true;
            }
            else
            {
                RenderSettings.fog = defaultFog;
                RenderSettings.fogColor = defaultFogColor;
                RenderSettings.fogDensity = defaultFogDensity;
                RenderSettings.skybox = defaultSkybox;
                RenderSettings.fogStartDistance = defaultStartDistance;
                ambienceAbove.enabled = true;
                ambienceBelow.enabled = false;

            }
            wasUnderWater = isUnderWater;
        }
    }
}
