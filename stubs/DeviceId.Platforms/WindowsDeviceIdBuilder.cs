// Stand-in for the DeviceId.Windows package, which the NuGet registry does not serve:
// the Windows components that SYDEVIK's WindowsHelper adds, read through WMI.
using System.Management;
using DeviceId.Components;

namespace DeviceId.Windows
{
    /// <summary>
    /// On Windows, registers components that each wrap a WMI query for one class. Each query keeps
    /// the rows that pass a filter and joins their non-blank property values with commas. For the
    /// drive serial, only the logical disk whose Name matches the system directory's root, for
    /// example "C:", passes the filter.
    /// </summary>
    public class WindowsDeviceIdBuilder
    {
        private readonly DeviceIdBuilder _baseBuilder;

        public WindowsDeviceIdBuilder(DeviceIdBuilder baseBuilder)
        {
            _baseBuilder = baseBuilder;
        }

        public WindowsDeviceIdBuilder AddProcessorId()
        {
            return AddWmiComponent("ProcessorId", "Win32_Processor", "ProcessorId", x => true);
        }

        public WindowsDeviceIdBuilder AddMotherboardSerialNumber()
        {
            return AddWmiComponent("MotherboardSerialNumber", "Win32_BaseBoard", "SerialNumber", x => true);
        }

        public WindowsDeviceIdBuilder AddSystemDriveSerialNumber()
        {
            var systemDrive = Path.GetPathRoot(Environment.SystemDirectory).TrimEnd('\\');
            return AddWmiComponent("SystemDriveSerialNumber", "Win32_LogicalDisk", "VolumeSerialNumber", x => systemDrive.Equals(x["Name"]?.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        private WindowsDeviceIdBuilder AddWmiComponent(string name, string className, string propertyName, Func<ManagementBaseObject, bool> filter)
        {
            _baseBuilder.AddComponent(name, new DeviceIdComponent(() =>
            {
                using var searcher = new ManagementObjectSearcher($"SELECT * FROM {className}");
                using var results = searcher.Get();
                return string.Join(",", results.Cast<ManagementBaseObject>().Where(filter).Select(x => x[propertyName]?.ToString()).Where(x => !string.IsNullOrWhiteSpace(x)));
            }));
            return this;
        }
    }

    public static class WindowsDeviceIdBuilderExtensions
    {
        public static DeviceIdBuilder OnWindows(this DeviceIdBuilder builder, Action<WindowsDeviceIdBuilder> windowsBuilderConfiguration)
        {
            if (OperatingSystem.IsWindows())
            {
                windowsBuilderConfiguration?.Invoke(new WindowsDeviceIdBuilder(builder));
            }
            return builder;
        }
    }
}
