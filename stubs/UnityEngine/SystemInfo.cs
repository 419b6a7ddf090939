// Stand-in for UnityEngine.SystemInfo and UnityEngine.DeviceType (Unity engine): values of this machine;
// written from src's callers.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop,
    }

    public sealed class SystemInfo
    {
        /// <summary>A stable id of this machine: the SHA-1 of its name, in hex.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceName { get { return Environment.MachineName; } }

        public static string deviceModel { get { return "PC"; } }

        public static DeviceType deviceType { get { return DeviceType.Desktop; } }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

        /// <summary>In megabytes.</summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }
}
