// Plays the scene and the host: builds the scene, then takes typed commands standing for the
// device, its library and the user's touches, and prints what the screen shows after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Building the scene reads GameEngine.Instance, whose Awake adds one to the stored start count.
// The build ends with a zero-second frame, so every active script has had Start before the first
// print.
var scene = new Scene();
Print();

const string Usage = "usage: device VENDOR SENSORTYPE | device none | sensor SENSORTYPE|- STATE [MESSAGE...] | "
    + "press | release | disable | enable | wait SECONDS | rate | no | later | ok";
string line;
while ((line = Console.ReadLine()) != null) {
    // Runs of spaces give no empty words. A blank line gives an empty array, so FirstOrDefault is
    // null and the default case prints the usage.
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (w.FirstOrDefault()) {
        case "device" when w.Length == 2 && w[1] == "none": scene.engine.device = null; break;
        // A vendor that is not an unsigned number, or a wrong word count, falls through to the
        // usage line.
        case "device" when w.Length == 3 && uint.TryParse(w[1], out var vendor):
            scene.engine.device = new MFTDevice { vendorId = vendor, sensorType = w[2] };
            break;
        case "sensor" when w.Length >= 3:
            // "-" stands for the empty sensor type. The words after the state are joined with
            // single spaces, so "sensor btle ERROR Link lost" reports the message "Link lost".
            LibMFT.ReportSensorState(w[1] == "-" ? "" : w[1], w[2], string.Join(" ", w.Skip(3)));
            break;
        case "press": scene.button.OnPointerDown(); break;
        case "release": scene.button.OnPointerUp(); break;
        case "disable": scene.button.interactable = false; break;
        case "enable": scene.button.interactable = true; break;
        // Parsed with the invariant culture, so "0.5" means half a second whatever the machine's
        // locale.
        case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
            Engine.Frame(seconds);
            break;
        case "rate": scene.dialog.Init(); break;
        case "no": scene.dialog.OnNoClicked(); break;
        case "later": scene.dialog.OnLaterClicked(); break;
        case "ok": scene.dialog.OnOkClicked(); break;
        // continue skips Print, so a bad command prints only the usage.
        default: Console.WriteLine(Usage); continue;
    }
    Print();
}
scene.Destroy();

void Print() {
    var block = scene.button.colors;
    Console.WriteLine($"button: frame {(scene.frame.activeSelf ? "shown" : "hidden")}, icon {Hex(scene.icon.color)}, label {Hex(scene.label.color)}, "
        + $"effect {Hex(scene.effect.effectColor)} x{scene.effect.colorFactor}, block normal {Hex(block.normalColor)} pressed {Hex(block.pressedColor)}");
    var sensor = Scene.Shown(scene.sensors);
    var sensorColor = sensor == null ? "" : " " + Hex(scene.sensors.transform.Find(sensor).GetComponent<Graphic>().color);
    Console.WriteLine($"sensor bar: icon {sensor ?? "none"}{sensorColor}, x {scene.bar.GetComponent<RectTransform>().anchoredPosition.x}, "
        + $"state {Scene.Shown(scene.states) ?? "none"}");
    Console.WriteLine(scene.error.mask.activeSelf ? $"sensor error: shown, {scene.error.title.text}: {scene.error.message.text}" : "sensor error: hidden");
    Console.WriteLine($"status: {scene.status.text}");
    Console.WriteLine($"header: {Hex(scene.header.color)}, image: {Hex(scene.image.color)}");
    Console.WriteLine($"rate dialog: {(scene.dialog.isOpen ? "open" : "closed")}, wasOpenRecently {scene.dialog.wasOpenRecently}");
    Console.WriteLine();
}

// Each channel is clamped to 0..1, scaled to 255 and rounded to even on a tie, and alpha is
// dropped. For example, gray's 0.5 gives 127.5, which rounds to 128, so gray prints as #808080.
static string Hex(Color c) => "#" + string.Concat(new[] { c.r, c.g, c.b }.Select(f => ((int)Math.Round(Math.Clamp(f, 0f, 1f) * 255)).ToString("X2")));
