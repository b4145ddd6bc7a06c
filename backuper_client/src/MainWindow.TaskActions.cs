/*
 * Drives the task side of the main window: it keeps each task-list row's icon and status text in
 * step with its task, shows transfer progress and disk usage, and runs the run, edit, delete,
 * pause, log and close commands. Grid rows are tied to tasks only through the numeric task ID held
 * in cell 7, which every lookup parses. Public notifiers such as progressUpdate, taskEnded,
 * updateList, unPause and selectTask may be called off the UI thread, so they marshal onto it with
 * a blocking Invoke and swallow any exception. Shell requests to create or edit a task share
 * wizardContext, selectorContext and contextPendingPaths, so requests that arrive while a dialog
 * is open are merged into it. Closing the window only hides it until cancelClose is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using backuper_client.Forms;

namespace backuper_client {
    partial class MainWindow : Form {

        /// <summary>
        /// Refreshes one task's row. A null task refreshes every row's icon instead. The icon
        /// follows a fixed priority: offline beats user-paused, and user-paused beats the task
        /// state.
        /// </summary>
        private void updateIconD(Task task) {
            if (task == null) { updateAllIcons(); return; }
            String msg = String.Empty;
            Icon icon;

            if (main.UserPaused) icon = icons["paused"];
            else {
                if (task.State == TaskState.Running) icon = icons["uploading"];
                else if (task.State == TaskState.Pending) icon = icons["pending"];
                else if (task.State == TaskState.Deleting) icon = icons["deleting"];
                else icon = icons["normal"];
            }
             // Applied after the pause check, so the no-connection icon replaces even the paused
             // icon.
             if (!this.main.ApplicationOnLine) { icon = Icons.task_noconnection; }

            // The state and running-state pairs below never overlap, so at most one message is
            // picked. LoggingIn reuses the connecting text. When nothing matches, msg stays empty
            // and the row's status cell keeps its current text.
            if (task.State == TaskState.Running && task.RunningState == RunningTaskState.PreparingFiles)
                msg = Config.Cfg.RM.GetString("MWMTL_TaskPreparingFiles");
            if (task.State == TaskState.Running && task.RunningState == RunningTaskState.TransferingData)
                msg = Config.Cfg.RM.GetString("MWMTL_TaskIsRunngin");
            if (task.State == TaskState.Pending)
                msg = Config.Cfg.RM.GetString("MWMTL_TaskIsPending");
            if (task.State == TaskState.Running && task.RunningState == RunningTaskState.Connecting)
                msg = Config.Cfg.RM.GetString("MWMTL_TaskIsConnecting");
            if (task.State == TaskState.Running && task.RunningState == RunningTaskState.LoggingIn)
                msg = Config.Cfg.RM.GetString("MWMTL_TaskIsConnecting");
            if (task.State == TaskState.Deleting && task.RunningState == RunningTaskState.Deleting)
                msg = Config.Cfg.RM.GetString("MWMTL_TaskIsDeleting");

            foreach (DataGridViewRow r in mainTaskList.Rows) {
                // Cell 7 must hold the task ID as text. A null value or non-numeric text throws
                // here, and this method does not catch it.
                if (Int32.Parse(r.Cells[7].Value.ToString()) == task.ID) {
                    r.Cells[0].Value = icon;
                    if (msg != String.Empty)
                        r.Cells[4].Value = msg;

                    // A task being deleted gets the inactive options image, matching the click
                    // handler, which ignores rows whose task is Deleting.
                    if (task.State == TaskState.Deleting)
                        r.Cells[6].Value = Properties.Resources.opcje_inactive;
                }
            }
        }
        /// <summary>
        /// Uses the same icon priority as updateIconD for every row, but leaves the status text
        /// alone. Each task is looked up by the ID in cell 7. Any exception ends the loop silently,
        /// so rows after a failing one keep their old icons.
        /// </summary>
        private void updateAllIcons() {
            try {
                Task task;
                Icon icon;
                foreach (DataGridViewRow r in mainTaskList.Rows) {
                    task = main.getTaskByID(Int32.Parse(r.Cells[7].Value.ToString()));

                    if (main.UserPaused) icon = icons["paused"];
                    else {
                        if (task.State == TaskState.Running) icon = icons["uploading"];
                        else if (task.State == TaskState.Pending) icon = icons["pending"];
                        else if (task.State == TaskState.Deleting) icon = icons["deleting"];
                        else icon = icons["normal"];
                    }
                    
                    if (!this.main.ApplicationOnLine) { icon = Icons.task_noconnection; }

                    r.Cells[0].Value = icon;
                }
            }
            catch { }
        }

        /// <summary>
        /// Invoke blocks the caller until progressUpdateD has run on the UI thread. Called from the
        /// UI thread itself, as taskEndedD does, the handler runs directly. Exceptions from Invoke
        /// or from the handler are swallowed.
        /// </summary>
        public void progressUpdate(double progress, double speed, double eta, double avgspeed) {
            MainWindow.ProgressUpdateDelegate FormDelegate = new MainWindow.ProgressUpdateDelegate(progressUpdateD);
            try {
                Invoke(FormDelegate, new Object[] { progress, speed, eta, avgspeed });
            } catch { }
        }
        /// <summary>
        /// Fills the disk-usage bar and warning area from the account limits. It is reached only
        /// from progressUpdateD when a disk limit is set.
        /// </summary>
        private void updateNormal(double progress, double speed, double eta, double avgspeed) {
            // Both sizes are divided by 1024 before the ratio is taken, then Abs makes the result
            // non-negative and values over 100 are capped. For example, used 1,887,436,800 and
            // available 2,147,483,648 give 1,843,200 / 2,097,152 = 0.8789, so 87, which shows
            // orange.
            int val = (int)Math.Abs((double)(Config.Cfg.Limits.DiskSpaceUsed / 1024) / (double)(Config.Cfg.Limits.DiskSpaceAvailable / 1024) * 100.0);
            if (val > 100)
                val = 100;

            progressDisk.Value = val;

            // Resets the warning to its default state on every call, so the red case below must
            // run again each time to keep the warning visible.
            pictureBox6.Visible = false;
            limitsWarnLabel.Text = Config.Cfg.RM.GetString("MWlimitsWarnLabelDefault");
            limitsWarnLabel.Font = new System.Drawing.Font(limitsWarnLabel.Font.FontFamily, 12, System.Drawing.FontStyle.Regular);
            // Thresholds: 0 to 70 percent shows green, 71 to 90 orange, and above 90 red with the
            // warning icon and a smaller font that fits the longer disk warning text.
            if (val <= 70) progressDisk.ForeColor = System.Drawing.Color.Green;
            else if (val > 70 && val <= 90) progressDisk.ForeColor = System.Drawing.Color.Orange;
            else if (val > 90) {
                progressDisk.ForeColor = System.Drawing.Color.Red;
                pictureBox6.Visible = true;
                limitsWarnLabel.Font = new System.Drawing.Font(limitsWarnLabel.Font.FontFamily, 8, System.Drawing.FontStyle.Regular);
                limitsWarnLabel.Text = Config.Cfg.RM.GetString("MWlimitsWarnLabelDisk");
            }

            // Shows the capped integer percent, so the tooltip never exceeds 100 %.
            toolTip1.SetToolTip(progressDisk, progressDisk.Value.ToString() + " %");

            String usedDisk = SizeConverter.bytesToString(Config.Cfg.Limits.DiskSpaceUsed);
            String disk = SizeConverter.bytesToString(Config.Cfg.Limits.DiskSpaceAvailable);

            lblDisk.Text = String.Format(Config.Cfg.RM.GetString("lblDisk"), usedDisk, disk);
        }
        /// <summary>
        /// progress is a percentage (0 to 100) and speed is shown in KB/s. Everything runs inside
        /// one try, so an exception, such as a value outside the bar's range or a null currTask,
        /// skips every update after it, including the disk panel.
        /// </summary>
        private void progressUpdateD(double progress, double speed, double eta, double avgspeed) {
            try {
                taskProgressBar.Value = Convert.ToInt32(progress);
                lblPercent.Text = progress.ToString("#0.0") + "%";
                lblSpeed.Text = speed.ToString("#0.0") + " KB/s";
                // While progress is 0 no estimate is shown, and the remaining-time label keeps its
                // previous text.
                if (progress > 0)
                    lblRemain.Text = SizeConverter.secondsToTimeNotZero(eta);

                label1.Text = String.Format( Config.Cfg.RM.GetString("MWlabel1") , Config.Cfg.Settings.FileCount);

                // Transferred bytes are the percentage times the task size divided by 100. For
                // example, progress 25 with TaskSize 4,000,000 gives 100,000,000 / 100 = 1,000,000
                // bytes shown against the 4,000,000 total.
                lblKBprogresstotal.Text = SizeConverter.bytesToString(((Int64)((float)progress * currTask.TaskSize)) / 100L) + " / " + SizeConverter.bytesToString(currTask.TaskSize);

                // The running visuals appear only once bytes are moving (progress above 0), while
                // not paused and while the current task is still Running. So a final update after
                // the task ends does not bring them back.
                if (progress > 0 && !main.Paused && currTask.State == TaskState.Running) {
                    if (!progressPanel.Visible) progressPanel.Visible = true; if (!taskProgressBar.Visible) taskProgressBar.Visible = true; if (!button_cancelTask.Visible) button_cancelTask.Visible = true;

                    String msg = String.Empty;
                    msg = Config.Cfg.RM.GetString("MWMTL_TaskIsRunngin");

                    foreach (DataGridViewRow r in mainTaskList.Rows) {
                        if (Int32.Parse(r.Cells[7].Value.ToString()) == currTask.ID) {
                            if (msg != String.Empty)
                                r.Cells[4].Value = msg;
                        }
                    }
                    // Switches the bar from the indeterminate style to a real percentage once
                    // progress is known.
                    if (taskProgressBar.Style == ProgressBarStyle.Marquee) taskProgressBar.Style = ProgressBarStyle.Blocks;
                    if (CurrFile != null) lblName.Text = String.Format(Config.Cfg.RM.GetString("MWlblcurrTask_sendingtext_file"), currTask.Name, currFile.Name);
                    else lblName.Text = Config.Cfg.RM.GetString("MWlblcurrTask_sendingtext") + " " + currTask.Name;
                }
                // An available size of -1 swaps in the second stats panel, which shows only the
                // used amount and no percentage bar or warning.
                if (Config.Cfg.Limits.DiskSpaceAvailable == -1) {
                    limitsWarnPanel.Visible = false;
                    statsPanel.Visible = false;
                    statsPanel2.Visible = true;
                    unldisk.Text = SizeConverter.bytesToString(Config.Cfg.Limits.DiskSpaceUsed);
                } else { limitsWarnPanel.Visible = true; updateNormal(progress, speed, eta, avgspeed); }
            } catch { }
        }

        /// <summary>
        /// Limits are refreshed on the calling thread before the UI work is marshaled, so
        /// taskEndedD and the disk display see the updated figures.
        /// </summary>
        public void taskEnded(String msg, bool forced) {
            this.main.updateLimits();

            MainWindow.TaskEndedDelegate FormDelegate = new MainWindow.TaskEndedDelegate(taskEndedD);
            try {
                Invoke(FormDelegate, new Object[] { msg, forced });
            } catch { }
        }
        /// <summary>
        /// Returns the window to the no-current-task state. deleteSelectedTasks also calls it
        /// directly on the UI thread when the running task was deleted.
        /// </summary>
        private void taskEndedD(String msg, bool forced) {
            currFile = null;

            progressPanel.Visible = false;
            button_cancelTask.Visible = false;
            taskProgressBar.Visible = false;
            lblName.Text = Config.Cfg.RM.GetString("MWNoCurrentTask");

            progressPanel.Visible = false;

            updateTaskList();

            // The five-argument overload is used, so an empty msg (as passed from
            // deleteSelectedTasks) shows no balloon. No tray icon or balloon change happens while
            // paused.
            if (!main.Paused) { SetTrayIcon(TrayIcon.Normal); showBalloonTip(1000, "Auto-Backup", msg, ToolTipIcon.Info, forced); }

            // Runs synchronously on this thread, so the bar is set to 100 % after the panels were
            // hidden. Because the task is no longer Running, the panels are not shown again.
            progressUpdate(100, 0, 0, 0);

            try {
                // Closes tray message panels that asked to close when the task ends (walking a
                // copy of the list, since each Close takes the form out of it).
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) {
                    if (f.Name == "TrayMsgPanel" && ((TrayMsgPanel)f).CloseAfterTaskEnded) {
                        f.Close();
                    }
                }
            } catch {

            }
        }

        /// <summary>
        /// Marshals itself onto the UI thread. When tray tooltips are turned on, the balloon always
        /// shows. Otherwise it shows only when forced, and then not at all if the main window is
        /// hidden and dontShowWhenMainWMinimized is set.
        /// </summary>
        public void showBalloonTip(int timeOut, String title, String msg, ToolTipIcon icon, bool force, bool dontShowWhenMainWMinimized) {
            if (this.InvokeRequired) {
                MainWindow.showBalloonTipDel2 d = new showBalloonTipDel2(this.showBalloonTip);
                try {
                    this.Invoke(d, new Object[] { timeOut, title, msg, icon, force, dontShowWhenMainWMinimized });
                }
                catch { }
            } else {
                if (msg != "") {
                    if (Config.Cfg.Settings.ShowTrayToolTip) this.notifyIcon1.ShowBalloonTip(timeOut, title, msg, icon);
                    else if (force) { 
                        if (!this.main.Window.Visible)
                            if (dontShowWhenMainWMinimized)
                                return;
                        this.notifyIcon1.ShowBalloonTip(timeOut, title, msg, icon);
                    }
                }
            }
        }

        /// <summary>
        /// Has no thread marshaling, so it must be called on the UI thread. A null or empty message
        /// never shows, and otherwise the balloon shows when tray tooltips are enabled or force is
        /// set.
        /// </summary>
        public void showBalloonTip(int timeOut, String title, String msg, ToolTipIcon icon, bool force) {
            if (!String.IsNullOrEmpty(msg))
                if (Config.Cfg.Settings.ShowTrayToolTip || force)
                    notifyIcon1.ShowBalloonTip(timeOut, title, msg, icon);
        }

        /// <summary>
        /// Blocking, exception-swallowing wrapper that rebuilds the task list on the UI thread.
        /// </summary>
        public void updateList() {
            MainWindow.UpdateListDelegate FormDelegate = new MainWindow.UpdateListDelegate(updateListD);
            try {
                Invoke(FormDelegate);
            } catch { }
        }
        private void updateListD() {
            updateTaskList();
        }

        /// <summary>
        /// Restores only the pause button image, menu text and tray icon. It does not change the
        /// paused state in main, which the caller is expected to have cleared already.
        /// </summary>
        public void unPause() {
            MainWindow.UnpauseDelegate FormDelegate = new MainWindow.UnpauseDelegate(unPauseD);
            try {
                Invoke(FormDelegate);
            } catch { }
        }
        private void unPauseD() {
            this.btnPause.BackgroundImage = Config.Cfg.RM.GetObject("button_wstrzymaj") as Image;
            this.pauzaToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWbtnPause");
            SetTrayIcon(TrayIcon.Normal);
        }

        /// <summary>
        /// Marshals row selection onto the UI thread. Any exception, including one from a null
        /// task, is swallowed.
        /// </summary>
        public void selectTask(Task task) {
            MainWindow.SelectTaskDelegate FormDelegate = new MainWindow.SelectTaskDelegate(selectTaskD);
            try {
                Invoke(FormDelegate, new Object[] { task});
            }
            catch { }
        }
        /// <summary>
        /// Leaves exactly the rows with the task's ID selected and clears every other row.
        /// </summary>
        private void selectTaskD(Task task) {
            foreach (DataGridViewRow r in mainTaskList.Rows) {
                if (Int32.Parse(r.Cells[7].Value.ToString()) == task.ID) { r.Selected = true; continue; }
                r.Selected = false;
            }
        }

        /// <summary>
        /// Tasks are collected before the dialog runs because deletion can remove rows from the
        /// grid. Afterwards the list and limits are refreshed whatever the dialog did.
        /// </summary>
        public void deleteSelectedTasks() {
            if (mainTaskList.SelectedRows.Count == 0) { return; }

            List<Task> tasks = new List<Task>();
            foreach (DataGridViewRow r in mainTaskList.SelectedRows) {
                tasks.Add(main.getTaskByID(Int32.Parse(r.Cells[7].Value.ToString())));
            }

            new DeleteDialog(main, tasks).ShowDialog();

            panel_showNotification(false);

            Cursor = Cursors.WaitCursor;
            updateTaskList();
            main.updateLimits();
            // If the running task was among the selected ones, the current-task display is reset.
            // The empty message means no balloon is shown.
            if (tasks.Contains(currTask))
                taskEndedD(String.Empty, false);

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// With several rows selected, each task goes straight to main.Tman.enqueueTask. A single
        /// selection goes through main.enqueueTask instead.
        /// </summary>
        public void runSelectedTasks() {
            foreach (DataGridViewRow r in mainTaskList.SelectedRows) {
                Task task = main.getTaskByID(Int32.Parse(r.Cells[7].Value.ToString()));
                if (mainTaskList.SelectedRows.Count > 1) { main.Tman.enqueueTask(task); continue;}
                main.enqueueTask(task);
            }
        }

        /// <summary>
        /// Opens one modal wizard per selected task, one after another. A task that is not Ready is
        /// cancelled first. The wait cursor is set back to the arrow after the first wizard closes.
        /// </summary>
        public void editSelectedTasks() {
            Cursor = Cursors.WaitCursor;
            foreach (DataGridViewRow r in mainTaskList.SelectedRows) {
                Task task = main.getTaskByID(Int32.Parse(r.Cells[7].Value.ToString()));
                if (task.State != TaskState.Ready) { main.cancelTask(task); }
                TaskWizard twiz = new TaskWizard(task, main);
                twiz.ShowDialog(this);
                twiz.Dispose();
                
                Cursor = Cursors.Arrow;
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Handles a request to create a task from a list of paths. It re-invokes itself on the UI
        /// thread when needed. If a context wizard is already open, for example because this call
        /// arrived while that wizard's ShowDialog loop was running, the paths are added to it
        /// instead of opening another.
        /// </summary>
        public void ContextNewTask(List<String> paths) {
            
            if (this.InvokeRequired) {
                try {
                    MainWindow.ContextNewTaskDelegate d = new ContextNewTaskDelegate(this.ContextNewTask);
                    this.Invoke(d, new Object[] { paths });
                }
                catch { }
            } else {
                if (this.wizardContext == null) {
                    Cursor = Cursors.WaitCursor;
                    // An active toolTip2 marks the first-run hint on the new-task button. Opening
                    // a wizard removes that hint, turns the normal tooltips back on, disposes the
                    // hint timer and restores the button image and Tag.
                    if (toolTip2.Active) {
                        toolTip2.UseAnimation = false;
                        toolTip2.RemoveAll();
                        toolTip2.UseAnimation = true;
                        toolTip1.Active = true;
                        if (this.firstRunTimer != null) {
                            firstRunTimer.Dispose();
                        }
                        this.btnNewTask.BackgroundImage = Config.Cfg.RM.GetObject("button_nowagrupa") as Image;
                        btnNewTask.Tag = 0;
                    }
                    // ShowDialog blocks until the wizard closes. wizardContext stays set during
                    // that time so that further shell requests are merged, and clearing it
                    // afterwards lets the next request open a fresh wizard.
                    this.wizardContext = new TaskWizard(paths, main);
                    this.wizardContext.ShowDialog(this);
                    this.wizardContext.Dispose();
                    this.wizardContext = null;
                } else {
                    this.wizardContext.AddPathsToCurrentTask(paths);
                }
                GC.Collect();
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Handles a request to add paths to an existing task. With no dialog open, it shows the
        /// task selector. While the selector is open, further requests are only stored in
        /// contextPendingPaths. While an edit or new-task wizard is open, the paths go straight
        /// into that wizard.
        /// </summary>
        public void ContextEditTask(List<String> paths) {
            if (this.InvokeRequired) {
                try {
                    MainWindow.ContextEditTaskDelegate d = new ContextEditTaskDelegate(this.ContextEditTask);
                    this.Invoke(d, new Object[] { paths });
                } catch { }
            } else {
                if (this.wizardContext == null) {
                    if (this.selectorContext == null) {
                        this.selectorContext = new backuper_client.Forms.TaskSelector(main);
                        DialogResult dr = this.selectorContext.ShowDialog(this);
                        Task t = this.selectorContext.SelectedTask;
                        this.selectorContext.Dispose();
                        this.selectorContext = null;
                        // A Yes result means the user asked for a new task. Any stored pending
                        // paths are appended and the whole list is passed to ContextNewTask.
                        if (dr == DialogResult.Yes) {
                            if (contextPendingPaths != null) {
                                paths.AddRange(contextPendingPaths);
                            }
                            ContextNewTask(paths);
                        }
                        // With no task chosen, stored paths are discarded and nothing else
                        // happens.
                        if (t == null) {
                            if (contextPendingPaths != null) contextPendingPaths.Clear();
                            contextPendingPaths = null;
                            return;
                        }
                        Cursor = Cursors.WaitCursor;
                        // A task that is not Ready is cancelled before it is edited, as in
                        // editSelectedTasks.
                        if (t.State != TaskState.Ready) { main.cancelTask(t); }
                        this.wizardContext = new TaskWizard(paths, t, main);
                        // Paths that arrived while the selector was open are handed to the wizard
                        // before it is shown, then dropped.
                        if (contextPendingPaths != null) {
                            if (contextPendingPaths.Count > 0) {
                                this.wizardContext.AddPathsToCurrentTask(contextPendingPaths);
                                contextPendingPaths.Clear();
                                contextPendingPaths = null;
                            }
                        }
                        this.wizardContext.ShowDialog(this);
                        this.wizardContext.Dispose();
                        this.wizardContext = null;
                    } else {
                        // The selector is still open: keep these paths until a task has been
                        // chosen.
                        if (contextPendingPaths == null) { contextPendingPaths = new List<string>(); }
                        contextPendingPaths.AddRange(paths);
                        return;
                    }
                } else {
                    this.wizardContext.AddPathsToCurrentTask(paths);
                }
                GC.Collect();
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Opens an empty new-task wizard after removing the first-run hint the same way
        /// ContextNewTask does. ShowDialog is called without an owner here.
        /// </summary>
        private void btnNewTask_Click(object sender, System.EventArgs e) {
            Cursor = Cursors.WaitCursor;
            if (toolTip2.Active) {
                toolTip2.UseAnimation = false;
                toolTip2.RemoveAll();
                toolTip2.UseAnimation = true;
                toolTip1.Active = true;
                if (firstRunTimer != null) { firstRunTimer.Dispose(); }
                btnNewTask.BackgroundImage = Config.Cfg.RM.GetObject("button_nowagrupa") as Image;
                btnNewTask.Tag = 0;
            }
            TaskWizard wiz = new TaskWizard(main);
            wiz.ShowDialog();
            wiz.Dispose();
            wiz = null;
            GC.Collect();
            Cursor = Cursors.Arrow;
        }

        public void btnDelTask_Click(object sender, System.EventArgs e) {
            deleteSelectedTasks();
        }

        public void btnRun_Click(object sender, System.EventArgs e) {
            runSelectedTasks();
        }

        public void btnEditTask_Click(object sender, System.EventArgs e) {
            editSelectedTasks();
        }

        /// <summary>
        /// Does nothing while offline. When already paused, it clears the user-pause flag and
        /// resumes.
        /// </summary>
        private void btnPause_Click(object sender, System.EventArgs e) {
            if (!this.main.ApplicationOnLine) return;
            if (main.Paused) { main.UserPaused = false; main.unPause(); return; }
            
            // The dialog decides whether pausing actually happens. The button, menu text and tray
            // icon change, and UserPaused is set, only if main reports paused once the dialog
            // closes.
            PauseDialog pd = new PauseDialog(main);
            pd.ShowDialog();

            if (main.Paused) {
                this.main.UserPaused = true;

                this.btnPause.BackgroundImage = Config.Cfg.RM.GetObject("button_wznow") as Image;
                pauzaToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWbtnUnpause");
                SetTrayIcon(TrayIcon.Paused);
            }
        }

        /// <summary>
        /// Clicks on rows whose task is being deleted are ignored. Header clicks (row index -1)
        /// skip this check.
        /// </summary>
        private void mainTaskList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (e.RowIndex >= 0) {
                Int32 taskid = Convert.ToInt32(mainTaskList[7, e.RowIndex].Value);
                foreach (Task t in main.Tasks) {
                    if (t.ID == taskid && t.State == TaskState.Deleting)
                        return;
                }
            }

            Rectangle r = mainTaskList.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Button == MouseButtons.Right) {
                // A right click keeps an existing multi-row selection. Otherwise it selects only
                // the clicked row, so the menu acts on that row.
                if (mainTaskList.SelectedRows.Count <= 1) {
                    foreach (DataGridViewRow d in mainTaskList.Rows) {
                        if (d.Index == e.RowIndex) { d.Selected = true; continue; }
                        d.Selected = false;
                    }
                }

                uruchomTerazToolStripMenuItem.Visible = true;
                modyfikujToolStripMenuItem.Visible = true;
                anulujtoolStripMenuItem1.Visible = false;
                // For the task currently running, the menu offers cancel instead of run now. The
                // ID is converted to Int16 here, so it must fit that range.
                if (currTask != null && Convert.ToInt16(mainTaskList[7, e.RowIndex].Value) == currTask.ID && currTask.State == TaskState.Running) {
                    uruchomTerazToolStripMenuItem.Visible = false;
                    anulujtoolStripMenuItem1.Visible = true;
                }
                contextMenuStrip1.Show(((DataGridView)sender), r.Left + e.X, r.Top + e.Y);
            }

            // A left click on the options column (6) opens the same menu, placed 133 pixels left
            // of the cell's right edge and just under the row.
            if (e.RowIndex >= 0 && e.ColumnIndex == 6 && e.Button == MouseButtons.Left) {
                uruchomTerazToolStripMenuItem.Visible = true;
                modyfikujToolStripMenuItem.Visible = true;
                anulujtoolStripMenuItem1.Visible = false;
                if (currTask != null && Convert.ToInt16(mainTaskList[7, e.RowIndex].Value) == currTask.ID && currTask.State == TaskState.Running) {
                    uruchomTerazToolStripMenuItem.Visible = false;
                    anulujtoolStripMenuItem1.Visible = true;
                }
                contextMenuStrip1.Show(((DataGridView)sender), (r.Left + (this.mainTaskList.Rows[e.RowIndex].Cells[e.ColumnIndex].Size.Width - 133)), (r.Top + this.mainTaskList.Rows[e.RowIndex].Height) - 5);
            }
        }

        /// <summary>
        /// Opens one log viewer for every selected task. With no selection it does nothing.
        /// </summary>
        private void showTaskLog() {
            if (mainTaskList.SelectedRows.Count == 0) { return; }

            List<Task> tasks = new List<Task>();
            foreach (DataGridViewRow r in mainTaskList.SelectedRows) {
                tasks.Add(main.getTaskByID(Int32.Parse(r.Cells[7].Value.ToString())));
            }

            new LogViewer(tasks).ShowDialog();
        }

        public void btnShowLog_Click(object sender, System.EventArgs e) {
            showTaskLog();
        }

        /// <summary>
        /// CultureInfo does not overload !=, so any new UI culture object set by the settings form
        /// triggers a full re-localization.
        /// </summary>
        private void btnSettings_Click(object sender, System.EventArgs e) {
            System.Globalization.CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            new SettingsForm(main).ShowDialog();
            if (oldCulture != System.Threading.Thread.CurrentThread.CurrentUICulture) { this.localize(); }
        }
        /// <summary>
        /// While cancelClose is true, a user close hides the window instead of closing it. Other
        /// close reasons, and closes after closeApplication or closeAppExternal clear the flag,
        /// pass through.
        /// </summary>
        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e) {
            if (e.CloseReason == System.Windows.Forms.CloseReason.UserClosing) {
                if (this.cancelClose) {
                    e.Cancel = true;
                    this.Hide();
                    if (whitePanel != null && whitePanel.Visible) { whitePanel.Close(); }

                    // The minimize-to-tray notice appears only when it is enabled and the app was
                    // not set to start minimized. Opening the window from the tray clears that
                    // setting.
                    if (Config.Cfg.Settings.MinimalizationInfo && !Config.Cfg.Settings.StartMinimized) {
                        MinimalizationInfoForm mif = new MinimalizationInfoForm(this.main.Window);
                        mif.Show();
                    }
                }
            }
        }

        private void zamknijToolStripMenuItem_Click(object sender, System.EventArgs e) {
            APPCloseQuestion f = new APPCloseQuestion(this);
            f.ShowDialog();
        }

        /// <summary>
        /// Saves window settings and shuts down main before clearing cancelClose. The clearing must
        /// come before Close, or FormClosing would only hide the window again.
        /// </summary>
        public void closeApplication() {
            this.GUI_Save_Settings();
            main.closeApp();
            this.cancelClose = false;
            Close();
        }

        /// <summary>
        /// Same shutdown as closeApplication but without saving window settings, and with every
        /// exception swallowed.
        /// </summary>
        public void closeAppExternal() {
            try {
                main.closeApp();
                this.cancelClose = false;
                Close();
            }
            catch { }
        }

        private void showWindowToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.Show();
            try {
                this.WindowState = FormWindowState.Normal;
                this.Activate();
            }
            catch { }
        }

        /// <summary>
        /// Clearing StartMinimized here lets later user closes show the minimize notice again.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e) {
            Config.Cfg.Settings.StartMinimized = false;
            this.Show();
        }

        private void modyfikujToolStripMenuItem_Click(object sender, System.EventArgs e) {
            editSelectedTasks();
        }

        private void skasujToolStripMenuItem_Click(object sender, System.EventArgs e) {
            deleteSelectedTasks();
        }

        private void uruchomTerazToolStripMenuItem_Click(object sender, System.EventArgs e) {
            runSelectedTasks();
        }

        /// <summary>
        /// Applies the limit on every keystroke that parses as an integer. Non-numeric text is
        /// ignored. Negative values become 0, and 0 unchecks the user-limit box. For example, "-5"
        /// stores a SpeedLimit of 0 and unchecks the box.
        /// </summary>
        private void speedLimitBox_TextChanged(object sender, System.EventArgs e) {
            Int32 tmp;
            if (Int32.TryParse(speedLimitBox.Text, out tmp)) {
                if (tmp < 0) {
                    if (tmp != 0)
                        tmp = 0;
                }
                if (tmp == 0)
                    this.checkBox_usersendspeed.Checked = false;
                Config.Cfg.Settings.SpeedLimit = tmp;
                // The user limit is kept only while its checkbox is on. The general limit is
                // always stored, saved and applied.
                if (checkBox_usersendspeed.Checked)
                    Config.Cfg.Settings.UserSpeedLimit = tmp;
                Config.Cfg.saveSettings();
                main.changeSpeedLimit();
            }
        }

        private void pauzaToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if (!this.main.ApplicationOnLine) return;

            // Resuming here clears UserPaused too (main.unPause does it).
            if (main.Paused) { main.unPause(); pauzaToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWbtnPause"); return; }

            PauseDialog pd = new PauseDialog(main);
            pd.StartPosition = FormStartPosition.Manual;
            // Places the dialog up and to the left of the mouse pointer, 223 pixels left and 229
            // pixels up. Unlike the pause button, this path does not set UserPaused.
            pd.Location = new System.Drawing.Point(Control.MousePosition.X - 223, Control.MousePosition.Y - 229);
            pd.ShowDialog();

            if (main.Paused) {
                this.btnPause.BackgroundImage = Config.Cfg.RM.GetObject("button_wznow") as Image;
                pauzaToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWbtnUnpause");
                SetTrayIcon(TrayIcon.Paused);
            }
        }

        /// <summary>
        /// Shows every task that has a short log file under the relative logs folder. After the
        /// viewer closes, it deletes all short logs and clears every task's not-all-files-sent
        /// flag, whether or not a log was shown.
        /// </summary>
        private void panel_notSendedFilesNotification_Click(object sender, System.EventArgs e) {
            panel_showNotification(false);
            List<Task> t = new List<Task>();
            String logpath = "";
            foreach (Task d in main.Tasks) {
                logpath = "logs\\" + d.ShortLogName.ToString();
                if (System.IO.File.Exists(logpath)) { t.Add(d); }
            }
            new ShortLogViewer(t, this.main.Window).ShowDialog();

            foreach (Task d in main.Tasks) {
                d.deleteShortLog();
            }

            foreach (Task d in main.Tasks) {
                d.NotAllFilesWhereSent = false;
            }
        }

        public void panel_showNotification(Boolean visible) {
            if (visible == true) {
                this.panel_notSendedFilesNotification.Visible = true;
            } else {
                this.panel_notSendedFilesNotification.Visible = false;
            }
        }

        /// <summary>
        /// Selects only the rows of tasks with unsent files and runs them. Rows are matched by the
        /// name in cell 1, not by ID, so every row with a matching name is selected. With more than
        /// one selection, runSelectedTasks enqueues the tasks through main.Tman.
        /// </summary>
        public void runNotCompletedTasks() {
            foreach (DataGridViewRow r in mainTaskList.Rows) {
                r.Selected = false;
            }

            foreach (Task d in main.Tasks) {
                if (d.NotAllFilesWhereSent) {
                    foreach (DataGridViewRow r in mainTaskList.Rows) {

                        if (Convert.ToString(r.Cells[1].Value) == d.Name.ToString()) {
                            r.Selected = true;
                        }
                    }
                }
            }
            runSelectedTasks();

        }

        private void button1_Click(object sender, System.EventArgs e) {
            runNotCompletedTasks();
        }

        private void btnRecover_Click(object sender, System.EventArgs e) {
            RecoveryFormShow();
        }

        /// <summary>
        /// Shows the recovery form modally. It returns when the form closes.
        /// </summary>
        private void RecoveryFormShow() {
            RecoveryForm victory = new RecoveryForm(this.main);
            victory.ShowDialog();
        }

        /// <summary>
        /// Only a left click restores the window. Like a double click, it clears StartMinimized.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                Config.Cfg.Settings.StartMinimized = false;
                this.Show();
                this.WindowState = FormWindowState.Normal;
                this.Activate();
            }
        }

        /// <summary>
        /// Business and other accounts get different banner and background images. Both banner
        /// layouts end at x = 845 (577 + 268 and 642 + 203), so the right edge stays fixed while
        /// the width changes.
        /// </summary>
        public void RefreshAccountVersion() {
            if (Config.Cfg.Limits.AccountVersion == AccountVersion.Business) {
                pictureBox1.Location = new Point(577, 0);
                pictureBox1.Size = new Size(268, 35);
                pictureBox1.Image = Properties.Resources.auto_backup_biznes_link;
            } else {
                pictureBox1.Location = new Point(642, 0);
                pictureBox1.Size = new Size(203, 35);
                pictureBox1.Image = Properties.Resources.auto_backup_link;
            }

            if (Config.Cfg.Limits.AccountVersion == AccountVersion.Business) {
                this.panel4.BackgroundImage = Config.Cfg.RM.GetObject("autobackup_biznes_main") as Image;
            } else {
                this.panel4.BackgroundImage = Config.Cfg.RM.GetObject("autobackup_main") as Image;
            }
        }
    }
}
