using UnityEngine;

public class FlyOverCamScript : MonoBehaviour {

    public GameObject settingsManager;
    private AdjustSettingsManager settings;

    //Debug Variables. Used to toggle the external enabled setting by external scripts.
    [SerializeField]
    private bool enabledSettingsEnable;
    [SerializeField]
    private bool enabledSettingsDisable;

    void Start () {
        // settingsManager must carry an AdjustSettingsManager; Update calls it whenever a flag is
        // set.
        settings = settingsManager.GetComponent<AdjustSettingsManager>();
    }
	
	void Update () {

        //If enabling was requested then enable the settings manager.
        if (enabledSettingsEnable)
        {
            // Cleared first so each request fires once. Disable is checked after enable and wins
            // if both are set.
            enabledSettingsEnable = false;
            settings.Enabled(true);
        }

        //If disabling was requested then disable the settings manager.
        if (enabledSettingsDisable)
        {
            enabledSettingsDisable = false;
            settings.Enabled(false);
        }
    }
}
