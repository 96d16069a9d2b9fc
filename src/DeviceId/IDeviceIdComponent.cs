/*
 * Contract for one piece of device identity that yields a string value.
 */
namespace DeviceId
{
    public interface IDeviceIdComponent
    {
        string GetValue();
    }
}
