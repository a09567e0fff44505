using System;
using UnityEngine;

/// <summary>
/// The app's singleton: holds the connected device and tells its listeners when it changes.
/// </summary>
public class GameEngine : MonoBehaviour {
    private static GameEngine _instance;
    private MFTDevice m_device;
    private Action<MFTDevice> m_deviceListeners;

    /// <summary>
    /// Creates the engine on a new GameObject when there is none.
    /// </summary>
    public static GameEngine Instance {
        get {
            if (_instance == null) new GameObject("GameEngine").AddComponent<GameEngine>();
            return _instance;
        }
    }

    public static bool HasInstance { get { return _instance != null; } }

    /// <summary>
    /// The connected device, null when none; setting it tells every listener.
    /// </summary>
    public MFTDevice device {
        get { return m_device; }
        set {
            m_device = value;
            m_deviceListeners?.Invoke(value);
        }
    }

    /// <param name="callNow">calls the listener at once with the current device</param>
    public void AddDeviceListener(Action<MFTDevice> listener, bool callNow) {
        m_deviceListeners += listener;
        if (callNow) listener(m_device);
    }

    public void RemoveDeviceListener(Action<MFTDevice> listener) {
        m_deviceListeners -= listener;
    }

    private void Awake() {
        _instance = this;
        UserSettings.appStartCount++;
    }

    private void OnDestroy() {
        if (_instance == this) _instance = null;
    }
}
