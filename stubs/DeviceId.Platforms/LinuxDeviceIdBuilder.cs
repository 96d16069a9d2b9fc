// Stand-in for the DeviceId.Linux package, which the NuGet registry does not serve:
// the Linux components that SYDEVIK's WindowsHelper adds, read from sysfs and the block devices.
using DeviceId.CommandExecutors;
using DeviceId.Components;

namespace DeviceId.Linux
{
    /// <summary>
    /// On Linux, registers the board serial read from a sysfs file and the root filesystem device's
    /// serial, found through a bash lsblk/findmnt pipeline.
    /// </summary>
    public class LinuxDeviceIdBuilder
    {
        private readonly DeviceIdBuilder _baseBuilder;

        public LinuxDeviceIdBuilder(DeviceIdBuilder baseBuilder)
        {
            _baseBuilder = baseBuilder;
        }

        public LinuxDeviceIdBuilder AddMotherboardSerialNumber()
        {
            _baseBuilder.AddComponent("MotherboardSerialNumber", new FileContentsDeviceIdComponent("/sys/class/dmi/id/board_serial", false));
            return this;
        }

        public LinuxDeviceIdBuilder AddSystemDriveSerialNumber()
        {
            _baseBuilder.AddComponent("SystemDriveSerialNumber", new CommandComponent("lsblk -nso SERIAL \"$(findmnt -nvo SOURCE /)\" 2>/dev/null | tr -d '[:space:]'", CommandExecutor.Bash));
            return this;
        }
    }

    public static class LinuxDeviceIdBuilderExtensions
    {
        public static DeviceIdBuilder OnLinux(this DeviceIdBuilder builder, Action<LinuxDeviceIdBuilder> linuxBuilderConfiguration)
        {
            if (OperatingSystem.IsLinux())
            {
                linuxBuilderConfiguration?.Invoke(new LinuxDeviceIdBuilder(builder));
            }
            return builder;
        }
    }
}
