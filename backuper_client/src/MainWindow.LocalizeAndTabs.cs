/*
 * Localizes the main window and drives its tab strip, task-list hover and double-click behaviour,
 * disk-usage panel and feedback popup. Every text and most images come from the shared resource
 * manager Config.Cfg.RM, so calling localize again after a language change refreshes the whole
 * window, ending with the disk panel and tab images. The tab handlers share the selectedTab field
 * (0, 1 or 2), which highlightTabs and the hover handlers read to choose the tab images and the
 * connector pictures between tabs. Task-list handlers find a row's task by the ID in column 7 and
 * ignore rows whose task is being deleted. Calls from other threads reach the UI through Invoke
 * wrappers that swallow any exception.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using backuper_client.Properties;

namespace backuper_client
{
    partial class MainWindow : Form
    {
        /// <summary>
        /// Lokalizacja kontrolek w oknie głównym
        /// </summary>
        public void localize()
        {

            label_mw_security_t1.Text = Config.Cfg.RM.GetString("MW_label_mw_security_t1");
            label_mw_security_t2.Text = Config.Cfg.RM.GetString("MW_label_mw_security_t2");
            label_wm_security_t3.Text = Config.Cfg.RM.GetString("MW_label_wm_security_t3");

            // Each lookup below goes through the resource manager for the current culture, so the
            // same key can return a different text or image per language.
            if (Config.Cfg.Limits.AccountVersion == AccountVersion.Business)
            {
                this.pictureBox1.Location = new System.Drawing.Point(577, 0);
                this.pictureBox1.Size = new System.Drawing.Size(268, 35);
                this.pictureBox1.Image = backuper_client.Properties.Resources.auto_backup_biznes_link;
            }
            else
            {
                this.pictureBox1.Location = new System.Drawing.Point(642, 0);
                this.pictureBox1.Size = new System.Drawing.Size(203, 35);
                this.pictureBox1.Image = backuper_client.Properties.Resources.auto_backup_link;
            }

            pictureBox4.Image = (Image)Config.Cfg.RM.GetObject("kliknijabywybrac");
            if (Config.Cfg.Limits.AccountVersion == AccountVersion.Business)
            {
                this.panel4.BackgroundImage = (Image)Config.Cfg.RM.GetObject("autobackup_biznes_main");
            }
            else
            {
                this.panel4.BackgroundImage = (Image)Config.Cfg.RM.GetObject("autobackup_main");
            }

            btnNewTask.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_nowagrupa");
            btnRecover.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_przywroc");
            btnSettings.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_ustawienia");

            pokazLogtoolStripMenuItem.Text = Config.Cfg.RM.GetString("MWbtnShowLog");

            this.Icon = Icons.backuper;
            TaskName.HeaderText = Config.Cfg.RM.GetString("MWMainTaskListTaskName");
            FileTypes.HeaderText = Config.Cfg.RM.GetString("MWMainTaskListFileTypes");
            nextRun.HeaderText = Config.Cfg.RM.GetString("MWMainTaskListNextRun");
            Stan.HeaderText = Config.Cfg.RM.GetString("MWMainTaskListState");
            btnNewTask.Text = Config.Cfg.RM.GetString("MWbtnNewTaskText");
            
            modyfikujToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWmodyfikujToolStripMenuItem");
            skasujToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWskasujToolStripMenuItem");
            uruchomTerazToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWuruchomTerazToolStripMenuItem");
            btnPause.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_wstrzymaj");
            btnSettings.Text = Config.Cfg.RM.GetString("MWbtnSettings");
            przywroctoolStripMenuItem1.Text = Config.Cfg.RM.GetString("MWbtnRecover");
            przegladajtoolStripMenuItem1.Text = Config.Cfg.RM.GetString("MWbtnView");
            usunPlikiToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWbutton_deleteFiles");
            label3.Text = Config.Cfg.RM.GetString("MWlabel3");
            checkBox_usersendspeed.Text = Config.Cfg.RM.GetString("MWlabel2");
            // The resource string is a format pattern whose placeholder receives
            // Config.Cfg.Settings.FileCount.
            label1.Text = String.Format(Config.Cfg.RM.GetString("MWlabel1"), Config.Cfg.Settings.FileCount);

            // The name label is only reset while no task is current; with a task selected it keeps
            // whatever text was already set for that task.
            if (currTask == null)
            {
                this.lblName.Text = Config.Cfg.RM.GetString("MWlblName");
                this.lblName.Text = Config.Cfg.RM.GetString("MWNoCurrentTask");
            }
            notifyIcon1.Text = Config.Cfg.RM.GetString("MWnotifyIcon1");
            pauzaToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWpauzaToolStripMenuItem");
            showWindowToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWasdfasdfToolStripMenuItem");
            zamknijToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWzamknijToolStripMenuItem");
            this.Text = Config.Cfg.RM.GetString("MWTitle");

            label_infonotsendfiles.Text = Config.Cfg.RM.GetString("MWnotsendedfilesInfoLabel");
            label_infonotsendfiles_click.Text = Config.Cfg.RM.GetString("MWnotsendedfilesInfoLabel_click");

            lblcurrTask.Text = Config.Cfg.RM.GetString("FooterCurrTask");
            lbllSpeed.Text = Config.Cfg.RM.GetString("lbllSpeed");
            lbllRemain.Text = Config.Cfg.RM.GetString("lbllRemain");

            lastRun.HeaderText = Config.Cfg.RM.GetString("MWMainTaskListLastRun");
            lastRunState.HeaderText = Config.Cfg.RM.GetString("MWMainTaskListLastRunState");

            linkLabel_feedback.Text = Config.Cfg.RM.GetString("Feedback_link_text");

            toolTip1.SetToolTip(btnNewTask, Config.Cfg.RM.GetString("MWtooltip_btn_new_task"));
            toolTip1.SetToolTip(btnRecover, Config.Cfg.RM.GetString("MWtooltip_btn_restore"));
            toolTip1.SetToolTip(btnPause, Config.Cfg.RM.GetString("MWtooltip_btn_halt"));

            TaskControl.HeaderText = Config.Cfg.RM.GetString("MTL_akcja");
            dymkizamknijToolStripMenuItem.Text = Config.Cfg.RM.GetString("MWdymkizamknijToolStripMenuItem_show");
            anulujtoolStripMenuItem1.Text = Config.Cfg.RM.GetString("anulujtoolStripMenuItem1");

            button_cancelTask.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_anuluj_zad");

            button_deleteFiles.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_usun");
            button_viewFiles.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_przegladaj");

            lbllDisk.Text = Config.Cfg.RM.GetString("lbllDisk");

            limitsWarnLabel.Text = Config.Cfg.RM.GetString("MWlimitsWarnLabelDefault");
            limitsWarnLabelLower.Text = Config.Cfg.RM.GetString("MWlimitsWarnLabelLower");


            //localizeRegistrationPanel

            label_panel_AccountNotActivated_title.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_title");

            label_panel_AccountNotActivated_l1.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l1");
            label_panel_AccountNotActivated_l2_1.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l2_1");
            label_panel_AccountNotActivated_l2_2.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l2_2");
            label_panel_AccountNotActivated_l3.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l3");
            label_panel_AccountNotActivated_l4.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l4");
            label_panel_AccountNotActivated_l5_1.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l5_1");
            label_panel_AccountNotActivated_l5_2.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l5_2");
            label_panel_AccountNotActivated_l5_3.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l5_3");
            label_panel_AccountNotActivated_l6.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l6");
            label_panel_AccountNotActivated_l7.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l7");
            label_panel_AccountNotActivated_l8.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l8");
            label_panel_AccountNotActivated_l9.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l9");
            label_panel_AccountNotActivated_l10_1.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l10_1");
            label_panel_AccountNotActivated_l10_2.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l10_2");
            label_panel_AccountNotActivated_l10_3.Text = Config.Cfg.RM.GetString("label_panel_AccountNotActivated_l10_3");


            label_AccountBusinessBanned1.Text = Config.Cfg.RM.GetString("label_AccountBusinessBanned1");
            label_AccountBusinessBanned2.Text = Config.Cfg.RM.GetString("label_AccountBusinessBanned2");
            label_AccountBusinessBanned3.Text = Config.Cfg.RM.GetString("label_AccountBusinessBanned3");
            label_AccountBusinessBanned4.Text = Config.Cfg.RM.GetString("label_AccountBusinessBanned4");
            label_AccountBusinessBanned5.Text = Config.Cfg.RM.GetString("label_AccountBusinessBanned5");
            label_AccountBusinessBanned6.Text = Config.Cfg.RM.GetString("label_AccountBusinessBanned6");
            label_AccountBusinessBanned7.Text = Config.Cfg.RM.GetString("label_AccountBusinessBanned7");
            
            label_AccountBusinessBlocked1.Text = Config.Cfg.RM.GetString("label_AccountBusinessBlocked1");
            label_AccountBusinessBlocked2.Text = Config.Cfg.RM.GetString("label_AccountBusinessBlocked2");
            label_AccountBusinessBlocked3.Text = Config.Cfg.RM.GetString("label_AccountBusinessBlocked3");
            label_AccountBusinessBlocked4.Text = Config.Cfg.RM.GetString("label_AccountBusinessBlocked4");
            label_AccountBusinessBlocked5.Text = Config.Cfg.RM.GetString("label_AccountBusinessBlocked5");

            // localize_limits is called directly here, so localize must already be running on the
            // UI thread; other threads reach it through localize_limits_outer instead.
            localize_limits();
            highlightTabs();
        }

        /// <summary>
        /// Redraws the three tab buttons and the two connector pictures from selectedTab, then
        /// refreshes the task list when it has rows.
        /// </summary>
        private void highlightTabs()
        {
            // Only the tab whose index equals selectedTab gets its "on" image; the other two get
            // "off".
            tab_button1.BackgroundImage = selectedTab == 0 ? (Image)Config.Cfg.RM.GetObject("aktualne_zadanie_on") : (Image)Config.Cfg.RM.GetObject("aktualne_zadanie_off");
            tab_button2.BackgroundImage = selectedTab == 1 ? (Image)Config.Cfg.RM.GetObject("statystyki_on") : (Image)Config.Cfg.RM.GetObject("statystyki_off");
            tab_button3.BackgroundImage = selectedTab == 2 ? (Image)Config.Cfg.RM.GetObject("dziennik_on") : (Image)Config.Cfg.RM.GetObject("dziennik_off");

            // Connector image names encode the state of the tab on each side: the first word is
            // the left tab, the second the right tab, so on_off means the left neighbour is lit.
            Image dziubek_off_off = (Image)Config.Cfg.RM.GetObject("dziubek_off_off");
            Image dziubek_on_off = (Image)Config.Cfg.RM.GetObject("dziubek_on_off");
            Image dziubek_off_on = (Image)Config.Cfg.RM.GetObject("dziubek_off_on");
            Image dziubek_on_on = (Image)Config.Cfg.RM.GetObject("dziubek_on_on");


            // Every connector is reset to off_off first, so only the connectors touching the
            // selected tab end up lit below.
            foreach (PictureBox d in dziubki)
            {
                d.Image = dziubek_off_off;
            }

            // dziubek1 sits between tabs 0 and 1 and dziubek2 between tabs 1 and 2; e.g.
            // selectedTab 1 lights dziubek1 on its right (off_on) and dziubek2 on its left
            // (on_off).
            if (selectedTab == 0)
            {
                dziubek1.Image = dziubek_on_off;
            }
            if (selectedTab == 1)
            {
                dziubek1.Image = dziubek_off_on;
                dziubek2.Image = dziubek_on_off;
            }
            if (selectedTab == 2)
            {
                dziubek2.Image = dziubek_off_on;
            }



            // The task list is only redrawn when it already has rows, so an empty list is left
            // untouched.
            if (mainTaskList.Rows.Count > 0)
            {
                updateTaskList();
            }
        }

        /// <summary>
        /// lokalizacja "dysku"
        /// </summary>
        public void localize_limits_outer()
        {
            // Marshals localize_limits onto the window's thread through Invoke; any exception from
            // the call, including one raised inside localize_limits or one caused by a missing
            // window handle, is discarded.
            LocLimitsDelegate ldel = new LocLimitsDelegate(localize_limits);
            try
            {
                this.Invoke(ldel);
            }
            catch (Exception)
            {
                
                
            }
            
        }

        /// <summary>
        /// Shows either the unlimited-account stats panel or the limited-account panel with a usage
        /// bar, colour and warning text; if any step throws, panel2 is disabled instead.
        /// </summary>
        private void localize_limits()
        {
            // The panel is re-enabled on every call, so a later successful run undoes an earlier
            // failure that disabled it.
            panel2.Enabled = true;
            try
            {
                // dla użytkowników premium
                if (Config.Cfg.Limits.DiskSpaceAvailable == -1)
                {
                    // panel limitów ostrzeżeń
                    limitsWarnPanel.Visible = false;
                    statsPanel.Visible = false;

                    // panel statystyk
                    statsPanel2.Visible = true;
                    unldisk.Text = SizeConverter.bytesToString(Config.Cfg.Limits.DiskSpaceUsed);
                }
                else //dla użytkowników standardowych
                {
                    // panel limitów ostrzeżeń
                    limitsWarnPanel.Visible = true;
                    statsPanel.Visible = true;

                    // Panel statystyk
                    statsPanel2.Visible = false;

                    // Both sizes are divided by 1024 before the ratio is taken; e.g. used
                    // 1,048,576 and available 2,097,152 give 1024 / 2048 * 100 = 50.
                    int dtemp = (int)Math.Abs(Convert.ToDouble(Config.Cfg.Limits.DiskSpaceUsed/1024) / 
                        (Config.Cfg.Limits.DiskSpaceAvailable/1024) * 100);
                    
                    // The percentage is clamped to 0–100, the range the progress bar uses, before
                    // it is assigned to it.
                    if (dtemp > 100)
                    {
                        dtemp = 100;
                    }

                    if(dtemp < 0)
                    {
                        dtemp = 0;
                    }


                    progressDisk.Value = dtemp;
                    // The warning icon, label text and 12-point font are reset first, so a drop
                    // below 90 percent clears a warning left by a previous call.
                    pictureBox6.Visible = false;
                    limitsWarnLabel.Text = Config.Cfg.RM.GetString("MWlimitsWarnLabelDefault");
                    limitsWarnLabel.Font = new Font(limitsWarnLabel.Font.FontFamily, 12, FontStyle.Regular);
                    
                    // Up to 70 percent the bar is green, 71–90 orange, above 90 red with the
                    // warning icon and a smaller 8-point disk warning text; e.g. 95 shows the red
                    // warning.
                    if (dtemp <= 70) { progressDisk.ForeColor = Color.Green; }
                    else if (dtemp > 70 && dtemp <= 90) { progressDisk.ForeColor = Color.Orange; }
                    else if (dtemp > 90) { progressDisk.ForeColor = Color.Red; pictureBox6.Visible = true; 
                        limitsWarnLabel.Font = new Font(limitsWarnLabel.Font.FontFamily, 8, FontStyle.Regular);
                        limitsWarnLabel.Text = Config.Cfg.RM.GetString("MWlimitsWarnLabelDisk");
                    }

                    toolTip1.SetToolTip(progressDisk, progressDisk.Value.ToString() + " %");

                    string unlimdisk = SizeConverter.bytesToString(Config.Cfg.Limits.DiskSpaceUsed);
                    string unlimdiskMax = SizeConverter.bytesToString(Config.Cfg.Limits.DiskSpaceAvailable);
                    // The lblDisk resource is a format pattern that receives the used size and
                    // then the maximum, both already converted to readable text.
                    lblDisk.Text = String.Format(Config.Cfg.RM.GetString("lblDisk"),unlimdisk,unlimdiskMax);
                    

                }
            }
            catch
            {
                //panel low
                panel2.Enabled = false;
            }
        }

        /// <summary>
        /// dwuklik na wiersz w głównej tasklisty
        /// </summary>
        private void mainTaskList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Column 7 holds the task ID; if that task is in the Deleting state, the double-click
            // is ignored entirely.
            Int32 id=-1;
            if (e.RowIndex >= 0)
            {
                id = Convert.ToInt32(mainTaskList[7, e.RowIndex].Value);

                foreach (Task t in main.Tasks)
                {
                    if (t.ID == id)
                    {
                        if (t.State == TaskState.Deleting)
                        {
                            return;
                        }
                    }
                }
            }
    

            // Column 6 is excluded, so double-clicking the options icon column does not open the
            // task control popup.
            if ((e.ColumnIndex != 6) && (e.RowIndex >= 0))
            {

                Rectangle Cell = mainTaskList.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);

                // Column 1 supplies the task name passed to the popup; the state falls back to
                // Idle when no task in main.Tasks has the row's ID.
                string tName = mainTaskList[1, e.RowIndex].Value.ToString();

                TaskState tempState = TaskState.Idle;
                foreach (Task t in main.Tasks)
                {
                    if (t.ID == Convert.ToInt32(mainTaskList[7, e.RowIndex].Value))
                    {
                        tempState = t.State;
                    }
                }

                TaskControl tco = new TaskControl(main.Window, main, tName, tempState, sender);

                // The popup is placed from the form's screen position, the cell rectangle and the
                // cursor offset inside the cell; e.g. form left 100, cell left 300, X 10, popup
                // width 200 give 100 + 300 + 10 - 200 + 20 = 230.
                tco.Left = this.Left + Cell.Left + e.X - tco.Width + 20;
                tco.Top = this.Top + Cell.Top + e.Y + tco.Height + 40;

                tco.Show();
            }
        }

        private void moreInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show(Config.Cfg.RM.GetString("MoreInfoText"), 
                Config.Cfg.RM.GetString("MoreInfoTitle"), 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Asterisk, 
                MessageBoxDefaultButton.Button2);
        }

        /// <summary>
        /// wstawia opcje_hover
        /// tooltip z wymową
        /// </summary>
        private void mainTaskList_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {

            // Like the double-click handler, rows whose task is being deleted are skipped before
            // any image or tooltip is changed.
            Int32 id = -1;

            if (e.RowIndex >= 0)
            {
                id = Convert.ToInt32(mainTaskList[7, e.RowIndex].Value);

                foreach (Task t in main.Tasks)
                {
                    if (t.ID == id)
                    {
                        if (t.State == TaskState.Deleting)
                        {
                            return;
                        }
                    }
                }
            }

            if ((e.RowIndex >= 0) && (e.ColumnIndex == 6))
            {
                // Entering the options column swaps in the hover image;
                // mainTaskList_CellMouseLeave puts the normal image back.
                mainTaskList[6, e.RowIndex].Value = backuper_client.Properties.Resources.opcje_hover;
            }
            if ((e.ColumnIndex == 0) && (e.RowIndex >= 0))
            {
                try
                {
                    TaskState stat = TaskState.Idle;
                    foreach (Task t in main.Tasks)
                    {
                        if (t.ID == id)
                        {
                            stat = t.State;
                        }
                    }

                    // A paused application overrides the task's own state: the tooltip reads
                    // paused when online and offline otherwise, whatever the task is doing.
                    if (main.Paused)
                    {
                        if (main.ApplicationOnLine)
                        {
                            mainTaskList[e.ColumnIndex, e.RowIndex].ToolTipText = Config.Cfg.RM.GetString("StatePaused");
                        }
                        else
                        {
                            mainTaskList[e.ColumnIndex, e.RowIndex].ToolTipText = Config.Cfg.RM.GetString("StateOffline");
                        }
                    }
                    else 
                    {
                        // Only Idle, Edited, Pending and Running set a tooltip; any other state
                        // leaves the previous tooltip text on the cell, and a task missing from
                        // main.Tasks is treated as Idle.
                        switch (stat)
                        {
                            case TaskState.Idle: { mainTaskList[e.ColumnIndex, e.RowIndex].ToolTipText = Config.Cfg.RM.GetString("StateIdle"); break; }
                            case TaskState.Edited: { mainTaskList[e.ColumnIndex, e.RowIndex].ToolTipText = Config.Cfg.RM.GetString("StateEdited"); break; }
                            case TaskState.Pending: { mainTaskList[e.ColumnIndex, e.RowIndex].ToolTipText = Config.Cfg.RM.GetString("StatePending"); break; }
                            case TaskState.Running: { mainTaskList[e.ColumnIndex, e.RowIndex].ToolTipText = Config.Cfg.RM.GetString("StateRunning"); break; }
                        }
                    }

                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// obsługa zjechania myszką z guzika
        /// </summary>
        private void mainTaskList_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Mirrors the enter handler: rows with a Deleting task keep their current image,
            // others get the normal options icon back in column 6.
            if (e.RowIndex >= 0)
            {
                Int32 id = Convert.ToInt32(mainTaskList[7, e.RowIndex].Value);

                foreach (Task t in main.Tasks)
                {
                    if (t.ID == id)
                    {
                        if (t.State == TaskState.Deleting)
                        {
                            return;
                        }
                    }
                }
            }

            if ((e.RowIndex >= 0) && (e.ColumnIndex == 6))
            {
                mainTaskList[6, e.RowIndex].Value = backuper_client.Properties.Resources.opcje_normal;
            }
        }

        private void linkLabel2_MouseEnter(object sender, EventArgs e)
        {
            // The feedback popup timer is only armed while this form is active, a flag kept by
            // MainWindow_Activated and MainWindow_Deactivate.
            if (ThisFormActive)
            {
                FeedbackWindow_timer(true);
            }
        }

        private void linkLabel2_MouseLeave(object sender, EventArgs e)
        {
            FeedbackWindow_timer(false);
        }


        /// <summary>
        /// True starts the hover timer that shows the feedback popup; false stops it.
        /// </summary>
        private void FeedbackWindow_timer(bool stan)
        {
            // Passing false stops the timer, so leaving the link before the interval ends cancels
            // the popup.
            if (!stan)
            {
                czasomierz.Stop();
                return;
            }

            // The popup appears after 750 milliseconds of hovering; removing the handler before
            // adding it keeps exactly one subscription however many times the link is entered.
            czasomierz.Interval = 750;
            czasomierz.Tick -= new EventHandler(czasomierz_tick);
            czasomierz.Tick += new EventHandler(czasomierz_tick);
            czasomierz.Start();
        }

        private void iconUpdaterTick(object sender, EventArgs e)
        {
            updateAllIcons();
        }

        private void czasomierz_tick(object sender, EventArgs e)
        {
            // The timer stops itself on the first tick, so each hover shows the popup at most
            // once.
            Timer tempTimer = (Timer)sender;
            tempTimer.Stop();

            // The popup's right edge lines up one pixel inside the right edge of
            // tableLayoutPanel4, measured from the main window's left edge.
            FeedbackForm.Left = -1 + main.Window.Left + this.tableLayoutPanel4.Left + this.tableLayoutPanel4.Width - FeedbackForm.Width;
            // The vertical position subtracts the height of row 2 and the popup's own height from
            // the panel height; Convert.ToInt16 rounds the float result and throws for values
            // outside the Int16 range.
            FeedbackForm.Top = 26 + Convert.ToInt16(tableLayoutPanel4.Height - tableLayoutPanel4.RowStyles[2].Height - FeedbackForm.Height + main.Window.Top);

            // The popup is only shown while its wtrackie flag is false.
            if (!FeedbackForm.wtrackie)
            {
                FeedbackForm.Show();
            }
        }

        private void MainWindow_Activated(object sender, EventArgs e)
        {
            this.ThisFormActive = true;
            this.ShowInTaskbar = true;

            // First-run hints appear on the first activation only, because the flag is cleared
            // right after they are shown.
            if (main.isFirstRun == true)
            {
                ShowFirstRunHints();
                main.isFirstRun = false;
            }
        }

        private void MainWindow_Deactivate(object sender, EventArgs e)
        {
            this.ThisFormActive = false;
        }

        /// <summary>
        /// Opens the business or the standard page depending on the account version; any exception
        /// from opening the page is ignored.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {

                if (Config.Cfg.Limits.AccountVersion == AccountVersion.Business)
                {
                    WebPage.open("http://www.vendor-site.example/biznes");
                }
                else
                    {
                        WebPage.open("http://www.vendor-site.example");
                    }
            }
            catch
            {
            }
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            // The wait cursor covers the call to main.cancelTask, which runs on this thread before
            // the arrow is restored.
            this.Cursor = Cursors.WaitCursor;
            main.cancelTask(currTask);
            this.Cursor = Cursors.Arrow;
        }

        private void trayMenu_Opening(object sender, CancelEventArgs e)
        {
            // The menu item is synced with the saved setting each time the tray menu opens.
            dymkizamknijToolStripMenuItem.Checked = Config.Cfg.Settings.ShowTrayToolTip;
        }

        private void dymkizamknijToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stores the item's current Checked state in settings and saves it; the two branches
            // differ only in the value written.
            if (dymkizamknijToolStripMenuItem.Checked)
            {
                Config.Cfg.Settings.ShowTrayToolTip = true;
                Config.Cfg.saveSettings();
            }
            else
            {
                Config.Cfg.Settings.ShowTrayToolTip = false;
                Config.Cfg.saveSettings();
            }
        }

        /// <summary>
        /// obsługa kliknięcia przycisku w trayu: anuluj zadanie
        /// </summary>
        private void anulujtoolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            main.cancelTask(currTask);
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Same steps as the cancel button and tray item, exposed for callers outside this window.
        /// </summary>
        public void cancelCurTask()
        {
            this.Cursor = Cursors.WaitCursor;
            main.cancelTask(currTask);
            this.Cursor = Cursors.Arrow;

        }

        /// <summary>
        /// powoduje odhaczenie checkboxa niskiego priorytetu, jeśli wchodzimy do okna z niskim ustawionym ograniczeniem
        /// </summary>
        private void Interface_check_userspeedlimit()
        {
            // Spaces are removed before comparing, so "1 000" becomes "1000"; any value other than
            // "0" checks the box, which raises CheckedChanged when the state actually changes.
            if (speedLimitBox.Text.Replace(" ", String.Empty) != "0")
            {
                checkBox_usersendspeed.Checked = true;
            }
        }

        private void checkBox_usersendspeed_CheckedChanged(object sender, EventArgs e)
        {
            // Checking enables the box and, if it still reads "0", fills it with the saved
            // UserSpeedLimit, then selects all text so typing replaces it.
            if (checkBox_usersendspeed.Checked)
            {
                speedLimitBox.Enabled = true;
                speedLimitBox.Focus();

                if (speedLimitBox.Text.Replace(" ", String.Empty) == "0")
                {
                    speedLimitBox.Text = Config.Cfg.Settings.UserSpeedLimit.ToString();
                }

                speedLimitBox.SelectAll();
            }
            else
            {
                // When unchecking while the current task runs at low priority, the box is set to
                // "0" before main.changeLowSpeedLimit is called.
                if (currTask != null)
                {
                    if (currTask.LowPriority == true)
                    {
                        speedLimitBox.Text = "0";
                        main.changeLowSpeedLimit();
                    }
                }
                // The box is always disabled and reset to "0" when unchecked, whether or not a
                // task is current.
                speedLimitBox.Enabled = false;
                speedLimitBox.Text = "0";

                
            }
        }

        private void przywroctoolStripMenuItem1_Click(object sender, EventArgs e)
        {
            RecoveryFormShow();
        }

        /// <summary>
        /// Returns the percentage last written by localize_limits; it is not updated in the
        /// unlimited branch.
        /// </summary>
        public int ProgressDiskVal
        {
            get { return progressDisk.Value; }
        }

        /// <summary>
        /// Returns the text last written by localize_limits for limited accounts.
        /// </summary>
        public string DiskText
        {
            get { return lblDisk.Text; }
        }

        private void button_viewFiles_Click(object sender, EventArgs e)
        { 
            try
            {
                // The dialog is disposed after ShowDialog because a form shown modally is only
                // hidden when closed; an out-of-memory failure forces a garbage collection, other
                // errors are shown to the user.
                DeleteForm delf = new DeleteForm(main, true); //weryfikacja okna ze względu na usunięcia plików
                delf.ShowDialog();
                delf.Dispose();
            }
            catch(OutOfMemoryException)
            {
                GC.Collect();                
            }
            catch (Exception ex)
            {
                MessageBoxShow(ex.Message, MessageBoxIcon.Error);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as button_viewFiles_Click but passes false to DeleteForm, and any error
                // other than out of memory is swallowed silently.
                DeleteForm delf = new DeleteForm(main, false);
                delf.ShowDialog();
                delf.Dispose();
            }
            catch (OutOfMemoryException)
            {
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            EncryptionKey ekey = new EncryptionKey(main);
            ekey.ShowDialog();
        }

        private void notifyIcon1_BalloonTipShown(object sender, EventArgs e)
        {
            // The counter only grows while below 100, so the reminder shows when it steps from 99
            // to 100 and never again from this handler.
            if (Config.Cfg.Settings.BubblesShownCounter < 100)
            {
                Config.Cfg.Settings.BubblesShownCounter += 1;
                if ((Config.Cfg.Settings.BubblesShownCounter % 100 == 0) && (!Config.Cfg.Settings.DoNotRemaindMeAboutBubbles))
                {
                    BubblesNotifyMsg bub = new BubblesNotifyMsg();
                    bub.ShowDialog();
                }
            }
        }

        private void pokazLogtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            showTaskLog();
        }

        private void tab_button1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void tableLayoutPanel4_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Each tab click brings its panel to the front, records its index in selectedTab and
        /// redraws the tab strip.
        /// </summary>
        private void tab_button1_Click(object sender, EventArgs e)
        {
            tab_control_current_task.BringToFront();
            selectedTab = 0;
            highlightTabs();
        }

        private void tab_button2_Click(object sender, EventArgs e)
        {
            tab_control_stats.BringToFront();
            selectedTab = 1;
            highlightTabs();
        }

        private void tab_button3_Click(object sender, EventArgs e)
        {
            tab_control_event_log.BringToFront();
            selectedTab = 2;
            highlightTabs();
        }

        // hover stuff

        private void tab_button1_MouseEnter(object sender, EventArgs e)
        {
            tab_button1.BackgroundImage = (Image)Config.Cfg.RM.GetObject("aktualne_zadanie_on");
            dziubek1.Image = selectedTab == 1 ? (Image)Config.Cfg.RM.GetObject("dziubek_on_on") : (Image)Config.Cfg.RM.GetObject("dziubek_on_off");
        }
        private void tab_button1_MouseLeave(object sender, EventArgs e)
        {
            // Leaving a tab restores it only when it is not the selected tab, keeping the
            // connector lit on the side of a selected neighbour.
            if (selectedTab != 0)
            {
                tab_button1.BackgroundImage = (Image)Config.Cfg.RM.GetObject("aktualne_zadanie_off");
                dziubek1.Image = selectedTab == 1 ? (Image)Config.Cfg.RM.GetObject("dziubek_off_on") : (Image)Config.Cfg.RM.GetObject("dziubek_off_off");
            }
        }
        /// <summary>
        /// The middle tab touches both connectors; e.g. with selectedTab 2, hovering gives dziubek1
        /// off_on and dziubek2 on_on.
        /// </summary>
        private void tab_button2_MouseEnter(object sender, EventArgs e)
        {
            tab_button2.BackgroundImage = (Image)Config.Cfg.RM.GetObject("statystyki_on");
            dziubek1.Image = selectedTab == 0 ? (Image)Config.Cfg.RM.GetObject("dziubek_on_on") : (Image)Config.Cfg.RM.GetObject("dziubek_off_on");
            dziubek2.Image = selectedTab == 2 ? (Image)Config.Cfg.RM.GetObject("dziubek_on_on") : (Image)Config.Cfg.RM.GetObject("dziubek_on_off");
        }
        /// <summary>
        /// When the middle tab is left unselected, each connector keeps lit only the side touching
        /// the selected tab, or goes off_off.
        /// </summary>
        private void tab_button2_MouseLeave(object sender, EventArgs e)
        {
            if (selectedTab != 1)
            {
                tab_button2.BackgroundImage = (Image)Config.Cfg.RM.GetObject("statystyki_off");
                dziubek1.Image = selectedTab == 0 ? (Image)Config.Cfg.RM.GetObject("dziubek_on_off") : (Image)Config.Cfg.RM.GetObject("dziubek_off_off");
                dziubek2.Image = selectedTab == 2 ? (Image)Config.Cfg.RM.GetObject("dziubek_off_on") : (Image)Config.Cfg.RM.GetObject("dziubek_off_off");
            }

        }
        private void tab_button3_MouseEnter(object sender, EventArgs e)
        {
            tab_button3.BackgroundImage = (Image)Config.Cfg.RM.GetObject("dziennik_on");
            dziubek2.Image = selectedTab == 1 ? (Image)Config.Cfg.RM.GetObject("dziubek_on_on") : (Image)Config.Cfg.RM.GetObject("dziubek_off_on");
        }
        private void tab_button3_MouseLeave(object sender, EventArgs e)
        {
            if (selectedTab != 2)
            {
                tab_button3.BackgroundImage = (Image)Config.Cfg.RM.GetObject("dziennik_off");
                dziubek2.Image = selectedTab == 1 ? (Image)Config.Cfg.RM.GetObject("dziubek_on_off") : (Image)Config.Cfg.RM.GetObject("dziubek_off_off");
            }
        }

        /// <summary>
        /// These button hover handlers only swap between the normal and the hover background image.
        /// </summary>
        private void btnNewTask_MouseEnter(object sender, EventArgs e)
        {
            btnNewTask.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_nowagrupa_hover");
        }
        private void btnNewTask_MouseLeave(object sender, EventArgs e)
        {
            btnNewTask.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_nowagrupa");
        }
        private void btnSettings_MouseEnter(object sender, EventArgs e)
        {
            btnSettings.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_ustawienia_hover");
        }
        private void btnSettings_MouseLeave(object sender, EventArgs e)
        {
            btnSettings.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_ustawienia");
        }
        private void btnRecover_MouseEnter(object sender, EventArgs e)
        {
            btnRecover.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_przywroc_hover");
        }
        private void btnRecover_MouseLeave(object sender, EventArgs e)
        {
            btnRecover.BackgroundImage = (Image)Config.Cfg.RM.GetObject("button_przywroc");
        }

        public void TaskWizardFirstRunFinished()
        {
            // Confirms the first task created by the wizard with an informational balloon; 10000
            // is passed as its display time.
            showBalloonTip(10000, Config.Cfg.RM.GetString("WIZStep_finish_Gratulacje"), Config.Cfg.RM.GetString("MWFirstTaskAddedMsg"), ToolTipIcon.Info, true);
        }

        private void linkLabel_feedback_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking the link shows the popup at once, using the same placement as
            // czasomierz_tick without the 750 millisecond delay, then activates it.
            FeedbackForm.Left = -1 + main.Window.Left + this.tableLayoutPanel4.Left + this.tableLayoutPanel4.Width - FeedbackForm.Width;
            FeedbackForm.Top = 26 + Convert.ToInt16(tableLayoutPanel4.Height - tableLayoutPanel4.RowStyles[2].Height - FeedbackForm.Height + main.Window.Top);
            if (!FeedbackForm.wtrackie)
            {
                FeedbackForm.Show();
            }
            FeedbackForm.FormActivate();
        }
        private void notifyIcon1_BalloonTipClicked(object sender, EventArgs e)
        {
            // After more than ten shown balloons, each balloon click shows the reminder dialog
            // unless the user has opted out.
            if (Config.Cfg.Settings.BubblesShownCounter > 10)
            {
                if (!Config.Cfg.Settings.DoNotRemaindMeAboutBubbles)
                {
                    BubblesNotifyMsg bub = new BubblesNotifyMsg();
                    bub.ShowDialog();
                }
            }
        }

        public void longSendigTaskNotifier(double curreta, double averageSpeed)
        {
            // From another thread the call is re-sent through Invoke to this same method, which
            // then runs on the UI thread and takes the else branch; Invoke exceptions are
            // discarded.
            if (this.InvokeRequired)
            {
                longSendigTaskNotifierD lstnd = new longSendigTaskNotifierD(longSendigTaskNotifier);
                try
                {
                    this.Invoke(lstnd, new object[] { curreta, averageSpeed });
                }
                catch (Exception)
                {
                }
            }
            else {
                longSendigTaskNotifierMethod(curreta, averageSpeed);
            }
        }

        
    }
}
