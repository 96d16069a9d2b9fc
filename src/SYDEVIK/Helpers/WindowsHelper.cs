/*
 * Derives a hardware-based device identifier through DeviceIdBuilder. It uses processor,
 * motherboard and system drive details on Windows, and motherboard and drive details on Linux.
 */
using DeviceId;
using DeviceId.Linux;
using DeviceId.Windows;
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Principal;

namespace SYDEVIK.Helpers;

class WindowsHelper
{
    public static String GetSidString()
    {
        var deviceId = new DeviceIdBuilder()
    .OnWindows(windows => windows
        .AddProcessorId()
        .AddMotherboardSerialNumber()
        .AddSystemDriveSerialNumber())
    .OnLinux(linux => linux
        .AddMotherboardSerialNumber()
        .AddSystemDriveSerialNumber())
    .ToString();
        // deviceId is already a string, and it is rebuilt from hardware on each call.
        return deviceId.ToString();
    }
}
