using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Principal;

namespace backuper_client
{
    class GatherUserInfo
    {
        public static string getAssemblyInfo()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static string getWindowsCurrentUserID()
        {
            // Returns the current Windows user's SID string.
            try
            {
                return WindowsIdentity.GetCurrent().User.Value;
            }
            catch (NotImplementedException)
            {
                // Mono has no SIDs (User throws); the user name identifies the user there.
                return WindowsIdentity.GetCurrent().Name;
            }
        }

        public static string getWindowsCurrentUserGroups()
        {
            // The SID strings of the user's groups, comma separated (as getWindowsCurrentUserID
            // gives the user's own SID).
            return String.Join(",", WindowsIdentity.GetCurrent().Groups.Select(g => g.Value));
        }

        public static string getOsName()
        {
            return Environment.OSVersion.ToString();
        }


        public static string getCPUsCount()
        {
            return Environment.ProcessorCount.ToString();
        }

        public static string getEnvVersion()
        {
            return Environment.Version.ToString();
        }

        public static string getOSupTime()
        {
            // Milliseconds since boot. Environment.TickCount would wrap to negative after about
            // 24.9 days; the Stopwatch counter (also counted from boot) does not.
            return (Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000)).ToString();
        }
    }
}
