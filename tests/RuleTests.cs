/*
 * Checks, through the same SceneTest helpers, the rules behind the features. These cover how
 * vendor colours fall back and when the MFT scheme applies. They also cover how VendorColor and
 * MFTButton treat the effect, which sensor reports the bar and the error panel take, and when the
 * rate dialog stays shut.
 */
using System;
using System.IO;
using Coffee.UIExtensions;
using UnityEngine;
using Xunit;
using VColor = VendorColor.VColor;

/// <summary>
/// The rules the features rest on.
/// </summary>
public class RuleTests : SceneTest {
    [Fact]
    public void UnknownVendorFallsBackByCallAndMissingColoursToWhiteOrBlack() {
        Connect(7);
        // With unknown vendor 7 connected, the call without a vendor still finds a colour, while
        // asking for vendor 7 by number gives white.
        Assert.Equal(Rgb(158, 173, 50), VendorColor.Get(VColor.Normal));
        Assert.Equal(Color.white, VendorColor.Get(7, VColor.Normal));
        Assert.Equal(Color.white, VendorColor.Get(VColor.White));
        Assert.Equal(Color.black, VendorColor.Get(1, VColor.Black));
    }

    [Fact]
    public void MFTSchemeForVendorZeroUnknownVendorsOrNoDeviceWhenDefault() {
        // With no device the scheme is off unless the caller's default is true. Vendor 2 keeps its
        // own colours even then.
        Assert.False(VendorColor.UseMFTScheme());
        Assert.True(VendorColor.UseMFTScheme(true));
        Connect(0);
        Assert.True(VendorColor.UseMFTScheme());
        Connect(2);
        Assert.False(VendorColor.UseMFTScheme(true));
        Connect(3);
        Assert.True(VendorColor.UseMFTScheme());
    }

    [Fact]
    public void VendorColorTintsUIEffectAndDropsItUnderMFTScheme() {
        var obj = new GameObject("tinted");
        var effect = obj.AddComponent<UIEffect>();
        // The image stays black because, with a UIEffect on the object, the vendor colour goes to
        // the effect.
        obj.AddComponent<UnityEngine.UI.Image>().color = Color.black;
        obj.AddComponent<VendorColor>().vendorColor = VColor.Bad;
        Engine.Frame(0f);
        Connect(2);
        Assert.Equal(Rgb(164, 6, 100), effect.effectColor);
        Assert.Equal(1f, effect.colorFactor);
        Assert.Equal(Color.black, obj.GetComponent<UnityEngine.UI.Image>().color);
        Connect(0);
        Assert.Equal(0f, effect.colorFactor);
        UnityEngine.Object.Destroy(obj);
    }

    [Fact]
    public void GhostAndInvertedLabelButtons() {
        scene.button.isGhostButton = true;
        // A ghost button idles white, presses in the vendor colour, and draws its icon and label
        // black without the effect.
        Connect(1);
        Assert.Equal(Color.white, scene.button.colors.normalColor);
        Assert.Equal(Rgb(197, 11, 47), scene.button.colors.pressedColor);
        Assert.Equal(Color.black, scene.icon.color);
        Assert.Equal(Color.black, scene.label.color);
        Assert.Equal(0f, scene.effect.colorFactor);

        scene.button.isGhostButton = false;
        scene.button.invertLabelColor = true;
        Connect(1);
        // An inverted label idles grey and turns black when pressed.
        Assert.Equal(Color.gray, scene.label.color);
        scene.button.OnPointerDown();
        Assert.Equal(Color.black, scene.label.color);
    }

    [Fact]
    public void MFTSchemeDropsButtonEffectAndUsesVendorZeroColours() {
        Connect(0);
        Assert.Equal(Rgb(201, 212, 143), scene.icon.color);
        Assert.Equal(0f, scene.effect.colorFactor);

        // With MFTAsDefault the button keeps the vendor-0 look after the device is gone.
        scene.button.MFTAsDefault = true;
        scene.engine.device = null;
        Assert.Equal(Rgb(201, 212, 143), scene.icon.color);
        Assert.Equal(0f, scene.effect.colorFactor);
    }

    [Fact]
    public void SensorStateIgnoresFirstClosedUnknownStatesAndOtherSensors() {
        Connect(1);
        Report("btle", "CLOSED");
        Assert.Null(Scene.Shown(scene.states));
        Report("btle", "SCANNING");
        Report("btle", "PAIRING");
        Report("internal", "FOUND");
        Assert.Equal("scanning", Scene.Shown(scene.states));
        // An empty sensor type is taken by the btle bar.
        Report("", "FOUND");
        Assert.Equal("found", Scene.Shown(scene.states));
    }

    [Fact]
    public void SensorStateKeepsErrorUntilAClearingState() {
        Connect(1);
        Report("btle", "NOT_SUPPORTED");
        // CLOSED and DISCONNECTED leave the error in place; only SCANNING clears it.
        Report("btle", "CLOSED");
        Report("btle", "DISCONNECTED");
        Assert.Equal("error", Scene.Shown(scene.states));
        Report("btle", "SCANNING");
        Assert.Equal("scanning", Scene.Shown(scene.states));
    }

    [Fact]
    public void SensorStateLogsUnsetFieldsInTheEditor() {
        var obj = new GameObject("bar");
        // Built inactive so that AddComponent runs no Awake or OnEnable. The only call that runs
        // is the OnValidate that Validate sends, with states left unset.
        obj.SetActive(false);
        obj.AddComponent<SensorState>().sensors = obj.transform;
        var log = new StringWriter();
        var stderr = Console.Error;
        // Debug.LogError writes to Console.Error, so swapping that writer captures the message.
        // The finally block restores it and destroys the object even if Validate throws.
        Console.SetError(log);
        try {
            Engine.Validate(obj);
        } finally {
            Console.SetError(stderr);
            UnityEngine.Object.Destroy(obj);
        }
        Assert.Equal("script SensorState: states must not be null!", log.ToString().Trim());
    }

    [Fact]
    public void SensorErrorFiltersTypedEventsAndFallsBackToGenericText() {
        // The typed NOT_FOUND is filtered out, while the untyped NOT_SUPPORTED shows the panel and
        // the untyped SCANNING hides it.
        Report("btle", "NOT_FOUND");
        Assert.False(scene.error.mask.activeSelf);
        Report("", "NOT_SUPPORTED");
        Assert.True(scene.error.mask.activeSelf);
        Assert.Equal("Not supported", scene.error.title.text);
        Report("", "SCANNING");
        Assert.False(scene.error.mask.activeSelf);
        Report("btle", "PERMISSION_DENIED_PERMANENTLY");
        Assert.Equal("The permission was denied for good. Allow it in the system settings.", scene.error.message.text);
        // With no message passed, the generic text for the state is shown.
        Report("btle", "ERROR");
        Assert.Equal("An internal error occurred.", scene.error.message.text);
    }

    [Fact]
    public void RateDialogStaysShutBeforeTheFifthStartAndAfterNo() {
        UserSettings.appStartCount = 3;
        NewAppStart();
        scene.dialog.Init();
        Assert.False(scene.dialog.isOpen);
        NewAppStart();
        scene.dialog.Init();
        // Answering No keeps the dialog shut on later starts.
        scene.dialog.OnNoClicked();
        NewAppStart();
        scene.dialog.Init();
        Assert.False(scene.dialog.isOpen);
    }
}
