/*
 * Contract for combining named device identity components into one device identifier string.
 */
using System.Collections.Generic;

namespace DeviceId
{
    public interface IDeviceIdFormatter
    {
        string GetDeviceId(IDictionary<string, IDeviceIdComponent> components);
    }
}
