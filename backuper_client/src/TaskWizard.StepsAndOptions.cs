/*
 * Drives the steps of the task wizard form: checking that a file category was chosen, building the
 * backup Task from the wizard's controls, working out its file list, naming it and picking its
 * first run time. The form's fields hold the shared state: dirs and files are the chosen sources,
 * tp is the active preset, nTask is the task being built, OstatecznaListaPlikow is the final file
 * list, and size_custom_selection is the selected size in bytes. cancelStep3 calls
 * prepareFinalInfo before prepareFiles and the naming code, so it copies the final name into nTask
 * afterwards. Event handlers keep the source grid, schedule controls, versioning spinners and
 * preset buttons in step with those fields. A timer tick compares the selected size with the
 * account's free space and stops itself once the wizard leaves tab index 3.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BackuperCommons;

namespace backuper_client
{
    /// <summary>
    /// Delegate taking a control and a colour.
    /// </summary>
    delegate void ChangeForegroundColor(Control ctrl, Color kolor);
    /// <summary>
    /// Has the same signature as panel_limit_exceedShow, so that method can be wrapped in this
    /// delegate.
    /// </summary>
    delegate void LimitExceedShow(Boolean show);

    internal partial class TaskWizard : Form
    {

        /// <summary>
        /// Returns true after showing a warning when no category is checked, counting the custom
        /// one, so the caller sees a true result as a selection that cannot go on; otherwise it
        /// returns false and shows nothing.
        /// </summary>
        private bool cancelStep2()
        {
            #region Obsługa braku wyboru kategorii plików
            // The custom button counts as a valid choice here, even though it has no fixed
            // category of its own.
            if (!btnTypAllOther.Checked && !btnTypDocs.Checked && !btnTypMusic.Checked && !btnTypFilmy.Checked && !btnTypPic.Checked && !btnTypZIP.Checked && !btnTypCustom.Checked)
            {
                MessageBox.Show(Config.Cfg.RM.GetString("WIZErrNoNoSelection"), Config.Cfg.RM.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;

            }
            #endregion

            return false;
        }

        #region Kategorie plików




        /// <summary>
        /// Sets OstatecznaListaPlikow from the twh helper, either from the checked categories or
        /// from the custom filter. If no category is checked, or twh is null, the list keeps
        /// whatever value it had before.
        /// </summary>
        private void prepareFiles()
        {

            if (!btnTypCustom.Checked)
            {
                #region wybór plików
                // The first pass only counts the checked buttons so the category array below can
                // be given its exact length.
                int iloscZaznaczonych = 0;
                if (btnTypAllOther.Checked) 
                { 
                    iloscZaznaczonych++;
                }
                if (btnTypDocs.Checked) 
                {
                    iloscZaznaczonych++; 
                }
                if (btnTypFilmy.Checked) 
                { 
                    iloscZaznaczonych++; 
                }
                if (btnTypMusic.Checked)
                {
                    iloscZaznaczonych++;
                }
                if (btnTypPic.Checked)
                {
                    iloscZaznaczonych++;
                }
                if (btnTypZIP.Checked)
                {
                    iloscZaznaczonych++;
                }
                if (iloscZaznaczonych > 0)
                {
                    // The second pass fills the array in a fixed order: Pozostale, Dokumenty,
                    // Filmy, Muzyka, Fotki, Archiwa. For example, with Docs and ZIP checked the
                    // count is 2 and fc becomes [Dokumenty, Archiwa].
                    TaskWizardHelper.FileCategory[] fc = new TaskWizardHelper.FileCategory[iloscZaznaczonych];
                    // Next free slot in fc; it ends equal to iloscZaznaczonych because both passes
                    // test the same six buttons.
                    int dalLicznik = 0;

                    if (btnTypAllOther.Checked)
                    {
                        fc[dalLicznik] = TaskWizardHelper.FileCategory.Pozostale;
                        dalLicznik++;
                    }
                    if (btnTypDocs.Checked) 
                    {
                        fc[dalLicznik] = TaskWizardHelper.FileCategory.Dokumenty;
                        dalLicznik++; 
                    }
                    if (btnTypFilmy.Checked) 
                    { 
                        fc[dalLicznik] = TaskWizardHelper.FileCategory.Filmy;
                        dalLicznik++; 
                    }
                    if (btnTypMusic.Checked)
                    {
                        fc[dalLicznik] = TaskWizardHelper.FileCategory.Muzyka;
                        dalLicznik++;
                    }
                    if (btnTypPic.Checked)
                    {
                        fc[dalLicznik] = TaskWizardHelper.FileCategory.Fotki;
                        dalLicznik++;
                    }
                    if (btnTypZIP.Checked)
                    {
                        fc[dalLicznik] = TaskWizardHelper.FileCategory.Archiwa;
                        dalLicznik++;
                    }

                    if (twh != null)
                    {
                        // The categories are handed to the helper before FinalFileList is read,
                        // since the list comes from the helper. The AppSettings preset skips this
                        // step and reads the list as the helper already has it.
                        if (tp != TaskPreset.AppSettings) 
                        {
                            twh.FinalFileList_Selected_Categories = fc;
                            OstatecznaListaPlikow = twh.FinalFileList;
                        }
                        else
                        {
                            OstatecznaListaPlikow = twh.FinalFileList;
                        }
                    }
                #endregion
                }
            }
            else // need to check filter
            {
                if (twh != null)
                {
                    // With the custom button checked, the category buttons are ignored and the
                    // helper's custom-filter list is used instead.
                    OstatecznaListaPlikow = twh.FinalFileListWithCustomFilter;
                }
            }


        }

        #endregion




        /// <summary>
        /// Reads the versioning settings, builds nTask, works out the file list and fills in a task
        /// name if none is given, then writes the summary labels. Returns true only if
        /// taskCountAborted was set while this method ran; the flag is cleared first, so a value
        /// left from an earlier run has no effect.
        /// </summary>
        private bool cancelStep3()
        {
            this.taskCountAborted = false;

            #region Wersjonowanie plików
            // Both spinners are read whether or not they are enabled.
            this.archiveDays = (int)numericUpDown_archdays.Value;
            this.archiveVersions = (int)numericUpDown_archversion.Value;

            // Caps the version count by account type: 50 for Business and Paid, 10 for Free, and
            // no cap for any other type. For example, 30 on a Free account becomes 10, and the
            // spinner is set to match so the user sees the capped value.
            if (Config.Cfg.Limits.AccountVersion == AccountVersion.Business || Config.Cfg.Limits.AccountVersion == AccountVersion.Paid)
            {
                if (archiveVersions > 50)
                {
                    archiveVersions = 50;
                    numericUpDown_archversion.Value = 50;
                }
            }
            else if (Config.Cfg.Limits.AccountVersion == AccountVersion.Free)
            {
                if (archiveVersions > 10)
                {
                    archiveVersions = 10;
                    numericUpDown_archversion.Value = 10;
                }
            }
            #endregion



            // krok 2 - wybór typów plików (Wysłanie!)
            prepareFinalInfo();
            // prepareFinalInfo runs first and builds nTask with the name text as it is now, before
            // the naming code below may change it.
            prepareFiles();

            // generujemy nazwę taska na podstawie jego zawartości
            if (presetCustom.Checked && textBox_taskName.Text.Length == 0)
            {
                // Suffix added after the listed names when more sources exist than are shown.
                String przyrostek = String.Empty;
                // With no sources at all, the name box is left untouched and the preset check
                // below decides the name.
                if (dirs.Count > 0 || files.Count > 0)
                {
                    String nazwa = String.Empty;
                    Int32 licznik = 0;
                    // Only folders whose flag is true are counted. For example, with checked
                    // folders A, B and C the name becomes "A, B" plus the suffix; the loop stops
                    // at the third folder without adding it. With just A and B checked it is "A,
                    // B".
                    foreach (KeyValuePair<String, bool> p in dirs)
                    {
                        if (p.Value == true)
                        {
                            licznik++;
                            if (licznik == 2) nazwa += ", ";
                            if (licznik == 3) { przyrostek = " " + Config.Cfg.RM.GetString("WIZiinne"); break; }
                            // Adds only the last path segment, so long paths do not end up in the
                            // name.
                            nazwa += dirOrFileCutPath(p.Key);
                        }
                    }
                    // Only if no folder is checked are file names used: at most two, with the
                    // suffix when there are three or more files.
                    if (licznik == 0)
                        foreach (String p in files)
                        {
                            // For example, files x, y and z give "x, y" plus the suffix, two files
                            // give "x, y", and one file gives "x".
                            licznik++;
                            if (licznik > 1) nazwa += ", ";
                            nazwa += dirOrFileCutPath(p);
                            if (licznik == 2)
                            {
                                if (files.Count < 3) { przyrostek = ""; break; }
                                else { przyrostek = " " + Config.Cfg.RM.GetString("WIZiinne"); break; }
                            }
                        }
                    // If folders exist but none is checked and there are no files, nazwa stays
                    // empty, so the box stays empty.
                    textBox_taskName.Text = nazwa + przyrostek;
                }
            }
            // An empty name, or one equal to a preset's default name, is replaced with the current
            // preset's default. This way switching presets does not keep the previous preset's
            // name, while a name the user typed is kept. The Custom preset has no branch here, so
            // an empty custom name stays empty.
            if (textBox_taskName.Text.Length == 0 ||
                textBox_taskName.Text == Config.Cfg.RM.GetString("WIZTnameDesktop") ||
                textBox_taskName.Text == Config.Cfg.RM.GetString("WIZTnameMyDocs") ||
                textBox_taskName.Text == Config.Cfg.RM.GetString("WIZPresetmyDocsAndDesktop") ||
                textBox_taskName.Text == Config.Cfg.RM.GetString("WIZTAppSettings"))
            {
                if (tp == TaskPreset.Desktop)
                {
                    textBox_taskName.Text = Config.Cfg.RM.GetString("WIZTnameDesktop");
                }
                else if (tp == TaskPreset.myDocs)
                {
                    textBox_taskName.Text = Config.Cfg.RM.GetString("WIZTnameMyDocs");
                }
                else if (tp == TaskPreset.myDocsAndDesktop)
                {
                    textBox_taskName.Text = Config.Cfg.RM.GetString("WIZPresetmyDocsAndDesktop");
                }
                else if (tp == TaskPreset.AppSettings)
                {
                    // App settings: a single checked app names the task after itself; two or more
                    // checked apps give the generic name.
                    int licznik = 0;
                    // The first checked app names the task. Once a second checked app has been
                    // counted, the generic name is used instead. For example, boxes checked X,
                    // unchecked, checked Y give "X" first and then the generic name after the
                    // loop. With no app checked the name is left as it was.
                    foreach (CheckBox cb in appCheckBoxes)
                    {
                        if (cb.Checked)
                        {
                            licznik++;
                            if (licznik == 1)
                            {
                                textBox_taskName.Text = cb.Text;
                            }
                        }
                        else if (licznik > 1)
                        {
                            // Break only ends the loop early; the check after the loop sets the
                            // same generic name whenever two or more apps were counted.
                            textBox_taskName.Text = Config.Cfg.RM.GetString("WIZTAppSettings");
                            break;
                        }
                    }
                    if (licznik > 1)
                        textBox_taskName.Text = Config.Cfg.RM.GetString("WIZTAppSettings");


                }

            }

            // On abort, nTask and the summary labels keep their earlier values.
            if (this.taskCountAborted) return true;

            // nTask was built earlier with the old text, so the name has to be copied in again
            // here.
            nTask.Name = textBox_taskName.Text;   // the name filled in above
            fTaskName.Text = nTask.Name;
            fFileInfo_files_count.Text = String.Format(Config.Cfg.RM.GetString("WIZFileInfo_count"), OstatecznaListaPlikow.Count);
            // size_custom_selection is in bytes; SizeConverter turns it into readable text for the
            // summary.
            fFileInfo_files_MB.Text = String.Format(Config.Cfg.RM.GetString("WIZFileInfo_mb"), SizeConverter.bytesToString(size_custom_selection));
            // The generated name is focused and selected so the user can type straight over it.
            textBox_taskName.Focus();
            textBox_taskName.SelectAll();
            return false;
        }

        /// <summary>
        /// Keeps the text after the last backslash or separator of this platform. With neither,
        /// LastIndexOfAny returns -1, so the whole string is returned.
        /// </summary>
        private String dirOrFileCutPath(String fullpath)
        {
            // A path ending in a separator, such as C:\data\, gives an empty string, so that entry
            // adds nothing to a generated name.
            return fullpath.Substring(fullpath.LastIndexOfAny(new char[] { '\\', System.IO.Path.DirectorySeparatorChar }) + 1);
        }

        /// <summary>
        /// Builds a new Task each time it is called, so calling it again replaces the earlier nTask
        /// instead of adding to it. The task gets the schedule, preset, priority, versioning fields
        /// and every folder and file from dirs and files.
        /// </summary>
        private void prepareFinalInfo()
        {
            // The start time is worked out first because the Task constructor needs it together
            // with the interval.
            DateTime dt = countStartTime();
            nTask = new Task(textBox_taskName.Text, countInterval(), dt);
            nTask.TaskPresetType = tp;
            nTask.LowPriority = this.lowPriority;
            nTask.ArchiveDays = this.archiveDays;
            nTask.CopyCount = this.archiveVersions;
            nTask.NotifyNotSendedFiles = this.notifyNotSendedFiles;
            
            // Each folder is passed with its bool value from dirs, so unchecked folders are stored
            // along with their flag rather than left out.
            foreach (String key in dirs.Keys)
            {
                nTask.addDirectory(key, dirs[key]);
            }
            foreach (String file in files)
            {
                nTask.addFile(file);
            }
            // Preset category filters apply only outside AppSettings and only when at least one of
            // the six standard categories is checked.
            if (tp != TaskPreset.AppSettings)
            {
                if (btnTypAllOther.Checked || btnTypDocs.Checked || btnTypFilmy.Checked || btnTypMusic.Checked || btnTypPic.Checked || btnTypZIP.Checked)
                    nTask.setPresetFilters(setFilters());
            }

            // The custom filter string is stored for AppSettings or when the custom button is
            // checked. A custom-plus-categories selection therefore gets both kinds of filter.
            if (tp == TaskPreset.AppSettings || btnTypCustom.Checked)
            {
                nTask.customFilterStr = this.customFilters;
            }

        }

        /// <summary>
        /// Returns the first run time, checking the options in order: start right after the wizard
        /// wins over any schedule and gives now plus 5 seconds. Request-only gives new DateTime(),
        /// the minimum DateTime value. Daily and weekly give their next time. Any other option
        /// gives now.
        /// </summary>
        private DateTime countStartTime()
        {
            if (checkBox_taskStartAfterWizard.Checked)
            {
                return DateTime.Now.AddSeconds(5);
            }
            else if (timeRequestOnly.Checked)
            {
                return new DateTime();
            }
            else if (timeDaily.Checked)
            {
                // If today's chosen time has passed, one day is added and written back to the
                // picker, so the picker shows the time that was actually used.
                TimeSpan roznica = DateTime.Now - dailyTime.Value;
                if (roznica.TotalSeconds > 0)
                    dailyTime.Value = dailyTime.Value.AddDays(1);
                return dailyTime.Value;
            }
            else if (timeWeekly.Checked)
            {
                DateTime time = weeklyTime.Value;
                // localize fills weeklyDay starting with Monday, so index 0 is Monday, while
                // DayOfWeek counts Sunday as 0 and Monday as 1. For example, a Wednesday picker
                // date (3) with Monday chosen (index 0) moves by 0+1-3 = -2 days, to that week's
                // Monday. If that moment has passed, a week is added.
                time = time.AddDays(weeklyDay.SelectedIndex + 1 - (int)time.DayOfWeek);
                if ((DateTime.Now - time).TotalSeconds > 0)
                    time = time.AddDays(7);
                return time;
            }

            return DateTime.Now;
        }

        /// <summary>
        /// Removes each selected row's path, found in the first cell, from dirs. If it is not a key
        /// there, it is removed from files. The grid is then rebuilt from both collections.
        /// </summary>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in sourceList.SelectedRows)
            {
                if (dirs.Remove((String)r.Cells[0].Value) == false)
                {
                    files.Remove((String)r.Cells[0].Value);
                }
            }
            updateSourceList();
        }

        private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every file chosen in the dialog is added to files, and the grid is refreshed once
            // after the loop.
            foreach (String plik in openFileDialog1.FileNames)
            {
                files.Add(plik);
            }
            updateSourceList();
        }

        private void pelnaListaPlikow_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Shows the list prepareFiles produced. A form opened with ShowDialog is not disposed
            // when it closes, hence the explicit Dispose.
            FileList FileListWindow = new FileList(OstatecznaListaPlikow);
            FileListWindow.ShowDialog();
            FileListWindow.Dispose();
        }

        /// <summary>
        /// Setting Checked to the value it already has raises no change event, so when the custom
        /// button is already checked its CheckStateChanged handler is called directly, with null
        /// arguments.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (btnTypCustom.Checked)
                btnTypCustom_CheckStateChanged(null, null);
            else
            btnTypCustom.Checked = true;
        }

        private void btnTypCustom_Click(object sender, EventArgs e)
        {
            
        }

        #region obsługa zdarzeń - zmiana harmonogramu

        /// <summary>
        /// Changing any schedule input checks the radio button it belongs to, so editing a value
        /// also picks that schedule.
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            timeDaily.Checked = true;
        }

        private void weeklyDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            timeWeekly.Checked = true;
        }

        private void timeEveryValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            timeEvery.Checked = true;
        }

        private void timeEveryAmount_Click(object sender, EventArgs e)
        {
            timeEveryAmount.SelectAll();
            timeEvery.Checked = true;
        }

        private void weeklyTime_ValueChanged(object sender, EventArgs e)
        {
            timeWeekly.Checked = true;
        }

        #endregion

        #region właściwości

        /// <summary>
        /// Lets other code set the flag that cancelStep3 checks just before it copies the name into
        /// nTask.
        /// </summary>
        public bool TaskCountAborted
        {
            get
            {
                return this.taskCountAborted;
            }
            set
            {
                this.taskCountAborted = value;
            }
        }

        #endregion

        /// <summary>
        /// On a right-click in a real cell, a selection of zero or one row is replaced by just the
        /// clicked row. A multi-row selection is kept, so the context menu acts on all the selected
        /// rows.
        /// </summary>
        private void sourceList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Button == MouseButtons.Right)
            {
                if (sourceList.SelectedRows.Count <= 1)
                {
                    foreach (DataGridViewRow r in sourceList.Rows)
                    {
                        if (r.Index == e.RowIndex)
                        {
                            r.Selected = true;
                        }
                        else
                        {
                            r.Selected = false;
                        }
                    }
                }
                // e.X and e.Y are relative to the clicked cell, so the cell's display rectangle is
                // added to place the menu at the pointer within the grid.
                Rectangle r2 = sourceList.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                contextMenuStrip1.Show((Control)sender, r2.Left + e.X, r2.Top + e.Y);
            }
        }

        /// <summary>
        /// Does the same as deleteBtn_Click when run from the context menu.
        /// </summary>
        private void usuńToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in sourceList.SelectedRows)
            {
                if (dirs.Remove((String)r.Cells[0].Value) == false)
                {
                    files.Remove((String)r.Cells[0].Value);
                }
            }
            updateSourceList();
        }

        /// <summary>
        /// Fills every caption from the resource manager Config.Cfg.RM. The window and first-step
        /// titles differ between a new task (task is null) and editing one.
        /// </summary>
        private void localize()
        {

            checkBox_taskStartAfterWizard.Text = Config.Cfg.RM.GetString("WIZcheckBox_taskStartAfterWizard");

            deleteBtn.Text = Config.Cfg.RM.GetString("WIZdeleteBtn");
            Nazwa_lokalzacji.HeaderText = Config.Cfg.RM.GetString("WIZNazwa_lokalzacji");
            Column1.HeaderText = Config.Cfg.RM.GetString("WIZColumn1");
            btnPlik.Text = Config.Cfg.RM.GetString("WIZbtnPlik");
            btnKat.Text = Config.Cfg.RM.GetString("WIZbtnKat");
            label_task_name_info.Text = Config.Cfg.RM.GetString("WIZlabel1");
            groupBox_btns.Text = Config.Cfg.RM.GetString("WIZgroupBox2");
            btnTypCustom.Text = Config.Cfg.RM.GetString("WIZbtnTypCustom");
            button1.Text = Config.Cfg.RM.GetString("WIZbutton1");
            btnTypZIP.Text = Config.Cfg.RM.GetString("WIZbtnTypZIP");
            btnTypDocs.Text = Config.Cfg.RM.GetString("WIZbtnTypDocs");
            btnTypPic.Text = Config.Cfg.RM.GetString("WIZbtnTypPic");
            btnTypFilmy.Text = Config.Cfg.RM.GetString("WIZbtnTypFilmy");
            btnTypAllOther.Text = Config.Cfg.RM.GetString("WIZbtnTypAllOther");
            btnTypMusic.Text = Config.Cfg.RM.GetString("WIZbtnTypMusic");
            label3.Text = Config.Cfg.RM.GetString("WIZlabel3");
            timeBox.Text = Config.Cfg.RM.GetString("WIZtimeBox");
            label2.Text = Config.Cfg.RM.GetString("WIZlabel2");
            fFileInfo_label_fcount.Text = Config.Cfg.RM.GetString("WIZFileInfo_label_fcount");
            fFileInfo_label_fsize.Text = Config.Cfg.RM.GetString("WIZFileInfo_label_fsize");
            // Items are cleared before adding, so calling this again does not duplicate them. The
            // Monday-first order is what countStartTime's weekday arithmetic relies on.
            weeklyDay.Items.Clear();
            weeklyDay.Items.AddRange(new object[] { Config.Cfg.RM.GetString("MONDAY"), Config.Cfg.RM.GetString("TUESDAY"), Config.Cfg.RM.GetString("WEDNESDAY"), Config.Cfg.RM.GetString("THURSDAY"), Config.Cfg.RM.GetString("FRIDAY"), Config.Cfg.RM.GetString("SATURDAY"), Config.Cfg.RM.GetString("SUNDAY") });
            timeEveryValue.Items.Clear();
            // Order of the interval units: minutes, hours, days.
            timeEveryValue.Items.AddRange(new object[] { Config.Cfg.RM.GetString("MINUTES"), Config.Cfg.RM.GetString("HOURS"), Config.Cfg.RM.GetString("DAYS") });
            timeHourly.Text = Config.Cfg.RM.GetString("WIZtimeHourly");
            timeRequestOnly.Text = Config.Cfg.RM.GetString("WIZtimeRequestOnly");
            timeEvery.Text = Config.Cfg.RM.GetString("WIZtimeEvery");
            timeWeekly.Text = Config.Cfg.RM.GetString("WIZtimeWeekly");
            timeDaily.Text = Config.Cfg.RM.GetString("WIZtimeDaily");
            time15min.Text = Config.Cfg.RM.GetString("WIZtime15min");
            pelnaListaPlikow.Text = Config.Cfg.RM.GetString("WIZpelnaListaPlikow");
            btnCancel.Text = Config.Cfg.RM.GetString("WIZNavCancel");
            btnNextStep.Text = Config.Cfg.RM.GetString("WIZNavNext");
            btnPrevStep.Text = Config.Cfg.RM.GetString("WIZNavBack");
            btnFinish.Text = Config.Cfg.RM.GetString("WIZNavFinish");
            presetMyDocs.Text = Config.Cfg.RM.GetString("WIZPresetMyDocs");
            presetDesktop.Text = Config.Cfg.RM.GetString("WIZPresetDesktop");
            presetCustom.Text = Config.Cfg.RM.GetString("WIZPresetCustom");
            presetLabel.Text = Config.Cfg.RM.GetString("WIZPresetLabel");
            presetMyDocsAndDesktop.Text = Config.Cfg.RM.GetString("WIZPresetmyDocsAndDesktop");
            presetAppSettings.Text = Config.Cfg.RM.GetString("WIZPresetAppSettings");

            usuńToolStripMenuItem.Text = Config.Cfg.RM.GetString("WIZContextMenu");
            if (task == null)
            {
                step0Title.Text = Config.Cfg.RM.GetString("WIZStep_start_NewTask_Header");
                this.Text = Config.Cfg.RM.GetString("WIZStep_start_NewTask_Header");
            }
            else
            {
                step0Title.Text = Config.Cfg.RM.GetString("WIZStep_start_EditTask_Header");
                this.Text = Config.Cfg.RM.GetString("WIZStep_start_EditTask_Header");
            }
            button_time_zmien.Text = Config.Cfg.RM.GetString("WIZstep3_btn_zmien"); ;
            label_step3_Remeber_title.Text = Config.Cfg.RM.GetString("WIZistep3_remebmer_title");
            label_step3_remember_text.Text = Config.Cfg.RM.GetString("WIZistep3_remebmer_text");
            label_step4_title.Text = Config.Cfg.RM.GetString("WIZistep4_title");
            label_step4_desc.Text = Config.Cfg.RM.GetString("WIZistep4_subtitle");
            label_step3_title.Text = Config.Cfg.RM.GetString("WIZistep3_title");
            label_step3_subtitle.Text = Config.Cfg.RM.GetString("WIZistep3_subtitle");
            label_istep2_subtitle.Text = Config.Cfg.RM.GetString("WIZistep2_subtitle");
            label_istep2_title.Text = Config.Cfg.RM.GetString("WIZistep2_title");
            label_step1_title.Text = Config.Cfg.RM.GetString("WIZistep1_title");
            label_step1_subtitle.Text = Config.Cfg.RM.GetString("WIZistep1_subtitle");
            label_New_Task_text1.Text = Config.Cfg.RM.GetString("WIZStep_start_NewTask_text1");
            label_New_Task_text2.Text = Config.Cfg.RM.GetString("WIZStep_start_NewTask_text2");
            label_New_Task_Example.Text = Config.Cfg.RM.GetString("WIZStep_start_NewTask_Example");
            label_NewTask_Example_text.Text = Config.Cfg.RM.GetString("WIZStep_start_NewTask_Example_text");
            label_EditTask_text.Text = Config.Cfg.RM.GetString("WIZStep_start_EditTask_text");
            filetree1.localize_NoFilesInfoPanel = Config.Cfg.RM.GetString("FileTree_No_Files_In_Dir");
            label_fstep_gratulacje.Text = Config.Cfg.RM.GetString("WIZStep_finish_Gratulacje");
            label_fstep_gratulacje_text.Text = Config.Cfg.RM.GetString("WIZStep_finish_Gratulacje_text");
            checkBox_lowprio.Text = Config.Cfg.RM.GetString("ASlowPrio");
            label_lowprio_desc.Text = Config.Cfg.RM.GetString("ASlowPrio_desc");
            label_infonotsendfiles.Text = Config.Cfg.RM.GetString("ASgB3_Label1_Text");
            
            label_panel_limit_exceed.Text = Config.Cfg.RM.GetString("WIZautoTypSelection_limit_warning");
            label_importantFilesNoSelection_info.Text = Config.Cfg.RM.GetString("WIZautoTypSelection_error");
            label_size_sumatxt.Text = Config.Cfg.RM.GetString("WIZtypSeletionSumaTxt");
            lbllDisk.Text = Config.Cfg.RM.GetString("WIZtypSeletionServerDiskSpace");
            button_panel_importantFilesSelect_back.Text = Config.Cfg.RM.GetString("WIZautoTypSelectionButtonBack");
            button_FilesSelectionHelper.Text =  Config.Cfg.RM.GetString("WIZautoTypSelectionButtonHelpMe");

            label_panel_limit_exceedp2.Text = Config.Cfg.RM.GetString("WIZautoTypSelection_limit_warning2");
            label_inspection_info.Text = Config.Cfg.RM.GetString("WIZlabel_inspection_info");
            label_inspection_after_info.Text = Config.Cfg.RM.GetString("WIZlabel_inspection_after_info");

            label_arch_days_text.Text = Config.Cfg.RM.GetString("WIZarch_ver_days_text");
            label_arch_newest.Text = Config.Cfg.RM.GetString("WIZarch_ver_newest");
            label_arch_previous_versions_count.Text = Config.Cfg.RM.GetString("WIZarch_ver_count");
            label_arch_previous_versions_days.Text = Config.Cfg.RM.GetString("WIZarch_ver_days");
            label_Arch_title.Text = Config.Cfg.RM.GetString("WIZarch_title");
            groupBox_arch.Text = Config.Cfg.RM.GetString("ASgroupBox1");

            label_startstep1.Text = Config.Cfg.RM.GetString("WIZ_label_startstep1");
            label_startstep2.Text = Config.Cfg.RM.GetString("WIZ_label_startstep2");
            label_startstep3.Text = Config.Cfg.RM.GetString("WIZ_label_startstep3");
            label_startstep4.Text = Config.Cfg.RM.GetString("WIZ_label_startstep4");
            label_startstep5.Text = Config.Cfg.RM.GetString("WIZ_label_startstep5");
        }

        /// <summary>
        /// The selected size is reset on every change of this button, whether it becomes checked or
        /// unchecked. When it becomes checked, the name is cleared only for a new task, so an
        /// edited task keeps its name, and the source grid is refreshed before tp changes to
        /// Custom.
        /// </summary>
        private void presetCustom_CheckedChanged(object sender, EventArgs e)
        {
            size_custom_selection = 0;
            if (presetCustom.Checked == true)
            {
                textBox_taskName.Focus();
                textBox_taskName.SelectAll();
                if (task == null)
                {
                    textBox_taskName.Clear();
                }
                updateSourceList();
                tp = TaskPreset.Custom;
            }

        }

        /// <summary>
        /// Shows the daily time picker and moves the start-after-wizard checkbox 5 pixels below the
        /// daily option; unchecking hides both.
        /// </summary>
        private void timeDaily_CheckedChanged(object sender, EventArgs e)
        {
            if (timeDaily.Checked == true)
            {
                checkBox_taskStartAfterWizard.Top = timeDaily.Top + timeDaily.Height + 5;
                dailyTime.Visible = true;
                checkBox_taskStartAfterWizard.Visible = true;
            }
            else
            {
                dailyTime.Visible = false;
                checkBox_taskStartAfterWizard.Visible = false;
            }
        }

        /// <summary>
        /// Same as the daily case, with the checkbox placed under the weekday list and the weekday
        /// and time controls shown.
        /// </summary>
        private void timeWeekly_CheckedChanged(object sender, EventArgs e)
        {
            if (timeWeekly.Checked == true)
            {
                checkBox_taskStartAfterWizard.Top = weeklyDay.Top + weeklyDay.Height + 5;
                checkBox_taskStartAfterWizard.Visible = true;
                weeklyDay.Visible = true;
                label2.Visible = true;
                weeklyTime.Visible = true;
            }
            else
            {
                checkBox_taskStartAfterWizard.Visible = false;
                weeklyTime.Visible = false;
                label2.Visible = false;
                weeklyDay.Visible = false;
            }
        }

        /// <summary>
        /// Shows the amount and unit controls only while the "every" schedule is selected.
        /// </summary>
        private void timeEvery_CheckedChanged(object sender, EventArgs e)
        {
            if (timeEvery.Checked == true)
            {
                timeEveryAmount.Visible = true;
                timeEveryValue.Visible = true;
            }
            else
            {
                timeEveryValue.Visible = false;
                timeEveryAmount.Visible = false;
            }
        }


        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void timeBox_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Leaving this preset clears dirs, so its folders do not carry over into the next preset.
        /// The default name is set only for a new task.
        /// </summary>
        private void presetMyDocs_CheckedChanged(object sender, EventArgs e)
        {
            if (presetMyDocs.Checked == true)
            {
                if (task == null) textBox_taskName.Text = Config.Cfg.RM.GetString("WIZTnameMyDocs");
                tp = TaskPreset.myDocs;
            }
            else
            {
                dirs.Clear();
            }

        }

        /// <summary>
        /// Same pattern as the My Documents preset, for the desktop.
        /// </summary>
        private void presetDesktop_CheckedChanged(object sender, EventArgs e)
        {
            if (presetDesktop.Checked == true)
            {
                if (task == null) textBox_taskName.Text = Config.Cfg.RM.GetString("WIZTnameDesktop");
                tp = TaskPreset.Desktop;
            }
            else
            {
                dirs.Clear();
            }
        }

        private void panel_taskname_Paint(object sender, PaintEventArgs e)
        {
        }

        private void panel_NewTask_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Clicking into the name box with no preset chosen selects the custom preset, which also
        /// starts custom naming.
        /// </summary>
        private void textBox_taskName_Enter(object sender, EventArgs e)
        {
            if (presetCustom.Checked == false && presetDesktop.Checked == false && presetMyDocs.Checked == false
                && presetMyDocsAndDesktop.Checked == false && presetAppSettings.Checked == false)
            {
                presetCustom.Checked = true;
            }
        }

        /// <summary>
        /// Sets the box back to checked on every change, so it cannot stay unchecked.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            checkBox1.Checked = true;
        }

        private void flowLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Unchecking disables the version spinner. Checking is refused with a message when the
        /// account forbids versions. Otherwise a stored count of 0 becomes default_archiveVersions,
        /// so re-enabling keeps an earlier non-zero choice. The Value is set before Enabled, so the
        /// field is loaded first and then shown.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_arch_ver.Checked == false)
            {
                numericUpDown_archversion.Enabled = false;
                return;
            }

            if (Config.Cfg.Limits.ForbidVersions)
            {
                MessageBox.Show("Wersjonowanie plików dostępne jest tylko po wykupieniu abonamentu");
                checkBox_arch_ver.Checked = false;
                return;
            }
            if (archiveVersions == 0)
            {
                archiveVersions = default_archiveVersions;
            }
            numericUpDown_archversion.Value = archiveVersions;
            numericUpDown_archversion.Enabled = true;
        }

        /// <summary>
        /// Same rules as the version checkbox, applied to the retention days and
        /// default_archiveDays.
        /// </summary>
        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_arch_days.Checked == false)
            {
                numericUpDown_archdays.Enabled = false;
                return;
            }

            if (Config.Cfg.Limits.ForbidVersions)
            {
                MessageBox.Show("Wersjonowanie plików dostępne jest tylko po wykupieniu abonamentu");
                checkBox_arch_days.Checked = false;
                return;
            }
            if (archiveDays == 0)
            {
                archiveDays = default_archiveDays;
            }
            numericUpDown_archdays.Value = archiveDays;
            numericUpDown_archdays.Enabled = true;
        }

        /// <summary>
        /// When versions are forbidden, every change shows the message and the field is left as it
        /// is. Otherwise the field follows the spinner only while the spinner is enabled.
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {

            if (Config.Cfg.Limits.ForbidVersions)
            {
                MessageBox.Show("Wersjonowanie plików dostępne jest tylko po wykupieniu abonamentu");
                return;
            }
            if (numericUpDown_archversion.Enabled == true)
            {
                archiveVersions = (int)numericUpDown_archversion.Value;
            }
        }

        /// <summary>
        /// Same rules as the version spinner, for the retention days.
        /// </summary>
        private void numericUpDown2_ValueChanged(object sender, EventArgs e)
        {

            if (Config.Cfg.Limits.ForbidVersions)
            {
                MessageBox.Show("Wersjonowanie plików dostępne jest tylko po wykupieniu abonamentu");
                return;
            }
            if (numericUpDown_archdays.Enabled == true)
            {
                archiveDays = (int)numericUpDown_archdays.Value;
            }
        }

        private void label_sizeOfMusic_Click(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// Builds the app checkboxes from Config.Cfg.WizardAppGroups only once, returning early
        /// once appCheckBoxes is filled; cancelStep3 later reads these same boxes to name the task.
        /// Each group gets a panel holding an underlined label and a top-down list placed below it,
        /// with each app in its own small panel.
        /// </summary>
        private void prepareAppSettings()
        {
            if (appCheckBoxes.Count > 0) return;
            foreach (AppGroup group in Config.Cfg.WizardAppGroups)
            {
                Panel p = new Panel();
                p.Margin = new Padding(3, 3, 6, 5);
                p.AutoSize = true;
                p.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                p.Parent = appFlowLayoutPanel;

                Label l = new Label();
                l.AutoSize = true;
                // A new Font based on the label's font is needed because a Font's style cannot be
                // changed in place.
                l.Font = new Font(l.Font, FontStyle.Underline);
                l.Text = group.Name + ":";
                l.Parent = p;

                FlowLayoutPanel f = new FlowLayoutPanel();
                f.Location = new Point(10, 20);
                f.Padding = new Padding(0, 0, 0, 0);
                f.FlowDirection = FlowDirection.TopDown;
                f.AutoSize = true;
                f.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                f.Parent = p;
                foreach (AppSettings setting in group.Applications)
                {

                    Panel lp = new Panel();
                    lp.AutoSize = true;
                    lp.Margin = new Padding(0, 1, 0, 1);
                    lp.Parent = f;

                    AppSettingCheckBox cb = new AppSettingCheckBox();
                    cb.App = setting;
                    cb.Text = setting.Name;
                    cb.Parent = lp;
                    cb.AutoSize = true;

                    // Apps that are not installed stay listed but disabled, with a "not found"
                    // text added.
                    if (!setting.Installed)
                    {
                        cb.Enabled = false;
                        cb.Text += " " + Config.Cfg.RM.GetString("WIZappNotFound");
                    }

                    // When editing, an app starts checked if any of its paths is already a folder
                    // of the task being edited.
                    if (task != null)
                    {
                        foreach (String p2 in setting.Paths)
                        {
                            if (task.Directories.ContainsKey(p2))
                            {
                                cb.Checked = true;
                            }
                        }
                    }
                    this.appCheckBoxes.Add(cb);
                }
            }
        }

        /// <summary>
        /// Shows or hides the over-limit warning, using fixed pixel sizes. Outside AppSettings the
        /// panel is 223 high; the selection helper button and second warning line appear only when
        /// the custom button is not checked, and the picture moves to fit. For AppSettings the
        /// inspection controls are narrowed and the panel is 153 high. Hiding also disables the
        /// helper button.
        /// </summary>
        private void panel_limit_exceedShow(bool show)
        {
            if (show)
            {
                button_FilesSelectionHelper.Enabled = true;
                this.panel_importantFilesSelected.Visible = false;
                if (tp != TaskPreset.AppSettings)
                {
                    panel_limit_exceed.Height = 223;
                    if (btnTypCustom.Checked == true)
                    {
                        button_FilesSelectionHelper.Visible = false;
                        pictureBox3.Top = 143;
                        label_panel_limit_exceedp2.Visible = false;
                    }
                    else
                    {
                        button_FilesSelectionHelper.Visible = true;
                        pictureBox3.Top = 105;
                        label_panel_limit_exceedp2.Visible = true;
                    }

                }
                else
                {
                    panel3.Width = 279;
                    label_inspection_after_info.Left = 48;
                    progressBar_inspection.Left = 29;
                    progressBar_inspection.Width = 227;

                    panel_limit_exceed.Height = 153;
                    label_panel_limit_exceedp2.Visible = false;

                }
                panel_limit_exceed.Visible = true;
            }
            else
            {
                panel_limit_exceed.Visible = false;
                button_FilesSelectionHelper.Enabled = false;
            }

        }


        /// <summary>
        /// On each tick, the limits are refreshed and the selected size is checked unless
        /// interface_modyfikacja is set. A size of 0, or one above available minus used space,
        /// turns the total red and disables Next, but only for a new task; an edited task keeps
        /// Next enabled. An available value of -1 in the settings means no limit.
        /// </summary>
        private void updateGuiHelper_Tick(object sender, EventArgs e)
        {
            updateLimits();
            if (!interface_modyfikacja)
            {
                if (size_custom_selection == 0)
                {
                    if (task == null)
                        btnNextStep.Enabled = false;
                    label_size_suma.ForeColor = Color.Red;
                    panel_limit_exceedShow(false);
                }
                else if (size_custom_selection <= Config.Cfg.Limits.DiskSpaceAvailable - Config.Cfg.Limits.DiskSpaceUsed || Config.Cfg.Settings.Limits.DiskSpaceAvailable == -1)
                {
                    btnNextStep.Enabled = true;
                    panel_limit_exceedShow(false);
                    label_size_suma.ForeColor = SystemColors.ControlText;
                }
                else
                {
                    if (task == null)
                        btnNextStep.Enabled = false;
                    label_size_suma.ForeColor = Color.Red;
                    // Shows how far the selection is over. For example, with 10 GB available, 8 GB
                    // used and 3 GB selected, the label shows 1 GB.
                    label_custom_selected_offlimit.Text = SizeConverter.bytesToString(size_custom_selection + Config.Cfg.Limits.DiskSpaceUsed - Config.Cfg.Limits.DiskSpaceAvailable);
                    panel_limit_exceedShow(true);
                }
            }

            // Once the wizard is no longer on tab index 3, the helper's thread is asked to stop
            // and Next is enabled. The timer, taken from sender, then disables and disposes
            // itself, so this tick only runs while that tab is shown.
            if (tabControlEx1.SelectedIndex != 3)
            {
                if (twh != null)
                    twh.ThreadKillRequest();

                System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
                this.Cursor = Cursors.Arrow;
                btnNextStep.Enabled = true;
                t.Enabled = false;
                t.Dispose();
            }

        }
    }
}
