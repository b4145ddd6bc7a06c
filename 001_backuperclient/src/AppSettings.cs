namespace backuper_client
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using Microsoft.Win32;

    [Serializable]

    class AppSettings
    {
        private string name;
        private string executable;
        private string description;
        private string icon;
        private Icon iconReal;
        private List<string> paths;
        private List<string> omitpaths;
        private List<string> omitfiles;

        public AppSettings()
        {
            paths = new List<string>();
            omitpaths = new List<string>();
            omitfiles = new List<string>();
        }

        public bool Installed
        {
            get
            {
                bool inst = false;
                string preparedPath;

                foreach (string path in paths)
                {
                    preparedPath = preparePath(path);

                    if (Directory.Exists(preparedPath))
                    {
                        if (Directory.GetDirectories(preparedPath).Length != 0 || Directory.GetFiles(preparedPath).Length != 0)
                            inst = true;
                    }
                }

                return inst;
            }
        }

        private string preparePath(string path)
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
            RegistryKey identities = Registry.CurrentUser.OpenSubKey(@"Identities");
            if (identities != null)
                path = path.Replace("*identity*", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Identities\\" + (string)identities.GetValue("Default User ID"));

            return path;
        }

        private List<string> preparePaths()
        {
            if (paths == null || paths.Count == 0)
                return new List<string>();

            List<string> listPath = new List<string>();
            for (int i = 0; i < paths.Count; i++)
            {
                listPath.Add(preparePath(paths[i]));
            }

            return listPath;
        }

        private List<string> prepareOmitPaths()
        {
            if (omitpaths == null || omitpaths.Count == 0)
                return new List<string>();

            List<string> listPath = new List<string>();
            for (int i = 0; i < omitpaths.Count; i++)
            {
                listPath.Add(preparePath(omitpaths[i]));
            }

            return listPath;
        }
        private List<string> prepareOmitFiles()
        {
            if (omitfiles == null || omitfiles.Count == 0)
                return new List<string>();
            
            List<string> listPath = new List<string>();
            for (int i = 0; i < omitfiles.Count; i++)
            {
                listPath.Add(preparePath(omitfiles[i]));
            }

            return listPath;
        }

        public void killProcess()
        {
            Process[] possiblePrograms = Process.GetProcessesByName(executable);
            foreach (Process pr in possiblePrograms)
            {
                pr.Kill();
            }
        }

        public bool Running
        {
            get
            {
                Process[] possiblePrograms = Process.GetProcessesByName(executable);

                if (possiblePrograms.Length != 0)
                    return true;

                return false;
            }
        }

        public Icon IconReal
        {
            get
            {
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
        public List<string> Paths
        {
            get
            {
                return preparePaths();
            }
            set
            {
                paths = value;
            }
        }
        public List<string> OmitPaths
        {
            get
            {
                return prepareOmitPaths();
            }
            set
            {
                omitpaths = value;
            }
        }

        public List<string> OmitFiles
        {
            get
            {
                return prepareOmitFiles();
            }
            set
            {
                omitfiles = value;
            }
        }
    }
}
