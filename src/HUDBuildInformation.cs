/*
 * Shows the app name, full version, screen width and height, and loaded level name on the attached
 * UILabel. The text is set in Start and rebuilt in Update once the countdown reaches zero.
 */
using UnityEngine;

public class HUDBuildInformation : MonoBehaviour {
    public float updateInterval = 0.5F;

    private float timeleft;
    private UILabel _buildInformationLabel = null;

    void Start () {
        timeleft = updateInterval;

        var l_str = ApplicationConfiguration.applicationName + " " + ApplicationConfiguration.applicationFullVersion + " Width: " + Screen.width + " Height: " + Screen.height + " " + Application.loadedLevelName;
        _buildInformationLabel.text = l_str;
    }

    void OnEnable () {
        // The label is fetched in OnEnable, which Unity calls before Start, so Start can write to
        // it.
        _buildInformationLabel = GetComponent<UILabel>();
    }

    void Update () {
        timeleft -= Time.deltaTime;

        if (timeleft <= 0.0) {
            var l_str = ApplicationConfiguration.applicationName + " " + ApplicationConfiguration.applicationFullVersion + " Width: " + Screen.width + " Height: " + Screen.height + " " + Application.loadedLevelName; 
            _buildInformationLabel.text = l_str;
        }

    }
}
