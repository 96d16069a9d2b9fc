/*
 * Contract for converting one device identity component into its encoded string form.
 */
namespace DeviceId
{
    public interface IDeviceIdComponentEncoder
    {
        string Encode(IDeviceIdComponent component);
    }
}
