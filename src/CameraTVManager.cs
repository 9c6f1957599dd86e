/*
 * Turns the OLDTVScreen and OLDTVTube components on this camera on or off together to match
 * GlobalManager.IsTvOn. It applies this once at Start and again on every TV settings change event.
 */
using UnityEngine;

public class CameraTVManager : MonoBehaviour {
    private OLDTVScreen screen;
    private OLDTVTube tube;

    void Start() {
        screen = gameObject.GetComponent<OLDTVScreen>();
        tube = gameObject.GetComponent<OLDTVTube>();
        // Runs after both components are cached, since the handler uses them.
        ChangeTvSettingsHandler();
    }

    private void OnEnable() {
        EventChangeSettings.handlerTv += ChangeTvSettingsHandler;
    }

    private void OnDisable() {
        EventChangeSettings.handlerTv -= ChangeTvSettingsHandler;
    }

    void ChangeTvSettingsHandler() {
        if(GlobalManager.IsTvOn()) {
            screen.enabled = true;
            tube.enabled = true;
        } else {
            screen.enabled = false;
            tube.enabled = false;
        }
    }
}
