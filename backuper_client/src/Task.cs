/*
 * Represents one scheduled backup job. It is binary-serialized with its files, directories,
 * filters, schedule and credentials, while the per-run data (log, pending lists, running state,
 * byte count) is NonSerialized and rebuilt at run time. prepareUpload scans the directories and
 * loose files, applies the filters, and compares each file's last write time with what TaskFiles
 * has for it. It returns the UpFile list to send, with small files first. Callers then report each
 * file through fileUploaded, limitsExceeded and fileUploadFailed, and the run's end through the
 * task* methods; taskComplete, taskCancelledManually and taskLoginFailed move nextRun forward by
 * whole intervals and persist all tasks through Config.Cfg.saveAllTasks. isItMyTurn decides when a
 * run is due, and an interval of Int32.MaxValue marks a task that runs once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


namespace backuper_client {
    [Serializable]
    class Task {
        // common var
        private string name;
        /// <summary>
        /// Both log names are fixed from the id in the constructor; id 7 gives "task7.log" and
        /// "task7shortlog.log".
        /// </summary>
        private string logName;
        private string shortLogName;
        private string userName;
        private string userPass;
        /// <summary>
        /// Individual file paths that getUpFiles checks with an empty task directory.
        /// </summary>
        private List<string> files;
        private List<string> fileTypes;
        /// <summary>
        /// Turned on by setPresetFilters for any non-Custom preset and by the customFilterStr
        /// setter; nothing in this class turns it off. While false, contentToUpload and getUpDir
        /// ignore both filter sets.
        /// </summary>
        private bool useFilters;
        private bool lowPriority;
        private bool notifyNotSendedFiles;
        /// <summary>
        /// Set by limitsExceeded and fileUploadFailed; only the NotAllFilesWhereSent setter can
        /// clear it.
        /// </summary>
        private bool notAllFilesWhereSent;
        private int id;
        private int archiveDays;
        private int copyCount;
        /// <summary>
        /// Seconds between runs, added with AddSeconds when the schedule advances; Int32.MaxValue
        /// marks a run-once task whose nextRun is reset to default(DateTime) after it runs.
        /// </summary>
        private long interval;
        /// <summary>
        /// Total bytes of the files chosen by the last prepareUpload; it is reset at the start of
        /// that method and summed in contentToUpload.
        /// </summary>
        private long taskSize;

        private DateTime startTime;
        private DateTime nextRun;

        private int taskFilesCount;

        /// <summary>
        /// NonSerialized fields come back null or default after loading; prepareUpload recreates
        /// newTaskFiles and the log, while upFiles is only replaced through UpFiles.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, UpFile> upFiles;
        /// <summary>
        /// Paths seen for the first time in the current scan, filled by contentToUpload and handed
        /// to TaskFiles.setFile under this task's id.
        /// </summary>
        [NonSerialized]
        private List<string> newTaskFiles;

        /// <summary>
        /// Maps each directory path to its include-subdirectories flag.
        /// </summary>
        private Dictionary<string, bool> directories;

        /// <summary>
        /// A loaded task has the enum's default value here, not necessarily the Idle the
        /// constructor sets; isItMyTurn only fires a repeating task that is Idle.
        /// </summary>
        [NonSerialized]
        private TaskState state;
        [NonSerialized]
        private RunningTaskState runningState;
        /// <summary>
        /// Byte total for the current process only: fileUploaded adds each file's length, and it
        /// starts at zero again after loading.
        /// </summary>
        [NonSerialized]
        private long bytes_Uploaded;


        // filters
        private Filters filters;
        /// <summary>
        /// filters is built by setPresetFilters and customFilters by the customFilterStr setter.
        /// Either may be null, and contentToUpload handles each combination.
        /// </summary>
        private Filters customFilters;
        private List<PresetFilter> filterTypes;

        // temp var
        [NonSerialized]
        private Log log;
        private DateTime lastRun = DateTime.MinValue;
        /// <summary>
        /// True from construction until taskComplete or taskCancelledManually runs.
        /// </summary>
        private bool firstRun;
        private TaskPreset taskpreset = TaskPreset.Custom;
        private TaskLastRunState lastRunState;

        /// <summary>
        /// A user name shorter than three characters clears both credentials. ChomikName and
        /// ChomikPass then fall back to the values in the global settings. The id comes from Config
        /// and also names the task's log files.
        /// </summary>
        /// <summary>
        /// A task that logs in with the account of the global settings.
        /// </summary>
        public Task(string name, long interval, DateTime startTime) : this(name, interval, startTime, null, null) {
        }

        /// <summary>
        /// nextRun starts at startTime, so the first run is due once the clock passes startTime.
        /// </summary>
        public Task(string name, long interval, DateTime startTime, string userName, string userPass) {
            this.firstRun = true;
            this.nextRun = startTime;
            this.id = Config.Cfg.NextID;
            this.archiveDays = 0;
            this.name = name;
            this.logName = "task" + id + ".log";
            this.shortLogName = "task" + id + "shortlog.log";
            if (userName == null || userName.Length < 3) {
                this.userName = string.Empty;
                this.userPass = string.Empty;
            } else {
                this.userName = userName;
                this.userPass = userPass;
            }
            this.useFilters = false;
            this.lowPriority = false;
            this.filterTypes = new List<PresetFilter>();

            this.interval = interval;
            this.startTime = startTime;

            files = new List<string>();
            fileTypes = new List<string>();
            upFiles = new Dictionary<string, UpFile>();

            newTaskFiles = new List<string>();

            directories = new Dictionary<string, bool>();

            state = TaskState.Idle;
        }

        /// <summary>
        /// Must run before the upload callbacks, because it creates the Log that fileUploaded,
        /// limitsExceeded, fileUploadFailed, taskCancelled and taskComplete use without a null
        /// check. Directories are scanned before loose files, so when both yield an equal UpFile
        /// key, the directory entry and its size are kept (see DictionaryAdd).
        /// </summary>
        public List<UpFile> prepareUpload() {
            if (newTaskFiles == null) {
                newTaskFiles = new List<string>();
            } else {
                newTaskFiles.Clear();
            }
            this.log = new Log(this);
            Dictionary<UpFile, long> allFiles = new Dictionary<UpFile, long>();
            taskSize = 0;
            foreach (string dir in directories.Keys) {
                DictionaryAdd(allFiles, getUpDir(dir, dir, directories[dir]));
            }

            DictionaryAdd(allFiles, getUpFiles());

            // Counts every selected file, including those of 20 MB and more.
            this.TaskFilesCount = allFiles.Count;

            TaskFiles.setFile(newTaskFiles, this.id);

            return ListFromDictionaryAndSort(allFiles);
        }
        /// <summary>
        /// Add throws on a key already present; the catch drops that item, so the first size stored
        /// for a key is kept.
        /// </summary>
        private void DictionaryAdd(Dictionary<UpFile, long> target, Dictionary<UpFile, long> newItems) {
            foreach (KeyValuePair<UpFile, long> files in newItems) {
                try {
                    target.Add(files.Key, files.Value);
                } catch {
                }
            }
        }
        /// <summary>
        /// Orders the upload: files under 20 MB (20·1024·1024 bytes) come first in the dictionary's
        /// enumeration order, then the rest sorted by size, smallest first. For sizes 5 MB, 30 MB,
        /// 1 MB and 25 MB the result is 5, 1, 25, 30 MB.
        /// </summary>
        private List<UpFile> ListFromDictionaryAndSort(Dictionary<UpFile, long> source) {
            List<UpFile> toReturn = new List<UpFile>();
            foreach (KeyValuePair<UpFile, long> item in source) {
                if (item.Value < 20971520L) /* 20 MB */{
                    toReturn.Add(item.Key);
                }
            }

            List<KeyValuePair<UpFile, long>> values = new List<KeyValuePair<UpFile, long>>(source);
            // The whole copy is sorted, but the loop below takes only the large files from it.
            values.Sort(delegate(KeyValuePair<UpFile, long> first, KeyValuePair<UpFile, long> next) { return first.Value.CompareTo(next.Value); });
            foreach (KeyValuePair<UpFile, long> item in values) {
                if (item.Value >= 20971520L)/* 20 MB */{
                    toReturn.Add(item.Key);
                }
            }

            GC.Collect();

            return toReturn;
        }
        /// <summary>
        /// While the global limits are exceeded, no task is due. A run-once task is due exactly
        /// once: the call that sees a non-default nextRun clears it and returns true, and later
        /// calls return false; the state is not checked on that path. A repeating task is due when
        /// now is strictly past nextRun and the task is Idle.
        /// </summary>
        public bool isItMyTurn() {
            if (Config.Cfg.Limits.LimitsExceeded) {
                this.nextRun.AddHours(1D);
                return false;
            }

            if (this.interval == Int32.MaxValue) {
                if (this.nextRun == default(DateTime)) {
                    return false;
                } else {
                    this.nextRun = default(DateTime);
                    return true;
                }
            }
            TimeSpan ts = DateTime.Now - this.nextRun;
            if (ts.TotalSeconds > 0 && this.state == TaskState.Idle)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Reads the file again after the upload for its length and current last write time, and
        /// records that time in TaskFiles, which contentToUpload queries for each path.
        /// </summary>
        public void fileUploaded(string file) {
            // plik poprawnie wrzucony wpis w logu
            FileInfo info = new FileInfo(file);
            log.logFile(file, FileState.Updated, info.Length);
            bytesUploaded += info.Length;
            TaskFiles.setFile(file, info.LastWriteTime);
        }
        /// <summary>
        /// Logs the skip with the file's size and flags the run as incomplete. Unlike fileUploaded,
        /// it leaves TaskFiles unchanged.
        /// </summary>
        public void limitsExceeded(string file) {
            // plik nie zostal wyslany poniewaz przekroczono limit
            FileInfo info = new FileInfo(file);
            log.logFile(file, FileState.LimitExceeded, info.Length);
            this.NotAllFilesWhereSent = true;
        }
        /// <summary>
        /// Logs size 0 because the file could not be read. The short log entry is written only when
        /// NotifyNotSendedFiles is set.
        /// </summary>
        public void fileUploadFailed(UpFile file) {
            // wystapil blad przy wrzucaniu, zapisanie bledu w logu
            log.logFile(file.FullName, FileState.AccessFailed, 0);
            this.NotAllFilesWhereSent = true;
            if (this.NotifyNotSendedFiles) {
                log.writeShortLog(file);
            }
        }
        /// <summary>
        /// Leaves nextRun, lastRunState and firstRun unchanged and saves nothing, so a task whose
        /// nextRun is already past is due again at the next check once it is Idle.
        /// </summary>
        public void taskCancelled() {
            this.State = TaskState.Idle;
            log.writeCancelled();
        }
        /// <summary>
        /// Advances nextRun the same way taskComplete does. For a run-once task it clears nextRun
        /// and returns before saveAllTasks is reached.
        /// </summary>
        public void taskCancelledManually() {
            this.firstRun = false;
            this.State = TaskState.Idle;
            this.lastRunState = TaskLastRunState.Cancelled;
            if (this.interval == Int32.MaxValue) {
                this.nextRun = default(DateTime);
                return;
            } else {
                DateTime now = DateTime.Now;
                // Steps in whole intervals so the schedule keeps its phase: nextRun 10:00,
                // interval 3600 s and now 12:30 give 11:00, 12:00, then 13:00.
                while (now > this.nextRun) {
                    this.nextRun = this.nextRun.AddSeconds(this.interval);
                }
            }
            Config.Cfg.saveAllTasks();
        }
        /// <summary>
        /// Picks the last-run state from the counts: revoked 2 and limited 0 give NotAllFilesSent,
        /// and any non-zero limited count gives NotAllFilesSentLimit whatever the revoked count.
        /// Both schedule branches write the run log with runTime and persist all tasks.
        /// </summary>
        public void taskComplete(long runTime, int revokedCount, int limitedCount) {
            this.firstRun = false;
            State = TaskState.Idle;
            if (revokedCount == 0 && limitedCount == 0) {
                this.lastRunState = TaskLastRunState.Success;
            } else if (limitedCount == 0) {
                this.lastRunState = TaskLastRunState.NotAllFilesSent;
            } else {
                this.lastRunState = TaskLastRunState.NotAllFilesSentLimit;
            }

            if (this.interval == Int32.MaxValue) {
                this.nextRun = default(DateTime);
                this.log.writeLog(runTime);
                Config.Cfg.saveAllTasks();
            } else {
                DateTime now = DateTime.Now;
                while (now > this.nextRun) {
                    this.nextRun = this.nextRun.AddSeconds(this.interval);
                }
                this.log.writeLog(runTime);
                Config.Cfg.saveAllTasks();
            }
        }
        /// <summary>
        /// Creates the Log when none exists yet, so it works without a prior prepareUpload. nextRun
        /// is not advanced and nothing is saved, so isItMyTurn reports the task as due again at the
        /// next check.
        /// </summary>
        public void taskConnFailed() {
            State = TaskState.Idle;
            this.lastRunState = TaskLastRunState.ConnectionFailed;
            if (log == null)
                log = new Log(this);
            log.writeConnLost();
        }
        /// <summary>
        /// Moves the schedule forward like taskComplete but writes no log, so after a failed login
        /// the task waits for the next interval.
        /// </summary>
        public void taskLoginFailed() {
            State = TaskState.Idle;
            this.lastRunState = TaskLastRunState.LoginFailed;
            DateTime now = DateTime.Now;
            if (this.interval == Int32.MaxValue) {
                this.nextRun = default(DateTime);
            } else {
                while (now > this.nextRun) {
                    this.nextRun = this.nextRun.AddSeconds(this.interval);
                }
            }
            Config.Cfg.saveAllTasks();
        }

        private Dictionary<UpFile, long> getUpFiles() {
            Dictionary<UpFile, long> toUploadFiles = new Dictionary<UpFile, long>();

            foreach (string file in this.files) {
                FileInfo fi = new FileInfo(file);
                contentToUpload(fi, toUploadFiles, string.Empty);
            }

            return toUploadFiles;
        }
        /// <summary>
        /// Collects files under dir and recurses into subdirectories. origDir is passed down
        /// unchanged, so every UpFile carries the top-level directory the task was given. With
        /// includeSubDirs false, nothing is collected, not even the files directly in dir.
        /// </summary>
        private Dictionary<UpFile, long> getUpDir(string dir, string origDir, bool includeSubDirs) {
            if (!includeSubDirs) {
                return new Dictionary<UpFile, long>();
            }

            Dictionary<UpFile, long> toUploadFiles = new Dictionary<UpFile, long>();

            DirectoryInfo di = new DirectoryInfo(dir);

            if (di.Exists) {
                // A folder that cannot be listed, for example for lack of access, is skipped
                // silently; any files already collected from it stay.
                try {
                    foreach (FileInfo fi in di.GetFiles()) {
                        contentToUpload(fi, toUploadFiles, origDir);
                    }
                } catch (Exception) { }
            }

            if (includeSubDirs) {
                if (!di.Exists) {
                    return toUploadFiles;
                }

                try {
                    foreach (DirectoryInfo subDi in di.GetDirectories()) {
                        try {
                            // Subdirectories are pruned by name through checkDir of each filter
                            // set present, and a rejected folder's whole subtree is skipped.
                            if (this.useFilters) {
                                if (this.filters != null && !this.filters.checkDir(subDi.Name))
                                    continue;
                                if (this.customFilters != null && !this.customFilters.checkDir(subDi.Name))
                                    continue;
                            }

                            DictionaryAdd(toUploadFiles, getUpDir(subDi.FullName, origDir, includeSubDirs));
                        } catch (Exception) { }
                    }
                } catch (Exception) { }
            }

            return toUploadFiles;
        }

        /// <summary>
        /// After filtering, decides by the last write time stored in TaskFiles. No stored date
        /// (DateTime.MinValue) means a new file, which is added to newTaskFiles and queued. A
        /// stored date that compareDates finds different queues the file as changed. A matching
        /// date is logged as NoUpdateNeeded, which needs the Log from prepareUpload.
        /// </summary>
        private void contentToUpload(FileInfo fi, Dictionary<UpFile, long> filesToUpload, string taskDir) {
            if (this.useFilters) {
                FilterResult result = FilterResult.None;
                FilterResult resultCustom = FilterResult.None;
                if (this.filters != null)
                    result = this.filters.checkFile(fi.Name);
                if (this.customFilters != null)
                    resultCustom = this.customFilters.checkFile(fi.Name);
                // With only one filter set present, any result other than Include rejects the file.
                // With both present, a custom Include keeps it, else the preset must include it
                // and the custom filter must not exclude it (as TaskWizardHelper counts).
                if (this.filters != null && this.customFilters == null) {
                    if (result != FilterResult.Include)
                        return;
                } else if (this.filters == null && this.customFilters != null) {
                    if (resultCustom != FilterResult.Include)
                        return;
                } else if ((result != FilterResult.Include || resultCustom == FilterResult.Exclude)) {
                    if (resultCustom != FilterResult.Include) {
                        return;
                    }
                }
            }

            DateTime wfReadedDate = TaskFiles.readFileLastWriteTime(fi.FullName);
            long fileSize = 0;

            if (wfReadedDate != DateTime.MinValue) {
                if (!this.compareDates(wfReadedDate, fi.LastWriteTime)) {
                    this.writeTempLog(fi.FullName, fi.LastWriteTime, wfReadedDate);
                    try {
                        // A size that cannot be read stays 0, which also puts the file in the
                        // under-20 MB group.
                        fileSize = fi.Length;
                    } catch { }
                    filesToUpload.Add(new UpFile(fi.FullName, taskDir), fileSize);
                    if (fi.Exists) {
                        taskSize += fi.Length;
                    }
                } else {
                    log.logFile(fi.FullName, FileState.NoUpdateNeeded, 0);
                }
            } else {
                if (fi.Exists) {
                    try {
                        newTaskFiles.Add(fi.FullName);
                    } catch {
                    }
                    try {
                        fileSize = fi.Length;
                    } catch {
                    }
                    this.writeTempLog(fi.FullName, fi.LastWriteTime, wfReadedDate);
                    filesToUpload.Add(new UpFile(fi.FullName, taskDir), fileSize);
                    taskSize += fi.Length;
                }
            }
        }
        /// <summary>
        /// Treats two times as equal when their tick counts, cut to milliseconds by dropping four
        /// digits (100 ns per tick), differ by less than 5. Ticks 1234567890 and 1234601234 become
        /// 123456 and 123460, 4 apart, so true; 1234619999 becomes 123461, 5 apart, so false. A
        /// non-positive tick count always counts as different.
        /// </summary>
        private bool compareDates(DateTime a, DateTime b) {
            if (a.Ticks <= 0 || b.Ticks <= 0)
                return false;
            string aa = a.Ticks.ToString();
            string bb = b.Ticks.ToString();
            aa = aa.Remove(aa.Length - 4, 4);
            bb = bb.Remove(bb.Length - 4, 4);
            long aaa = Int64.Parse(aa);
            long bbb = Int64.Parse(bb);
            if (aaa > bbb) {
                if (bbb + 5 > aaa) {
                    return true;
                }
            } else {
                if (aaa + 5 > bbb) {
                    return true;
                }
            }
            return false;
        }
        private void writeTempLog(string filename, DateTime a, DateTime b) {
        }

        #region Files / Directories

        public long TaskSize {
            get {
                return this.taskSize;
            }
        }
        /// <summary>
        /// Uses steps of 1024 with two decimals in the current culture's format. Each step needs
        /// strictly more than 1024 of the smaller unit, so 1536 gives "1.50 KB" and 1048576 gives
        /// "1024.00 KB", not "1.00 MB".
        /// </summary>
        public string SizeStr {
            get {
                if (this.taskSize < 1024) {
                    return this.taskSize + " B";
                } else {
                    double file_size = this.taskSize / 1024D;
                    if (file_size > 1024) {
                        file_size = file_size / 1024;
                        if (file_size > 1024) {
                            return (file_size / 1024).ToString("#0.00") + " GB";
                        } else {
                            return file_size.ToString("#0.00") + " MB";
                        }
                    } else {
                        return file_size.ToString("#0.00") + " KB";
                    }
                }
            }
        }

        public int ID {
            get {
                return this.id;
            }
        }

        public void deleteFiles(List<string> FullNames) {
        }
        /// <summary>
        /// Removes from the caller's dictionary every entry whose path is already in TaskFiles'
        /// list for this task. The keys are gathered first because a Dictionary cannot be changed
        /// while it is being enumerated.
        /// </summary>
        public void deleteOmitFiles(Dictionary<int, string> files) {
            // usuwanie plikow pomijanych
            List<int> toDelete = new List<int>();
            List<string> taskFiles = TaskFiles.getFilesFromTask(this.id);

            foreach (KeyValuePair<int, string> pair in files) {
                if (taskFiles.Contains(pair.Value))
                    toDelete.Add(pair.Key);
            }
            foreach (int i in toDelete) {
                files.Remove(i);
            }
        }
        public void addFile(string file) {
            this.files.Add(file);
        }
        /// <summary>
        /// List.Remove drops only the first matching path.
        /// </summary>
        public void removeFile(string file) {
            this.files.Remove(file);
        }
        public void resetDirsAndFiles() {
            this.files.Clear();
            this.directories.Clear();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the directory is already present.
        /// </summary>
        public void addDirectory(string directory, bool includeSubDirs) {
            this.directories.Add(directory, includeSubDirs);
        }
        public void removeDirectory(string directory) {
            this.directories.Remove(directory);
        }
        #endregion

        #region Properties

        public string Name {
            get {
                return name;
            }
            set {
                this.name = value;
            }
        }
        public string LogName {
            get {
                return logName;
            }
        }
        public string ShortLogName {
            get {
                return shortLogName;
            }
        }
        /// <summary>
        /// The setter stores any value. Setting fewer than three characters makes ChomikName and
        /// ChomikPass return the global settings again.
        /// </summary>
        public string ChomikName {
            get {
                if (this.userName == null || this.userName.Length < 3) {
                    return Config.Cfg.Settings.ChomikName;
                } else {
                    return userName;
                }
            }
            set {
                this.userName = value;
            }
        }
        /// <summary>
        /// The fallback depends on the length of the user name, not of the password.
        /// </summary>
        public string ChomikPass {
            get {
                if (this.userName == null || this.userName.Length < 3) {
                    return Config.Cfg.Settings.ChomikPass;
                } else {
                    return userPass;
                }
            }
            set {
                userPass = value;
            }
        }
        /// <summary>
        /// Returns the stored list itself, so changes made through it change the task.
        /// </summary>
        public List<string> Files {
            get {
                return files;
            }
        }
        public Dictionary<string, bool> Directories {
            get {
                return directories;
            }
        }

        /// <summary>
        /// Joins the extension lists of the chosen presets into the first Filters argument.
        /// Pozostale instead sets the last argument to all five preset lists, replacing rather than
        /// appending. Custom adds nothing and does not enable filtering. The preset filter set is
        /// rebuilt on every call, even for an empty list.
        /// </summary>
        public void setPresetFilters(List<PresetFilter> list) {
            this.filterTypes = list;
            string List_ModeAllow = "";
            string List_Deny_File = string.Empty;
            foreach (PresetFilter type in list) {
                switch (type) {
                    case PresetFilter.Filmy:
                        List_ModeAllow += PresetFilterFileTypes.Ext_Filmy;
                        useFilters = true;
                        break;
                    case PresetFilter.Muzyka:
                        List_ModeAllow += PresetFilterFileTypes.Ext_Muzyka;
                        useFilters = true;
                        break;
                    case PresetFilter.Fotki:
                        List_ModeAllow += PresetFilterFileTypes.Ext_Fotki;
                        useFilters = true;
                        break;
                    case PresetFilter.Dokumenty:
                        List_ModeAllow += PresetFilterFileTypes.Ext_Dokumenty;
                        useFilters = true;
                        break;
                    case PresetFilter.Archiwa:
                        List_ModeAllow += PresetFilterFileTypes.Ext_Archiwa;
                        useFilters = true;
                        break;
                    case PresetFilter.Pozostale:
                        List_Deny_File = PresetFilterFileTypes.Ext_Archiwa + PresetFilterFileTypes.Ext_Dokumenty + PresetFilterFileTypes.Ext_Filmy + PresetFilterFileTypes.Ext_Fotki + PresetFilterFileTypes.Ext_Muzyka;
                        useFilters = true;
                        break;
                    case PresetFilter.Custom:
                        break;
                }
            }

            this.filters = new Filters(new string[] {List_ModeAllow, "*", PresetFilterFileTypes.Pliki_Systemowe, "", List_Deny_File });
        }

        public List<PresetFilter> FilterTypes {
            get {
                return this.filterTypes;
            }
        }
        /// <summary>
        /// The getter returns the custom strings when they exist, else those of the preset filters,
        /// so setPresetFilters or this setter must have run first. The setter adds Custom to
        /// filterTypes once and turns filtering on.
        /// </summary>
        public string[] customFilterStr {
            get {
                if (this.customFilters == null) {
                    return this.filters.getStr();
                } else {
                    return this.customFilters.getStr();
                }
            }
            set {
                if (!filterTypes.Contains(PresetFilter.Custom)) {
                    filterTypes.Add(PresetFilter.Custom);
                }
                this.customFilters = new Filters(value);
                this.useFilters = true;
            }
        }

        #endregion

        /// <summary>
        /// Removes the run log and its "_tmp" companion from the logs folder and skips any file
        /// that is missing. The path is plain concatenation, so AppDataDir must end with a
        /// separator.
        /// </summary>
        public void deleteLog() {
            FileInfo fi = new FileInfo(Config.Cfg.AppDataDir + "logs\\" + logName);
            if (fi.Exists) {
                fi.Delete();
            }
            FileInfo fi2 = new FileInfo(Config.Cfg.AppDataDir + "logs\\" + logName + "_tmp");
            if (fi2.Exists) {
                fi2.Delete();
            }
        }
        public void deleteShortLog() {
            FileInfo fi = new FileInfo(Config.Cfg.AppDataDir + "logs\\" + shortLogName);
            if (fi.Exists) {
                fi.Delete();
            }
        }

        #region Properties
        /// <summary>
        /// Setting Int32.MaxValue switches the task to run-once handling in isItMyTurn and in the
        /// completion methods.
        /// </summary>
        public long Interval {
            get {
                return this.interval;
            }
            set {
                this.interval = value;
            }
        }
        public DateTime NextRun {
            get {
                return this.nextRun;
            }
            set {
                this.nextRun = value;
            }
        }
        public TaskState State {
            get {
                return this.state;
            }
            set {
                this.state = value;
            }
        }
        public bool LowPriority {
            get {
                return this.lowPriority;
            }
            set {
                this.lowPriority = value;
            }
        }
        public int ArchiveDays {
            get {
                return this.archiveDays;
            }
            set {
                this.archiveDays = value;
            }
        }
        public int CopyCount {
            get {
                return this.copyCount;
            }
            set {
                this.copyCount = value;
            }
        }
        public bool NotifyNotSendedFiles {
            get {
                return this.notifyNotSendedFiles;
            }
            set {
                this.notifyNotSendedFiles = value;
            }
        }
        public bool NotAllFilesWhereSent {
            get {
                return this.notAllFilesWhereSent;
            }
            set {
                this.notAllFilesWhereSent = value;
            }
        }
        public bool FirstRun {
            get {
                return this.firstRun;
            }
        }
        public long bytesUploaded {
            get {
                return this.bytes_Uploaded;
            }
            set {
                bytes_Uploaded = value;
            }
        }
        public DateTime LastRun {
            get {
                return lastRun;
            }
            set {
                lastRun = value;
            }
        }
        public TaskPreset TaskPresetType {
            get {
                return taskpreset;
            }
            set {
                this.taskpreset = value;
            }
        }
        public int TaskFilesCount {
            get {
                return this.taskFilesCount;
            }
            set {
                this.taskFilesCount = value;
            }
        }
        /// <summary>
        /// Null until prepareUpload or taskConnFailed creates it, including right after loading
        /// from disk.
        /// </summary>
        public Log Log {
            get {
                return this.log;
            }
        }
        public TaskLastRunState LastRunState {
            get {
                return this.lastRunState;
            }
            set {
                this.lastRunState = value;
            }
        }

        /// <summary>
        /// Not serialized: after loading it stays null until assigned here.
        /// </summary>
        public Dictionary<string, UpFile> UpFiles {
            get {
                return upFiles;
            }
            set {
                upFiles = value;
            }
        }

        public RunningTaskState RunningState {
            get {
                return this.runningState;
            }
            set {
                this.runningState = value;
            }
        }

        #endregion

        #region ToString
        /// <summary>
        /// Returns the name, so the task shows by name wherever it is converted to a string.
        /// </summary>
        public override string ToString() {
            return name;
        }
        #endregion
    }

}
