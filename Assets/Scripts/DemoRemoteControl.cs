using UnityEngine;

/// <summary>This is a quick demo of remote controlling the settings script.
/// Set enabledSettingsEnable to enable the script.
/// Set enabledSettingsDisable to disable the script.
/// Set toggleEnabled to toggle whether the script is active.
/// </summary>
public class DemoRemoteControl : MonoBehaviour {

    //This is a reference to the adjust Settings script
    public AdjustSettingsManager settings;

    //Debug Variables. Used to toggle the external enabled setting by external scripts.
    public bool enabledSettingsEnable;
    public bool enabledSettingsDisable;
    public bool toggleEnabled;

    /// <summary>
    /// Awake triggers before Start, this is mroe useful because is triggers first allowing this to work in scripts that have code that triggers right when the scene has been loaded.
    /// </summary>
    void Awake () {

        //If settings is null log a error
        if (!settings)
        {
            Debug.LogError("error");
        }
    }

    /// <summary>
    /// Updates every frame.
    /// </summary>
    void Update () {

        //check for enabling
        if (enabledSettingsEnable) {
            // Each flag is cleared as soon as it is seen, so ticking it in the inspector acts
            // once, like a button press.
            enabledSettingsEnable = false;
            settings.autoAdjustEnabled = true;
        }

        //check for disable
        if (enabledSettingsDisable)
        {
            enabledSettingsDisable = false;
            settings.autoAdjustEnabled = false;
        }

        //check for toggling
        if (toggleEnabled)
        {
            toggleEnabled = false;
            settings.ToggleEnabled();
        }

    }
}
