using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// This script is designed to automatically adjust graphics settings based on performance.
/// </summary>
public class AdjustSettingsManager : MonoBehaviour {

    //Sees if auto adjust is enabled
    public bool autoAdjustEnabled = true;

    //Change these settings in inspector
    [Range(10, 60)]
    public int desiredFps = 30;
    /// <summary>
    /// When true, terrains needs at least one entry: saving and the detail step both read
    /// terrains[0].
    /// </summary>
    public bool UseTerrains = true;


    //Fps text variables
    public UnityEngine.UI.Text fpsText;
    public bool useFpsText;
    public bool roundFps = true;
    [Range(10, 100)]
    public int fpsFontSize = 64;
    public bool changeFpsTextColorBasedOnFramerate = true;
    [Range(1,10)]
    public float colorChangeSpeed = 2f;
    public Gradient colorGradient;

    //Settings saver variables
    public bool autoLoadSavedSettingsOnRestart = true;
    public bool autoSaveSettingsForLoad = true;
    public bool showSaveDataInDebug;

    //Threshold variables
    public int thresholdAboveDesiredResUp = 5;
    public int thresholdBelowDesiredResDown = 20;
    [Range(1, 20)]
    public int maxPixelLightCount = 5;
    [Range(1,3)]
    public int minTextureCompression = 2;
    /// <summary>
    /// Shadow distance drops by a fixed 5 but rises by shadowDistanceAdd, so recovery can be faster
    /// than reduction.
    /// </summary>
    public int maxShadowDistance = 500;
    public int minShadowDistance = 40;
    public int shadowDistanceAdd = 10;
    public int minRenderDistance = 250;
    public int maxRenderDistance = 750;
    public int minTerrainDetailDistance = 60;
    public int maxTerrainDetailDistance = 250;

    //Adjust Times
    [Range(1, 20)]
    public int detaldistanceSubtration = 10;
    [Range(1, 100)]
    public int renderDistanceAdd = 10;
    [Range(2, 10)]
    public float frequency = 5f;
    [Range(1, 10)]
    public int burstFixCount = 2;
    [Range(0.01f, 0.99f)]
    public float burstFixPercentUnderFramerate = 0.5f;

    //Reference to the Camera
    [SerializeField]
    private Camera mainCamera;

    //Reference to a array of terrains(If assigned in awake)
    [SerializeField]
    private Terrain[] terrains;

    //This is if you want to see debug info
    public bool showRemoteRecivesInDebug;
    public bool displayStatsInDebug = true;
    public bool displayFpsInDebug;
    public bool displayCommonChangesInDebug;

    //Here is teh debug area, Here you can toggle some aspects of the script
    public bool burstFixIfUnderThresholdPercent = true;
    public bool affectPixelLightCount;
    public bool affectRenderDistance = true;
    public bool affectShadowDistance = true;
    public bool affectTextureResolution = true;
    public bool affectSoftVegetation = true;
    public bool affectTerrainDetalDistance = true;

    //Startup variables; This is to improve startup performance
    [SerializeField]
    private bool quickOptimizeOnStartup = true;
    [Range(1, 10)]
    [SerializeField]
    private int startupOptimizeTimes = 2;
    /// <summary>
    /// Countdown to the next pass. It starts at 0, so the first pass runs on the first frame with
    /// auto adjust on.
    /// </summary>
    private float ctime;
    
    /// <summary>
    /// A running average, not the raw frame time: each frame it becomes (previous + current) / 2.
    /// E.g. 0.02 followed by a 0.04 frame gives 0.03, so fps reads about 33.3.
    /// </summary>
    private float deltaTime;
    /// <summary>
    /// ManageFPSText rounds this in place before Optimize runs in the same frame, so Optimize
    /// compares the rounded value.
    /// </summary>
    private float fps;


    /// <summary>
    /// Runs when the object is initializing. Happens before Start, so it triggers at the scene load.
    /// </summary>
    void Awake () {
        //Debugging purposes.
        Debug.Log("If you see this message Adjust settings works!");

        //If no camera gameobject is assigned automaticaually find camera; Disable affectRenderDistance if there was no scene camera to grab
        if (!mainCamera)
        {
            Debug.LogWarning("No camera gameobject assigned. Automatically finding camera. Disabling affectRenderDistance");
            // Render distance tuning is switched off even if Camera.main is found; a camera set
            // later with SetMainCamera does not switch it back on.
            mainCamera = Camera.main;
            affectRenderDistance = false;
        }

        //Check if affectTerrainDetalDistance is still enabled but terrains are disabled.
        if (!UseTerrains && affectTerrainDetalDistance)
        {
            if (displayStatsInDebug)
            {
                Debug.LogWarning("useTerrains is disabled. Disabling affectTerrainDetalDistance because it is enabled and not being used");
            }
            affectTerrainDetalDistance = false;
        }

        //Check if there is a fpstext gameobject assigned; Diable option is there was.
        if (!fpsText)
        {
            Debug.LogWarning("No fps Text assigned. Disabling Option.");
            useFpsText = false;
        }

        //Autoload the settings on startup
        if (autoLoadSavedSettingsOnRestart)
        {
            // Loading runs before the startup passes, so those passes start from the saved values.
            LoadSavedSettings();
        }

        //Run optimization without time on startup to improve close to desired framerate.
        if (quickOptimizeOnStartup)
        {
            // Runs before any frame is measured: fps is still 0, so only the scale-down branches
            // can fire here.
            Optimize(startupOptimizeTimes);
        }
    }

	/// <summary>
    /// Updates the script every frame. 
    /// </summary>
	void Update () {

        //This is to get the current framerate. It does not try to visualize as this is not depentant on the FPS Text object.
        //This section also automatically sets the framerate.
        //Take the time the last frame has passed
        deltaTime += Time.deltaTime;
        //average the deltatime between the last frame and current frame
        deltaTime /= 2;
        //Calculate the fps using the deltatime
        fps = 1 / deltaTime;

        //Is we want FpsText to show and see the set/current FPS
        if (useFpsText)
        {
            ManageFPSText();
        }
        //Ebug how many Fps
        if (displayFpsInDebug)
        {
            Debug.Log("Fps: " + fps);
        }

        //If auto optimization is disabled. Stop and do not run previous commands.
        if (!autoAdjustEnabled)
        {
            // fps and the text keep updating while auto adjust is off; only the countdown and
            // Optimize stop.
            return;
        }
        //Otherwise continue along and get a second element represtending the time has passed
        ctime -= Time.deltaTime;

        //If the time has ended; continue on.
        if (ctime <= 0f)
        {
            //If we want to fix bursting; and the desiredFps times the burst fix percentage under frames is greater then the current framews; run extra optimizations, with a log if display log is on.
            if (burstFixIfUnderThresholdPercent && (desiredFps * burstFixPercentUnderFramerate) >= fps)
            {
                if (displayStatsInDebug)
                {
                    Debug.Log("Bursting fix!");
                }
                // These come on top of the regular pass below, so a slow tick makes burstFixCount
                // + 1 passes that all use the same fps reading.
                Optimize(burstFixCount);
            }

            //Reset the timer for the cooldown;
            ctime = frequency;

            //Run the function to be optmized
            Optimize(1);
        }
    }

    /// <summary>
    /// Sets the FPS text(If turned on) to a certain color depending on the colors in the color gradient.
    /// </summary>
    void ManageFPSText()
    {
        //If we want to round the FPS, round it
        if (roundFps)
        {
            // Overwrites fps itself, not only the text shown.
            fps = Mathf.RoundToInt(fps);
        }

        //Run the fpsText UI box
        fpsText.text = fps.ToString();
        //Declare a float called speed going off of 60frames per second as the lower end and 0 being the higher end.
        float speed = fps / 60;

        //Change color and other settings if that setting is on.
        if (changeFpsTextColorBasedOnFramerate)
        {
            // The gradient is sampled at fps / 60, so 30 fps reads 0.5 and 60 fps reads 1. Lerp by
            // colorChangeSpeed × frame time eases the colour over several frames.
            fpsText.color = Color.Lerp(fpsText.color, colorGradient.Evaluate(speed), colorChangeSpeed * Time.deltaTime);
            // Font size is applied only while colour changes are on.
            fpsText.fontSize = fpsFontSize;
            if (displayCommonChangesInDebug)
            {
                Debug.Log("Setting fps font size to: " + fpsFontSize);
            }
        }
    }

    /// <summary>
    /// Trigger this function to Enable or Disable the script. (Optimization)
    /// </summary>
    public void ToggleEnabled()
    {
        if (showRemoteRecivesInDebug)
        {
            Debug.Log("Remote Command Recived: Toggling Enabled Status ");
        }

        if (autoAdjustEnabled)
        {
            autoAdjustEnabled = false;
        }
        else
        {
            autoAdjustEnabled = true;
        }
    }


    /// <summary>
    /// Activiates the script. Runs when the script is toggled.
    /// </summary>
    public void Enabled(bool changeEnabled)
    {
        if (showRemoteRecivesInDebug)
        {
            Debug.Log("Remote Command Recived: Changing Enabled Status to " + changeEnabled);
        }

        if (changeEnabled)
        {
            autoAdjustEnabled = true;
        }
        else if (!changeEnabled)
        {
            autoAdjustEnabled = false;
        }
    }
    /// <summary>
    /// Improves the settings once.
    /// </summary>
    public void ImproveSettings()
    {
        if (showRemoteRecivesInDebug)
        {
            Debug.Log("Remote Command Recived: Improving Settings");
        }
        Optimize(1);
    }

    /// <summary>
    /// Sets which camera should be used to optimize in scene
    /// </summary>
    /// <param name="cam"></param>
    public void SetMainCamera(Camera cam)
    {
        if (showRemoteRecivesInDebug)
        {
            Debug.Log("Remote Command Recived: Changing Main Camera from " + mainCamera + " to " + cam);
        }
        // A null camera is ignored, and the previous camera stays.
        if (!cam)  {
            Debug.Log("Camera assigned is invalid. Not using assigned camera.");
            return;
        }

        mainCamera = cam;
    }

    /// <summary>
    /// Sets which terrain object should be optimied
    /// </summary>
    /// <param name="terrainsArray"></param>
    public void SetMainTerrain(Terrain[] terrainsArray)
    {
        if (showRemoteRecivesInDebug)
        {
            Debug.Log("Remote Command Recived: Changing Main Terrain from " + terrains + " to " + terrainsArray);
        }

        // Only the first element is checked; a null first entry leaves the current terrains in
        // place.
        if (!terrainsArray[0])
        {
            Debug.Log("terrain assigned is invalid. Not using assigned terrain.");
            return;
        }

        terrains = terrainsArray;
    }

    /// <summary>
    /// Sets which FPS the optmization function should try and meet
    /// </summary>
    public void SetDesiredFPS(int fps)
    {
        if (showRemoteRecivesInDebug)
        {
            Debug.Log("Desired Fps changed to " + fps + ", From " + desiredFps);
        }
        // Not clamped: the 10–60 range on desiredFps applies only in the inspector.
        desiredFps = fps;
    }


    //Save and Load related things

    /// <summary>
    /// Clears the previous saved graphic settings from PlayerPrefs
    /// </summary>
    public void ClearSavedSettings()
    {
        if (showRemoteRecivesInDebug)
        {
            Debug.Log("Command Recived: Clearing Saved Settings");
        }
        if (showSaveDataInDebug || displayStatsInDebug)
        {
            Debug.Log("Erasing saved settings.");
        }

        // Same six keys that save and load use; keep the three lists matching.
        PlayerPrefs.DeleteKey("settings_SD");
        PlayerPrefs.DeleteKey("settings_RD");
        PlayerPrefs.DeleteKey("settings_SV");
        PlayerPrefs.DeleteKey("settings_TL");
        PlayerPrefs.DeleteKey("settings_PC");
        PlayerPrefs.DeleteKey("settings_DD");
    }

    /// <summary>
    /// Saves the current settings
    /// </summary>
    public void SaveCurrentSettings()
    {
        if (showRemoteRecivesInDebug)
        {
            Debug.Log("Command Recived: Saving Current Settings");
        }

        PlayerPrefs.SetFloat("settings_SD",QualitySettings.shadowDistance);
        PlayerPrefs.SetFloat("settings_RD", (mainCamera.GetComponent<Camera>().farClipPlane));
        // Soft vegetation is stored as the text of a bool and compared with bool.TrueString on
        // load.
        PlayerPrefs.SetString("settings_SV", QualitySettings.softVegetation.ToString());
        PlayerPrefs.SetInt("settings_TL", QualitySettings.masterTextureLimit);
        PlayerPrefs.SetInt("settings_PC", QualitySettings.pixelLightCount);


        if (showSaveDataInDebug)
        {
            Debug.Log("Saving Data... Shadow Distance: " + PlayerPrefs.GetFloat("settings_SD") + ". Render Distance: " + (mainCamera.GetComponent<Camera>().farClipPlane));
        }

        if (UseTerrains)
        {
            // Only the first terrain's detail distance is stored; loading applies it to every
            // terrain.
            PlayerPrefs.SetFloat("settings_DD", terrains[0].detailObjectDistance);
        }
    }

    /// <summary>
    /// loads the saved settings
    /// </summary>
    public void LoadSavedSettings()
    {
        if (showRemoteRecivesInDebug)
        {
            Debug.Log("Command Recived: Loading saved settings");
        }

        // A missing key reads as 0, so with no saved shadow distance none of the saved values are
        // applied.
        if (PlayerPrefs.GetFloat("settings_SD") == 0 || PlayerPrefs.GetFloat("settings_SD") == 0)
        {
            Debug.LogError("One or more saved values for settings are null or 0. This is likley because it is the first launch on this computer. If this error persists check your settings.");
            Debug.Log("Skipping the loading of the settings.");
            return;
        }

        QualitySettings.shadowDistance = PlayerPrefs.GetFloat("settings_SD");
        // Applied even when affectRenderDistance is off.
        mainCamera.GetComponent<Camera>().farClipPlane = PlayerPrefs.GetFloat("settings_RD");

        if (PlayerPrefs.GetString("settings_SV") == bool.TrueString)
        {
            QualitySettings.softVegetation = true;
        }
        else
        {
            QualitySettings.softVegetation = false;
        }

        QualitySettings.masterTextureLimit = PlayerPrefs.GetInt("settings_TL");
        QualitySettings.pixelLightCount = PlayerPrefs.GetInt("settings_PC");

        if (UseTerrains)
        {
            for (int i = 0; i < terrains.Length; i++)
            {
                terrains[i].detailObjectDistance = PlayerPrefs.GetFloat("settings_DD");
            }
        }
    }

    /// <summary>
    /// The main script function. This function manages optimization. This function is used to optimize two/one time.
    /// </summary>
    /// <param name="times"></param>
    void Optimize(int times)
    {
        // Every pass reads the same fps, so several passes repeat the same moves until a limit
        // stops them. When autoSaveSettingsForLoad is on, each change is saved at once.
        for (int i = 0; i < times; i++)
        {
            if (affectShadowDistance)
            {
                //Scale down Shadow Distance if there are to many shadows and are needed to scale back.
                if (fps < desiredFps && QualitySettings.shadowDistance > minShadowDistance)
                {
                    // The limit is checked before the step, so the result can end up under it: 43
                    // with a minimum of 40 becomes 38.
                    QualitySettings.shadowDistance = QualitySettings.shadowDistance - 5;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("Shadow distance -5");
                    }
                }

                //Scale up Shadow Distance;
                if (fps > desiredFps + 10 && QualitySettings.shadowDistance < maxShadowDistance)
                {
                    // Rises only above desiredFps + 10, so with 30 the range 30–40 leaves shadow
                    // distance unchanged.
                    QualitySettings.shadowDistance = QualitySettings.shadowDistance + shadowDistanceAdd;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("Shadow distance +" + shadowDistanceAdd);
                    }
                }
            }

            if (affectRenderDistance)
            {
                //Scale down Render Distance if its to far away and needs to be scaled back
                if (fps < desiredFps && mainCamera.GetComponent<Camera>().farClipPlane > minRenderDistance)
                {
                    mainCamera.GetComponent<Camera>().farClipPlane = mainCamera.GetComponent<Camera>().farClipPlane - 5f;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("Render Distance -5");
                    }
                }

                //Scale up Render Distance
                if (fps > desiredFps + 2 && mainCamera.GetComponent<Camera>().farClipPlane < maxRenderDistance)
                {
                    mainCamera.GetComponent<Camera>().farClipPlane = mainCamera.GetComponent<Camera>().farClipPlane + renderDistanceAdd;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("RenderDistance +" + renderDistanceAdd);
                    }
                }
            }

            if (affectSoftVegetation)
            {
                //Scale up Soft Vegetation if there are system alot of headroom
                if (fps > desiredFps + 15 && !QualitySettings.softVegetation)
                {
                    QualitySettings.softVegetation = true;
                    // Pushes the next regular pass 2 seconds later.
                    ctime = ctime + 2;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("Soft Vegetation Enabled...");
                    }
                }

                //Scale Down Soft Vegetation
                if (fps < desiredFps - 10 && QualitySettings.softVegetation)
                {
                    QualitySettings.softVegetation = false;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("Soft Vegetation Disabled...");
                    }
                }
            }

            if (affectTextureResolution)
            {
                //Texturing increasing
                if (fps > desiredFps + thresholdAboveDesiredResUp && QualitySettings.masterTextureLimit > 0)
                {
                    // A lower limit means higher resolution, and 0 is full size, which is where
                    // this stops.
                    QualitySettings.masterTextureLimit = QualitySettings.masterTextureLimit - 1;
                    ctime = ctime + 2;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("Increasing texture quality by 2x...");
                    }
                }
                //Texturing Decreasing
                if (fps <= desiredFps - thresholdBelowDesiredResDown && QualitySettings.masterTextureLimit < minTextureCompression)
                {
                    QualitySettings.masterTextureLimit = QualitySettings.masterTextureLimit + 1;
                    ctime = ctime + 2;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("Decreasing Texture quality by 1/2...");
                    }
                }
            }

            if (affectPixelLightCount)
            {
                //Pixel Light count scale down
                if (fps < desiredFps - 15 && QualitySettings.shadowDistance == minShadowDistance)
                {
                    QualitySettings.pixelLightCount = QualitySettings.pixelLightCount - 1;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("PixelLightCount -1");
                    }
                }

                //Pixel Light Count Scaling up
                if (fps > desiredFps + 20 && QualitySettings.pixelLightCount < maxPixelLightCount)
                {
                    QualitySettings.pixelLightCount = QualitySettings.pixelLightCount + 1;
                    if (autoSaveSettingsForLoad)
                    {
                        SaveCurrentSettings();
                    }
                    if (displayStatsInDebug)
                    {
                        Debug.Log("PixelLightCount +1");
                    }
                }
            }
            if (affectTerrainDetalDistance)
            {
                if (UseTerrains)
                {
                    int terrainIndex;
                    //Scaling Down TerrainDetailDistance
                    if (fps < desiredFps && terrains[0].GetComponent<Terrain>().detailObjectDistance > minTerrainDetailDistance)
                    {
                        // Only terrains[0] is tested against the limits, but every terrain is
                        // shifted by the same amount.
                        for (terrainIndex = 0; terrainIndex < terrains.Length; terrainIndex++)
                        {
                            terrains[terrainIndex].GetComponent<Terrain>().detailObjectDistance = terrains[terrainIndex].GetComponent<Terrain>().detailObjectDistance - detaldistanceSubtration;
                        }
                        if (autoSaveSettingsForLoad)
                        {
                            SaveCurrentSettings();
                        }
                        if (displayStatsInDebug)
                        {
                            Debug.Log("Terrain Detal Distance -" + detaldistanceSubtration);
                        }
                    }
                    //Scaling Up Terrain Detail Distance
                    if (fps > desiredFps + 6 && terrains[0].GetComponent<Terrain>().detailObjectDistance < maxTerrainDetailDistance)
                    {
                        for (terrainIndex = 0; terrainIndex < terrains.Length; terrainIndex++)
                        {
                            // Rises by a fixed 10 whatever detaldistanceSubtration is, and only
                            // above desiredFps + 6.
                            terrains[terrainIndex].GetComponent<Terrain>().detailObjectDistance = terrains[terrainIndex].GetComponent<Terrain>().detailObjectDistance + 10;
                        }
                        if (autoSaveSettingsForLoad)
                        {
                            SaveCurrentSettings();
                        }
                        if (displayStatsInDebug)
                        {
                            Debug.Log("TerrainDetail Distance +10");
                        }
                    }
                }
            }
                
        }
    }
}
