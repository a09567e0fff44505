/// <summary>
/// The connected sensor device.
/// </summary>
public class MFTDevice {
    public string sensorType;  // e.g. "btle" or "internal"
    public uint vendorId;      // 0 is the vendor of the MFT scheme
}
