using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frage wegen App-Bewertung
/// </summary> 
public class RateAppDialog : MonoBehaviour {
    /// <summary>
    /// One-shot flag: Init consumes it, so the dialog can appear at most once per time it is set.
    /// Set once per app start, when the class is loaded.
    /// </summary>
    private static bool _shouldShow = true;

    public float afterExitTimeLag = 5f;
    public bool isOpen { get { return gameObject.activeSelf; } }
    public bool wasOpenRecently { get; private set; }

    public void Init() {
        bool yes = _shouldShow;
        _shouldShow = false;
        // Needs at least five app starts and no earlier answer; "No" and "OK" both count as
        // answered.
        if (yes && UserSettings.appStartCount >= 5 && !UserSettings.appRated) {
            gameObject.SetActive(true);
            // Cancels a pending reset so wasOpenRecently stays true while the dialog is open.
            CancelInvoke("OnWasClosedRecently");
            wasOpenRecently = true;
        } else {
            gameObject.SetActive(false);
        }
    }

    public void OnNoClicked() {
        UserSettings.appRated = true;
        OnClose();
    }

    public void OnLaterClicked() {
        OnClose();
    }

    public void OnOkClicked() {
        UserSettings.appRated = true;
        OnClose();
    }

    private void OnWasClosedRecently() {
        wasOpenRecently = false;
    }

    private void OnClose() {
        gameObject.SetActive(false);
        // wasOpenRecently stays true for afterExitTimeLag seconds after closing, 5 by default.
        Invoke("OnWasClosedRecently", afterExitTimeLag);
    }
}
