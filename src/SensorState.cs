/*
 * Shows which sensor the current device uses and the state of its connection. OnEnable hides every
 * child of sensors and states, records the bar's x position, and subscribes to device changes and
 * sensor-state events; OnDisable undoes all three. A device change shows the sensor child whose
 * name equals the lower-cased sensor type and shifts the bar sideways. Sensor-state events choose
 * one child of states to show and set the tint of the sensor graphic.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sensor/Gerätezustandsleiste
/// </summary> 
public class SensorState : MonoBehaviour {
    public Color normalColor;
    public Color selectedColor;
    public Transform sensors;  // enthält die Sensoren
    public Transform states;  // enthält die Zustandsbilder ("closed", "scanning", "found", "error")

    private RectTransform m_trafo;
    private float m_posX0;
    private Graphic m_sensorObj;
    private string m_type;
    private string m_event;
    
    private void OnValidate() {
        if (sensors == null) Debug.LogError("script SensorState: sensors must not be null!");
        if (states == null) Debug.LogError("script SensorState: states must not be null!");
    }
    
    private void OnEnable() {
        m_trafo = GetComponent<RectTransform>();
        m_posX0 = m_trafo.anchoredPosition.x;

        // alles inaktiv setzen
        foreach (Transform sensor in sensors) sensor.gameObject.SetActive(false);
        foreach (Transform state in states) state.gameObject.SetActive(false);
        // An empty m_event means no event has yet been accepted for the current setup.
        m_event = "";
        
        // observe GameEngine.Instance
        GameEngine.Instance.AddDeviceListener(OnDeviceChanged, true);
        LibMFT.SensorStateEventHandler += OnSensorState;
    }
    
    private void OnDeviceChanged(MFTDevice device) {
        // A null device gives a null type: every sensor child is hidden, and the switch below
        // falls through to dx 0.
        m_type = device?.sensorType.ToLower();
        m_sensorObj = null;
        foreach (Transform sensor in sensors) {
            sensor.gameObject.SetActive(sensor.name == m_type);
            if (sensor.name == m_type) {
                m_sensorObj = sensor.GetComponent<Graphic>();
                if (m_sensorObj != null) m_sensorObj.color = normalColor;
            }
        }
        
        float dx;
        switch (m_type) {
            case "btle" :
                dx = -56f;
                break;
            case "internal" :
                dx = -21f;
                break;
            default :
                dx = 0;
                break;
        }
        // The offset is always applied to the captured origin, so repeated device changes don't
        // add up. With m_posX0 at 100, a "btle" device puts x at 44, and a later "internal" one
        // puts it at 79.
        var pos = m_trafo.anchoredPosition;
        pos.x = m_posX0 + dx;
        m_trafo.anchoredPosition = pos;
    }
    
    private void OnSensorState(string sensorType, string state, string message) {
        sensorType = sensorType.ToLower();
        // CLOSED events are dropped until some event has been accepted.
        if (m_event == "" && state == "CLOSED") {
            return;
        }
        
        if (sensorType == m_type) {
            // merke das vorherige Event falls es ein Fehler war und der Fehler ist noch akut
            if (!IsErrorState(m_event) || IsClearErrorState(state)) {
                m_event = state;
            } else {
                return;  // ignoriere das Event
            }
        }
        
        // Zustandsumschaltung unabhängig von sensorType., falls das event von einer anderen Connection kommt,
        // bleibt der Zustand davon unbeeinflußt
        if (sensorType == m_type || sensorType == "") {
            SetState(state);
        }
    }

    private bool IsErrorState(string state) {
        return state == "ERROR" || state == "NOT_SUPPORTED";
    }
    
    private bool IsClearErrorState(string state) {
        return state != "CLOSED" && state != "NOT_FOUND" && state != "DISCONNECTED";
    }
    
    private void SetState(string sensorState) {
        string action;
        switch(sensorState) {
            case "CLOSED" :
            case "NOT_FOUND" :
            case "DISCONNECTED" :  
                action = "closed";
                break;
            case "SCANNING" :
                action = "scanning";
                break;
            case "FOUND" :
            case "CONNECTED" :
                action = "found";
                break;
            case "ERROR" :
            case "NOT_SUPPORTED" :
            case "PERMISSION_DENIED" :
            case "PERMISSION_DENIED_PERMANENTLY" :
                action = "error";
                break;
            // Unknown states return before any change, so the image and colour stay as they were.
            default :
                return;
        }
        
        // Only CONNECTED highlights the sensor graphic; every other mapped state resets it to
        // normalColor.
        if (m_sensorObj != null) m_sensorObj.color = sensorState == "CONNECTED" ? selectedColor : normalColor;
        
        // Only the child named after the action is shown; if no child has that name, all are
        // hidden.
        foreach (Transform state in states) state.gameObject.SetActive(state.name == action);
    }
    
    private void OnDisable() {
        if (GameEngine.HasInstance) {
            GameEngine.Instance.RemoveDeviceListener(OnDeviceChanged);
        }

        LibMFT.SensorStateEventHandler -= OnSensorState;
        // undo the shift, so the next enable captures the original x again
        var pos = m_trafo.anchoredPosition;
        pos.x = m_posX0;
        m_trafo.anchoredPosition = pos;
    }
}
