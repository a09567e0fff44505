// The scene the example plays, built in code as a Unity scene would hold it.
using System.Linq;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class Scene {
    public readonly GameEngine engine = GameEngine.Instance;  // waking up counts this app start
    public readonly GameObject frame, sensors, states;
    public readonly Graphic icon, label;
    public readonly UIEffect effect;
    public readonly MFTButton button;
    public readonly SensorState bar;
    public readonly SensorStateText error;
    public readonly Text3Dots status;
    public readonly Text header;
    public readonly Image image;
    public readonly RateAppDialog dialog;

    public Scene() {
        // The frame, icon, label and effect exist before MFTButton is added. Since buttonObj is
        // active, AddComponent runs the button's Awake and OnEnable at once.
        var buttonObj = new GameObject("button");
        frame = Child(buttonObj, "frame");
        frame.AddComponent<Image>();
        icon = Child(buttonObj, "icon").AddComponent<Image>();
        label = Child(buttonObj, "label").AddComponent<Text>();
        effect = buttonObj.AddComponent<UIEffect>();
        button = buttonObj.AddComponent<MFTButton>();

        // Objects whose inspector values are read on enable are built inactive, as a scene loads them.
        var barObj = Inactive("sensorState");
        sensors = Child(barObj, "sensors");
        Child(sensors, "btle").AddComponent<Image>();
        Child(sensors, "internal").AddComponent<Image>();
        states = Child(barObj, "states");
        // The four state children start active, and Scene.Shown reports the first active one.
        foreach (var name in new[] { "closed", "scanning", "found", "error" }) Child(states, name);
        bar = barObj.AddComponent<SensorState>();
        bar.normalColor = Color.gray;
        bar.selectedColor = Color.white;
        bar.sensors = sensors.transform;
        bar.states = states.transform;
        // Activating only after the fields are set runs SensorState's Awake and OnEnable with them
        // in place; the same holds for SensorStateText below.
        barObj.SetActive(true);

        var errorObj = Inactive("sensorError");
        error = errorObj.AddComponent<SensorStateText>();
        error.mask = Child(errorObj, "mask");
        error.title = Child(error.mask, "title").AddComponent<Text>();
        error.message = Child(error.mask, "message").AddComponent<Text>();
        errorObj.SetActive(true);

        status = new GameObject("status").AddComponent<Text3Dots>();
        status.text = "Searching";
        header = new GameObject("header").AddComponent<Text>();
        // The header starts black and the image keeps its white. The tests expect these colours
        // back when the MFT scheme is in use.
        header.color = Color.black;
        header.gameObject.AddComponent<VendorColor>().vendorColor = VendorColor.VColor.DarkHeader;
        image = new GameObject("image").AddComponent<Image>();
        image.gameObject.AddComponent<VendorColor>().vendorColor = VendorColor.VColor.Normal;
        // The dialog's object is never activated, so the engine gives it no Awake, OnEnable, Start
        // or Update. The example and the tests call Init and the click handlers directly.
        dialog = Inactive("rateAppDialog").AddComponent<RateAppDialog>();

        // A zero-second frame runs Start on the active components without moving Time.time.
        Engine.Frame(0f);
    }

    /// <summary>The name of the child that is shown, null when none is.</summary>
    public static string Shown(GameObject parent) =>
        parent.transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf)?.name;

    /// <summary>Ends the scene as the engine does when the app quits.</summary>
    public void Destroy() {
        // The components on each object and on its children get OnDisable and OnDestroy. The
        // engine is included so that its OnDestroy clears the singleton.
        foreach (var obj in new Component[] { button, bar, error, status, header, image, dialog, engine }) {
            Object.Destroy(obj.gameObject);
        }
    }

    private static GameObject Child(GameObject parent, string name) {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static GameObject Inactive(string name) {
        var obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }
}
