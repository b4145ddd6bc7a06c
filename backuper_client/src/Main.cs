using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AutoBackupUnInstallQuestion;
using BackuperCommons;
using backuper_client.pl.auto_backup.main;

namespace backuper_client {
    /// <summary>
    /// The application controller: holds the tasks (the list of Config.Cfg.Tasks), the session
    /// with the service (FileSender), the scheduler (Tman), the main window and the updater, and
    /// the state flags (paused, online, closing). One instance is passed to almost every form.
    /// Created after Config.Cfg exists; it does not create the window. Start sequence:
    /// new Main() → new MainWindow(main) (the window sets main.Window) → main.start() →
    /// Application.Run(window).
    /// </summary>
    class Main {
        /// <summary>
        /// Why the program paused by itself; the user's pause goes through pause(int minutes).
        /// </summary>
        public enum PauseReason { SystemStandby }

        private MainWindow window;
        private Updater updater;
        private readonly FileSender fileSender;
        private readonly TaskManager tman;

        private volatile bool paused;
        private volatile bool userPaused;
        private volatile bool applicationOnLine = true;
        private volatile bool applicationIsClosing;
        private bool firstRun;
        private MainWindow.TrayIcon currentMainWindowIcon = MainWindow.TrayIcon.Normal;

        /// <summary>
        /// Time at which a timed pause ends; DateTime.MaxValue for a pause without end
        /// (SystemStandby).
        /// </summary>
        private DateTime pauseUntil = DateTime.MinValue;
        private readonly object pauseLock = new object();
        private System.Threading.Timer pauseTimer;

        public Main() {
            // A first run is one without an account login in the settings yet.
            firstRun = String.IsNullOrEmpty(Config.Cfg.Settings.ChomikName);
            fileSender = new FileSender(this);
            tman = new TaskManager(this);
        }

        /// <summary>
        /// Starts the scheduler thread. Called once, after the main window exists (it checks the
        /// connection, refreshes the limits and then runs the tasks that are due).
        /// </summary>
        public void start() {
            tman.start();
        }

        #region Properties

        public MainWindow Window {
            get { return window; }
            set { window = value; }
        }

        /// <summary>
        /// The persisted tasks; the same list as Config.Cfg.Tasks (lock it to change it).
        /// </summary>
        public List<Task> Tasks {
            get { return Config.Cfg.Tasks; }
        }

        public bool Paused {
            get { return paused; }
        }

        public bool UserPaused {
            get { return userPaused; }
            set { userPaused = value; }
        }

        /// <summary>
        /// False after a service call failed for lack of a connection; true again once the
        /// service answers (the scheduler checks it periodically).
        /// </summary>
        public bool ApplicationOnLine {
            get { return applicationOnLine; }
        }

        public bool ApplicationIsClosing {
            get { return applicationIsClosing; }
        }

        /// <summary>
        /// True while the icons differ from the normal ones (paused or offline), so a newly
        /// built window refreshes them.
        /// </summary>
        public bool MainWindowsIconsUpdateNeeded {
            get { return paused || !applicationOnLine; }
        }

        public MainWindow.TrayIcon CurrentMainWindowIcon {
            get { return currentMainWindowIcon; }
            set { currentMainWindowIcon = value; }
        }

        public OperatingSystem CurrentOperatingSystem {
            get {
                System.OperatingSystem os = Environment.OSVersion;
                // Windows XP is NT 5.1 (and 5.2 for XP x64).
                if (os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor >= 1)
                    return OperatingSystem.WindowsXP;
                return OperatingSystem.Other;
            }
        }

        public bool isFirstRun {
            get { return firstRun; }
            set { firstRun = value; }
        }

        public Updater Updater {
            get { return updater; }
            set { updater = value; }
        }

        public FileSender FileSender {
            get { return fileSender; }
        }

        public TaskManager Tman {
            get { return tman; }
        }

        /// <summary>
        /// The Yes/No question FileRecovery shows before it overwrites a file; null when none is
        /// open.
        /// </summary>
        public Form ReplaceExistingFileDialogMsgForm {
            get { return FileRecovery.Instance.ReplaceDialog; }
        }

        #endregion

        #region Tasks

        public Task getTaskByID(int id) {
            lock (Tasks) {
                foreach (Task t in Tasks) {
                    if (t.ID == id)
                        return t;
                }
            }
            return null;
        }

        public void addTask(Task t) {
            lock (Tasks) {
                Tasks.Add(t);
            }
            Config.Cfg.saveAllTasks();
            if (window != null)
                window.updateList();
            tman.wakeUp();
        }

        /// <summary>
        /// Saves a task the wizard has changed. A running (or queued) task is cancelled first.
        /// </summary>
        public void editTask(Task t) {
            if (t.State == TaskState.Running || t.State == TaskState.Pending)
                cancelTask(t);
            Config.Cfg.saveAllTasks();
            if (window != null)
                window.updateList();
            tman.wakeUp();
        }

        public void enqueueTask(Task t) {
            tman.enqueueTask(t);
        }

        /// <summary>
        /// Stops the task: a queued one leaves the queue, a running one stops its transfer (the
        /// file being sent is dropped on the service). Either way the run counts as cancelled by
        /// the user and the next run moves on. A task that neither waits nor runs is left alone.
        /// </summary>
        public void cancelTask(Task t) {
            if (t == null)
                return;
            if (tman.removeFromQueue(t)) {
                t.taskCancelledManually();
                if (window != null)
                    window.updateList();
                return;
            }
            if (fileSender.requestCancel(t)) {
                // The transfer thread sees the request at its next chunk, drops the upload and
                // tells the window that the task ended.
                t.taskCancelledManually();
                if (window != null)
                    window.updateIcon(t);
            }
        }

        #endregion

        #region Pause

        /// <summary>
        /// The user's pause for the given number of minutes; it ends by itself when the time is
        /// up. 0 or less (no option chosen in PauseDialog) does nothing.
        /// </summary>
        public void pause(int minutes) {
            if (minutes <= 0)
                return;
            lock (pauseLock) {
                paused = true;
                pauseUntil = DateTime.Now.AddMinutes(minutes);
                armPauseTimer();
            }
            pausedChanged();
        }

        /// <summary>
        /// A pause the program makes by itself; it lasts until unPause.
        /// </summary>
        public void pause(PauseReason reason) {
            lock (pauseLock) {
                paused = true;
                pauseUntil = DateTime.MaxValue;
                if (pauseTimer != null)
                    pauseTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            pausedChanged();
        }

        /// <summary>
        /// Resumes (any pause, the user's too) and tells the window.
        /// </summary>
        public void unPause() {
            lock (pauseLock) {
                paused = false;
                userPaused = false;
                pauseUntil = DateTime.MinValue;
                if (pauseTimer != null)
                    pauseTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            if (window != null) {
                window.unPause();
                window.updateIcon(null);
            }
            fileSender.speedLimitChanged();
            tman.wakeUp();
        }

        private void pausedChanged() {
            if (window != null) {
                window.SetTrayIcon(MainWindow.TrayIcon.Paused);
                window.updateIcon(null);
            }
        }

        /// <summary>
        /// Arms the one-shot timer for the end of a timed pause. A timer cannot wait longer than
        /// about 49 days, so it waits at most a day and is armed again until the time is up.
        /// Called with pauseLock held.
        /// </summary>
        private void armPauseTimer() {
            if (pauseTimer == null)
                pauseTimer = new System.Threading.Timer(pauseTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
            double left = (pauseUntil - DateTime.Now).TotalMilliseconds;
            long due = (long)Math.Min(Math.Max(left, 0) + 50, 86400000D);
            pauseTimer.Change(due, Timeout.Infinite);
        }

        private void pauseTimerElapsed(object state) {
            lock (pauseLock) {
                if (!paused || pauseUntil == DateTime.MaxValue || pauseUntil == DateTime.MinValue)
                    return;
                if (DateTime.Now < pauseUntil) {
                    armPauseTimer();
                    return;
                }
            }
            unPause();
        }

        #endregion

        #region Connection

        /// <summary>
        /// Asks the service something that needs no login; true when it answers. The online state
        /// follows the answer.
        /// </summary>
        public bool checkInternetConnection() {
            try {
                using (AutoBackupWebService service = FileSender.createService()) {
                    service.getNewestVersion();
                }
                setOnline(true);
                return true;
            } catch (Exception e) {
                if (FileSender.isConnectionError(e)) {
                    setOnline(false);
                    return false;
                }
                // The service answered, although with an error.
                setOnline(true);
                return true;
            }
        }

        /// <summary>
        /// Records the online state and shows it in the window (tray icon, task icons). Going
        /// back online wakes the scheduler.
        /// </summary>
        internal void setOnline(bool online) {
            bool changed = applicationOnLine != online;
            applicationOnLine = online;
            if (!changed)
                return;
            try {
                Config.Cfg.MainLog.addEvent(Config.Cfg.RM.GetString(online ? "ENG_Online" : "ENG_Offline"),
                    online ? MainLogEventStatus.Info : MainLogEventStatus.Warning);
            } catch (Exception) { }
            showOnlineState();
            if (online)
                tman.wakeUp();
        }

        /// <summary>
        /// Sets the tray icon to what the online and pause state say, and refreshes the task icons.
        /// </summary>
        internal void showOnlineState() {
            if (window == null)
                return;
            if (!applicationOnLine)
                window.SetTrayIcon(MainWindow.TrayIcon.Offline);
            else if (paused)
                window.SetTrayIcon(MainWindow.TrayIcon.Paused);
            else if (fileSender.CurrentTask != null)
                window.SetTrayIcon(MainWindow.TrayIcon.Sending);
            else
                window.SetTrayIcon(MainWindow.TrayIcon.Normal);
            window.updateIcon(null);
        }

        #endregion

        #region Limits and speed

        /// <summary>
        /// Refreshes the account limits, the account state and the messages from the service.
        /// Called on the window's thread it runs in the background, so the window does not wait
        /// for the service.
        /// </summary>
        public void updateLimits() {
            if (window != null && window.IsHandleCreated && !window.InvokeRequired) {
                ThreadPool.QueueUserWorkItem(delegate { updateLimitsNow(); });
            } else {
                updateLimitsNow();
            }
        }

        private void updateLimitsNow() {
            try {
                fileSender.updateLimits();
            } catch (Exception e) {
                if (!FileSender.isConnectionError(e))
                    ErrorLog.minorError("updateLimits: " + e.Message);
            }
        }

        /// <summary>
        /// Settings.SpeedLimit has changed; the transfer applies it at once.
        /// </summary>
        public void changeSpeedLimit() {
            fileSender.speedLimitChanged();
        }

        /// <summary>
        /// Settings.LowSpeedLimit has changed; a low-priority transfer applies it at once.
        /// </summary>
        public void changeLowSpeedLimit() {
            fileSender.speedLimitChanged();
        }

        #endregion

        #region Recovery and deletion

        /// <summary>
        /// The service's file list: BinaryFormatter bytes of the folders
        /// (Dictionary&lt;int,string&gt;) followed by the files (List&lt;DownFileInfo&gt;). Null when
        /// the service cannot be reached or refuses the login.
        /// </summary>
        public MemoryStream recoveryGetFileLists() {
            try {
                byte[] data;
                using (AutoBackupWebService service = FileSender.createService()) {
                    data = service.getFileList(Config.Cfg.Settings.ChomikName, FileSender.passHash(Config.Cfg.Settings.ChomikPass));
                }
                setOnline(true);
                if (data == null)
                    return null;
                return new MemoryStream(data);
            } catch (Exception e) {
                if (FileSender.isConnectionError(e))
                    setOnline(false);
                else
                    ErrorLog.minorError("getFileList: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Restores the chosen versions on a worker thread; FileRecovery reports to its Form.
        /// </summary>
        public void recoverFiles(Dictionary<int, RecoverFileInfo> files, RecoveryType type, string targetPath) {
            FileRecovery.Instance.start(this, files, type, targetPath);
        }

        /// <summary>
        /// Deletes the chosen versions on the service, then refreshes the limits. A file whose
        /// newest version is deleted is forgotten by the change database, so the next run sends
        /// it again.
        /// </summary>
        public void deleteFiles(List<RecoverFileInfo> files) {
            if (files == null || files.Count == 0)
                return;
            int[] ids = new int[files.Count];
            List<string> newest = new List<string>();
            for (int i = 0; i < files.Count; i++) {
                ids[i] = files[i].FileID;
                if (files[i].IDReal == -1)
                    newest.Add(FileSender.localPath(files[i].FullName));
            }
            try {
                int deleted;
                using (AutoBackupWebService service = FileSender.createService()) {
                    deleted = service.deleteFiles(Config.Cfg.Settings.ChomikName, FileSender.passHash(Config.Cfg.Settings.ChomikPass), ids);
                }
                setOnline(true);
                if (deleted > 0 && newest.Count > 0)
                    TaskFiles.setFile(newest, DateTime.MinValue);
            } catch (Exception e) {
                if (FileSender.isConnectionError(e))
                    setOnline(false);
                else
                    ErrorLog.minorError("deleteFiles: " + e.Message);
            }
            updateLimits();
        }

        #endregion

        #region Closing

        /// <summary>
        /// Stops the threads (the scheduler, a running transfer, a recovery), saves the tasks and
        /// settings and ends the process.
        /// </summary>
        public void closeApp() {
            if (applicationIsClosing)
                return;
            applicationIsClosing = true;
            lock (pauseLock) {
                if (pauseTimer != null) {
                    pauseTimer.Dispose();
                    pauseTimer = null;
                }
            }
            tman.stop();
            fileSender.stopForClosing();
            try {
                FileRecovery.Instance.stopRecovery();
            } catch (Exception) { }
            try {
                Config.Cfg.saveAllTasks();
                Config.Cfg.saveSettings();
            } catch (Exception e) {
                ErrorLog.errorCaught(e);
            }
            // Exit also ends the dialogs still open (the first run's key dialog). The forms and the
            // window's tray icon are disposed first: their finalizers fail once the display is gone.
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
                f.Dispose();
            if (window != null)
                window.Dispose();
            Environment.Exit(0);
        }

        /// <summary>
        /// Closing requested from outside (system shutdown): through the window when there is
        /// one, so it closes as well.
        /// </summary>
        public void closeAppExternal() {
            if (window != null)
                window.closeAppExternal();
            else
                closeApp();
        }

        #endregion
    }
}
