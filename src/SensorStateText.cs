/*
 * Shows an overlay with a localized title and message when a sensor-state event reports a problem,
 * and hides it otherwise. The component listens only while enabled and starts with the overlay
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sensor/Gerätezustandsleiste
/// </summary> 
public class SensorStateText : MonoBehaviour {
    public GameObject mask;
    public Text title;
    public Text message;

    private void OnEnable() {
        // alles inaktiv setzen
        mask.SetActive(false);
        
        LibMFT.SensorStateEventHandler += OnSensorState;
    }

    private void OnSensorState(string sensorType, string state, string message) {
        // wegen OnEnable wird das erste Event empfangen und möchte man so einen Text vermeiden,
        // muss man im Emulator ein Sensor anklicken wenn noch kein echter Sensor angeschlossen ist
        if (sensorType != "" && state != "ERROR" && state != "PERMISSION_DENIED" && state != "PERMISSION_DENIED_PERMANENTLY" && state != "CONNECTED") return;
        
        string title;
        string msg;
        switch(state) {
            case "NOT_FOUND" :
                title = "error.notFound.title".Localize();
                msg = "error.notFound".Localize();
                break;
            case "NOT_SUPPORTED" :
                title = "error.notSupported.title".Localize();
                msg = "error.notSupported".Localize();
                break;
            case "ERROR" :
                title = "error.title".Localize();
                // The event's own message is preferred; the localized internal-error text is used
                // only when that message is null or empty.
                msg = !string.IsNullOrEmpty(message) ? message : "error.internal".Localize();
                break;
            case "PERMISSION_DENIED" :
                title = "error.permission.title".Localize();
                msg = "error.permission".Localize();
                break;
            case "PERMISSION_DENIED_PERMANENTLY" :
                title = "error.permission.title".Localize();
                msg = "error.permPermission".Localize();
                break;
            default :
                // Normalfall
                title = "";
                msg = "";
                break;
        }

        // CONNECTED and unlisted states give an empty title, which hides the overlay and leaves
        // the old texts in place.
        var on = !string.IsNullOrEmpty(title);
        if (on) {
            this.title.text = title;
            this.message.text = msg;
        }
        
        mask.SetActive(on);
    }

    private void OnDisable() {
        LibMFT.SensorStateEventHandler -= OnSensorState;
    }
}
