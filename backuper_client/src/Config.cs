using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

// The xunit tests reach the internal model (Settings, Task, Limits ...) through Config.Cfg.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Backuper.Tests")]

namespace backuper_client
{
    /// <summary>
    /// The program's configuration: one object, created on first use of <see cref="Cfg"/>.
    /// Settings, tasks and the id counter / GUID / database key persist with BinaryFormatter in AppDataDir;
    /// the web pages come from the exe config (appSettings); the task databases are SQLite
    /// files in AppDataDir. The program runs with AppDataDir as its current directory.
    /// </summary>
    public class Config
    {
        private const string AppFolderName = "AutoBackup";
        private const string SettingsFileName = "settings.dat";
        private const string TasksFileName = "tasks.dat";
        private const string StateFileName = "config.dat";
        private const string MainLogFileName = "mainlog.dat";
        private const string AppDefinitionsFileName = "AppSettingsDefinitions.xml";

        private static readonly object cfgLock = new object();
        private static Config cfg;

        /// <summary>
        /// The one configuration. The first read creates it and loads (or creates) settings,
        /// tasks, the id counter and the task databases; later reads return the same object.
        /// Other threads wait until the first load has finished.
        /// </summary>
        public static Config Cfg
        {
            get
            {
                lock (cfgLock)
                {
                    if (cfg == null)
                    {
                        // Assigned before loading, so code reached from the load on this thread
                        // (ErrorLog, Settings) sees the object instead of starting a second one.
                        cfg = new Config();
                        try
                        {
                            cfg.load();
                        }
                        catch
                        {
                            cfg = null;
                            throw;
                        }
                    }
                    return cfg;
                }
            }
        }

        /// <summary>
        /// The program's key under HKEY_CURRENT_USER.
        /// </summary>
        public static string AppRegKey
        {
            get { return "Software\\" + AppFolderName; }
        }

        /// <summary>
        /// NextID, GUID and the task databases' key, persisted together.
        /// </summary>
        [Serializable]
        private class State
        {
            public int NextID = 1;
            public string GUID;
            [System.Runtime.Serialization.OptionalField]
            public byte[] DBKey;
        }

        private readonly object saveLock = new object();
        private readonly string appDataDir;
        private readonly string tempDir;
        private Settings settings;
        private List<Task> tasks;
        private State state;
        private MainLog mainLog;

        private Config()
        {
            appDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolderName)
                + Path.DirectorySeparatorChar;
            string tmp = Path.GetTempPath();
            if (!tmp.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                tmp += Path.DirectorySeparatorChar;
            }
            tempDir = tmp;
        }

        private void load()
        {
            Directory.CreateDirectory(appDataDir);
            // MainWindow reads the task logs by the relative path "logs\\...".
            Environment.CurrentDirectory = appDataDir;

            settings = (Settings)loadFile(SettingsFileName) ?? new Settings();
            tasks = (List<Task>)loadFile(TasksFileName) ?? new List<Task>();
            state = (State)loadFile(StateFileName);
            bool stateChanged = false;
            if (state == null)
            {
                state = new State();
                stateChanged = true;
            }
            if (string.IsNullOrEmpty(state.GUID))
            {
                state.GUID = Guid.NewGuid().ToString();
                stateChanged = true;
            }
            if (state.DBKey == null)
            {
                state.DBKey = new byte[16];
                new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(state.DBKey);
                stateChanged = true;
            }
            foreach (Task t in tasks)
            {
                if (t != null && t.ID >= state.NextID)
                {
                    state.NextID = t.ID + 1;
                    stateChanged = true;
                }
            }
            if (stateChanged)
            {
                saveFile(StateFileName, state);
            }

            mainLog = new MainLog(appDataDir + MainLogFileName);

            if (TaskFiles.checkTaskDB(TaskDBPath) < 0)
            {
                ErrorLog.minorError("cannot create the database " + TaskDBPath);
            }
            if (TaskFiles.checkTaskFilesDB(TaskFilesDBPath) < 0)
            {
                ErrorLog.minorError("cannot create the database " + TaskFilesDBPath);
            }
        }

        /// <summary>
        /// Reads one BinaryFormatter file of AppDataDir; null when it is missing or unreadable
        /// (an unreadable file is logged and replaced at the next save).
        /// </summary>
        private object loadFile(string name)
        {
            string path = appDataDir + name;
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return new BinaryFormatter().Deserialize(fs);
                }
            }
            catch (Exception e)
            {
                ErrorLog.minorError("cannot read " + path + ", starting fresh: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes one BinaryFormatter file of AppDataDir through a temporary file, so a failed
        /// write leaves the previous file whole. Errors go to the error log.
        /// </summary>
        private void saveFile(string name, object graph)
        {
            string path = appDataDir + name;
            string tmp = path + ".tmp";
            lock (saveLock)
            {
                try
                {
                    using (FileStream fs = new FileStream(tmp, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        new BinaryFormatter().Serialize(fs, graph);
                    }
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    File.Move(tmp, path);
                }
                catch (Exception e)
                {
                    ErrorLog.minorError("cannot save " + path + ": " + e.Message);
                }
            }
        }

        public void saveSettings()
        {
            saveFile(SettingsFileName, settings);
        }

        /// <summary>
        /// Saves the task list. Code that changes the list locks it (lock (Config.Cfg.Tasks)).
        /// </summary>
        public void saveAllTasks()
        {
            lock (tasks)
            {
                saveFile(TasksFileName, tasks);
            }
        }

        public ResourceManager RM
        {
            get { return Localization.ResourceManager; }
        }

        internal Settings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// The same object as Settings.Limits.
        /// </summary>
        internal Limits Limits
        {
            get { return settings.Limits; }
        }

        /// <summary>
        /// The persisted tasks (Main.Tasks returns this list).
        /// </summary>
        internal List<Task> Tasks
        {
            get { return tasks; }
        }

        public MainLog MainLog
        {
            get { return mainLog; }
        }

        /// <summary>
        /// The program's folder under the user's application data, ending with the separator.
        /// </summary>
        public string AppDataDir
        {
            get { return appDataDir; }
        }

        /// <summary>
        /// The user's temporary folder, ending with the separator.
        /// </summary>
        public string TempDir
        {
            get { return tempDir; }
        }

        public string TaskDBPath
        {
            get { return appDataDir + "tasks.db3"; }
        }

        public string TaskFilesDBPath
        {
            get { return appDataDir + "taskfiles.db3"; }
        }

        /// <summary>
        /// Generated on the first start and kept since.
        /// </summary>
        public string GUID
        {
            get { return state.GUID; }
        }

        /// <summary>
        /// The key of the task databases: random, generated on the first start and kept since.
        /// </summary>
        public byte[] DBKey
        {
            get { return state.DBKey; }
        }

        /// <summary>
        /// A new task id on every read; the counter is saved at once.
        /// </summary>
        public int NextID
        {
            get
            {
                int id;
                lock (saveLock)
                {
                    id = state.NextID;
                    state.NextID = id + 1;
                    saveFile(StateFileName, state);
                }
                return id;
            }
        }

        /// <summary>
        /// appSettings "Debug" of the exe config; false when absent.
        /// </summary>
        public bool Debug
        {
            get
            {
                bool debug;
                return bool.TryParse(ConfigurationManager.AppSettings["Debug"], out debug) && debug;
            }
        }

        /// <summary>
        /// The wizard's application groups (kept in Settings; filled by FillwizardAppSettings).
        /// </summary>
        internal List<AppGroup> WizardAppGroups
        {
            get
            {
                if (settings.WizardAppGroups == null)
                {
                    settings.WizardAppGroups = new List<AppGroup>();
                }
                return settings.WizardAppGroups;
            }
        }

        public string URLsales
        {
            get { return ConfigurationManager.AppSettings["URLsales"]; }
        }

        public string URLchangePass
        {
            get { return ConfigurationManager.AppSettings["URLchangePass"]; }
        }

        public string URLchangeEmail
        {
            get { return ConfigurationManager.AppSettings["URLchangeEmail"]; }
        }

        public string URLMainAutoBackupSite
        {
            get { return ConfigurationManager.AppSettings["URLMainAutoBackupSite"]; }
        }

        public string URLMainAutoBackupBiznesSite
        {
            get { return ConfigurationManager.AppSettings["URLMainAutoBackupBiznesSite"]; }
        }

        public string URLAccountActivationHelp
        {
            get { return ConfigurationManager.AppSettings["URLAccountActivationHelp"]; }
        }

        /// <summary>
        /// The web page for this account: the address with the account login and the program's
        /// language added as query parameters.
        /// </summary>
        public string prepareAddress(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }
            string login = settings.ChomikName ?? string.Empty;
            string lang = settings.Language.getCurrentCultureInfo().TwoLetterISOLanguageName;
            return url + (url.IndexOf('?') < 0 ? "?" : "&")
                + "login=" + Uri.EscapeDataString(login) + "&lang=" + Uri.EscapeDataString(lang);
        }

        /// <summary>
        /// Loads the shipped application definitions (AppSettingsDefinitions.xml beside the exe)
        /// into WizardAppGroups. Paths are written with '\' and the tokens of
        /// AppSettings.preparePath; '\' becomes the platform's separator. When the file cannot be
        /// read the groups stay as they were.
        /// </summary>
        public void FillwizardAppSettings()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDefinitionsFileName);
            List<AppGroup> groups = new List<AppGroup>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlElement g in doc.DocumentElement.SelectNodes("Group"))
                {
                    AppGroup group = new AppGroup(g.GetAttribute("name"));
                    foreach (XmlElement a in g.SelectNodes("App"))
                    {
                        AppSettings app = new AppSettings();
                        app.Name = a.GetAttribute("name");
                        app.Executable = a.GetAttribute("executable");
                        app.Description = a.GetAttribute("description");
                        app.Paths = readPaths(a, "Path");
                        app.OmitPaths = readPaths(a, "OmitPath");
                        app.OmitFiles = readPaths(a, "OmitFile");
                        group.Applications.Add(app);
                    }
                    groups.Add(group);
                }
            }
            catch (Exception e)
            {
                ErrorLog.minorError("cannot read the application definitions " + path + ": " + e.Message);
                return;
            }
            settings.WizardAppGroups = groups;
        }

        private static List<string> readPaths(XmlElement app, string element)
        {
            List<string> list = new List<string>();
            foreach (XmlElement p in app.SelectNodes(element))
            {
                list.Add(p.InnerText.Trim().Replace('\\', Path.DirectorySeparatorChar));
            }
            return list;
        }
    }
}
