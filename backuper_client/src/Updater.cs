using System;
using System.Threading;
using System.Windows.Forms;
using backuper_client.pl.auto_backup.main;

namespace backuper_client {
    /// <summary>
    /// Asks the service for the newest client version and, when it is newer than the running
    /// one, shows UpdaterForm through the main window. MainWindow creates it in its constructor
    /// and calls checkForUpdates at once, before the window has a handle, so the check runs in
    /// the background and waits for the handle.
    /// </summary>
    class Updater {
        /// <summary>
        /// How long the check waits for the window's handle.
        /// </summary>
        private static readonly TimeSpan WindowWait = TimeSpan.FromMinutes(2);

        private readonly MainWindow window;

        public Updater(MainWindow window) {
            this.window = window;
        }

        public void checkForUpdates() {
            Thread thread = new Thread(check);
            thread.IsBackground = true;
            thread.Name = "Updater";
            try {
                thread.CurrentUICulture = Config.Cfg.Settings.Language.getCurrentCultureInfo();
            } catch (Exception) { }
            thread.Start();
        }

        private void check() {
            string newest;
            try {
                using (AutoBackupWebService service = FileSender.createService()) {
                    newest = service.getNewestVersion();
                }
            } catch (Exception e) {
                if (!FileSender.isConnectionError(e))
                    ErrorLog.minorError("getNewestVersion: " + e.Message);
                return;
            }
            if (!isNewer(newest, GatherUserInfo.getAssemblyInfo()))
                return;

            if (window == null)
                return;
            DateTime waitUntil = DateTime.Now + WindowWait;
            while (!window.IsHandleCreated && !window.IsDisposed && DateTime.Now < waitUntil) {
                Thread.Sleep(500);
            }
            if (!window.IsHandleCreated || window.IsDisposed)
                return;
            try {
                // The form is made on the window's thread, where it is shown.
                window.Invoke((MethodInvoker)delegate {
                    window.showUF(new UpdaterForm(newest.Trim()));
                });
            } catch (Exception e) {
                ErrorLog.minorError("update notice: " + e.Message);
            }
        }

        /// <summary>
        /// True when newest is a later version than running ("major.minor.build.revision").
        /// </summary>
        internal static bool isNewer(string newest, string running) {
            if (String.IsNullOrEmpty(newest) || String.IsNullOrEmpty(running))
                return false;
            try {
                // isAllowed is true when its argument is at least the version it was made from.
                return !new OldestVersion(newest).isAllowed(running);
            } catch (Exception) {
                return false;
            }
        }
    }
}
