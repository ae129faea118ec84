/*
 * Sets the scene's day-night lighting from TimeOfDay, counted in minutes from 0 to 1440. Hourly
 * arrays indexed 0–23 supply skybox exposure and rotation, sun angle and light intensities.
 * LightPreset gradients, sampled at TimeOfDay/1440, give the ambient, fog, sun and fence colours.
 * InitializeDay applies everything at once and decides whether the day runs. While it runs, Update
 * eases the tracked values toward the current hour's entries. Here TimeOfDay changes only through
 * InitializeDay and SetTimeofDay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightManager : MonoBehaviour
{
    [SerializeField] [Tooltip( "Angle to rotate the sun" )]
    private float           SunDirection = 170f;
    [SerializeField] [Tooltip( "How fast time will go" )]
    private float           TimeMultiplier = 1f;
    [SerializeField] private bool    ControlLights = true;

    [Header("Managed Objects")]
    [SerializeField] private Light   DirectionalLight;
    public       Light               DirectionalLight_PaintableWalls_1;
    public Light DirectionalLight_PaintableWalls_2;
    [SerializeField] private LightPreset DayNightPreset;
    [SerializeField] private LightPreset LampPreset;
    
    [SerializeField] [Range(0,1440)][Tooltip( "The game's current time of day")] [Header("Modifiers")]
    public float TimeOfDay;
    /// <summary>
    /// Maps minutes to a gradient position. For example, 720 minutes gives 0.5.
    /// </summary>
    private const float inverseDayLength = 1f / 1440f;
    /// <summary>
    /// Hour index 0–23 into every data array.
    /// </summary>
    public int currentTimeInt;
    
    [SerializeField] public float SkyBox_Exposure   = 1f;
    [SerializeField] public float SkyBox_Rotation   = 0f;
    [SerializeField] public float Sunlight_Angle    = 160f;
    [SerializeField] public float Sunlight_Intensity = 1.5f;
    [SerializeField] public float SunlightPaintable_Intensity = 1f;
    

    /// <summary>
    /// Each array needs at least 24 entries, one per hour, or the hour lookups go out of range.
    /// </summary>
    [SerializeField] public float[] SkyBox_ExposuresData;
    [SerializeField] public float[] SkyBox_RotationData;
    /// <summary>
    /// InitializeDay uses the full Euler vector, while Update uses only its x as the sun's pitch.
    /// </summary>
    [SerializeField] public Vector3[] Sunlight_AngleData;
    [SerializeField] public float[] Sunlight_IntensityData;
    [SerializeField] public float[] SunlightPaintable_IntensityData;
    private       List<Light>               SpotLights = new List<Light>();
    /// <summary>
    /// Multiplies every lerp rate. It is 500 during hour 0 and 1 otherwise.
    /// </summary>
    private       int                               transitionFixer = 1;
    public Material fencesMaterial;

    public bool isDayRunning;
    /// <summary>
    /// NewDaySet clears this five seconds after it starts.
    /// </summary>
    private bool newDayFlag = false;

    void Start()
    {
        if (ControlLights)
        {
            Light[] alllights = FindObjectsOfType<Light>();

            for (int i = 0; i < alllights.Length; i++)
            {
                // The four local light types break out to the Add below. Every other type, such as
                // directional, hits continue and is skipped.
                switch (alllights[i].type)
                {
                    case LightType.Spot:
                    case LightType.Point:
                    case LightType.Area:
                    case LightType.Disc:
                    {
                        break;
                    }
                    default: continue;
                }
                SpotLights.Add( alllights[i] );
            }
        }
        
        
        
    }

    /// <summary>
    /// Snaps all lighting to the given time with no easing. Passing isDayStart true lets Update
    /// keep easing afterwards.
    /// </summary>
    public void InitializeDay(float dayTime, bool isDayStart = false)
    {
        if (isDayStart)
        {
            isDayRunning = true;
        }
        else
        {
            isDayRunning = false;
        }
        TimeOfDay = dayTime + Time.deltaTime * TimeMultiplier;
        // Wraps the time into one day. For example, 1500 becomes 60.
        TimeOfDay %= 1440f;
        currentTimeInt = (int) (TimeOfDay/60);
        // A negative dayTime keeps its sign after %, giving a negative hour that the clamp turns
        // into 0. For example, 90 minutes gives hour 1.
        currentTimeInt = Mathf.Clamp(currentTimeInt, 0, 23);
        
        SkyBox_Exposure = SkyBox_ExposuresData[currentTimeInt];
        SkyBox_Rotation = SkyBox_RotationData[currentTimeInt];
        // Seeds the eased values so Update's lerps start from the snapped state rather than
        // jumping.
        Sunlight_Angle = Sunlight_AngleData[currentTimeInt].x;
        Sunlight_Intensity = Sunlight_IntensityData[currentTimeInt];
        SunlightPaintable_Intensity = SunlightPaintable_IntensityData[currentTimeInt];
        
        RenderSettings.skybox.SetFloat( "_Exposure", SkyBox_Exposure);
        RenderSettings.skybox.SetFloat( "_Rotation", SkyBox_Rotation);
        
        RenderSettings.fogColor = DayNightPreset.FogColour.Evaluate(TimeOfDay * inverseDayLength);
        RenderSettings.ambientLight = DayNightPreset.AmbientColour.Evaluate(TimeOfDay * inverseDayLength);
        RenderSettings.ambientSkyColor = DayNightPreset.AmbientSky.Evaluate(TimeOfDay * inverseDayLength);
        RenderSettings.ambientEquatorColor = DayNightPreset.AmbientEquator.Evaluate(TimeOfDay * inverseDayLength);
        RenderSettings.ambientGroundColor = DayNightPreset.AmbientGround.Evaluate(TimeOfDay * inverseDayLength);
        
        DirectionalLight.color = DayNightPreset.DirectionalColour.Evaluate(TimeOfDay * inverseDayLength);
        
        fencesMaterial.color = DayNightPreset.FencesTintColor.Evaluate(TimeOfDay * inverseDayLength);

        DirectionalLight.intensity = Sunlight_IntensityData[currentTimeInt];
        DirectionalLight_PaintableWalls_1.intensity = SunlightPaintable_IntensityData[currentTimeInt];
        DirectionalLight_PaintableWalls_2.intensity = SunlightPaintable_IntensityData[currentTimeInt];
        // Uses the full data vector here, whereas Update rebuilds the rotation from Sunlight_Angle
        // and SunDirection. The sun's yaw and roll can therefore shift once Update runs.
        DirectionalLight.transform.localRotation = Quaternion.Euler(Sunlight_AngleData[currentTimeInt]);
    }
    
    /// <summary>
    /// Changes only the time. The lighting follows on the next Update, and only if a day is
    /// running.
    /// </summary>
    public void SetTimeofDay(float dayTime)
    {
        TimeOfDay = dayTime + Time.deltaTime * TimeMultiplier;
        TimeOfDay %= 1440f;
    }

    private IEnumerator NewDaySet()
    {
        yield return new WaitForSeconds(5f);
        newDayFlag = false;
    }
    
    private void Update()
	{
        // Without a preset, none of the gradient lookups can be made.
        if (DayNightPreset == null) return;
        
        if (!isDayRunning) return;
		
        currentTimeInt = (int) (TimeOfDay/60);
        currentTimeInt = Mathf.Clamp(currentTimeInt, 0, 23);
        
        transitionFixer = 1;
        // In hour 0 the lerp factor becomes deltaTime/10 × 500 = 50 × deltaTime, which is about
        // 0.83 at 60 fps. The values therefore nearly snap, and Mathf.Lerp clamps any factor above
        // 1.
        if (currentTimeInt == 0)
        {
            transitionFixer = 500;
        }
        
        if (DirectionalLight != null && isDayRunning)
        {
            // Each call closes a fixed share of the remaining gap per frame, giving exponential
            // easing. For exposure at 60 fps that share is about 1/600. Rotation uses /20 and is
            // slower, and the paintable-wall intensity uses /5 and is faster.
            SkyBox_Exposure = Mathf.Lerp(SkyBox_Exposure, SkyBox_ExposuresData[currentTimeInt], Time.deltaTime/10 * transitionFixer);
            SkyBox_Rotation = Mathf.Lerp(SkyBox_Rotation, SkyBox_RotationData[currentTimeInt], Time.deltaTime/20 * transitionFixer);
            Sunlight_Angle = Mathf.Lerp(Sunlight_Angle, Sunlight_AngleData[currentTimeInt].x, Time.deltaTime/15 * transitionFixer);
            Sunlight_Intensity = Mathf.Lerp(Sunlight_Intensity, Sunlight_IntensityData[currentTimeInt], Time.deltaTime/10 * transitionFixer);
            SunlightPaintable_Intensity = Mathf.Lerp(SunlightPaintable_Intensity, SunlightPaintable_IntensityData[currentTimeInt], Time.deltaTime/5 * transitionFixer);
            
            RenderSettings.ambientLight = DayNightPreset.AmbientColour.Evaluate(TimeOfDay * inverseDayLength);
            RenderSettings.ambientSkyColor = DayNightPreset.AmbientSky.Evaluate(TimeOfDay * inverseDayLength);
            RenderSettings.ambientEquatorColor = DayNightPreset.AmbientEquator.Evaluate(TimeOfDay * inverseDayLength);
            RenderSettings.ambientGroundColor = DayNightPreset.AmbientGround.Evaluate(TimeOfDay * inverseDayLength);
            
            RenderSettings.fogColor = DayNightPreset.FogColour.Evaluate(TimeOfDay * inverseDayLength);
            
            // Light intensities are written straight from the hour's entries, so they step once
            // per hour. The skybox and sun angle use the eased values.
            DirectionalLight.intensity = Sunlight_IntensityData[currentTimeInt];
            DirectionalLight_PaintableWalls_1.intensity = SunlightPaintable_IntensityData[currentTimeInt];
            DirectionalLight_PaintableWalls_2.intensity = SunlightPaintable_IntensityData[currentTimeInt];
            
            RenderSettings.skybox.SetFloat( "_Exposure", SkyBox_Exposure);
            RenderSettings.skybox.SetFloat( "_Rotation", SkyBox_Rotation);
			
            DirectionalLight.color = DayNightPreset.DirectionalColour.Evaluate(TimeOfDay * inverseDayLength);
            
            fencesMaterial.color = DayNightPreset.FencesTintColor.Evaluate(TimeOfDay * inverseDayLength);
            
            // Pitch comes from the eased angle, and yaw comes from the fixed SunDirection.
            DirectionalLight.transform.localRotation = Quaternion.Euler(Sunlight_Angle, SunDirection, 0);
        }
    }

}
