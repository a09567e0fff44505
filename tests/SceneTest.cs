using System;
using System.Reflection;
using UnityEngine;

// The engine, LibMFT's listeners and PlayerPrefs are shared: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene and leaves no objects or prefs behind.
/// </summary>
public abstract class SceneTest : IDisposable {
    protected Scene scene;

    protected SceneTest() {
        PlayerPrefs.DeleteAll();
        scene = new Scene();
    }

    /// <summary>Quits the app and starts it again.</summary>
    protected void NewAppStart() {
        scene.Destroy();
        typeof(RateAppDialog).GetField("_shouldShow", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        scene = new Scene();
    }

    protected void Connect(uint vendor, string sensorType = "btle") {
        scene.engine.device = new MFTDevice { vendorId = vendor, sensorType = sensorType };
    }

    protected static void Report(string sensorType, string state, string message = "") {
        LibMFT.ReportSensorState(sensorType, state, message);
    }

    protected static Color Rgb(byte r, byte g, byte b) => new Color32(r, g, b, 255);

    public void Dispose() {
        scene.Destroy();
        PlayerPrefs.DeleteAll();
    }
}
