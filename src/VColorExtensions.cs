using UnityEngine;

/// <summary>
/// VendorColor.Get as a call on the VColor.
/// </summary>
public static class VColorExtensions {
    public static Color ToColor(this VendorColor.VColor color) {
        return VendorColor.Get(color);
    }

    public static Color ToColor(this VendorColor.VColor color, uint vendor) {
        return VendorColor.Get(vendor, color);
    }
}
