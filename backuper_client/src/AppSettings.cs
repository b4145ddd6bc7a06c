/*
 * Describes one application whose data folders are backed up. It stores raw paths containing
 * placeholder tokens such as *appdata*, and expands them each time Paths, OmitPaths or OmitFiles
 * is read. Installed uses those expanded paths to decide whether the application has any data on
 * this machine. Running and killProcess look up live processes by the stored executable name, and
 * IconReal supplies a display icon with a fallback.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.IO;

namespace backuper_client
{
    [Serializable]
    class AppSettings
    {
        private string name;
        private string executable;
        private string description;
        private string icon;
        private Icon iconReal;
        /// <summary>
        /// Raw, unexpanded paths exactly as set; only the prepare methods turn them into real
        /// folders.
        /// </summary>
        private List<string> paths;
        private List<string> omitpaths;
        private List<string> omitfiles;

        public AppSettings()
        {
            paths = new List<string>();
            omitpaths = new List<string>();
            omitfiles = new List<string>();
        }

        /// <summary>
        /// True if at least one expanded path is an existing directory holding at least one file or
        /// subdirectory; existing but empty folders do not count. The loop does not stop at the
        /// first hit, and an empty list yields false.
        /// </summary>
        public bool Installed
        {
            get
            {
                bool success = false;
                string path;
                foreach (string apppath in paths)
                {
                    path = preparePath(apppath);
                    if (Directory.Exists(path))
                    {
                        if (Directory.GetDirectories(path).Length != 0 ||
                            Directory.GetFiles(path).Length != 0)
                        {
                            success = true;
                        }
                    }
                }
                return success;
            }
        }

        /// <summary>
        /// Swaps each known token for the matching system folder. String.Replace is case-sensitive,
        /// so "*AppData*" is left untouched. For example, "*appdata*\\App" becomes the current
        /// user's roaming application-data folder followed by "\\App".
        /// </summary>
        internal static string preparePath(string path)
        {
            path = path.Replace("*appdata*", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            path = path.Replace("*commonappdata*", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            path = path.Replace("*localappdata*", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            path = path.Replace("*mydocs*", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            path = path.Replace("*system*", Environment.GetFolderPath(Environment.SpecialFolder.System));
            path = path.Replace("*userprofile*", Environment.GetEnvironmentVariable("UserProfile"));
            path = path.Replace("*desktop*", Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            path = path.Replace("*programfiles*", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            path = path.Replace("*commonprogramfiles*", Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
            // OpenSubKey returns null when HKCU\Identities is absent, and GetValue returns null
            // when "Default User ID" is missing. Either case throws inside the try, so *identity*
            // falls back to the configured GUID under the same Identities folder.
            try {
                using (RegistryKey identities = Registry.CurrentUser.OpenSubKey("Identities"))
                    path = path.Replace("*identity*", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Identities\\" + identities.GetValue("Default User ID").ToString());
            } catch {
                path = path.Replace("*identity*", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Identities\\" + Config.Cfg.GUID);
            }
            return path;
        }

        /// <summary>
        /// Builds a new list on every call, so callers can modify the result without touching the
        /// stored raw paths. A null or empty field gives an empty list rather than null.
        /// </summary>
        private List<string> preparePaths()
        {
            if (paths == null || paths.Count == 0) return new List<string>();
            List<string> returnPaths = new List<string>();
            for (int i = 0; i < paths.Count; i++)
            {
                returnPaths.Add(preparePath(paths[i]));
            }
            return returnPaths;
        }

        private List<string> prepareOmitPaths()
        {
            if (omitpaths == null || omitpaths.Count == 0) return new List<string>();
            List<string> returnPaths = new List<string>();
            for (int i = 0; i < omitpaths.Count; i++)
            {
                returnPaths.Add(preparePath(omitpaths[i]));
            }
            return returnPaths;
        }

        private List<string> prepareOmitFiles()
        {
            if (omitfiles == null || omitfiles.Count == 0) return new List<string>();
            List<string> returnFiles = new List<string>();
            for (int i = 0; i < omitfiles.Count; i++)
            {
                returnFiles.Add(preparePath(omitfiles[i]));
            }
            return returnFiles;
        }

        /// <summary>
        /// Process.GetProcessesByName matches the process name without its ".exe" extension, and
        /// every matching instance is killed, not just the first.
        /// </summary>
        public void killProcess()
        {
            Process[] processes = Process.GetProcessesByName(executable);
            foreach (Process process in processes)
            {
                process.Kill();
            }
        }

        /// <summary>
        /// True as soon as any process with the executable's name exists, regardless of which user
        /// or session runs it.
        /// </summary>
        public bool Running
        {
            get
            {
                Process[] processes = Process.GetProcessesByName(executable);
                if (processes.Length != 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Lazily falls back to the shared backuper icon and caches it in iconReal, so later reads
        /// return the same object.
        /// </summary>
        public Icon IconReal
        {
            get
            {
                if (iconReal == null)
                    iconReal = Icons.backuper;
                return iconReal;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string Executable
        {
            get
            {
                return executable;
            }
            set
            {
                executable = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }

        /// <summary>
        /// The getter returns expanded paths while the setter stores raw, tokenised ones, so a
        /// value read and written back is no longer tokenised.
        /// </summary>
        public List<string> Paths
        {
            get { return preparePaths(); }
            set { paths = value; }
        }

        public List<string> OmitPaths
        {
            get { return prepareOmitPaths(); }
            set { omitpaths = value; }
        }

        public List<string> OmitFiles
        {
            get { return prepareOmitFiles(); }
            set { omitfiles = value; }
        }
    }
}
