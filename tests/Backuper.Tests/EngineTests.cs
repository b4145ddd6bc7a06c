using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using backuper_client;
using BackuperCommons;
using Xunit;

namespace Backuper.Tests
{
    /// <summary>
    /// What the engine tests share: tasks over a test folder added and removed the program's way,
    /// runs through the scheduler, and what the service stand-in holds.
    /// </summary>
    internal sealed class EngineKit
    {
        private readonly ClientHarness h;

        public EngineKit(ClientHarness h)
        {
            this.h = h;
        }

        private string UserDir
        {
            get { return Path.Combine(h.ServiceData, "users", "u_" + ClientHarness.Login); }
        }

        /// <summary>An on-request task over the folder, added through Main.addTask.</summary>
        public Task AddTask(string folder, long interval = Int32.MaxValue, DateTime start = default(DateTime), string login = null, string pass = null)
        {
            Task t = new Task("eng-" + Guid.NewGuid().ToString("N").Substring(0, 8), interval, start, login, pass);
            t.addDirectory(folder, true);
            h.Main.addTask(t);
            return t;
        }

        /// <summary>Takes the task out of the program again (cancelled first if it waits or runs).</summary>
        public void Remove(Task t)
        {
            h.Main.cancelTask(t);
            ClientHarness.WaitFor(() => h.Main.FileSender.CurrentTask != t, 20);
            lock (Config.Cfg.Tasks)
                Config.Cfg.Tasks.Remove(t);
            Config.Cfg.saveAllTasks();
            h.Main.Window.updateList();
        }

        /// <summary>Run now (main.enqueueTask) and wait until the run is over.</summary>
        public void Run(Task t)
        {
            DateTime before = DateTime.Now;
            h.Main.enqueueTask(t);
            ClientHarness.WaitFor(() => t.LastRun >= before && t.State == TaskState.Idle && h.Main.FileSender.CurrentTask != t, 30);
        }

        public static byte[] Bytes(int count, int seed)
        {
            byte[] b = new byte[count];
            new Random(seed).NextBytes(b);
            return b;
        }

        public static string Write(string folder, string name, byte[] content)
        {
            string f = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllBytes(f, content);
            return f;
        }

        /// <summary>The stored versions of a local file (index.txt lines; outside the special folders
        /// the server path is the local path with '\').</summary>
        public List<string[]> Versions(string localFile)
        {
            string index = Path.Combine(UserDir, "index.txt");
            if (!File.Exists(index)) return new List<string[]>();
            return File.ReadAllLines(index).Select(l => l.Split('\t')).Where(f => f.Length > 5 && f[5] == localFile.Replace('/', '\\')).ToList();
        }

        public byte[] StoredBytes(string[] version)
        {
            return File.ReadAllBytes(Path.Combine(UserDir, "files", version[0] + ".bin"));
        }

        public long UsedOnService()
        {
            string index = Path.Combine(UserDir, "index.txt");
            return File.Exists(index) ? File.ReadAllLines(index).Where(l => l.Trim() != "").Sum(l => long.Parse(l.Split('\t')[4])) : 0;
        }

        /// <summary>Bytes of the upload in progress on the service (-1: none).</summary>
        public long PendingBytes()
        {
            string d = Path.Combine(UserDir, "pending");
            return Directory.Exists(d) ? Directory.GetFiles(d, "*.part").Select(f => new FileInfo(f).Length).DefaultIfEmpty(-1).Max() : -1;
        }

        /// <summary>The service's entry for a local file, as the program lists it (null: not listed).</summary>
        public DownFileInfo Listed(string localFile)
        {
            using (MemoryStream ms = h.Main.recoveryGetFileLists())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Deserialize(ms);
                return ((List<DownFileInfo>)bf.Deserialize(ms)).FirstOrDefault(d => FileSender.localPath(d.FullName) == localFile);
            }
        }

        public void Recover(RecoverFileInfo file, RecoveryType type, string target, string expectedFile, byte[] expected)
        {
            h.Main.recoverFiles(new Dictionary<int, RecoverFileInfo> { { file.FileID, file } }, type, target);
            ClientHarness.WaitFor(() => File.Exists(expectedFile) && File.ReadAllBytes(expectedFile).SequenceEqual(expected), 20);
        }

        /// <summary>Throttles uploads for the duration (KB/s, 0 = none), then puts the limits back.</summary>
        public IDisposable Speed(int normal, int low)
        {
            Settings s = Config.Cfg.Settings;
            int oldNormal = s.SpeedLimit, oldLow = s.LowSpeedLimit;
            s.SpeedLimit = normal;
            s.LowSpeedLimit = low;
            return new Undo(() => { s.SpeedLimit = oldNormal; s.LowSpeedLimit = oldLow; h.Main.changeSpeedLimit(); });
        }

        public T Control<T>(string field)
        {
            return (T)typeof(MainWindow).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h.Window);
        }

        private sealed class Undo : IDisposable
        {
            private Action undo;
            public Undo(Action undo) { this.undo = undo; }
            public void Dispose() { if (undo != null) undo(); undo = null; }
        }
    }

    [Collection("client")]
    public class EngineTests
    {
        private readonly ClientHarness h;
        private readonly EngineKit k;

        public EngineTests(ClientHarness h)
        {
            this.h = h;
            k = new EngineKit(h);
        }

        // J12: run now runs a task; cancel takes a queued task out of the queue and stops a running
        // transfer (nothing stored, no upload left open); both end Cancelled, and a new run goes on.
        [Fact]
        public void RunNow_CancelQueuedAndRunning_NextRunMovesOn()
        {
            string dir = h.NewFolder("cancel");
            string file = EngineKit.Write(dir, "big.bin", EngineKit.Bytes(128 * 1024, 1));
            Task running = k.AddTask(dir), queued = k.AddTask(h.NewFolder("queued"));
            try
            {
                using (k.Speed(16, 0))
                {
                    h.Main.enqueueTask(running);
                    h.Main.enqueueTask(queued);
                    ClientHarness.WaitFor(() => k.PendingBytes() > 0, 20);
                    Assert.Equal(TaskState.Pending, queued.State);
                    h.Main.cancelTask(queued);
                    h.Main.cancelTask(running);
                    ClientHarness.WaitFor(() => h.Main.FileSender.CurrentTask == null && k.PendingBytes() == -1, 10);
                }
                Assert.Equal(TaskLastRunState.Cancelled, running.LastRunState);
                Assert.Equal(TaskLastRunState.Cancelled, queued.LastRunState);
                Assert.Equal(DateTime.MinValue, queued.LastRun);
                Assert.Empty(k.Versions(file));

                k.Run(running);
                Assert.Equal(TaskLastRunState.Success, running.LastRunState);
                Assert.Single(k.Versions(file));
                Assert.Equal(DateTime.MinValue, queued.LastRun);
            }
            finally
            {
                k.Remove(running);
                k.Remove(queued);
            }
        }

        // J13: a task whose hourly run is due runs by itself (the scheduler), and its next run
        // rolls forward by whole intervals past now.
        [Fact]
        public void ScheduledTask_RunsByItselfAndNextRunRollsForward()
        {
            string dir = h.NewFolder("scheduled");
            string file = EngineKit.Write(dir, "s.txt", EngineKit.Bytes(500, 2));
            DateTime start = DateTime.Now.AddMinutes(-90);
            Task t = k.AddTask(dir, 3600, start);
            try
            {
                ClientHarness.WaitFor(() => t.LastRunState == TaskLastRunState.Success && t.State == TaskState.Idle, 30);
                Assert.Single(k.Versions(file));
                Assert.Equal(start.AddHours(2), t.NextRun);
            }
            finally
            {
                k.Remove(t);
            }
        }

        // J13 rule: every N minutes / hours / days, daily and weekly (TaskWizard.countInterval) are
        // due once nextRun has passed, not while running; a finished run moves nextRun on by whole
        // intervals; a future one is not due.
        [Fact]
        public void IsItMyTurn_RepeatingSchedules()
        {
            foreach (long interval in new long[] { 15 * 60, 3 * 3600, 2 * 86400, 86400, 7 * 86400 })
            {
                DateTime start = DateTime.Now.AddSeconds(-interval * 3 / 2);
                Task t = new Task("turn", interval, start);
                t.State = TaskState.Running;
                Assert.False(t.isItMyTurn());
                t.State = TaskState.Idle;
                Assert.True(t.isItMyTurn());
                t.taskCancelledManually();
                Assert.Equal(start.AddSeconds(2 * interval), t.NextRun);
                Assert.False(t.isItMyTurn());
            }
        }

        // J13 rule: "on request only" is never due; a run-once start time is due once; nothing is
        // due while the account is over its quota.
        [Fact]
        public void IsItMyTurn_OnRequestRunOnceAndOverQuota()
        {
            Assert.False(new Task("request", Int32.MaxValue, default(DateTime)).isItMyTurn());
            Task once = new Task("once", Int32.MaxValue, DateTime.Now.AddSeconds(-1));
            Assert.True(once.isItMyTurn());
            Assert.False(once.isItMyTurn());

            Task due = new Task("due", 3600, DateTime.Now.AddHours(-1));
            Limits l = Config.Cfg.Limits;
            long available = l.DiskSpaceAvailable;
            try
            {
                l.DiskSpaceAvailable = l.DiskSpaceUsed;
                Assert.False(due.isItMyTurn());
            }
            finally
            {
                l.DiskSpaceAvailable = available;
            }
            Assert.True(due.isItMyTurn());
        }

        // J14: the files of a folder reach the service encrypted (padded AES blocks, other bytes);
        // after a change only the changed file is sent again, as a new version.
        [Fact]
        public void BackupRun_SendsEncrypted_ThenOnlyTheChangedFile()
        {
            string dir = h.NewFolder("backup");
            byte[] a1 = EngineKit.Bytes(3000, 3), b1 = EngineKit.Bytes(1000, 4);
            string a = EngineKit.Write(dir, "a.txt", a1), b = EngineKit.Write(dir, "sub/b.txt", b1);
            Task t = k.AddTask(dir);
            try
            {
                k.Run(t);
                Assert.Equal(TaskLastRunState.Success, t.LastRunState);
                foreach (var pair in new[] { Tuple.Create(a, a1), Tuple.Create(b, b1) })
                {
                    byte[] stored = k.StoredBytes(Assert.Single(k.Versions(pair.Item1)));
                    Assert.Equal((pair.Item2.Length / 16 + 1) * 16, stored.Length);
                    Assert.False(stored.Take(pair.Item2.Length).SequenceEqual(pair.Item2));
                }

                File.WriteAllBytes(a, EngineKit.Bytes(3000, 5));
                File.SetLastWriteTime(a, DateTime.Now.AddSeconds(10));
                k.Run(t);
                Assert.Equal(2, k.Versions(a).Count);
                Assert.Single(k.Versions(b));
            }
            finally
            {
                k.Remove(t);
            }
        }

        // J14 error paths: the service refusing for quota ends the run NotAllFilesSentLimit, a wrong
        // login LoginFailed; either way nothing is stored.
        [Theory]
        [InlineData("quota", TaskLastRunState.NotAllFilesSentLimit)]
        [InlineData("login", TaskLastRunState.LoginFailed)]
        public void BackupRun_Refused(string refusal, TaskLastRunState expected)
        {
            string dir = h.NewFolder(refusal);
            string file = EngineKit.Write(dir, "r.bin", EngineKit.Bytes(4096, 6));
            string accounts = Path.Combine(h.ServiceData, "accounts.txt");
            string saved = File.ReadAllText(accounts);
            long available = Config.Cfg.Limits.DiskSpaceAvailable;
            Task t = refusal == "login" ? k.AddTask(dir, login: "nobody", pass: "wrong") : k.AddTask(dir);
            try
            {
                if (refusal == "quota")
                    File.WriteAllText(accounts, ClientHarness.Login + " " + ClientHarness.Password + " " + (k.UsedOnService() + 100) + "\n");
                k.Run(t);
                Assert.Equal(expected, t.LastRunState);
                Assert.Empty(k.Versions(file));
            }
            finally
            {
                File.WriteAllText(accounts, saved);
                k.Remove(t);
                h.Main.updateLimits();
                Assert.Equal(available, Config.Cfg.Limits.DiskSpaceAvailable);
            }
        }

        // J14 rule (the scan): preset categories keep their files, custom filters include and
        // exclude, and with both a custom include or exclude wins over the category.
        [Theory]
        [InlineData("Dokumenty", null, "a.doc,sub/d.doc")]
        [InlineData("Pozostale", null, "b.xyz,c.tmp")]
        [InlineData(null, "*|*|*.tmp||", "Thumbs.db,a.doc,b.xyz,sub/d.doc")]
        [InlineData("Dokumenty", "b.*|*|a.doc||", "b.xyz,sub/d.doc")]
        public void Scan_KeepsWhatTheFiltersInclude(string preset, string custom, string expected)
        {
            string dir = h.NewFolder("filters");
            foreach (string f in new[] { "a.doc", "b.xyz", "c.tmp", "Thumbs.db", "sub/d.doc" })
                EngineKit.Write(dir, f, new byte[] { 1 });
            Task t = new Task("scan", Int32.MaxValue, default(DateTime));
            t.addDirectory(dir, true);
            if (preset != null)
                t.setPresetFilters(new List<PresetFilter> { (PresetFilter)Enum.Parse(typeof(PresetFilter), preset) });
            if (custom != null)
                t.customFilterStr = custom.Split('|');
            IEnumerable<string> kept = t.prepareUpload().Select(u => u.FullName.Substring(dir.Length + 1)).OrderBy(n => n, StringComparer.Ordinal);
            Assert.Equal(expected, string.Join(",", kept));
        }

        // Filters rules: patterns match whole names case-insensitively, special characters are
        // literal, exclude beats include, folders have their own slots; a malformed set matches nothing.
        [Fact]
        public void Filters_PatternRules()
        {
            Filters f = new Filters(new[] { "*.JPG, a_(1).txt", "*", "secret*", "tmp", "" });
            Assert.Equal(FilterResult.Include, f.checkFile("photo.jpg"));
            Assert.Equal(FilterResult.Include, f.checkFile("a_(1).txt"));
            Assert.Equal(FilterResult.None, f.checkFile("a_(1)xtxt"));
            Assert.Equal(FilterResult.None, f.checkFile("photo.jpg.bak"));
            Assert.Equal(FilterResult.Exclude, f.checkFile("secret.jpg"));
            Assert.True(f.checkDir("docs"));
            Assert.False(f.checkDir("tmp"));
            Assert.Equal(FilterResult.None, new Filters(new[] { "*" }).checkFile("a.jpg"));
            Filters g = new Filters(new[] { "c++.txt, what?.txt, a|b.txt", "", "", "", "" });
            Assert.Equal(FilterResult.Include, g.checkFile("c++.txt"));
            Assert.Equal(FilterResult.Include, g.checkFile("what?.txt"));
            Assert.Equal(FilterResult.None, g.checkFile("wha.txt"));
            Assert.Equal(FilterResult.Include, g.checkFile("a|b.txt"));
        }

        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buf, int size);

        /// <summary>How many of this process's file handles are open on the file.</summary>
        private static int OpenHandles(string file)
        {
            byte[] b = new byte[4096];
            return Directory.GetFileSystemEntries("/proc/self/fd").Count(fd => { int n = readlink(fd, b, b.Length); return n > 0 && System.Text.Encoding.UTF8.GetString(b, 0, n) == file; });
        }

        private static bool OpensWith(string db, byte[] key)
        {
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + db))
            {
                c.SetPassword(key);
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT count(*) FROM sqlite_master", c))
                    try { c.Open(); cmd.ExecuteScalar(); return true; }
                    catch (SQLiteException) { return false; }
            }
        }

        // J14/J11 change databases: keyed per installation, not with the old built-in key (one
        // keyed with that is re-keyed at start and keeps its rows); each call closes its file.
        [Fact]
        public void ChangeDatabases_OwnKey_ClosedAfterEachCall()
        {
            string db = Config.Cfg.TaskDBPath, files = Config.Cfg.TaskFilesDBPath;
            byte[] oldKey = { 1, 2, 3, 4, 5, 6, 7, 8 }, saved = File.ReadAllBytes(db);
            Assert.False(OpensWith(db, oldKey));
            Assert.False(OpensWith(files, oldKey));
            DateTime time = new DateTime(2020, 5, 6, 7, 8, 9);
            try
            {
                File.Delete(db);
                using (SQLiteConnection c = new SQLiteConnection("Data Source=" + db))
                {
                    c.SetPassword(oldKey);
                    c.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand("CREATE TABLE Files(path TEXT PRIMARY KEY UNIQUE,lastWriteTime INTEGER); INSERT INTO Files VALUES('x'," + time.ToBinary() + ")", c))
                        cmd.ExecuteNonQuery();
                }
                Assert.Equal(1, TaskFiles.checkTaskDB(db));
                Assert.False(OpensWith(db, oldKey));
                Assert.Equal(time, TaskFiles.readFileLastWriteTime("x"));

                int before = OpenHandles(files);
                TaskFiles.setFile(new List<string> { "y", "z" }, 999);
                Assert.Equal(new[] { "y", "z" }, TaskFiles.getFilesFromTask(999).OrderBy(p => p));
                TaskFiles.deleteFileFromTask("y", 999);
                TaskFiles.deleteFilesFromTask(new List<string> { "z" }, 999);
                Assert.Empty(TaskFiles.getFilesFromTask(999));
                Assert.Equal(0, OpenHandles(db));
                Assert.Equal(before, OpenHandles(files));
            }
            finally
            {
                File.WriteAllBytes(db, saved);
            }
        }

        // Limits rules: the limits line fills the fields, a short line changes only used/quota;
        // an upload may end exactly at the quota; -1 is no quota.
        [Fact]
        public void Limits_LineAndCanUpload()
        {
            Limits l = new Limits();
            l.updateFromString("||||2048|4096||||True|False|633000000000000000|False|True|7|1");
            Assert.Equal(2048, l.DiskSpaceUsed);
            Assert.Equal(4096, l.DiskSpaceAvailable);
            Assert.True(l.ForbidSearch && !l.ForbidVersions && l.NotActivated && l.HasNewMessages);
            Assert.Equal(new DateTime(633000000000000000), l.ValidThrough);
            Assert.Equal(7, l.LastGlobalMsgID);
            Assert.Equal(AccountVersion.Paid, l.AccountVersion);

            l.updateFromString("||||4000|4096");
            Assert.Equal(4000, l.DiskSpaceUsed);
            Assert.True(l.ForbidSearch);
            Assert.Equal(7, l.LastGlobalMsgID);
            Assert.True(l.canUpload(96));
            Assert.False(l.canUpload(97));
            Assert.False(l.LimitsExceeded);
            l.DiskSpaceUsed = 4096;
            Assert.True(l.LimitsExceeded);

            l.updateFromString("||||5000|-1");
            Assert.True(l.canUpload(1L << 40));
            Assert.False(l.LimitsExceeded);
        }

        // Server paths: the longest special folder becomes its token (Desktop lies in the home
        // folder = My Documents), only at a folder boundary; application folders only for
        // application-settings tasks; localPath turns each back.
        [Theory]
        [InlineData(Environment.SpecialFolder.Desktop, "x/y.doc", false, "*desktop*\\x\\y.doc")]
        [InlineData(Environment.SpecialFolder.Personal, "Desktopx/a.txt", false, "*mydocs*\\Desktopx\\a.txt")]
        [InlineData(Environment.SpecialFolder.ApplicationData, "app/s.ini", true, "*appdata*\\app\\s.ini")]
        [InlineData(Environment.SpecialFolder.ApplicationData, "app/s.ini", false, null)]
        public void ServerPath_TokensRoundTrip(Environment.SpecialFolder folder, string relative, bool appTokens, string expected)
        {
            string local = Path.Combine(Environment.GetFolderPath(folder), relative);
            string server = FileSender.serverPath(local, appTokens);
            Assert.Equal(expected ?? local.Replace('/', '\\'), server);
            Assert.Equal(local, FileSender.localPath(server));
        }

        // J15: pause stops a running transfer (no more bytes reach the service, paused tray icon);
        // unPause lets it finish.
        [Fact]
        public void Pause_StopsTheTransfer_UnPauseResumes()
        {
            string dir = h.NewFolder("pause");
            string file = EngineKit.Write(dir, "p.bin", EngineKit.Bytes(96 * 1024, 7));
            Task t = k.AddTask(dir);
            try
            {
                using (k.Speed(16, 0))
                {
                    h.Main.enqueueTask(t);
                    ClientHarness.WaitFor(() => k.PendingBytes() > 0, 20);
                    h.Main.pause(5);
                    Assert.Equal(MainWindow.TrayIcon.Paused, h.Main.CurrentMainWindowIcon);
                    DateTime paused = DateTime.Now;
                    ClientHarness.WaitFor(() => DateTime.Now > paused.AddMilliseconds(600), 5);
                    long sent = k.PendingBytes();
                    ClientHarness.WaitFor(() => DateTime.Now > paused.AddMilliseconds(1800), 5);
                    Assert.Equal(sent, k.PendingBytes());
                    Assert.Equal(TaskState.Running, t.State);
                    Config.Cfg.Settings.SpeedLimit = 0;
                    h.Main.unPause();
                    ClientHarness.WaitFor(() => t.State == TaskState.Idle, 10);
                }
                Assert.Equal(TaskLastRunState.Success, t.LastRunState);
                Assert.Single(k.Versions(file));
            }
            finally
            {
                if (h.Main.Paused) h.Main.unPause();
                k.Remove(t);
            }
        }

        // J16 (+ J14 progress): a speed limit holds the upload near its rate (LowSpeedLimit for a
        // low-priority task, SpeedLimit otherwise) while the window shows the progress; lifting it
        // takes effect at once.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SpeedLimit_SlowsTheUpload_ChangeActsAtOnce(bool lowPriority)
        {
            string dir = h.NewFolder("speed");
            EngineKit.Write(dir, "s.bin", EngineKit.Bytes(160 * 1024, 8));
            Task t = k.AddTask(dir);
            t.LowPriority = lowPriority;
            try
            {
                using (k.Speed(lowPriority ? 0 : 16, lowPriority ? 16 : 0))
                {
                    h.Main.enqueueTask(t);
                    ClientHarness.WaitFor(() => k.PendingBytes() > 0, 20);
                    long first = k.PendingBytes();
                    DateTime from = DateTime.Now;
                    ClientHarness.WaitFor(() => DateTime.Now > from.AddSeconds(1.5), 5);
                    double rate = (k.PendingBytes() - first) / 1024.0 / (DateTime.Now - from).TotalSeconds;
                    Assert.InRange(rate, 4, 26);
                    Assert.InRange(h.UI(() => k.Control<ProgressBar>("taskProgressBar").Value), 1, 99);

                    if (lowPriority) { Config.Cfg.Settings.LowSpeedLimit = 0; h.Main.changeLowSpeedLimit(); }
                    else { Config.Cfg.Settings.SpeedLimit = 0; h.Main.changeSpeedLimit(); }
                    ClientHarness.WaitFor(() => t.State == TaskState.Idle, 3);
                }
                Assert.Equal(TaskLastRunState.Success, t.LastRunState);
            }
            finally
            {
                k.Remove(t);
            }
        }

        // J17 (+ J15): without the service a run ends ConnectionFailed, the program goes offline
        // with the offline tray icon, and pause is blocked; once the service answers again the
        // program goes back online by itself.
        [Fact]
        public void OnlineState_FollowsTheService()
        {
            string dir = h.NewFolder("offline");
            EngineKit.Write(dir, "o.txt", new byte[] { 1, 2, 3 });
            Task t = k.AddTask(dir);
            h.StopServer();
            try
            {
                k.Run(t);
                Assert.Equal(TaskLastRunState.ConnectionFailed, t.LastRunState);
                Assert.False(h.Main.ApplicationOnLine);
                ClientHarness.WaitFor(() => h.Main.CurrentMainWindowIcon == MainWindow.TrayIcon.Offline, 5);

                MethodInfo click = typeof(MainWindow).GetMethod("btnPause_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                h.Window.BeginInvoke((MethodInvoker)(() => click.Invoke(h.Window, new object[] { null, EventArgs.Empty })));
                Form dialog = h.UI(() => Application.OpenForms.OfType<PauseDialog>().FirstOrDefault());
                if (dialog != null) h.UI(() => dialog.Close());
                Assert.Null(dialog);
                Assert.False(h.Main.Paused);
            }
            finally
            {
                h.StartServer();
                k.Remove(t);
            }
            ClientHarness.WaitFor(() => h.Main.ApplicationOnLine, 45);
            ClientHarness.WaitFor(() => h.Main.CurrentMainWindowIcon == MainWindow.TrayIcon.Normal, 5);
        }

        // J22: the first check leaves the key's hash (never the key) with the service; then the
        // key is accepted and another refused.
        [Fact]
        public void CheckCipherKey_AcceptsTheStoredKeyOnly()
        {
            string kept = Path.Combine(h.ServiceData, "users", "u_" + ClientHarness.Login, "keyhash.txt");
            if (File.Exists(kept)) File.Delete(kept);
            Assert.True(h.Main.FileSender.checkCipherKey(ClientHarness.Key));
            Assert.False(h.Main.FileSender.checkCipherKey("fedcba9876543210"));
            Assert.True(h.Main.FileSender.checkCipherKey(ClientHarness.Key));
            Assert.DoesNotContain(ClientHarness.Key, File.ReadAllText(kept));
        }

        // J25: a newer version on the service brings UpdaterForm up through the window.
        [Fact]
        public void UpdateCheck_NewerVersionShowsUpdaterForm()
        {
            string file = Path.Combine(h.ServiceData, "newest-version.txt");
            string saved = File.Exists(file) ? File.ReadAllText(file) : null;
            Version running = new Version(GatherUserInfo.getAssemblyInfo());
            File.WriteAllText(file, new Version(running.Major, running.Minor, running.Build, running.Revision + 1) + "\n");
            try
            {
                h.Main.Updater.checkForUpdates();
                UpdaterForm form = h.WaitForForm<UpdaterForm>(20);
                h.UI(() => form.Close());
            }
            finally
            {
                if (saved == null) File.Delete(file); else File.WriteAllText(file, saved);
            }
        }

        // J25 rule: only a later version counts as newer, part by part (numbers, not text); a
        // malformed one never does.
        [Theory]
        [InlineData("1.0.0.1", "1.0.0.0", true)]
        [InlineData("2.0.0.0", "1.9.9.9", true)]
        [InlineData("1.0.0.0", "1.0.0.0", false)]
        [InlineData("1.2.0.0", "1.10.0.0", false)]
        [InlineData("1.0", "1.0.0.0", false)]
        public void Updater_IsNewer(string newest, string running, bool newer)
        {
            Assert.Equal(newer, Updater.isNewer(newest, running));
        }

        /// <summary>A task over a folder with one file backed up twice (v1, then a changed v2).</summary>
        private Task TwoVersions(string name, out string file, out byte[] v1, out byte[] v2)
        {
            string dir = h.NewFolder(name);
            v1 = EngineKit.Bytes(2000, 9);
            v2 = EngineKit.Bytes(2500, 10);
            file = EngineKit.Write(dir, "doc.txt", v1);
            Task t = k.AddTask(dir);
            k.Run(t);
            File.WriteAllBytes(file, v2);
            File.SetLastWriteTime(file, DateTime.Now.AddSeconds(10));
            k.Run(t);
            Assert.Equal(2, k.Versions(file).Count);
            return t;
        }

        // J28: deleting a version takes it off the service's list and its bytes off the used space;
        // once the newest is deleted too the file is gone, and the next run sends it again.
        [Fact]
        public void DeleteFiles_RemovesVersionsAndFreesSpace()
        {
            string file;
            Task t = TwoVersions("delete", out file, out _, out _);
            try
            {
                DownFileInfo d = k.Listed(file);
                h.Main.updateLimits();
                long used = Config.Cfg.Limits.DiskSpaceUsed;
                h.Main.deleteFiles(new List<RecoverFileInfo> { new RecoverFileInfo(d, d.Versions[0]) });
                used -= d.Versions[0].RealSize;
                Assert.Equal(used, Config.Cfg.Limits.DiskSpaceUsed);
                d = k.Listed(file);
                Assert.Equal(-1, Assert.Single(d.Versions).IDReal);

                h.Main.deleteFiles(new List<RecoverFileInfo> { new RecoverFileInfo(d) });
                Assert.Null(k.Listed(file));
                Assert.Equal(used - d.RealSize, Config.Cfg.Limits.DiskSpaceUsed);

                k.Run(t);
                Assert.NotNull(k.Listed(file));
            }
            finally
            {
                k.Remove(t);
            }
        }

        // J26: restoring the newest version flat into a folder and to its own place gives the
        // bytes back; an older version gives the older content; a wrong key restores nothing.
        [Fact]
        public void RecoverFiles_FlatOriginalAndOlderVersion()
        {
            string file;
            byte[] v1, v2;
            Task t = TwoVersions("restore", out file, out v1, out v2);
            try
            {
                DownFileInfo d = k.Listed(file);
                string flat = h.NewFolder("flat"), older = h.NewFolder("older");
                k.Recover(new RecoverFileInfo(d), RecoveryType.Flat, flat, Path.Combine(flat, "doc.txt"), v2);
                k.Recover(new RecoverFileInfo(d, d.Versions[0]), RecoveryType.Flat, older, Path.Combine(older, "doc.txt"), v1);
                File.Delete(file);
                k.Recover(new RecoverFileInfo(d), RecoveryType.Original, null, file, v2);

                // A wrong key writes nothing (no garbled or empty file).
                string wrong = h.NewFolder("wrongkey");
                byte[] key = Config.Cfg.Settings.CipherKey;
                Config.Cfg.Settings.CipherKey = System.Text.Encoding.ASCII.GetBytes("fedcba9876543210");
                try
                {
                    RecoverFileInfo newest = new RecoverFileInfo(d);
                    h.Main.recoverFiles(new Dictionary<int, RecoverFileInfo> { { newest.FileID, newest } }, RecoveryType.Flat, wrong);
                    FieldInfo current = typeof(FileRecovery).GetField("current", BindingFlags.NonPublic | BindingFlags.Instance);
                    ClientHarness.WaitFor(() => current.GetValue(FileRecovery.Instance) == null, 20);
                }
                finally
                {
                    Config.Cfg.Settings.CipherKey = key;
                }
                Assert.False(File.Exists(Path.Combine(wrong, "doc.txt")));
            }
            finally
            {
                k.Remove(t);
            }
        }
    }
}
