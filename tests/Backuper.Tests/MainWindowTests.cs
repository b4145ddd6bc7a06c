/*
 * Drives the client's main window from xUnit facts through the shared ClientHarness, reaching
 * private controls, fields and protected On* handlers by reflection through Field, Click and
 * direct GetMethod calls. Every read or action on the window goes through h.UI so it runs on the
 * window's thread. Service-side state is staged by writing the harness's accounts.txt and
 * messages.txt, and updateLimits is then called so the client picks it up. Facts that add tasks,
 * messages or settings undo them in finally blocks, because the window, Config.Cfg and the service
 * files stay shared by every test in the "client" collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using backuper_client;
using Xunit;
using Task = backuper_client.Task;

namespace Backuper.Tests
{
    /// <summary>
    /// The main window's jobs (task list, tray, event log, quota and account state, window lock,
    /// message center, task deletion, logs) driven through the running program's window.
    /// </summary>
    [Collection("client")]
    public class MainWindowTests
    {
        /// <summary>
        /// Covers private and public instance members alike, so Field, Click and the handler
        /// invocations find designer-made controls and protected On* methods; static members are
        /// not included, which is why the Icons resource field is looked up with its own flags.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        /// <summary>
        /// Injected by xUnit from the "client" collection fixture; it supplies Window, Main, the
        /// service data folder, new temporary folders, form waiting and the h.UI marshalling used
        /// throughout.
        /// </summary>
        private readonly ClientHarness h;

        public MainWindowTests(ClientHarness h)
        {
            this.h = h;
        }

        // ---------- J1 start ----------

        // The shell extension is registered from the program's own folder, not from the working
        // directory; without regsvr32 (as here) the registration fails quietly.
        [Fact]
        public void Start_RegistersTheShellExtensionFromTheProgramFolder()
        {
            // The regsvr32 script gets its own folder and the working directory is a separate
            // folder holding a decoy ABEx.dll, so the assertion can tell which folder the
            // registration path was built from.
            string bin = h.NewFolder("regsvr32"), work = h.NewFolder("cwd"), args = Path.Combine(bin, "args");
            string script = Path.Combine(bin, "regsvr32.exe"), path = Environment.GetEnvironmentVariable("PATH"), cwd = Environment.CurrentDirectory;
            // The script writes whatever arguments it receives into the args file, so the
            // assertion compares the exact argument list passed to it.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" > '" + args + "'\n");
            // chmod makes the script executable; WaitForExit keeps the registration from starting
            // before the permission change is done.
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            File.WriteAllText(Path.Combine(work, "ABEx.dll"), "");
            MethodInfo register = typeof(MainWindow).GetMethod("RegisterContextMenu", Any);
            try
            {
                // With the working directory on the decoy folder, a path resolved against it would
                // differ from the expected path under BaseDirectory.
                Environment.CurrentDirectory = work;
                // Prepending bin puts the script ahead of everything else on the search path.
                Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
                register.Invoke(h.Window, null);
                // Expected argument is "/s " plus the DLL path under the program's BaseDirectory,
                // e.g. "/s /app/bin/ABEx.dll" when the program runs from /app/bin.
                Assert.Equal("/s " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ABEx.dll"), File.ReadAllText(args).Trim());
                Environment.SetEnvironmentVariable("PATH", path);
                // With the original PATH back, no regsvr32 is found; this call must still return
                // normally, since Invoke would surface any exception as a
                // TargetInvocationException and fail the test.
                register.Invoke(h.Window, null);
            }
            finally { Environment.SetEnvironmentVariable("PATH", path); Environment.CurrentDirectory = cwd; }
        }

        // ---------- J2 task list ----------

        [Fact]
        public void TaskList_AddedTaskShowsOneRowWithItsColumns()
        {
            // NewTask gives a unique name and an on-request schedule, so the row can be found by
            // ID and its schedule column shows the request-only text.
            Task t = NewTask("J2");
            // Two preset filters are set so the filter column must show their localized names
            // joined with ", " in this order.
            t.setPresetFilters(new List<PresetFilter> { PresetFilter.Dokumenty, PresetFilter.Fotki });
            try
            {
                h.Main.addTask(t);
                // Cell values are copied out on the UI thread; Rows filters the grid by the ID in
                // column 7, so Single confirms addTask produced exactly one row for this task.
                object[][] rows = h.UI(() => Rows(t).Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()).ToArray());
                Assert.Single(rows);
                // Column 0 must be the very icon instance stored under "normal" in the window's
                // icons dictionary, compared by reference.
                Assert.Same(Field<Dictionary<string, System.Drawing.Icon>>(h.Window, "icons")["normal"], rows[0][0]);
                Assert.Equal(t.Name, rows[0][1]);
                Assert.Equal(S("PresetFilterDokumenty") + ", " + S("PresetFilterFotki"), rows[0][2]);
                // A task that never ran shows the never-run text in column 3.
                Assert.Equal(S("TLRSNeverRun"), rows[0][3]);
                Assert.Equal(S("WIZtimeRequestOnly"), rows[0][4]);
                Assert.Equal(t.ID.ToString(), rows[0][7]);
            }
            finally { Remove(t); }
        }

        // Delete, run and log act on the selected rows; a refresh of the list (any task added,
        // edited or finished) must keep the user's selection on the same task.
        [Fact]
        public void TaskList_RefreshKeepsTheSelectedTask()
        {
            // Two tasks are needed: after updateList rebuilds the rows, the selection must still
            // be on b and not fall back to another row.
            Task a = NewTask("J2sel-a"), b = NewTask("J2sel-b");
            try
            {
                h.Main.addTask(a);
                h.Main.addTask(b);
                h.Window.selectTask(b);
                h.Window.updateList();
                // Exactly one row may be selected, and its column 7 must hold b's ID.
                Assert.Equal(new[] { b.ID.ToString() }, h.UI(() => Grid().SelectedRows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[7].Value).ToArray()));
            }
            finally { Remove(a); Remove(b); }
        }

        // ---------- J3 tray ----------

        [Fact]
        public void Tray_PauseShowsThePausedIconAndResumeTheNormalOne()
        {
            // The static ResourceManager field behind Icons; swapping it makes every Icons
            // property read its object through SameObjects.
            FieldInfo rm = typeof(Icons).GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static);
            ResourceManager original = Icons.ResourceManager;
            rm.SetValue(null, new SameObjects(original));   // blank art: tell the icons apart by instance
            Button pause = Field<Button>(h.Window, "btnPause");
            try
            {
                // BeginInvoke queues the click so h.UI returns before the PauseDialog can block
                // the window thread; the dialog is then picked up by WaitForForm.
                h.UI(() => h.Window.BeginInvoke((Action)pause.PerformClick));
                PauseDialog pd = h.WaitForForm<PauseDialog>(10);
                // Choosing the 15-minute option and pressing OK starts the pause; WaitFor then
                // polls until Main reports UserPaused.
                h.UI(() => { Field<RadioButton>(pd, "btnPause15").Checked = true; Field<Button>(pd, "btnPauseOK").PerformClick(); });
                ClientHarness.WaitFor(() => h.Main.UserPaused, 10);
                // Assert.Same can only pass because SameObjects caches: each Icons property read
                // gets the one stored object for its name.
                Assert.Same(Icons.task_paused_tray, h.UI(() => Field<NotifyIcon>(h.Window, "notifyIcon1").Icon));

                // While paused the button resumes directly, with no dialog, so PerformClick
                // completes inside this UI call and the state can be checked right after.
                h.UI(() => pause.PerformClick());
                Assert.False(h.Main.Paused);
                Assert.Same(Icons.auto_backup_tray, h.UI(() => Field<NotifyIcon>(h.Window, "notifyIcon1").Icon));
            }
            finally
            {
                // Resumes only if an assertion left the client paused, then puts the original
                // resource manager back so later tests get the real icons.
                if (h.Main.Paused) h.Main.unPause();
                rm.SetValue(null, original);
            }
        }

        [Fact]
        public void Tray_ClosingHidesTheWindowToTheTrayAndTheTrayMenuBringsItBack()
        {
            // Close must be intercepted: the window only hides, stays undisposed, and the
            // application is not marked as closing.
            MainWindow w = h.Window;
            h.UI(() => w.Close());
            Assert.False(h.UI(() => w.Visible));
            Assert.False(w.IsDisposed || h.Main.ApplicationIsClosing);
            // Hiding to the tray opens a MinimalizationInfoForm; it is kept so it can be closed at
            // the end.
            Form info = h.WaitForForm<MinimalizationInfoForm>(10);

            // The tray menu's show item must make this same window visible again.
            h.UI(() => Field<ToolStripMenuItem>(w, "showWindowToolStripMenuItem").PerformClick());
            Assert.True(h.UI(() => w.Visible));
            // The info form may already have closed on its own, hence the IsDisposed check.
            h.UI(() => { if (!info.IsDisposed) info.Close(); });
        }

        // ---------- J4 event log ----------

        [Fact]
        public void EventLog_NewEventsAppearLiveNewestFirst()
        {
            // GUID suffixes keep these messages distinct from events other tests wrote into the
            // shared MainLog.
            string older = "J4 older " + Guid.NewGuid(), newer = "J4 newer " + Guid.NewGuid();
            Config.Cfg.MainLog.addEvent(older, MainLogEventStatus.Info);
            Config.Cfg.MainLog.addEvent(newer, MainLogEventStatus.Warning);
            // No refresh is called: the grid must already show both events, read from column 2 of
            // MainLogView.
            List<string> shown = h.UI(() => LogMessages());
            Assert.Contains(newer, shown);
            // Newest first means the message added later has the smaller row index.
            Assert.True(shown.IndexOf(newer) < shown.IndexOf(older));
        }

        // The status filter must hold while new events come in: addEvent rebuilds the list with
        // the filter in use.
        [Fact]
        public void EventLog_StatusFilterHoldsForLiveEvents()
        {
            string error = "J4 error " + Guid.NewGuid(), info = "J4 info " + Guid.NewGuid(), error2 = "J4 error2 " + Guid.NewGuid();
            try
            {
                Config.Cfg.MainLog.addEvent(error, MainLogEventStatus.Error);
                // The Error filter is applied after the first error exists; the addEvent calls
                // that follow are the live events that must respect it.
                h.Window.populateMainLogList(MainLogEventStatus.Error);
                Config.Cfg.MainLog.addEvent(info, MainLogEventStatus.Info);
                Config.Cfg.MainLog.addEvent(error2, MainLogEventStatus.Error);
                List<string> shown = h.UI(() => LogMessages());
                Assert.Contains(error, shown);
                Assert.Contains(error2, shown);
                Assert.DoesNotContain(info, shown);
                // Each shown message must be one of the log's error messages, so no event of
                // another status slips into the filtered grid.
                List<string> errors = Config.Cfg.MainLog.getEvents(MainLogEventStatus.Error).Select(e => e.Message).ToList();
                Assert.True(shown.All(errors.Contains));
            }
            finally { h.Window.populateMainLogList(MainLogEventStatus.All); }
        }

        // ---------- J5 quota and account state ----------

        [Fact]
        public void Quota_PanelShowsUsedAndAvailableFromTheService()
        {
            try
            {
                // The account line carries login, password and a size in bytes: 209715200 bytes is
                // 200 MiB, which must appear as the available space.
                SetAccount(ClientHarness.Login + " " + ClientHarness.Password + " 209715200");
                h.Main.updateLimits();
                // Expected text is the lblDisk format string filled with the used space from
                // Config.Cfg.Limits and the 200 MiB size, both through
                // SizeConverter.bytesToString, so it matches the window's own formatting.
                string expected = string.Format(S("lblDisk"), SizeConverter.bytesToString(Config.Cfg.Limits.DiskSpaceUsed), SizeConverter.bytesToString(209715200));
                Assert.Equal(expected, h.UI(() => Field<Label>(h.Window, "lblDisk").Text));
                // updateLimits must also reveal the stats panel.
                Assert.True(h.UI(() => Field<Panel>(h.Window, "statsPanel").Visible));
            }
            finally { RestoreAccount(); }
        }

        [Fact]
        public void Account_StateFromTheServiceShowsItsPanel()
        {
            // panels and states are paired by index; the state written into the account line
            // decides which single panel may be visible.
            string[] panels = { "panel_AccountNotActivated", "panel_AccountBusinessBanned", "panel_AccountBusinessBlocked" };
            string[] states = { "notactivated", "banned", "blocked" };
            try
            {
                for (int i = 0; i < states.Length; i++)
                {
                    // 104857600 bytes is 100 MiB, the same size RestoreAccount writes; the fourth
                    // field is "free" and the fifth the state under test.
                    SetAccount(ClientHarness.Login + " " + ClientHarness.Password + " 104857600 free " + states[i]);
                    h.Main.updateLimits();
                    bool[] shown = h.UI(() => panels.Select(p => Field<Panel>(h.Window, p).Visible).ToArray());
                    // Expected visibility is true only at index i, e.g. for "banned" the pattern
                    // false, true, false.
                    Assert.Equal(panels.Select((p, j) => j == i).ToArray(), shown);
                    // While a state panel is shown, tableLayoutPanel4, which Locked also treats as
                    // the open window's content, stays hidden.
                    Assert.False(h.UI(() => Field<TableLayoutPanel>(h.Window, "tableLayoutPanel4").Visible));
                }
            }
            finally { RestoreAccount(); }
            // Once RestoreAccount clears the state the content is back, and with ProtectMainWindow
            // off the security panel must stay hidden.
            Assert.True(h.UI(() => Field<TableLayoutPanel>(h.Window, "tableLayoutPanel4").Visible));
            Assert.False(h.UI(() => Field<Panel>(h.Window, "panel_mw_security").Visible));
        }

        // ---------- J6 window lock ----------

        [Fact]
        public void Lock_ProtectedWindowOpensOnlyWithTheRightPassword()
        {
            // Config.Cfg.Settings is shared; the finally block turns protection off and unlocks so
            // later tests see an open window.
            Config.Cfg.Settings.ProtectMainWindow = true;
            try
            {
                // Hide then Show makes the window run its showing logic again, which is when the
                // protection setting takes effect.
                h.UI(() => { h.Window.Hide(); h.Window.Show(); });
                Assert.True(Locked());
                Assert.True(h.UI(() => Field<Panel>(h.Window, "panel_mw_security_prompt").Visible));

                // A wrong password leaves the window locked and makes label_mw_security_t2
                // visible.
                Unlock("wrong");
                Assert.True(Locked());
                Assert.True(h.UI(() => Field<Label>(h.Window, "label_mw_security_t2").Visible));

                Unlock(ClientHarness.Password);
                Assert.False(Locked());
            }
            finally { Config.Cfg.Settings.ProtectMainWindow = false; Unlock(ClientHarness.Password); }
        }

        // A blocked account hides the password prompt behind its own panel; once the service
        // lets the account in again, a protected window must still ask for the password (and
        // show the prompt, not the stale blocked panel), and the password must open it.
        [Fact]
        public void Lock_AfterABlockedAccountIsLetInTheLockAsksForThePassword()
        {
            Config.Cfg.Settings.ProtectMainWindow = true;
            try
            {
                SetAccount(ClientHarness.Login + " " + ClientHarness.Password + " 104857600 free blocked");
                h.Main.updateLimits();
                Assert.True(h.UI(() => Field<Panel>(h.Window, "panel_AccountBusinessBlocked").Visible));
                // RestoreAccount calls updateLimits; with protection still on, this must swap the
                // blocked panel for the password prompt.
                RestoreAccount();

                Assert.True(Locked());
                Assert.False(h.UI(() => Field<Panel>(h.Window, "panel_AccountBusinessBlocked").Visible));
                Assert.True(h.UI(() => Field<Panel>(h.Window, "panel_mw_security_prompt").Visible));
                Unlock(ClientHarness.Password);
                Assert.False(Locked());
            }
            finally { RestoreAccount(); Config.Cfg.Settings.ProtectMainWindow = false; Unlock(ClientHarness.Password); }
        }

        // ---------- J7 message center ----------

        [Fact]
        public void Messages_FromTheServiceLandInTheInboxOnceAndAreListed()
        {
            // messages.txt lines are tab-separated target, subject and text, with the login as
            // target for a private message and * for a global one; GUIDs keep the subjects unique.
            string priv = "J7 private " + Guid.NewGuid(), glob = "J7 global " + Guid.NewGuid();
            File.AppendAllText(Path.Combine(h.ServiceData, "messages.txt"),
                ClientHarness.Login + "\t" + priv + "\tprivate text\n*\t" + glob + "\tglobal text\n");
            try
            {
                // updateLimits runs twice so that a second fetch of the same messages can be seen
                // not to duplicate them: each subject must be in the inbox exactly once.
                h.Main.updateLimits();
                h.Main.updateLimits();
                Assert.Equal(1, Inbox().Count(m => m.Subject == priv));
                Assert.Equal(1, Inbox().Count(m => m.Subject == glob));

                // Click raises OnClick directly, so the picture box reacts as if clicked with the
                // mouse.
                h.UI(() => Click(Field<PictureBox>(h.Window, "pictureBox_msg_btn")));
                Assert.True(h.UI(() => Field<Panel>(h.Window, "panel_inbox").Visible));
                // Column 3 of MessageCenter is the subject; Single also fails if the private
                // message were listed twice.
                DataGridViewRow row = h.UI(() => Field<DataGridView>(h.Window, "MessageCenter").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[3].Value == priv));
                // An unread message is drawn in a bold font.
                Assert.True(h.UI(() => row.Cells[3].Style.Font.Bold));
                // Subjects are the second tab-separated field of each line in messages.txt; every
                // row listed in MessageCenter must be one of them.
                string[] sent = File.ReadAllLines(Path.Combine(h.ServiceData, "messages.txt")).Where(l => l.Contains("\t")).Select(l => l.Split('\t')[1]).ToArray();
                Assert.All(h.UI(() => Field<DataGridView>(h.Window, "MessageCenter").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[3].Value).ToList()), s => Assert.Contains(s, sent));
                // pictureBox9 closes the inbox panel.
                h.UI(() => Click(Field<PictureBox>(h.Window, "pictureBox9")));
                Assert.False(h.UI(() => Field<Panel>(h.Window, "panel_inbox").Visible));
            }
            finally
            {
                // Takes the test's messages out of the saved inbox, persists that, and refreshes
                // the grid so later tests start from the previous inbox.
                Config.Cfg.Settings.MsgCenter.Inbox.RemoveAll(m => m.Subject == priv || m.Subject == glob);
                Config.Cfg.saveSettings();
                h.UI(() => h.Window.MessageCenter_Refresh());
            }
        }

        // J7: while the inbox holds an unread message the inbox button blinks; reading it (the
        // "more" cell) and closing the inbox stops the blinking.
        [Fact]
        public void Messages_UnreadMessageBlinksTheInboxButtonUntilRead()
        {
            string subject = "J7 blink " + Guid.NewGuid();
            File.AppendAllText(Path.Combine(h.ServiceData, "messages.txt"), ClientHarness.Login + "\t" + subject + "\ttext\n");
            // Messages already unread are marked read first, so only the test's new message can
            // start the blinking; finally flags them unread again.
            List<SMessage> unread = Inbox().Where(m => !m.Readed).ToList();
            unread.ForEach(m => m.Readed = true);
            PictureBox button = Field<PictureBox>(h.Window, "pictureBox_msg_btn"), close = Field<PictureBox>(h.Window, "pictureBox9");
            // Blinking means MessageCenterTimer is enabled; a null timer counts as not blinking.
            Func<bool> blinking = () => h.UI(() => Field<System.Timers.Timer>(h.Window, "MessageCenterTimer")?.Enabled == true);
            try
            {
                // Opening and closing the inbox with nothing unread must leave the timer off, the
                // baseline before the new message is fetched.
                h.UI(() => { Click(button); Click(close); });
                Assert.False(blinking());
                h.Main.updateLimits();
                Assert.True(blinking());

                h.UI(() =>
                {
                    Click(button);
                    DataGridView grid = Field<DataGridView>(h.Window, "MessageCenter");
                    int row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[3].Value == subject).Index;
                    // Column 4 is the "more" cell; raising OnCellContentClick there reads the
                    // message.
                    typeof(DataGridView).GetMethod("OnCellContentClick", Any).Invoke(grid, new object[] { new DataGridViewCellEventArgs(4, row) });
                    // A second click on the inbox button closes the inbox again.
                    Click(button);
                });
                Assert.False(blinking());
            }
            finally
            {
                // Closes any WhitePanel forms still open, such as one shown while reading the
                // message, so none are left for other tests.
                h.UI(() => { foreach (WhitePanel p in Application.OpenForms.OfType<WhitePanel>().ToList()) p.Close(); });
                unread.ForEach(m => m.Readed = false);
                Config.Cfg.Settings.MsgCenter.Inbox.RemoveAll(m => m.Subject == subject);
                Config.Cfg.saveSettings();
                h.UI(() => h.Window.MessageCenter_Refresh());
            }
        }

        // ---------- J11 delete tasks ----------

        [Fact]
        public void Delete_DialogCancelKeepsTheTaskAndDeleteShowsDeletingThenRemovesIt()
        {
            Task t = NewTask("J11");
            // The run log exists before the task is added, so its removal shows that deletion also
            // deletes the log.
            string log = WriteLog(t.LogName, "run log");
            try
            {
                h.Main.addTask(t);
                DeleteDialog dd = OpenDeleteDialog(t);
                // The dialog must list exactly the selected task's name.
                Assert.Equal(new object[] { t.Name }, h.UI(() => Field<ListBox>(dd, "listBox_tasks").Items.Cast<object>().ToArray()));
                h.UI(() => Field<Button>(dd, "button_cancel").PerformClick());
                // Cancel only hides the dialog; the task must remain the same instance and its log
                // must still be on disk.
                ClientHarness.WaitFor(() => !h.UI(() => dd.Visible), 10);
                Assert.Same(t, h.Main.getTaskByID(t.ID));
                Assert.True(File.Exists(log));

                dd = OpenDeleteDialog(t);
                // The row is read in the same UI call as the delete click, before the window
                // thread can handle the finished deletion, so the brief deleting state is what
                // gets observed.
                object[] cells = h.UI(() => { Field<Button>(dd, "button_delete").PerformClick(); return Rows(t).Single().Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray(); });
                Assert.Same(Field<Dictionary<string, System.Drawing.Icon>>(h.Window, "icons")["deleting"], cells[0]);
                Assert.Equal(S("MWMTL_TaskIsDeleting"), cells[4]);

                // Deletion finishes in the background; WaitFor polls until both the task and its
                // row are gone, after which the log file must be gone too.
                ClientHarness.WaitFor(() => h.Main.getTaskByID(t.ID) == null && h.UI(() => Rows(t).Count == 0), 20);
                Assert.False(File.Exists(log));
            }
            finally { Remove(t); }
        }

        // ---------- J14 long-transfer notice ----------

        // A second long-transfer notice replaces the panel that is still open.
        [Fact]
        public void LongTransfer_NoticeReplacesTheOpenPanel()
        {
            Task t = NewTask("J14long");
            // The user's setting is kept and forced off so the panel can appear; finally restores
            // it.
            bool dontShow = Config.Cfg.Settings.DoNotShowTrayMsgPanel;
            Config.Cfg.Settings.DoNotShowTrayMsgPanel = false;
            // Panels are found by form name among Application.OpenForms, read on the UI thread.
            Func<List<Form>> panels = () => h.UI(() => Application.OpenForms.Cast<Form>().Where(f => f.Name == "TrayMsgPanel").ToList());
            try
            {
                // runningTask registers t as the running task before the notices; taskEnded in
                // finally undoes that.
                h.Window.runningTask(t);
                // A 2-hour (7200) notice opens one panel; the 6-hour (21600) notice after it must
                // leave a single panel that is a different form.
                h.Window.longSendigTaskNotifier(2 * 3600, 100);
                Form first = panels().Single();
                h.Window.longSendigTaskNotifier(6 * 3600, 100);
                Assert.NotSame(first, Assert.Single(panels()));
            }
            finally
            {
                panels().ForEach(f => h.UI(() => f.Close()));
                Config.Cfg.Settings.DoNotShowTrayMsgPanel = dontShow;
                h.Window.taskEnded(String.Empty, false);
            }
        }

        // ---------- J18 logs ----------

        [Fact]
        public void Logs_ViewerShowsEachSelectedTasksLog()
        {
            Task withLog = NewTask("J18log"), without = NewTask("J18none");
            // Only one task gets a log file; the other must show the empty-log text.
            WriteLog(withLog.LogName, "line one of the J18 log");
            try
            {
                h.Main.addTask(withLog);
                h.Main.addTask(without);
                // Both tasks' rows are selected, so the viewer must open one tab for each.
                h.UI(() => { foreach (DataGridViewRow r in Rows(withLog).Concat(Rows(without))) r.Selected = true; });
                ToolStripMenuItem showLog = Field<ToolStripMenuItem>(h.Window, "pokazLogtoolStripMenuItem");
                // The click is queued because it opens LogViewer, which could otherwise block this
                // UI call.
                h.UI(() => h.Window.BeginInvoke((Action)showLog.PerformClick));
                LogViewer lv = h.WaitForForm<LogViewer>(10);
                // Tabs are keyed by their text, the task name; each tab's first control holds the
                // log text.
                Dictionary<string, string> texts = h.UI(() => Field<TabControl>(lv, "tabControl_logs").TabPages.Cast<TabPage>().ToDictionary(p => p.Text, p => p.Controls[0].Text));
                h.UI(() => lv.Close());
                Assert.Equal(2, texts.Count);
                Assert.Contains("line one of the J18 log", texts[withLog.Name]);
                Assert.Equal(S("LogViewer_empty"), texts[without.Name]);
            }
            finally { withLog.deleteLog(); Remove(withLog); Remove(without); }
        }

        [Fact]
        public void Logs_UnsentFilesNoticeOpensShortLogAndSendAgainRunsTheTask()
        {
            Task t = NewTask("J18short");
            // Both flags together with the short log file make the unsent-files notice appear once
            // the task is added and supply the listed file name.
            t.NotifyNotSendedFiles = true;
            t.NotAllFilesWhereSent = true;
            string shortLog = WriteLog(t.ShortLogName, "notsent-J18.txt");
            try
            {
                h.Main.addTask(t);
                Panel notice = Field<Panel>(h.Window, "panel_notSendedFilesNotification");
                Assert.True(h.UI(() => notice.Visible));
                // The click is queued because it opens ShortLogViewer, which could otherwise block
                // this UI call.
                h.UI(() => h.Window.BeginInvoke((Action)(() => Click(notice))));
                ShortLogViewer sv = h.WaitForForm<ShortLogViewer>(10);
                string text = h.UI(() => Field<TextBox>(sv, "textBox_files").Text);
                Assert.Contains(t.Name, text);
                Assert.Contains("notsent-J18.txt", text);

                h.UI(() => Field<Button>(sv, "button_sendAgain").PerformClick());
                // Send again runs the task; the run is over once LastRun is set and the state is
                // back to Idle, so this wait is the longest in the file.
                ClientHarness.WaitFor(() => t.LastRun != DateTime.MinValue && t.State == TaskState.Idle, 60);
                // After the run the short log is deleted and the flag cleared, which must hide the
                // notice.
                ClientHarness.WaitFor(() => !File.Exists(shortLog) && !t.NotAllFilesWhereSent, 10);
                Assert.False(h.UI(() => notice.Visible));
            }
            finally { t.deleteLog(); t.deleteShortLog(); Remove(t); }
        }

        // ---------- J24 feedback ----------

        // Resting the mouse on the feedback link of the active window opens the feedback popup
        // (Xvfb has no window manager to activate the window, so the test raises Activated).
        [Fact]
        public void Feedback_HoverOnTheLinkOpensThePopup()
        {
            Control link = Field<Control>(h.Window, "linkLabel_feedback");
            // The popup is the window's own form instance, so cleanup hides it rather than closing
            // it.
            Form popup = Field<Form>(h.Window, "FeedbackForm");
            try
            {
                h.UI(() =>
                {
                    // Activated is raised before the mouse enters the link because the popup opens
                    // on hover only for the active window.
                    typeof(Form).GetMethod("OnActivated", Any).Invoke(h.Window, new object[] { EventArgs.Empty });
                    typeof(Control).GetMethod("OnMouseEnter", Any).Invoke(link, new object[] { EventArgs.Empty });
                });
                ClientHarness.WaitFor(() => h.UI(() => popup.Visible), 10);
            }
            finally { h.UI(() => popup.Hide()); }
        }

        // ---------- helpers ----------

        private static string S(string key)
        {
            // Reads localized strings through the client's own resource manager, so expectations
            // follow the UI language in use.
            return Config.Cfg.RM.GetString(key);
        }

        /// <summary>A task that runs only on request and has no start time, so the scheduler leaves it alone.</summary>
        private static Task NewTask(string name)
        {
            // The name gets the first 8 hex digits of a GUID, e.g. "J2 3f9a0c1d", so tasks from
            // repeated runs are told apart.
            return new Task(name + " " + Guid.NewGuid().ToString("N").Substring(0, 8), Int32.MaxValue, default(DateTime));
        }

        /// <summary>
        /// Returns early when the task is no longer in Config.Cfg.Tasks, as after a finished
        /// delete, so saving and refreshing happen only when something was removed.
        /// </summary>
        private void Remove(Task t)
        {
            // On the window's thread: the task list reads the list without a lock.
            if (!h.UI(() => { lock (Config.Cfg.Tasks) return Config.Cfg.Tasks.Remove(t); })) return;
            // Persists the shorter list and rebuilds the grid so the row disappears.
            Config.Cfg.saveAllTasks();
            h.Window.updateList();
        }

        private DataGridView Grid()
        {
            return Field<DataGridView>(h.Window, "mainTaskList");
        }

        private List<DataGridViewRow> Rows(Task t)
        {
            // Matches rows by the ID text in column 7; Convert.ToString turns a null cell into an
            // empty string instead of throwing.
            return Grid().Rows.Cast<DataGridViewRow>().Where(r => Convert.ToString(r.Cells[7].Value) == t.ID.ToString()).ToList();
        }

        private List<string> LogMessages()
        {
            // Column 2 of the event grid holds the message.
            return Field<DataGridView>(h.Window, "MainLogView").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[2].Value)).ToList();
        }

        private static string WriteLog(string name, string text)
        {
            // Logs go in a logs folder under AppDataDir; CreateDirectory does nothing when the
            // folder already exists.
            Directory.CreateDirectory(Config.Cfg.AppDataDir + "logs\\");
            string path = Config.Cfg.AppDataDir + "logs\\" + name;
            // Writes the text plus a newline and returns the full path for File.Exists checks.
            File.WriteAllText(path, text + Environment.NewLine);
            return path;
        }

        private static List<SMessage> Inbox()
        {
            // ToList copies the inbox, so callers enumerate a snapshot while the client may still
            // change the list.
            return Config.Cfg.Settings.MsgCenter.Inbox.ToList();
        }

        private DeleteDialog OpenDeleteDialog(Task t)
        {
            // The task is selected first because the delete item acts on the selected rows; the
            // click is queued so a blocking dialog cannot stall this call.
            h.Window.selectTask(t);
            ToolStripMenuItem del = Field<ToolStripMenuItem>(h.Window, "skasujToolStripMenuItem");
            h.UI(() => h.Window.BeginInvoke((Action)del.PerformClick));
            return h.WaitForForm<DeleteDialog>(10);
        }

        private string AccountsFile
        {
            get { return Path.Combine(h.ServiceData, "accounts.txt"); }
        }

        private void SetAccount(string line)
        {
            // Replaces the whole accounts file, dropping any line written earlier.
            File.WriteAllText(AccountsFile, line + "\n");
        }

        /// <summary>Puts the harness's account line back and lets the window see it.</summary>
        private void RestoreAccount()
        {
            // 100 MiB and no plan or state fields: the harness's usual account, which updateLimits
            // then applies to the window.
            SetAccount(ClientHarness.Login + " " + ClientHarness.Password + " 104857600");
            h.Main.updateLimits();
        }

        private bool Locked()
        {
            // Locked needs both conditions: the security panel shown and the content panel hidden.
            return h.UI(() => Field<Panel>(h.Window, "panel_mw_security").Visible && !Field<TableLayoutPanel>(h.Window, "tableLayoutPanel4").Visible);
        }

        private void Unlock(string password)
        {
            // Types the password and presses OK in one UI call; a wrong password leaves the window
            // locked.
            h.UI(() => { Field<TextBox>(h.Window, "textBox_mw_security").Text = password; Field<Button>(h.Window, "button_mw_security_ok").PerformClick(); });
        }

        private static T Field<T>(object o, string name)
        {
            // A missing field name makes GetValue throw NullReferenceException and a wrong type
            // InvalidCastException, failing the test at the lookup.
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        /// <summary>Raises a control's Click as a mouse click on it does.</summary>
        private static void Click(Control c)
        {
            // OnClick is protected, hence reflection; it fires the Click handlers without any
            // mouse events.
            typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>Hands out one object per resource name (all icons share the blank art).</summary>
        private sealed class SameObjects : ResourceManager
        {
            private readonly ResourceManager inner;
            /// <summary>
            /// Maps each resource name to the first object returned for it; the lock guards it
            /// because icons may be requested from more than one thread.
            /// </summary>
            private readonly Dictionary<string, object> cache = new Dictionary<string, object>();

            public SameObjects(ResourceManager inner)
            {
                this.inner = inner;
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                lock (cache)
                {
                    object o;
                    // The first request for a name loads the object from the inner manager and
                    // stores it; later requests return that instance, so two reads of
                    // Icons.task_paused_tray yield one object.
                    if (!cache.TryGetValue(name, out o)) cache[name] = o = inner.GetObject(name, culture);
                    return o;
                }
            }

            public override object GetObject(string name)
            {
                // The null culture is passed on to the culture-taking overload, which hands it to
                // the inner manager.
                return GetObject(name, null);
            }
        }
    }
}
