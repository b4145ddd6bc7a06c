using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BackuperCommons;
using backuper_client.pl.auto_backup.main;

namespace backuper_client {
    /// <summary>
    /// Restores chosen file versions from the service (FileRecovery.Instance; Main.recoverFiles
    /// starts it): each version is downloaded in chunks to a temporary file, decrypted with
    /// Aes.DecryptFile and written by the RecoveryType — Original: the file's own path, tokens
    /// resolved; Temp: the chosen folder (Config.Cfg.TempDir + "abclienttemp\\" when none was
    /// chosen) keeping the folder structure; Flat: the chosen folder, file name only. An existing
    /// file is overwritten only after a Yes in the replace question. A file that cannot be
    /// written where it belongs goes to TempDir + "abclienttemp\\" instead, and the form is told
    /// ("Err1"), so it offers to show that folder. Progress and the end go to Form, the
    /// RecoveryForm open now.
    /// </summary>
    class FileRecovery {
        private const int DownloadChunk = 256 * 1024;

        private static readonly FileRecovery instance = new FileRecovery();

        public static FileRecovery Instance {
            get { return instance; }
        }

        /// <summary>
        /// One restore: its own stop flags, so a restore that is still ending does not take the
        /// flags of the next one.
        /// </summary>
        private class Run {
            public volatile bool Stop;
            public volatile bool Cancelled;
        }

        private readonly object sync = new object();
        private RecoveryForm form;
        private Run current;
        private Form replaceDialog;

        private FileRecovery() {
        }

        /// <summary>
        /// The recovery window that hears the progress; RecoveryForm sets it when it opens.
        /// </summary>
        public RecoveryForm Form {
            get { return form; }
            set { form = value; }
        }

        /// <summary>
        /// The replace question while it is open (Main.ReplaceExistingFileDialogMsgForm).
        /// </summary>
        internal Form ReplaceDialog {
            get { return replaceDialog; }
        }

        /// <summary>
        /// The recovery window was closed: the restore stops without telling it anything more.
        /// </summary>
        public void stopRecovery() {
            lock (sync) {
                if (current != null)
                    current.Stop = true;
            }
            form = null;
        }

        /// <summary>
        /// The user cancelled: the restore stops, the file being downloaded is dropped and the
        /// window hears downloadCancelled.
        /// </summary>
        public void CancelRecovery() {
            lock (sync) {
                if (current != null) {
                    current.Cancelled = true;
                    current.Stop = true;
                }
            }
        }

        /// <summary>
        /// Starts the restore on a worker thread.
        /// </summary>
        internal void start(Main main, Dictionary<int, RecoverFileInfo> files, RecoveryType type, string targetPath) {
            Run run = new Run();
            lock (sync) {
                if (current != null)
                    current.Stop = true;
                current = run;
            }
            List<RecoverFileInfo> list = new List<RecoverFileInfo>();
            if (files != null)
                list.AddRange(files.Values);
            RecoveryForm reportTo = form;
            Thread thread = new Thread(delegate() { recover(main, run, reportTo, list, type, targetPath); });
            thread.IsBackground = true;
            thread.Name = "FileRecovery";
            try {
                thread.CurrentUICulture = Config.Cfg.Settings.Language.getCurrentCultureInfo();
            } catch (Exception) { }
            thread.Start();
        }

        private void recover(Main main, Run run, RecoveryForm reportTo, List<RecoverFileInfo> files, RecoveryType type, string targetPath) {
            long total = 0;
            foreach (RecoverFileInfo f in files) {
                total += (f.Size / 16 + 1) * 16;
            }
            long received = 0;
            Stopwatch time = Stopwatch.StartNew();
            DateTime lastReport = DateTime.MinValue;
            bool writtenToTemp = false;
            bool failed = false;
            bool connectionLost = false;
            string login = Config.Cfg.Settings.ChomikName;
            string hash = FileSender.passHash(Config.Cfg.Settings.ChomikPass);

            try {
                using (AutoBackupWebService service = FileSender.createService()) {
                    foreach (RecoverFileInfo file in files) {
                        if (run.Stop)
                            break;
                        string encrypted = null;
                        try {
                            encrypted = Path.GetTempFileName();
                            bool complete = false;
                            using (FileStream output = new FileStream(encrypted, FileMode.Create, FileAccess.Write)) {
                                long offset = 0;
                                while (!run.Stop) {
                                    byte[] chunk = service.download(login, hash, file.FileID, offset, DownloadChunk);
                                    if (chunk == null)
                                        break;
                                    if (chunk.Length == 0) {
                                        complete = true;
                                        break;
                                    }
                                    output.Write(chunk, 0, chunk.Length);
                                    offset += chunk.Length;
                                    received += chunk.Length;
                                    if ((DateTime.UtcNow - lastReport).TotalMilliseconds >= 300) {
                                        lastReport = DateTime.UtcNow;
                                        report(reportTo, run, received, total, time.Elapsed.TotalSeconds);
                                    }
                                }
                            }
                            main.setOnline(true);
                            if (run.Stop)
                                break;
                            if (!complete) {
                                ErrorLog.minorError("recovery: the service does not know version " + file.FileID + " of " + file.FullName);
                                failed = true;
                                continue;
                            }

                            MemoryStream decrypted;
                            Aes.DecryptFile(encrypted, Config.Cfg.Settings.CipherKey, Config.Cfg.Settings.IV, true, out decrypted);
                            byte[] content = decrypted.ToArray();

                            string localFull = FileSender.localPath(file.FullName);
                            string target = targetFile(localFull, type, targetPath);
                            int written = write(run, reportTo, target, content, file.DateModified);
                            if (written < 0) {
                                // Not where it belongs: into the temporary restore folder.
                                string fallback = structuredTarget(Config.Cfg.TempDir + "abclienttemp\\", localFull);
                                if (fallback != target && write(run, reportTo, fallback, content, file.DateModified) > 0)
                                    writtenToTemp = true;
                                else
                                    failed = true;
                            }
                            if (written > 0)
                                Config.Cfg.Settings.fileDownloaded(content.LongLength);
                        } catch (Exception e) {
                            if (FileSender.isConnectionError(e))
                                throw;
                            ErrorLog.minorError("recovery of " + file.FullName + ": " + e.Message);
                            failed = true;
                        } finally {
                            if (encrypted != null) {
                                try {
                                    File.Delete(encrypted);
                                } catch (Exception) { }
                            }
                        }
                    }
                }
            } catch (Exception e) {
                if (FileSender.isConnectionError(e)) {
                    main.setOnline(false);
                    connectionLost = true;
                } else {
                    ErrorLog.errorCaught(e);
                    failed = true;
                }
            }

            lock (sync) {
                if (current == run)
                    current = null;
            }
            if (run.Cancelled) {
                if (reportTo != null)
                    reportTo.downloadCancelled();
                return;
            }
            if (run.Stop || reportTo == null)
                return;
            reportTo.downloadFinished();
            if (connectionLost)
                reportTo.msg(Config.Cfg.RM.GetString("SFLCConnFailed"));
            else if (writtenToTemp || failed)
                reportTo.msg("Err1");
        }

        private static void report(RecoveryForm reportTo, Run run, long received, long total, double seconds) {
            if (reportTo == null || run.Stop)
                return;
            double percent = total > 0 ? Math.Min(100D, received * 100D / total) : 0D;
            double speed = seconds > 0 ? received / 1024D / seconds : 0D;
            double eta = speed > 0 ? Math.Max(0, total - received) / 1024D / speed : 0D;
            reportTo.progressUpdate(percent, speed, eta);
        }

        #region Target paths

        private static bool isWindows {
            get { return Path.DirectorySeparatorChar == '\\'; }
        }

        /// <summary>
        /// A folder the form passed ('\' or '/' at its end) as this system writes it.
        /// </summary>
        private static string folderOf(string path) {
            if (String.IsNullOrEmpty(path))
                return null;
            if (!isWindows)
                path = path.Replace('\\', Path.DirectorySeparatorChar);
            path = path.TrimEnd(Path.DirectorySeparatorChar);
            return path.Length == 0 ? null : path;
        }

        private static string fileName(string localFull) {
            int cut = localFull.LastIndexOfAny(new char[] { '\\', '/' });
            return cut < 0 ? localFull : localFull.Substring(cut + 1);
        }

        /// <summary>
        /// The file's whole path below the folder: "C:\a\b.txt" gives folder + "\C\a\b.txt".
        /// </summary>
        private static string structuredTarget(string folder, string localFull) {
            string relative = localFull.Replace(":", String.Empty).TrimStart('\\', '/');
            string baseFolder = folderOf(folder);
            if (baseFolder == null)
                return relative;
            return baseFolder + Path.DirectorySeparatorChar + relative;
        }

        private static string targetFile(string localFull, RecoveryType type, string targetPath) {
            switch (type) {
                case RecoveryType.Flat: {
                        string folder = folderOf(targetPath);
                        if (folder == null)
                            folder = folderOf(Config.Cfg.TempDir + "abclienttemp\\");
                        return folder + Path.DirectorySeparatorChar + fileName(localFull);
                    }
                case RecoveryType.Temp:
                    return structuredTarget(folderOf(targetPath) != null ? targetPath : Config.Cfg.TempDir + "abclienttemp\\", localFull);
                default:
                    return localFull;
            }
        }

        #endregion

        #region Writing

        /// <summary>
        /// Writes the restored content: 1 written, 0 left alone (the user said No, or the restore
        /// stopped), -1 the file could not be written there.
        /// </summary>
        private int write(Run run, RecoveryForm reportTo, string target, byte[] content, DateTime modified) {
            try {
                if (File.Exists(target)) {
                    if (!askReplace(reportTo, target) || run.Stop)
                        return 0;
                }
                string dir = Path.GetDirectoryName(target);
                if (!String.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                File.WriteAllBytes(target, content);
                if (modified > DateTime.MinValue && modified < DateTime.MaxValue) {
                    try {
                        File.SetLastWriteTime(target, modified);
                    } catch (Exception) { }
                }
                return 1;
            } catch (Exception e) {
                ErrorLog.minorError("recovery: cannot write " + target + ": " + e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Asks on the recovery window's thread whether the existing file may be replaced. Without
        /// a window there is nobody to ask, and the file stays.
        /// </summary>
        private bool askReplace(RecoveryForm reportTo, string target) {
            if (reportTo == null || reportTo.IsDisposed || !reportTo.IsHandleCreated)
                return false;
            try {
                object answer = reportTo.Invoke((Func<DialogResult>)delegate {
                    using (Form dialog = replaceQuestion(target)) {
                        replaceDialog = dialog;
                        try {
                            return dialog.ShowDialog(reportTo);
                        } finally {
                            replaceDialog = null;
                        }
                    }
                });
                return answer is DialogResult && (DialogResult)answer == DialogResult.Yes;
            } catch (Exception) {
                replaceDialog = null;
                return false;
            }
        }

        /// <summary>
        /// The Yes/No question "replace this file?".
        /// </summary>
        private static Form replaceQuestion(string target) {
            Form dialog = new Form();
            dialog.Text = Config.Cfg.RM.GetString("ENG_ReplaceTitle");
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.MinimizeBox = false;
            dialog.MaximizeBox = false;
            dialog.ShowInTaskbar = false;
            dialog.ClientSize = new Size(420, 130);
            dialog.Icon = Icons.backuper;

            Label question = new Label();
            question.Location = new Point(12, 12);
            question.Size = new Size(396, 70);
            question.Text = String.Format(Config.Cfg.RM.GetString("ENG_ReplaceQuestion") ?? "{0}", target);

            Button yes = new Button();
            yes.Text = Config.Cfg.RM.GetString("ENG_ReplaceYes");
            yes.DialogResult = DialogResult.Yes;
            yes.Location = new Point(252, 94);
            yes.Size = new Size(75, 23);

            Button no = new Button();
            no.Text = Config.Cfg.RM.GetString("ENG_ReplaceNo");
            no.DialogResult = DialogResult.No;
            no.Location = new Point(333, 94);
            no.Size = new Size(75, 23);

            dialog.Controls.Add(question);
            dialog.Controls.Add(yes);
            dialog.Controls.Add(no);
            dialog.AcceptButton = yes;
            dialog.CancelButton = no;
            return dialog;
        }

        #endregion
    }
}
