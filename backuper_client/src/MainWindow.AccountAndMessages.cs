/*
 * Adds part of the main window's behaviour: system and power messages, the tray icon, the password
 * lock over the main content, saved task-list column widths, the message inbox grid and the
 * account-state panels. WndProc pauses and resumes the shared Main object on power events and
 * rebuilds the tray icon whenever the registered taskbar message arrives.
 * applicationAccountActivated, applicationAccountBlocked and MessageCenter_Refresh may be called
 * from other threads and re-enter themselves on the UI thread through Invoke. The inbox grid and
 * the blink timer both read Config.Cfg.Settings.MsgCenter, so refilling the grid is paired with
 * recomputing the blink.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using BackuperCommons;
using System.ServiceProcess;
using Timer = System.Timers.Timer;

namespace backuper_client
{
    internal partial class MainWindow  : Form
    {
        /// <summary>
        /// Shows a tray panel for a long upload, picking the panel from curreta, the remaining time
        /// in seconds. For example, curreta = 7200 (two hours) with no speed limit gives the
        /// after1Hour panel, and curreta = 20000 gives after5Hours whether or not a limit is set.
        /// At exactly 3600 seconds, or between one and five hours under a speed limit, no panel is
        /// shown.
        /// </summary>
        private void longSendigTaskNotifierMethod(double curreta, double averageSpeed)
        {
            // Closes any panel that is already open, so at most one panel is on screen after this
            // call. A copy of the list is walked, since each Close takes the form out of it.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f.Name == "TrayMsgPanel")
                {
                    try { f.Close(); }
                    catch { }
                }
            }
            if (!Config.Cfg.Settings.DoNotShowTrayMsgPanel)
            {
                // The bounds are 3600 and 18000 seconds; the 5-hour branch below does not check
                // speedLimit.
                if (curreta > 1 * 60 * 60 && curreta < 5 * 60 * 60 && !speedLimit)
                {
                    // The cast happens before the multiplication, so averageSpeed is truncated and
                    // then treated as units of 1024 bytes: 12.7 becomes 12 * 1024 = 12288 bytes,
                    // formatted with a "/s" suffix.
                    TrayMsgPanel tmp = new TrayMsgPanel(main, TrayMsgPanelOption.after1Hour, currTask.Name, SizeConverter.bytesToString((long)averageSpeed * 1024) + "/s", curreta);
                    tmp.Show();
                }
                else if (curreta >= 5 * 60 * 60)
                {

                    TrayMsgPanel tmp = new TrayMsgPanel(main, TrayMsgPanelOption.after5Hours, currTask.Name, SizeConverter.bytesToString((long)averageSpeed * 1024) + "/s", curreta);
                    tmp.Show();
                }
            }
        }

        /// <summary>
        /// The base handler runs first, so the window is fully processed before the app reacts to
        /// shutdown, power or taskbar messages.
        /// </summary>
        protected override void WndProc(ref Message m)
        {

            base.WndProc(ref m);
            switch (m.Msg)
            {
                case WM_CREATE:
                    // Registering the "TaskbarCreated" message yields the id that Windows
                    // broadcasts when the taskbar is recreated; the default branch below compares
                    // against it.
                    taskbarRestart = RegisterWindowMessage("TaskbarCreated");
                    break;

                case WM_QUERYENDSESSION:
                    //Shutdown
                    main.closeAppExternal();
                    break;

                case WM_ENDSESSION:
                    //EndSession - Vista Shutdown
                    main.closeAppExternal();
                    break;

                case WM_POWERBROADCAST:

                    switch ((PowerBroadcastStatus)m.WParam.ToInt64())
                    {
                        // BatteryLow, PowerStatusChange and QuerySuspend all pause with the
                        // SystemStandby reason, but only if nothing has paused transfers yet, so
                        // an existing pause reason is not overwritten.
                        case PowerBroadcastStatus.BatteryLow:
                            if (!main.Paused) main.pause(Main.PauseReason.SystemStandby);

                            break;
                        case PowerBroadcastStatus.PowerStatusChange:
                            if (!main.Paused) main.pause(Main.PauseReason.SystemStandby);
                            break;

                        // Resume events unpause only a pause the user did not make, so a manual
                        // pause survives sleep and wake.
                        case PowerBroadcastStatus.ResumeAutomatic:
                            if (main.Paused && !main.UserPaused) main.unPause();
                            break;
                        case PowerBroadcastStatus.ResumeCritical:
                            if (main.Paused && !main.UserPaused) main.unPause();
                            break;
                        case PowerBroadcastStatus.ResumeSuspend:
                            if (main.Paused && !main.UserPaused) main.unPause();
                            break;
                        case PowerBroadcastStatus.QuerySuspend:
                            if (!main.Paused) main.pause(Main.PauseReason.SystemStandby);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    // taskbarRestart is a runtime value rather than a constant, which is why it is
                    // checked here and not as a case label.
                    if (m.Msg == taskbarRestart)
                    {
                        RefreshTrayIcon();
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the tray icon from scratch, keeping the current image, menu and event handlers,
        /// because an icon that existed before the taskbar was recreated no longer appears. The
        /// lock keeps other code that takes notifyIconLocker from touching the field while it is
        /// briefly null.
        /// </summary>
        public void RefreshTrayIcon()
        {
            lock (notifyIconLocker)
            {
                Icon tmpIcon = notifyIcon1.Icon;
                notifyIcon1.Dispose();
                notifyIcon1 = null;
                notifyIcon1 = new NotifyIcon();
                notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
                // The single-space text and title keep the balloon properties non-empty, which
                // ShowBalloonTip without arguments requires.
                notifyIcon1.BalloonTipText = " ";
                notifyIcon1.BalloonTipTitle = " ";
                
                notifyIcon1.ContextMenuStrip = this.trayMenu;
                notifyIcon1.Icon = tmpIcon;
                notifyIcon1.Visible = true;
                notifyIcon1.BalloonTipClicked += new EventHandler(notifyIcon1_BalloonTipClicked);
                notifyIcon1.BalloonTipShown += new EventHandler(notifyIcon1_BalloonTipShown);
                notifyIcon1.MouseClick += new MouseEventHandler(notifyIcon1_MouseClick);
                notifyIcon1.MouseDoubleClick += new MouseEventHandler(notifyIcon1_MouseDoubleClick);
            }
        }

        private void panel_speedlimit_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Opens a new, non-modal proxy settings window on each click.
        /// </summary>
        private void button1_Click_2(object sender, EventArgs e)
        {
            ProxySettingsForm a = new ProxySettingsForm();
            a.Show();
        }

        private void pictureBox5_MouseEnter(object sender, EventArgs e)
        {
            pictureBox5.BackgroundImage = Properties.Resources.transfers_info_button_hover;
        }

        private void pictureBox5_MouseLeave(object sender, EventArgs e)
        {
            pictureBox5.BackgroundImage = Properties.Resources.transfers_info_button;
        }

        private void pictureBox7_MouseEnter(object sender, EventArgs e)
        {
            pictureBox7.BackgroundImage = Properties.Resources.transfer_order_more_button_hover;
        }

        private void pictureBox7_MouseLeave(object sender, EventArgs e)
        {
            pictureBox7.BackgroundImage = Properties.Resources.transfer_order_more_button;
        }

        private void pictureBox7_Click(object sender, EventArgs e)
        {
            try
            {
                // Any failure while opening the sales page is ignored.
                WebPage.open(Config.Cfg.prepareAddress(Config.Cfg.URLsales));
            }
            catch { }
        }

        private void pictureBox5_Click(object sender, EventArgs e)
        {
            // Opens a new info panel only when none exists or the last one is hidden, so repeated
            // clicks do not stack panels.
            if (whitePanel == null || !whitePanel.Visible)
            {
                whitePanel = new WhitePanel(WhitePanelMessage.SpaceAndTransfer, 15);
                whitePanel.Show();
            }
        }

        /// <summary>
        /// Each time the window becomes visible under the protection setting, the main content is
        /// hidden behind the password panel. The box is cleared and the error label hidden, and
        /// Enter is bound to the OK button.
        /// </summary>
        private void MainWindow_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && Config.Cfg.Settings.ProtectMainWindow)
            {
                tableLayoutPanel4.Visible = false;
                panel_mw_security.Visible = true;
                textBox_mw_security.Clear();
                label_mw_security_t2.Visible = false;
                panel_mw_security.BringToFront();
                this.AcceptButton = this.button_mw_security_ok;
            }
               
        }

        private void label_wm_security_t3_Click(object sender, EventArgs e)
        {
            // ShowDialog does not dispose the form, so the dialog is disposed explicitly after it
            // closes.
            SettingsFormLoginPass tmp = new SettingsFormLoginPass(main, SettingsFormLoginPass.ToChange.Password);
            tmp.ShowDialog(this.Main.Window);

            tmp.Dispose();
        }

        private void button_mw_security_ok_Click(object sender, EventArgs e)
        {
            // Compares the typed text directly with the stored password setting; on a match the
            // lock panel goes away and Enter is unbound again.
            if (textBox_mw_security.Text == Config.Cfg.Settings.ChomikPass)
            {
                panel_mw_security.Visible = false; 
                tableLayoutPanel4.Visible = true;
                this.AcceptButton = null;
            }
            else
            {
                label_mw_security_t2.Visible = true;
            }
        }

        /// <summary>
        /// Applies saved widths only when their count equals the grid's column count. For example,
        /// five saved widths and six columns are ignored, and the designer widths stay.
        /// </summary>
        private void GUI_LOADmainTaskListColumnsWidth()
        {
            if (Config.Cfg.Settings.MainWindowColumnsWidth != null && Config.Cfg.Settings.MainWindowColumnsWidth.Count == mainTaskList.ColumnCount)
            {
                for (int i = 0; i < mainTaskList.ColumnCount; i++)
                {
                    mainTaskList.Columns[i].Width = Config.Cfg.Settings.MainWindowColumnsWidth[i];
                }
            }
        }
        private void GUI_SAVEmainTaskListColumnsWidth()
        {
            // Widths are stored only from a normal or minimised window, so widths stretched by a
            // maximised window are not saved.
            if (main.Window.WindowState == FormWindowState.Normal || main.Window.WindowState == FormWindowState.Minimized)
            {
                if (Config.Cfg.Settings.MainWindowColumnsWidth == null)
                    Config.Cfg.Settings.MainWindowColumnsWidth = new List<int>();
                // The list is rebuilt in column-index order, which is the order
                // GUI_LOADmainTaskListColumnsWidth reads it back in.
                Config.Cfg.Settings.MainWindowColumnsWidth.Clear();
                foreach (DataGridViewColumn dgvc in mainTaskList.Columns)
                    Config.Cfg.Settings.MainWindowColumnsWidth.Add(dgvc.Width);
                Config.Cfg.saveSettings();
            }
        }

        internal UpFile CurrFile
        {
            get { return currFile; }
            set { currFile = value; }
        }

        /// <summary>
        /// Toggles the inbox panel: opening refills the grid from settings, and closing recomputes
        /// the blink state, since messages may have been read meanwhile. pictureBox2 and
        /// pictureBox3 are hidden while the inbox is shown.
        /// </summary>
        private void pictureBox_msg_Click(object sender, EventArgs e)
        {
            if (!panel_inbox.Visible)
            {
                MessageCenter_Fill();
                panel_inbox.Visible = true;
                panel_inbox.BringToFront();
                pictureBox2.Visible = false;
                pictureBox3.Visible = false;
            }
            else
            {
                GUI_LOADMWMC_messages();
                panel_inbox.SendToBack();
                panel_inbox.Visible = false;
                pictureBox2.Visible = true;
                pictureBox3.Visible = true;
            }
        }

        private void pictureBox9_Click(object sender, EventArgs e)
        {
            GUI_LOADMWMC_messages();
            pictureBox2.Visible = true;
            pictureBox3.Visible = true;
            panel_inbox.Visible = false;
        }

        /// <summary>
        /// Column 4 holds the clickable text and column 0 holds the message object itself. Clicking
        /// opens the message in a centred panel, marks it read, and restyles its row.
        /// </summary>
        private void MessageCenter_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 4)
            {
                SMessage msg = ((SMessage)MessageCenter[0, e.RowIndex].Value);
                WhitePanel WP = new WhitePanel(WhitePanelMessage.SMessage, msg);
                WP.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                WP.Show();
                msg.Readed = true;
                MessageCenter_SetMsgReaded(msg);
            }
        }
        /// <summary>
        /// Finds each row whose column 0 holds this message and, if it is read, swaps in the Shield
        /// icon and sets date, subject and link cells to regular font. An unread message leaves the
        /// row unchanged.
        /// </summary>
        private void MessageCenter_SetMsgReaded(SMessage msg)
        {
            for (int i = 0; i < MessageCenter.Rows.Count; i++)
            {
                if (((SMessage)MessageCenter.Rows[i].Cells[0].Value) == msg)
                {
                    if (msg.Readed)
                    {
                        MessageCenter.Rows[i].Cells[1].Value = SystemIcons.Shield.ToBitmap();
                        MessageCenter.Rows[i].Cells[2].Style.Font = new Font(MessageCenter.DefaultCellStyle.Font, FontStyle.Regular);
                        MessageCenter.Rows[i].Cells[3].Style.Font = new Font(MessageCenter.DefaultCellStyle.Font, FontStyle.Regular);
                        MessageCenter.Rows[i].Cells[4].Style.Font = new Font(MessageCenter.DefaultCellStyle.Font, FontStyle.Regular);
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds all rows from the inbox. The columns are: message object, state icon, date,
        /// subject and link text. Unread rows get the Information icon and bold text in columns
        /// 2–4. The rows are then sorted by column 2, the date, in descending order.
        /// </summary>
        private void MessageCenter_Fill()
        {
            MessageCenter.Rows.Clear();
            foreach (SMessage msg in Config.Cfg.Settings.MsgCenter.Inbox)
            {
                int IndexOfAddedRow;
                if (msg.Readed)
                {
                    IndexOfAddedRow = MessageCenter.Rows.Add(new object[] { msg, SystemIcons.Shield.ToBitmap(), msg.Date, msg.Subject, "więcej..." });
                }
                else
                {
                    IndexOfAddedRow = MessageCenter.Rows.Add(new object[] { msg, SystemIcons.Information.ToBitmap(), msg.Date, msg.Subject, "więcej..." });
                    MessageCenter.Rows[IndexOfAddedRow].Cells[2].Style.Font = new Font(MessageCenter.DefaultCellStyle.Font, FontStyle.Bold);
                    MessageCenter.Rows[IndexOfAddedRow].Cells[3].Style.Font = new Font(MessageCenter.DefaultCellStyle.Font, FontStyle.Bold);
                    MessageCenter.Rows[IndexOfAddedRow].Cells[4].Style.Font = new Font(MessageCenter.DefaultCellStyle.Font, FontStyle.Bold);
                }
            }
            MessageCenter.Sort(MessageCenter.Columns[2], ListSortDirection.Descending);
        }
        /// <summary>
        /// Safe to call from any thread: off the UI thread it calls itself again through Invoke,
        /// and any exception from Invoke, such as a missing window handle, is swallowed.
        /// </summary>
        public void MessageCenter_Refresh()
        {
            if (this.InvokeRequired)
            {
                MessageCenter_RefreshDel d = new MessageCenter_RefreshDel(MessageCenter_Refresh);
                try { this.Invoke(d); }
                catch { }
            }
            else
            {
                MessageCenter_Fill();
                GUI_LOADMWMC_messages();
            }
        }

        /// <summary>
        /// The timer is created once and reused. SynchronizingObject = this makes Elapsed run on
        /// the UI thread, so the handler can touch controls. With AutoReset and a 700 ms interval
        /// it fires repeatedly until stopped.
        /// </summary>
        private void MessageCenter_IconBlink(bool enabled)
        {
            if (MessageCenterTimer == null)
            {
                MessageCenterTimer = new Timer();
                MessageCenterTimer.AutoReset = true;
                MessageCenterTimer.Interval = 700;
                MessageCenterTimer.SynchronizingObject = this;
                MessageCenterTimer.Elapsed += new System.Timers.ElapsedEventHandler(MessageCenterTimer_Elapsed);
            }
            if (enabled)
                MessageCenterTimer.Start();
            else MessageCenterTimer.Stop();
        }

        /// <summary>
        /// Alternates the button image using its Tag as a 1/2 flag. A null Tag converts to 0 and
        /// falls into the else branch, so the sequence is: normal image with Tag 1, then hover with
        /// Tag 2, then normal again, and so on.
        /// </summary>
        private void MessageCenterTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (Convert.ToInt32(pictureBox_msg_btn.Tag) == 1)
            {
                pictureBox_msg_btn.BackgroundImage = Properties.Resources.transfers_info_button_hover;
                pictureBox_msg_btn.Tag = 2;
            }
            else
            {
                pictureBox_msg_btn.BackgroundImage = Properties.Resources.transfers_info_button;
                pictureBox_msg_btn.Tag = 1;
            }
        }

        private void GUI_LOADMWMC_messages()
        {
            // Blinking runs only while InboxState() returns 1; any other value stops the timer.
            MessageCenter_IconBlink(Config.Cfg.Settings.MsgCenter.InboxState() == 1);
        }
        private void pictureBox9_MouseEnter(object sender, EventArgs e)
        {
            // The cast of sender lets any close button share these two hover handlers.
            PictureBox pb = (PictureBox)sender;
            pb.BackgroundImage = Properties.Resources.window_close_button_hover;
        }

        private void pictureBox9_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            pb.BackgroundImage = Properties.Resources.window_close_button;
        }

        /// <summary>
        /// Switches the window between three account states. If nieaktywowane is false, the account
        /// panels are hidden and the title is reset. If zablokowacGUI is also true, the main
        /// content is replaced by an account panel chosen by wersjabiznesowa. Otherwise only the
        /// title changes and the window stays usable. Any exception is swallowed.
        /// </summary>
        public void applicationAccountActivated(bool nieaktywowane, bool zablokowacGUI, bool wersjabiznesowa)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    ApplicationAccountActivateddel d = new ApplicationAccountActivateddel(applicationAccountActivated);
                    try
                    {
                        this.Invoke(d, nieaktywowane, zablokowacGUI, wersjabiznesowa);
                    }
                    catch { }
                }
                else
                {
                    if (!nieaktywowane)
                    {
                        panel_AccountNotActivated.Visible = false;
                        panel_AccountBusinessBanned.Visible = false;
                        panel_AccountBusinessBlocked.Visible = false;
                        panel_mw_security_prompt.Visible = true;
                        // Under the protection setting the lock panel's state is left as it is, so
                        // activation does not bypass the password.
                        if (!Config.Cfg.Settings.ProtectMainWindow)
                        {
                            panel_mw_security.Visible = false;
                            panel_mw_security_prompt.Visible = true;
                            tableLayoutPanel4.Visible = true;
                        }

                        panel_AccountNotActivated.Visible = false;
                        panel_AccountBusinessBanned.Visible = false;
                        this.Text = "Auto-Backup";
                    }
                    else if (zablokowacGUI)
                    {
                        // The blocked layout hides the main content, shows the panel that hosts
                        // the account notices with the password prompt hidden, and shows the
                        // account name in the notice label.
                        tableLayoutPanel4.Visible = false;
                        panel_mw_security.Visible = true;
                        panel_mw_security_prompt.Visible = false;
                        label_panel_AccountNotActivated_email.Text = Config.Cfg.Settings.ChomikName;
                        if (!wersjabiznesowa)
                        {
                            panel_AccountBusinessBanned.Visible = false;
                            panel_AccountNotActivated.Visible = true;
                            panel_AccountBusinessBlocked.Visible = false;
                            // The title uses the AccountNotActivatedShort resource with the
                            // account name as the {0} argument. The other branch leaves the title
                            // unchanged.
                            this.Text = string.Format(Config.Cfg.RM.GetString("AccountNotActivatedShort"), Config.Cfg.Settings.ChomikName);
                        }
                        else
                        {
                            panel_AccountNotActivated.Visible = false;
                            panel_AccountBusinessBanned.Visible = true;
                            panel_AccountBusinessBlocked.Visible = false;
                        }
                    }
                    else
                    {
                        this.Text = string.Format(Config.Cfg.RM.GetString("AccountNotActivatedShort"), Config.Cfg.Settings.ChomikName);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses the same blocked layout as applicationAccountActivated but shows only the
        /// BusinessBlocked panel, marshalling to the UI thread the same way.
        /// </summary>
        public void applicationAccountBlocked()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    ApplicationAccountBlockeddel d = new ApplicationAccountBlockeddel(applicationAccountBlocked);
                    try { this.Invoke(d); }
                    catch { }
                }
                else
                {
                    tableLayoutPanel4.Visible = false;
                    panel_mw_security.Visible = true;
                    panel_mw_security_prompt.Visible = false;
                    label_panel_AccountNotActivated_email.Text = Config.Cfg.Settings.ChomikName;
                    panel_AccountNotActivated.Visible = false;
                    panel_AccountBusinessBanned.Visible = false;
                    panel_AccountBusinessBlocked.Visible = true;
                }
            }
            catch { }
        }

        private void panel_AccountNotActivated_link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Failures while opening the activation help page are ignored.
                WebPage.open(Config.Cfg.URLAccountActivationHelp);
            }
            catch { }
        }

        private void statsPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        private void label_panel_AccountNotActivated_l5_2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the login-change dialog modally and disposes it once it closes.
            SettingsFormLoginPass tmp = new SettingsFormLoginPass(main, SettingsFormLoginPass.ToChange.Login);
            tmp.ShowDialog();
            tmp.Dispose();
        }

        private void MainWindow_Shown(object sender, EventArgs e)
        {
            // Paths handed to this instance at start-up are acted on only when the window is not
            // password-protected, so a locked window never opens the task editor. The flag chooses
            // between creating a new task and editing one.
            if (!Config.Cfg.Settings.ProtectMainWindow && firstInstancePendingPaths != null && firstInstancePendingPaths.Count > 0)
            {
                if (firstInstancePendingNewTask) { this.ContextNewTask(firstInstancePendingPaths); }
                else this.ContextEditTask(firstInstancePendingPaths);
            }
        }

        private void btnPause_MouseEnter(object sender, EventArgs e)
        {
            // The image follows main.Paused, so the button always shows the action that a click
            // would take.
            if (main.Paused)
                btnPause.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_wznow_hover");
            else
                btnPause.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_wstrzymaj_hover");
        }

        private void btnPause_MouseLeave(object sender, EventArgs e)
        {
            if (main.Paused)
                btnPause.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_wznow");
            else
                btnPause.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_wstrzymaj");
        }

        private void button_viewFiles_MouseEnter(object sender, EventArgs e)
        {
            button_viewFiles.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_przegladaj_hover");
        }

        private void button_viewFiles_MouseLeave(object sender, EventArgs e)
        {
            button_viewFiles.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_przegladaj");
        }
        private void button_deleteFiles_MouseEnter(object sender, EventArgs e)
        {
            button_deleteFiles.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_usun_hover");
        }

        private void button_deleteFiles_MouseLeave(object sender, EventArgs e)
        {
            button_deleteFiles.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_usun");
        }

        private void button_cancelTask_MouseEnter(object sender, EventArgs e)
        {
            button_cancelTask.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_anuluj_zad_hover");
        }

        private void button_cancelTask_MouseLeave(object sender, EventArgs e)
        {
            button_cancelTask.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_anuluj_zad");
        }



        /// <summary>
        /// This menu item passes true to DeleteForm and the delete item below passes false. An
        /// out-of-memory failure triggers a collection with no message, while other errors are
        /// shown to the user here but silently ignored by the delete item.
        /// </summary>
        private void przegladajtoolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteForm tmp = new DeleteForm(main, true);
                tmp.ShowDialog();
                tmp.Dispose();
            }
            catch (OutOfMemoryException) { GC.Collect(); }
            catch (Exception ex) { MessageBoxShow(ex.Message, MessageBoxIcon.Error); }
        }

        private void usunPlikiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteForm tmp = new DeleteForm(main, false);
                tmp.ShowDialog();
                tmp.Dispose();
            }
            catch (OutOfMemoryException) { GC.Collect(); }
            catch (Exception) { }

        }

        /// <summary>
        /// components is null when the designer added no container-owned parts, hence the check
        /// before disposing it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // Mono's NotifyIcon joins no container, and RefreshTrayIcon makes new ones: the
                // current tray icon is disposed here, or its finalizer fails after the display is gone.
                notifyIcon1.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
