// Stand-in for the MFT device library: it raises the sensor-state event when a sensor reports.
using System;

public static class LibMFT {
    /// <summary>sensorType (empty for events not tied to one sensor), state, message.</summary>
    public static event Action<string, string, string> SensorStateEventHandler;

    /// <summary>A sensor reports its state, as the device does.</summary>
    public static void ReportSensorState(string sensorType, string state, string message) {
        SensorStateEventHandler?.Invoke(sensorType, state, message);
    }
}
