/*
 * Drives the example scene through the SceneTest helpers, one test a feature, and checks the
 * colours, shown children and texts the scripts leave behind. Vendor colours are checked both as
 * looked up and as applied to the button, header and image. Sensor reports are checked against the
 * state bar and the error panel, and time steps against the dots text and the rate dialog.
 */
using UnityEngine;
using Xunit;
using VColor = VendorColor.VColor;

/// <summary>
/// One test a feature.
/// </summary>
public class FeatureTests : SceneTest {
    [Fact]
    public void VendorColorsByConnectedAndGivenVendor() {
        Connect(1);
        Assert.Equal(Rgb(197, 11, 47), VendorColor.Get(VColor.Normal));
        // The vendor passed wins over the connected one, so vendor 2's colour comes back while
        // vendor 1 is connected.
        Assert.Equal(Rgb(0, 164, 224), VendorColor.Get(2, VColor.DarkHeader));
    }

    [Fact]
    public void VendorColorComponentRecoloursAndRestoresUnderMFTScheme() {
        Connect(2);
        Assert.Equal(Rgb(0, 164, 224), scene.header.color);
        Assert.Equal(Rgb(0, 50, 125), scene.image.color);
        // Vendor 0 brings back the colours the scene gave: black on the header and white on the
        // image.
        Connect(0);
        Assert.Equal(Color.black, scene.header.color);
        Assert.Equal(Color.white, scene.image.color);
    }

    [Fact]
    public void ButtonStatesSetFrameIconLabelAndEffect() {
        Connect(1);
        Assert.True(scene.frame.activeSelf);
        Assert.Equal(Rgb(249, 148, 168), scene.icon.color);
        Assert.Equal(Color.white, scene.label.color);
        Assert.Equal(Rgb(197, 11, 47), scene.effect.effectColor);
        Assert.Equal(1f, scene.effect.colorFactor);

        // Pressing hides the frame, turns the icon white and gives the effect the icon's idle
        // tint.
        scene.button.OnPointerDown();
        Assert.False(scene.frame.activeSelf);
        Assert.Equal(Color.white, scene.icon.color);
        Assert.Equal(Rgb(249, 148, 168), scene.effect.effectColor);

        scene.button.OnPointerUp();
        // Disabling greys the icon and the label and sets colorFactor to 0.
        scene.button.interactable = false;
        Assert.False(scene.frame.activeSelf);
        Assert.Equal(Color.gray, scene.icon.color);
        Assert.Equal(Color.gray, scene.label.color);
        Assert.Equal(0f, scene.effect.colorFactor);
    }

    [Fact]
    public void DeviceChangeRebuildsColourBlockAndReappliesState() {
        // Pressing before the device arrives checks that the rebuilt block's pressed colour
        // reaches the effect at once.
        scene.button.OnPointerDown();
        Connect(2);
        var colors = scene.button.colors;
        Assert.Equal(Rgb(0, 50, 125), colors.normalColor);
        Assert.Equal(Rgb(0, 50, 125), colors.highlightedColor);
        Assert.Equal(Rgb(0, 50, 125), colors.selectedColor);
        Assert.Equal(Rgb(0, 107, 174), colors.pressedColor);
        Assert.Equal(Rgb(192, 192, 192), colors.disabledColor);
        Assert.Equal(Rgb(0, 107, 174), scene.effect.effectColor);
    }

    [Fact]
    public void SensorStateShowsSensorShiftsBarAndSwitchesStateImages() {
        Connect(1, "Internal");
        Assert.Equal("internal", Scene.Shown(scene.sensors));
        Assert.Equal(-21f, scene.bar.GetComponent<RectTransform>().anchoredPosition.x);
        var icon = scene.sensors.transform.Find("internal").GetComponent<UnityEngine.UI.Image>();

        Report("internal", "SCANNING");
        Assert.Equal("scanning", Scene.Shown(scene.states));
        // The upper-case type still matches, so sensor types compare without regard to case.
        Report("INTERNAL", "CONNECTED");
        Assert.Equal("found", Scene.Shown(scene.states));
        Assert.Equal(Color.white, icon.color);
        Report("internal", "ERROR");
        Assert.Equal("error", Scene.Shown(scene.states));
        Assert.Equal(Color.gray, icon.color);

        Connect(1, "btle");
        Assert.Equal("btle", Scene.Shown(scene.sensors));
        Assert.Equal(-56f, scene.bar.GetComponent<RectTransform>().anchoredPosition.x);
        // Re-enabling the bar keeps the btle shift of -56.
        scene.bar.gameObject.SetActive(false);
        scene.bar.gameObject.SetActive(true);
        Assert.Equal(-56f, scene.bar.GetComponent<RectTransform>().anchoredPosition.x);
    }

    [Fact]
    public void SensorErrorShowsTitleAndMessageUntilConnected() {
        Report("btle", "ERROR", "Link lost");
        Assert.True(scene.error.mask.activeSelf);
        Assert.Equal("Error", scene.error.title.text);
        Assert.Equal("Link lost", scene.error.message.text);
        Report("btle", "CONNECTED");
        Assert.False(scene.error.mask.activeSelf);
    }

    [Fact]
    public void DotsFollowTheTextTwoStepsASecond() {
        // Moves time to just past the next even second. From Time.time 3.3 the step is 2 - 1.3 +
        // 0.1 = 0.8, landing on 4.1.
        Engine.Frame(2f - Time.time % 2f + 0.1f);
        Assert.Equal("Searching ", scene.status.text);
        Engine.Frame(0.5f);
        Assert.Equal("Searching .", scene.status.text);
        scene.status.text = "Found";
        Engine.Frame(1f);
        Assert.Equal("Found ...", scene.status.text);
    }

    [Fact]
    public void RateDialogOpensOncePerStartFromTheFifthUntilAnswered() {
        UserSettings.appStartCount = 4;
        // From a stored count of 4, this start is the fifth.
        NewAppStart();
        scene.dialog.Init();
        Assert.True(scene.dialog.isOpen);
        Assert.True(scene.dialog.wasOpenRecently);
        scene.dialog.OnLaterClicked();
        Assert.False(scene.dialog.isOpen);
        scene.dialog.Init();
        Assert.False(scene.dialog.isOpen);
        // wasOpenRecently still holds 4.9 s after the Later click and is gone by 5.1 s.
        Engine.Frame(4.9f);
        Assert.True(scene.dialog.wasOpenRecently);
        Engine.Frame(0.2f);
        Assert.False(scene.dialog.wasOpenRecently);

        NewAppStart();
        scene.dialog.Init();
        Assert.True(scene.dialog.isOpen);
        scene.dialog.OnOkClicked();
        NewAppStart();
        scene.dialog.Init();
        Assert.False(scene.dialog.isOpen);
    }
}
