/*
 * Contract for tagging a device identifier with a version number and attempting to split such a
 * value back into both parts.
 */
namespace DeviceId
{
    public interface IDeviceIdVersionEncoder
    {
        string Encode(string deviceId, int version);
        bool TryDecode(string value, out string deviceId, out int version);
    }
}
