// Stand-in for the OsInfo package (not served here): the Windows versions that ServPS asks for, compared with the
// running system's Environment.OSVersion. No Windows version matches on Linux.
using System;

namespace OsInfo
{
    // Each value is the Windows version number, major * 10 + minor.
    public enum OsVersion { Win7 = 61, Win8 = 62, Win8Point1 = 63, Win10 = 100 }
}

namespace OsInfo.Extensions
{
    public static class OperatingSystemExtensions
    {
        public static bool IsEqualTo(this OperatingSystem os, OsVersion version)
        {
            return os.Platform == PlatformID.Win32NT && os.Version.Major * 10 + os.Version.Minor == (int)version;
        }
    }
}
