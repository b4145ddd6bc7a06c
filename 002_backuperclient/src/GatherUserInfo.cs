using System;
using System.Reflection;
using System.Security.Principal;

namespace backuper_client
{
    class GatherUserInfo
    {
        public static string getAssemblyInfo()
        {
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            return ver.ToString();
        }

        public static string getWindowsCurrentUserID()
        {
            // Returns the current Windows user's SID string.
            try
            {
                return Convert.ToString(WindowsIdentity.GetCurrent().User.Value);
            }
            catch (NotImplementedException)
            {
                // Mono has no SIDs (User throws); the user name identifies the user there.
                return WindowsIdentity.GetCurrent().Name;
            }
        }

        public static string getWindowsCurrentUserGroups()
        {
            // Groups.ToString() gives the collection's type name, not the group names.
            return Convert.ToString(WindowsIdentity.GetCurrent().Groups.ToString());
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
            // Environment.TickCount is milliseconds since boot; it is an int, so it wraps to
            // negative after about 24.9 days.
            return Environment.TickCount.ToString();
        }
    }
}
