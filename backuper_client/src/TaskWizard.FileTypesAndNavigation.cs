/*
 * Drives the file-type and navigation steps of the task wizard form. On the size-check tab,
 * PrepareStep(3) creates a TaskWizardHelper that scans the chosen directories and files in the
 * background. The updateGui timer polls that helper every 100 ms, shows the per-category sizes,
 * and caches them in the size_* fields once the scan is done. Category ticks then either add those
 * cached sizes locally or, for the custom filter and the app-settings preset, start a filtered
 * recount that updater_Tick polls. btnNextStep_Click checks the tab being left before PrepareStep
 * lays out the next one, and btnFinish_Click copies the wizard state into a new or an existing
 * task.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using backuper_client.Properties;
using System.Drawing;
using FileTree;

namespace backuper_client
{
    partial class TaskWizard : Form
    {


        #region control events








        /// <summary>
        /// Polled every 100 ms by the timer that PrepareStep(3) creates, and returns at once while
        /// no helper exists. While the scan runs, it refreshes the six category size labels. Once
        /// CalculationIsDone is set, it stops and disposes its own timer, copies the final sizes
        /// into the size_* fields, and unlocks the Next button. Those fields are what
        /// countSumOfSelectedFileTypes and WybierzNajwazniejszePliki read later.
        /// </summary>
        private void updateGui_Tick(object sender, EventArgs e)
        {
            if (twh == null)
                return;
            progressBar_inspection.Value = 1;
            // Index 3 is the size-check tab laid out by PrepareStep(3). The wait cursor is set
            // only there, and it goes back to the arrow when the scan finishes.
            if (tabControlEx1.SelectedIndex == 3)
                this.Cursor = Cursors.WaitCursor;
           label_inspection_info.Visible = true;

            label_inspection_after_info.Visible = false;
            label_sizeOfMovies.Text = SizeConverter.bytesToString(twh.SizeOfMovies);
            label_sizeOfMusic.Text = SizeConverter.bytesToString(twh.SizeOfMusic);
            label_sizeOfPhotos.Text = SizeConverter.bytesToString(twh.SizeOfPhotos);
            label_sizeOfDocuments.Text = SizeConverter.bytesToString(twh.SizeOfDocuments);
            label_sizeOfArchives.Text = SizeConverter.bytesToString(twh.SizeOfArchives);
            label_sizeOfOthers.Text = SizeConverter.bytesToString(twh.SizeOfOthers);

            if (twh.CalculationIsDone)
            {
                System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
                t.Enabled = false;
                label_inspection_info.Visible = false;
                label_inspection_after_info.Visible = true;
                btnNextStep.Enabled = true;
                this.Cursor = Cursors.Arrow;
                // These cached totals feed every later local sum, so they must be copied before
                // btnTypPresetCheckChanged runs below.
                size_All = twh.SizeOfAll;
                size_Archives = twh.SizeOfArchives;
                size_Docs = twh.SizeOfDocuments;
                size_Movies = twh.SizeOfMovies;
                size_Music = twh.SizeOfMusic;
                size_others = twh.SizeOfOthers;
                size_Photos = twh.SizeOfPhotos;
                this.label_size_suma.Text = SizeConverter.bytesToString(twh.SizeOfAllWithCustomFilter);
                panel_size_podsumowanie.Visible = true;
                // Recomputes the selected total for the current ticks, either locally from the
                // fields just copied or through a filtered background recount.
                btnTypPresetCheckChanged();
                // Cleared so that a return to the size-check tab reuses this finished helper
                // instead of PrepareStep starting a new scan.
                dirsOrFilesListsChanged = false;
                if (tp != TaskPreset.AppSettings)
                {
                    // A filtered recount started above ends in updater_Tick, which does this.
                    if (!btnTypCustom.Checked)
                    {
                        progressBar_inspection.Visible = false;
                        groupBox_btns.Enabled = true;
                    }
                    label_inspection_after_info.Text = Config.Cfg.RM.GetString("WIZlabel_inspection_after_info");
                    label_size_sumatxt.Text = Config.Cfg.RM.GetString("WIZtypSeletionSumaTxt");
                }
                else
                {
                    label_inspection_after_info.Text = Config.Cfg.RM.GetString("WIZlabel_inspection_after_info_appsettings");
                    label_inspection_after_info.AutoSize = true;
                    // Centres the now auto-sized label within the tab. For example, a 600-pixel
                    // tab and a 200-pixel label give 300 - 100 - 5 = 195.
                    label_inspection_after_info.Left = (tabControlEx1.Width / 2) - label_inspection_after_info.Width / 2 - 5;
                    progressBar_inspection.Value = 100;
                    progressBar_inspection.Style = ProgressBarStyle.Blocks;
                    label_size_sumatxt.Text = Config.Cfg.RM.GetString("WIZtypSeletionSumaTxt_appsettings");
                }
                t.Dispose();
            }
        }

        /// <summary>
        /// Shows the remaining quota as available minus used space. For example, 10 GB available
        /// with 4 GB used is shown as 6 GB. When the available value is -1, the localised Unlimited
        /// text is shown instead.
        /// </summary>
        private void updateLimits()
        {
            if (Config.Cfg.Settings.Limits.DiskSpaceAvailable != -1)
            {
                lblDisk.Text = SizeConverter.bytesToString(Config.Cfg.Settings.Limits.DiskSpaceAvailable - Config.Cfg.Settings.Limits.DiskSpaceUsed);
                return;
            }
            lblDisk.Text = Config.Cfg.RM.GetString("Unlimited");
        }

        private void progressBar2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// This starts a background recount restricted to the ticked categories plus the custom
        /// filters. The result arrives through updater_Tick, which polls every 10 ms until the
        /// helper reports the filtered count done (or the wizard closes or the filter is unticked).
        /// </summary>
        private void CountSumOfSelectedFileTypesWithCustom()
        {
            // With no helper, nothing is started, so no polling timer is created either.
            if (twh != null)
            {
                // The category list is rebuilt from scratch on each call, so it matches the
                // current ticks exactly; an unticked box simply leaves its category out.
                twh.EnabledPresetFilters.Clear();
                if (btnTypAllOther.Checked)
                    twh.EnabledPresetFilters.Add(TaskWizardHelper.FileCategory.Pozostale);
                if (btnTypDocs.Checked)
                    twh.EnabledPresetFilters.Add(TaskWizardHelper.FileCategory.Dokumenty);
                if (btnTypFilmy.Checked)
                    twh.EnabledPresetFilters.Add(TaskWizardHelper.FileCategory.Filmy);
                if (btnTypMusic.Checked)
                    twh.EnabledPresetFilters.Add(TaskWizardHelper.FileCategory.Muzyka);
                if (btnTypPic.Checked)
                    twh.EnabledPresetFilters.Add(TaskWizardHelper.FileCategory.Fotki);
                if (btnTypZIP.Checked)
                    twh.EnabledPresetFilters.Add(TaskWizardHelper.FileCategory.Archiwa);
                panel_importantFilesNoSelection.Visible = false;
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
                t.Tick += updater_Tick;
                t.Interval = 10;
                // The category buttons stay locked until updater_Tick sees the filtered count
                // finish, so the ticks cannot change under a running recount.
                this.groupBox_btns.Enabled = false;
                // The recount is requested before the timer starts, so the very first tick already
                // reads the helper's running filtered total.
                twh.count_custom_size(customFilters, tp);
                t.Start();
                progressBar_inspection.Visible = true;
            }
        }





        /// <summary>
        /// Shared by every category check handler. It first hides the result panel of the selection
        /// helper, then picks how to sum. The app-settings preset or a ticked custom filter needs a
        /// background recount, while plain categories add up the cached sizes at once.
        /// </summary>
        private void btnTypPresetCheckChanged()
        {
            panel_importanFilesSelectedShow(false, null);
            if (tp == TaskPreset.AppSettings || this.btnTypCustom.Checked)

                this.CountSumOfSelectedFileTypesWithCustom();
            else
            {
                countSumOfSelectedFileTypes();
                label_size_suma.Text = SizeConverter.bytesToString(size_custom_selection);
            }
        }


        private void btnTypALL_CheckedChanged(object sender, EventArgs e)
        {
            btnTypPresetCheckChanged();
        }

        private void btnTypFilmy_CheckedChanged(object sender, EventArgs e)
        {
            btnTypPresetCheckChanged();
        }
        private void btnTypMusic_CheckedChanged(object sender, EventArgs e)
        {
            btnTypPresetCheckChanged();
        }
        private void btnTypPic_CheckedChanged(object sender, EventArgs e)
        {
            btnTypPresetCheckChanged();
        }
        private void btnTypDocs_CheckedChanged(object sender, EventArgs e)
        {
            btnTypPresetCheckChanged();
        }
        private void btnTypZIP_CheckedChanged(object sender, EventArgs e)
        {
            btnTypPresetCheckChanged();
        }
        /// <summary>
        /// Reacts only while the size-check tab (index 3) is shown. Ticking opens the
        /// AdvancedFilters dialog modally, except for the app-settings preset, and then starts a
        /// filtered recount. Unticking falls back to the local sum of cached sizes and asks the
        /// helper thread to stop.
        /// </summary>
        private void btnTypCustom_CheckStateChanged(object sender, EventArgs e)
        {
            panel_importanFilesSelectedShow(false, null);
            if (tabControlEx1.SelectedIndex == 3)
            {
                if (btnTypCustom.Checked)
                {
                    if (tp != TaskPreset.AppSettings)
                    {
                        AdvancedFilters af = new AdvancedFilters(this, customFilters);
                        af.ShowDialog();
                    }
                    // Read again after the modal dialog returns, and compared with CheckState
                    // rather than Checked. An Indeterminate box reports Checked as true, but it
                    // starts no recount here.
                    if (btnTypCustom.CheckState == CheckState.Checked)
                    {
                        CountSumOfSelectedFileTypesWithCustom();
                    }
                }
                else
                {
                    panel_size_podsumowanie.Visible = true;
                    countSumOfSelectedFileTypes();
                    label_size_suma.Text = SizeConverter.bytesToString(size_custom_selection);
                    // The running filtered recount is stopped. On its next tick, updater_Tick sees
                    // the unticked box and disposes its own timer.
                    if(twh != null)
                        twh.ThreadKillRequest();
                }
            }
        }

        /// <summary>
        /// Polled every 10 ms while a filtered recount runs. Each tick shows the helper's running
        /// filtered total, so the label grows as the scan progresses. When
        /// CalculationWithCustomFilterIsDone is set, it unlocks the category buttons, stops the
        /// helper thread and disposes this timer.
        /// </summary>
        private void updater_Tick(object sender, EventArgs e)
        {
            // A closed wizard or an unticked custom filter (its recount stopped) stops the polling.
            if (!Visible || (tp != TaskPreset.AppSettings && !btnTypCustom.Checked))
            {
                ((System.Windows.Forms.Timer)sender).Dispose();
                return;
            }
            if (twh != null)
            {
                // The value is stored as well as shown, so later local logic sees the filtered
                // total rather than an older category sum.
                size_custom_selection = twh.SizeOfAllWithCustomFilter;
                label_size_suma.Text = SizeConverter.bytesToString(size_custom_selection);
                if (twh.CalculationWithCustomFilterIsDone)
                {
                    progressBar_inspection.Visible = false;
                    this.groupBox_btns.Enabled = true;
                    System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
                    twh.ThreadKillRequest();
                    t.Stop();
                    t.Dispose();
                }
            }
        }

        /// <summary>
        /// Unticks the custom filter when any of btnTypDocs, btnTypFilmy, btnTypMusic, btnTypPic or
        /// btnTypZIP is ticked. btnTypAllOther is not part of this test, so ticking only that box
        /// leaves the custom filter as it is.
        /// </summary>
        public void UncheckbtnTypCustom()
        {
            if (btnTypDocs.Checked || btnTypFilmy.Checked || btnTypMusic.Checked || btnTypPic.Checked || btnTypZIP.Checked)
                btnTypCustom.Checked = false;
        }

        /// <summary>
        /// Sets all six category boxes to the same state; the custom filter box is left untouched.
        /// </summary>
        private void CheckDefaultBtnTyps(bool state)
        {
            btnTypAllOther.Checked = state;
            btnTypDocs.Checked = state;
            btnTypFilmy.Checked = state;
            btnTypMusic.Checked = state;
            btnTypPic.Checked = state;
            btnTypZIP.Checked = state;
        }

        /// <summary>
        /// Rebuilds the selected total from zero by toggling each ticked box off and back on.
        /// Changing Checked twice lets that box's change handler run again and add its size back
        /// into size_custom_selection. Unticked boxes are skipped, so they add nothing. The label
        /// then shows whatever total the handlers left.
        /// </summary>
        private void RefresbtnTyps()
        {
            size_custom_selection = 0;
            if (btnTypCustom.Checked)
            {
                btnTypCustom.Checked = false;
                btnTypCustom.Checked = true;
            }
            if (btnTypDocs.Checked)
            {
                btnTypDocs.Checked = false;
                btnTypDocs.Checked = true;
            }
            if (btnTypFilmy.Checked)
            {
                btnTypFilmy.Checked = false;
                btnTypFilmy.Checked = true;
            }
            if (btnTypMusic.Checked)
            {
                btnTypMusic.Checked = false;
                btnTypMusic.Checked = true;
            }
            if (btnTypPic.Checked)
            {
                btnTypPic.Checked = false;
                btnTypPic.Checked = true;
            }
            if (btnTypZIP.Checked)
            {
                btnTypZIP.Checked = false;
                btnTypZIP.Checked = true;
            }
            if (btnTypAllOther.Checked)
            {
                btnTypAllOther.Checked = false;
                btnTypAllOther.Checked = true;
            }
            label_size_suma.Text = SizeConverter.bytesToString(size_custom_selection);
        }

        private void panel_limits_Paint(object sender, PaintEventArgs e)
        {

        }



        /// <summary>
        /// Keeps lowPriority in step with the box and shows the explanation label only while the
        /// option is on. The mouse-enter and mouse-leave handlers below show it temporarily on
        /// hover.
        /// </summary>
        private void checkBox_lowprio_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_lowprio.Checked)
            {
                label_lowprio_desc.Visible = true;
                lowPriority = true;
            }
            else
            {
                label_lowprio_desc.Visible = false;
                lowPriority = false;
            }
        }

        /// <summary>
        /// Adds up the cached per-category sizes of the ticked boxes, starting from zero. For
        /// example, with btnTypAllOther (1 GB) and btnTypDocs (2 GB) ticked, the total is 3 GB. The
        /// sizes come from the fields that updateGui_Tick fills when a scan finishes.
        /// </summary>
        private void countSumOfSelectedFileTypes()
        {
            size_custom_selection = 0;
            if (btnTypAllOther.Checked)
                size_custom_selection += size_others;
            if (btnTypDocs.Checked)
                size_custom_selection += size_Docs;
            if (btnTypFilmy.Checked)
                size_custom_selection += size_Movies;
            if (btnTypMusic.Checked)
                size_custom_selection += size_Music;
            if (btnTypPic.Checked)
                size_custom_selection += size_Photos;
            if (btnTypZIP.Checked)
                size_custom_selection += size_Archives;
        }
        private void button_FilesSelectionHelper_Click(object sender, EventArgs e)
        {
            WybierzNajwazniejszePliki(true);
        }

        /// <summary>
        /// With akcja true, it tries to fit the selection into the remaining quota by unticking
        /// large categories, then shows which ones were dropped. With akcja false, it restores the
        /// ticks recorded before that attempt. The restore path runs from the back button and also
        /// when no fitting selection is found.
        /// </summary>
        private void WybierzNajwazniejszePliki(bool akcja)
        {
            if (akcja)
            {
                {
                    // Records the current ticks so the false branch can restore them; a ticked
                    // custom filter replaces the whole record with just Custom.
                    lista_typow_zaznaczonych_przedmodyf.Clear();
                    if (btnTypAllOther.Checked)
                        lista_typow_zaznaczonych_przedmodyf.Add(PresetFilter.Pozostale);
                    if (btnTypDocs.Checked)
                        lista_typow_zaznaczonych_przedmodyf.Add(PresetFilter.Dokumenty);
                    if (btnTypFilmy.Checked)
                        lista_typow_zaznaczonych_przedmodyf.Add(PresetFilter.Filmy);
                    if (btnTypMusic.Checked)
                        lista_typow_zaznaczonych_przedmodyf.Add(PresetFilter.Muzyka);
                    if (btnTypPic.Checked)
                        lista_typow_zaznaczonych_przedmodyf.Add(PresetFilter.Fotki);
                    if (btnTypZIP.Checked)
                        lista_typow_zaznaczonych_przedmodyf.Add(PresetFilter.Archiwa);
                    if (btnTypCustom.Checked)
                    {
                        lista_typow_zaznaczonych_przedmodyf.Clear();
                        lista_typow_zaznaczonych_przedmodyf.Add(PresetFilter.Custom);
                    }

                    // With the custom filter on, all six categories are ticked first, so the
                    // trimming below starts from the full set.
                    if (btnTypCustom.Checked)
                        CheckDefaultBtnTyps(true);

                    List<KeyValuePair<PresetFilter, long>> listPreset = new List<KeyValuePair<PresetFilter, long>>();
                    List<PresetFilter> NotSelectedFilters = new List<PresetFilter>();

                    // Only PresetFilter.Fotki and PresetFilter.Archiwa, each paired with its
                    // cached size, are candidates for the size-ordered trimming below.
                    listPreset.Add(new KeyValuePair<PresetFilter, long>(PresetFilter.Fotki, size_Photos));
                    listPreset.Add(new KeyValuePair<PresetFilter, long>(PresetFilter.Archiwa, size_Archives));

                    // Sorts by size, largest first. With 3 GB for Fotki and 8 GB for Archiwa, the
                    // Archiwa entry comes first and is dropped first.
                    listPreset.Sort((KeyValuePair<PresetFilter, long> x, KeyValuePair<PresetFilter, long> y) => { return y.Value.CompareTo(x.Value); });

                    // The budget is the remaining quota, or long.MaxValue when the available space
                    // is -1, in which case no size can exceed it.
                    long AktualnyRozmiar;
                    if (Config.Cfg.Settings.Limits.DiskSpaceAvailable != -1)
                    {
                        AktualnyRozmiar = Config.Cfg.Settings.Limits.DiskSpaceAvailable - Config.Cfg.Settings.Limits.DiskSpaceUsed;
                    }
                    else
                    {
                        AktualnyRozmiar = long.MaxValue;
                    }
                    // Drops any candidate that alone is larger than the whole budget. For example,
                    // with 10 GB left, a 12 GB Fotki category is unticked here.
                    foreach (KeyValuePair<PresetFilter, long> item in listPreset)
                    {
                        if (item.Value > AktualnyRozmiar)
                        {
                            checkBtnTyp(item.Key, false);
                        }
                    }
                    // btnTypFilmy and btnTypMusic are each unticked when size_custom_selection
                    // exceeds the budget at the moment of that test.
                    if (size_custom_selection > AktualnyRozmiar)
                        btnTypFilmy.Checked = false;
                    if (size_custom_selection > AktualnyRozmiar)
                        btnTypMusic.Checked = false;
                    // Then unticks the remaining candidates, largest first, and stops as soon as
                    // the total fits. The loop depends on the check handlers recomputing
                    // size_custom_selection as boxes change.
                    foreach (KeyValuePair<PresetFilter, long> item in listPreset)
                    {
                        if (size_custom_selection <= AktualnyRozmiar)
                            break;
                        checkBtnTyp(item.Key, false);
                    }

                    // Every category that ended up unticked is collected here for the result
                    // message.
                    if (!btnTypAllOther.Checked)
                        NotSelectedFilters.Add(PresetFilter.Pozostale);
                    if (!btnTypDocs.Checked)
                        NotSelectedFilters.Add(PresetFilter.Dokumenty);
                    if (!btnTypFilmy.Checked)
                        NotSelectedFilters.Add(PresetFilter.Filmy);
                    if (!btnTypMusic.Checked)
                        NotSelectedFilters.Add(PresetFilter.Muzyka);
                    if (!btnTypPic.Checked)
                        NotSelectedFilters.Add(PresetFilter.Fotki);
                    if (!btnTypZIP.Checked)
                        NotSelectedFilters.Add(PresetFilter.Archiwa);

                   
                    // The attempt fails when the total still exceeds the budget after trimming, or
                    // when nothing was unticked. In that case the ticks are restored and the
                    // no-selection panel is shown; otherwise the panel lists the dropped
                    // categories.
                    if (size_custom_selection > AktualnyRozmiar || NotSelectedFilters.Count == 0)
                    {
                        button_panel_importantFilesSelect_back_Click(this, new EventArgs());
                        panel_importantFilesNoSelectionShow(true);
                    }
                    else
                    {
                        panel_limit_exceedShow(false);
                        panel_importanFilesSelectedShow(true, NotSelectedFilters);
                        panel_importantFilesSelected.Visible = true;
                    }
                }

            }
            else
            {
                // Re-ticks each recorded category. Boxes not in the record keep their current
                // state, so boxes ticked during the attempt stay ticked.
                foreach (PresetFilter item in lista_typow_zaznaczonych_przedmodyf)
                {
                    checkBtnTyp(item, true);
                }
            }


        }

        /// <summary>
        /// Maps a PresetFilter value to its box and sets that box. PresetFilter.Custom maps to the
        /// custom filter box, and a value matching none of these tests changes nothing.
        /// </summary>
        private void checkBtnTyp(PresetFilter pf, bool state)
        {
            if (pf == PresetFilter.Filmy)
                btnTypFilmy.Checked = state;
            if (pf == PresetFilter.Fotki)
                btnTypPic.Checked = state;
            if (pf == PresetFilter.Muzyka)
                btnTypMusic.Checked = state;
            if (pf == PresetFilter.Archiwa)
                btnTypZIP.Checked = state;
            if (pf == PresetFilter.Pozostale)
                btnTypAllOther.Checked = state;
            if (pf == PresetFilter.Dokumenty)
                btnTypDocs.Checked = state;
            if (pf == PresetFilter.Custom)
                btnTypCustom.Checked = state;
         
        }

        /// <summary>
        /// Showing this panel hides the limit-exceeded panel first, so this method never shows the
        /// two together.
        /// </summary>
        private void panel_importantFilesNoSelectionShow(bool show)
        {
            if (show)
            {
                panel_limit_exceedShow(false);
                panel_importantFilesNoSelection.Visible = true;
            }
            else
            {
                panel_importantFilesNoSelection.Visible = false;
            }
        }

        /// <summary>
        /// Shows the list of categories the helper left out, or hides the panel; a show request
        /// with a null list does nothing. The message starts with the WIZautoTypSecletion_ok_info
        /// text and adds one line per category. Each line is looked up by the key PresetFilter plus
        /// the enum name, for example PresetFilterFotki.
        /// </summary>
        private void panel_importanFilesSelectedShow(bool show, List<PresetFilter> filtersNotIncluded)
        {


            if (show)
            {
                if (filtersNotIncluded != null)
                {
                    panel_importantFilesNoSelectionShow(false);
                    // The helper button stays disabled while this result is shown.
                    button_FilesSelectionHelper.Enabled = false;
                    panel_importantFilesSelected.Visible = true;
                    string info = Config.Cfg.RM.GetString("WIZautoTypSecletion_ok_info");
                    foreach (PresetFilter item in filtersNotIncluded)
                    {
                        info += "\r\n - " + Config.Cfg.RM.GetString("PresetFilter" + item.ToString());
                    }
                    label_importantFilesSelected_info.Text = info;
                }
            }
            else
            {
                panel_importantFilesSelected.Visible = false;
            }

        }

        private void button_panel_importantFilesSelect_back_Click(object sender, EventArgs e)
        {
            WybierzNajwazniejszePliki(false);
        }


        private void button_CloseForm_Click(object sender, EventArgs e)
        {
        }

        private void TaskWizard_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// A new task (task is null) gets the preset's localised name as its default name.
        /// Unticking the preset clears the collected directories.
        /// </summary>
        private void presetMyDocsAndDesktop_CheckedChanged(object sender, EventArgs e)
        {
            if (presetMyDocsAndDesktop.Checked)
            {
                if (task == null)
                    textBox_taskName.Text = Config.Cfg.RM.GetString("WIZPresetmyDocsAndDesktop");
                tp = TaskPreset.myDocsAndDesktop;
            }
            else
                dirs.Clear();
        }
        /// <summary>
        /// Hides the change button and the large white panel together.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            button_time_zmien.Visible = false;
            panelBigWhite.Visible = false;
        }
        /// <summary>
        /// Drops the references to the file tree and the helper once the form has closed, then
        /// forces a garbage collection.
        /// </summary>
        private void TaskWizard_FormClosed(object sender, FormClosedEventArgs e)
        {
            filetree1 = null;
            twh = null;
            GC.Collect();
            
        }


        private void checkBox_lowprio_MouseEnter(object sender, EventArgs e)
        {
            if (label_lowprio_desc.Visible == false)
                label_lowprio_desc.Visible = true;
        }

        private void checkBox_lowprio_MouseLeave(object sender, EventArgs e)
        {
            // Hides the hover explanation again only when the option itself is off, because a
            // ticked option keeps the label visible.
            if (label_lowprio_desc.Visible == true && checkBox_lowprio.Checked == false)
                label_lowprio_desc.Visible = false;
        }

        private void presetAppSettings_CheckedChanged(object sender, EventArgs e)
        {
            // Only ticking sets the preset; unticking leaves tp unchanged.
            if (presetAppSettings.Checked)
                tp = TaskPreset.AppSettings;
        }

        private void pictureBox2_MouseEnter(object sender, EventArgs e)
        {
            pictureBox2.BackgroundImage = Resources.choose_files_error_order_button_hover;
        }

        private void pictureBox2_MouseLeave(object sender, EventArgs e)
        {
            pictureBox2.BackgroundImage = Resources.choose_files_error_order_button;
        }

        /// <summary>
        /// Opens the sales page built by prepareAddress. Any exception while opening is swallowed,
        /// so a failed open leaves the wizard as it is.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            try
            {
                WebPage.open(Config.Cfg.prepareAddress(Config.Cfg.URLsales));
            }
            catch { }
        }

        private void button_FilesSelectionHelper_MouseEnter(object sender, EventArgs e)
        {
            button_FilesSelectionHelper.BackgroundImage = Resources.help_choose_files_hover;
        }

        private void button_FilesSelectionHelper_MouseLeave(object sender, EventArgs e)
        {
            button_FilesSelectionHelper.BackgroundImage = Resources.help_choose_files;
        }

        private void pictureBox3_Click(object sender, EventArgs e)
        {
            try
            {
                WebPage.open(Config.Cfg.prepareAddress(Config.Cfg.URLsales));
            }
            catch { }
        }

        private void pictureBox3_MouseEnter(object sender, EventArgs e)
        {
            pictureBox3.BackgroundImage = Resources.order_more_button_hover;
        }

        private void pictureBox3_MouseLeave(object sender, EventArgs e)
        {
            pictureBox3.BackgroundImage = Resources.order_more_button;
        }

        #endregion
        #region innne funkcje

        /// <summary>
        /// Lays out the tab with index step before btnNextStep_Click switches to it. Step 5 swaps
        /// Next for Finish, and step 2 runs prepareAppSettings for the app-settings preset. Step 4
        /// syncs the archive boxes, and step 3 arranges the size-check tab and starts or reuses the
        /// background scan.
        /// </summary>
        private void PrepareStep(int step)
        {
            if (step == 5)
            {
                btnNextStep.Visible = false;
                btnFinish.Visible = true;
                // The app-settings preset hides the file count and the full file list link on the
                // last step.
                if (tp == TaskPreset.AppSettings)
                {
                    fFileInfo_files_count.Visible = false;
                    fFileInfo_label_fcount.Visible = false;
                    pelnaListaPlikow.Visible = false;
                }
                else
                {
                    fFileInfo_files_count.Visible = true;
                    fFileInfo_label_fcount.Visible = true;
                    pelnaListaPlikow.Visible = true;
                }
            }
            else
            {
                btnNextStep.Visible = true;
                btnFinish.Visible = false;
            }

            if (step == 2)
                if (presetAppSettings.Checked)
                {
                    // prepareAppSettings runs on the UI thread, so the wait cursor and the
                    // please-wait title cover its whole run.
                    label_appSettings_Title.Text = Config.Cfg.RM.GetString("WIZlabel_appSettings_Title_please_wait");
                    this.Cursor = Cursors.WaitCursor;
                    label_step1_title.Text = Config.Cfg.RM.GetString("WIZistep2_AppSettings_title");
                    label_step1_subtitle.Text = Config.Cfg.RM.GetString("WIZistep2_AppSettings_subtitle");
                    prepareAppSettings();
                    this.Cursor = Cursors.Arrow;
                    label_appSettings_Title.Text = Config.Cfg.RM.GetString("WIZlabel_appSettings_Title");
                }
            if (step == 4) //archiwum
            {
                if (tp != TaskPreset.AppSettings)
                {
                    groupBox_arch.Enabled = true;
                    // A stored value of 0 means the option is off, so each box is ticked only for
                    // a non-zero value. For example, 30 archive days ticks checkBox_arch_days.
                    if (archiveDays == 0)
                        checkBox_arch_days.Checked = false;
                    else
                        checkBox_arch_days.Checked = true;
                    if (archiveVersions == 0)
                        checkBox_arch_ver.Checked = false;
                    else
                        checkBox_arch_ver.Checked = true;
                }
                else
                {
                    groupBox_arch.Enabled = false;
                }
            }









            if (step == 3) //sprawdzanie rozmiaru
            {

                // The app-settings branch centres a marquee progress bar in a taller panel and
                // hides the category buttons. The other branch packs the bar into a short strip
                // above the buttons and uses larger, bold sum labels.
                panel3.Width = 509;
                if (tp == TaskPreset.AppSettings)
                {
                    groupBox_btns.Visible = false;
                    panel3.Top = 120;
                    panel3.Height = tabControlEx1.Height / 2;
                    label_inspection_after_info.Left = (tabControlEx1.Width / 2) - label_inspection_after_info.Width / 2;
                    label_inspection_info.Left = (tabControlEx1.Width / 2) - label_inspection_info.Width / 2;
                    progressBar_inspection.Style = ProgressBarStyle.Marquee;
                    progressBar_inspection.Width = tabControlEx1.Width / 2;
                    progressBar_inspection.Height = 15;
                    progressBar_inspection.Top = 50;
                    // Centres the bar within the tab, shifted left by half of panel3's offset. For
                    // example, a 600-pixel tab gives a 300-pixel bar at 300 - 150 - panel3.Left /
                    // 2.
                    progressBar_inspection.Left = (tabControlEx1.Width / 2) - progressBar_inspection.Width / 2 - panel3.Left / 2;
                    panel5.Top = 300;
                    label_size_suma.Left = 280;
                    label_size_suma.Font = new Font(label_size_suma.Font.FontFamily, 8, FontStyle.Regular);
                    label_size_sumatxt.TextAlign = ContentAlignment.TopLeft;
                    label_size_sumatxt.Font = new Font(label_size_sumatxt.Font.FontFamily, 8, FontStyle.Regular);
                }
                else
                {
                    label_inspection_after_info.Top = 5;
                    label_inspection_after_info.Left = 3;
                    label_inspection_after_info.AutoSize = false;
                    label_inspection_after_info.Width = 496;
                    label_inspection_after_info.Height = 43;
                    label_size_suma.Left = 230;
                    label_size_suma.Font = new Font(label_size_suma.Font.FontFamily, 12, FontStyle.Bold);
                    label_size_sumatxt.TextAlign = ContentAlignment.TopRight;
                    label_size_sumatxt.Font = new Font(label_size_sumatxt.Font.FontFamily, 12, FontStyle.Bold); 
                
                    label_inspection_info.Top = 5;
                    label_inspection_info.Left = 6;
                    panel3.Height = 52;
                    panel3.Top = 66;
                    progressBar_inspection.Height = 10;
                    progressBar_inspection.Width = 110;
                    progressBar_inspection.Top = 34;
                    progressBar_inspection.Left = 70;
                    groupBox_btns.Visible = true;
                    panel5.Top = 353;
                }
                // The result panels start hidden, and the category buttons stay locked until the
                // scan finishes.
                panel_limit_exceedShow(false);
                panel_importantFilesNoSelectionShow(false);
                panel_importanFilesSelectedShow(false, null);
                label_size_suma.Text = SizeConverter.bytesToString(size_custom_selection);
                progressBar_inspection.Visible = true;
                groupBox_btns.Enabled = false;
                btnNextStep.Enabled = false;   // updateGui_Tick enables it once the scan is done
                panel_size_podsumowanie.Visible = false;
                // A new scan starts only when the directories or files changed since the last
                // finished one. Otherwise the old helper is kept, and updateGui_Tick finds it
                // already done and restores the summary at once.
                if (dirsOrFilesListsChanged)
                {
                    // The old helper's thread is asked to stop before its reference is dropped and
                    // a new helper is created.
                    if (twh != null)
                        twh.ThreadKillRequest();
                    twh = null;
                    size_custom_selection = 0;
                    // A plain category selection uses the unfiltered scan. The app-settings preset
                    // or a ticked custom filter instead passes the ticked categories,
                    // customFilters and the preset to the helper.
                    if (tp != TaskPreset.AppSettings && !btnTypCustom.Checked)
                        twh = new TaskWizardHelper(dirs, files);
                    else
                    {
                        List<TaskWizardHelper.FileCategory> l = new List<TaskWizardHelper.FileCategory>();
                        if (btnTypAllOther.Checked)
                            l.Add(TaskWizardHelper.FileCategory.Pozostale);
                        if (btnTypDocs.Checked)
                            l.Add(TaskWizardHelper.FileCategory.Dokumenty);
                        if (btnTypFilmy.Checked)
                            l.Add(TaskWizardHelper.FileCategory.Filmy);
                        if (btnTypMusic.Checked)
                            l.Add(TaskWizardHelper.FileCategory.Muzyka);
                        if (btnTypPic.Checked)
                            l.Add(TaskWizardHelper.FileCategory.Fotki);
                        if (btnTypZIP.Checked)
                            l.Add(TaskWizardHelper.FileCategory.Archiwa);
                        twh = new TaskWizardHelper(dirs, files, l, customFilters, tp);
                    }
                }
                // Each timer is created once and afterwards only restarted when stopped, so
                // repeated visits to this tab do not add more tick handlers.
                if (updateGui == null)
                {
                    updateGui = new System.Windows.Forms.Timer();
                    updateGui.Interval = 100;
                    updateGui.Tick += new EventHandler(updateGui_Tick);
                    updateGui.Enabled = true;
                }
                else
                {
                    if (updateGui.Enabled == false)
                        updateGui.Start();
                }
                if (updateGuiHelper == null)
                {
                    updateGuiHelper = new System.Windows.Forms.Timer();
                    updateGuiHelper.Interval = 100;
                    updateGuiHelper.Tick += new EventHandler(updateGuiHelper_Tick);
                    updateGuiHelper.Enabled = true;
                }
                else
                {
                    if (updateGuiHelper.Enabled == false)
                        updateGuiHelper.Start();
                }
            }
        }
        #endregion
        #region logika kreatora
        /// <summary>
        /// Runs the check for the tab being left, then prepares and shows the next tab. The check
        /// for tab N is cancelStep(N-1), and it returns true to block the move. For example, on tab
        /// 2 cancelStep1 runs; if it returns false, PrepareStep(3) lays out the size-check tab and
        /// SelectedIndex becomes 3. Tab 0 and tab 5 have no check.
        /// </summary>
        private void btnNextStep_Click(object sender, EventArgs e)
        {
            bool zakazPrzejscia = false;
            // Leaving tab 4 disables Next, and PrepareStep(5) then hides it on the last tab.
            if (tabControlEx1.SelectedIndex == 4)
                btnNextStep.Enabled = false;
            btnPrevStep.Enabled = true;
            switch (tabControlEx1.SelectedIndex)
            {
                case 1:
                    zakazPrzejscia = cancelStep0();
                    break;
                case 2:
                    zakazPrzejscia = cancelStep1();
                    break;
                case 3:
                    zakazPrzejscia = cancelStep2();
                    break;
                case 4:
                    zakazPrzejscia = cancelStep3();
                    break;
                default:
                    break;
            }

            if (!zakazPrzejscia)
            {
                // PrepareStep runs before the index changes, so the new tab is laid out before it
                // is shown.
                PrepareStep((tabControlEx1.SelectedIndex) + 1);
                tabControlEx1.SelectedIndex = (tabControlEx1.SelectedIndex) + 1;
            }
            // On the last tab, the name box gets focus with its text selected, ready to be typed
            // over.
            if (tabControlEx1.SelectedIndex == 5)
            {
                textBox_taskName.Focus();
                textBox_taskName.SelectAll();
            }

        }




        /// <summary>
        /// Disposes the file tree while ignoring any exception from it, asks the helper thread to
        /// stop, then closes and disposes the form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                filetree1.Dispose();
            }
            catch
            {

            }
            if (twh != null)
                twh.ThreadKillRequest();
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// Validates the task name, then writes the wizard state into a new task (nTask, passed to
        /// main.addTask) or into the edited task (passed to main.editTask). Nothing is saved unless
        /// the checks pass and the helper's scan has finished.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            bool okSize = false;
            List<string> b = new List<string>();
            if (tp == TaskPreset.AppSettings)
            {
                if(twh != null)
                {
                    bool state = twh.CalculationIsDone;
                }
            }
            // An empty name adds one message. For a new task only, each existing task whose name
            // matches ignoring case also adds one; for example, an existing Photos and a typed
            // photos count as a duplicate.
            if (textBox_taskName.Text.Length == 0)
                b.Add(Config.Cfg.RM.GetString("WIZErrNoName"));
            if (task == null)
            {
                foreach (Task item in main.Tasks)
                {
                    if (item.Name.ToLower() == textBox_taskName.Text.ToLower())
                        b.Add(string.Format(Config.Cfg.RM.GetString("WIZErrDuplicateNames"), textBox_taskName.Text));
                }
            }

            if (b.Count != 0)
            {
                // All messages are shown in one box, one per line, each prefixed with a dash.
                string temp = string.Empty;
                foreach (string item in b)
                {
                    temp += "- " + item + "\n";
                }
                MessageBox.Show(temp, Config.Cfg.RM.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                okSize = false;
            }
            else
                okSize = true;
            // While the scan is still running, the click does nothing and shows no message.
            if (okSize == true && twh.CalculationIsDone)
            {
                DateTime nRun = countStartTime();
                if (task == null)
                {
                    nTask.Name = textBox_taskName.Text;
                    if (tp != TaskPreset.AppSettings)
                    {
                        // An archive limit counts only when it is positive and its box is ticked;
                        // otherwise 0 is stored. The app-settings preset always stores 0 for both
                        // limits.
                        if (archiveDays > 0 && checkBox_arch_days.Checked == true)
                            nTask.ArchiveDays = archiveDays;
                        else
                            nTask.ArchiveDays = 0;
                        if (archiveVersions > 0 && checkBox_arch_ver.Checked == true)
                            nTask.CopyCount = archiveVersions;
                        else
                            nTask.CopyCount = 0;
                    }
                    else
                    {
                        nTask.ArchiveDays = 0;
                        nTask.CopyCount = 0;
                    }
                    nTask.LowPriority = checkBox_lowprio.Checked;
                    nTask.NotifyNotSendedFiles = this.notifyNotSendedFiles;
                    if (tp != TaskPreset.AppSettings)
                    {
                        // Preset filters are stored only outside the app-settings preset, and only
                        // when at least one of the six categories is ticked. The custom filter
                        // text is stored for the app-settings preset or a ticked custom filter.
                        if (btnTypAllOther.Checked || btnTypDocs.Checked || btnTypFilmy.Checked || btnTypMusic.Checked || btnTypPic.Checked || btnTypZIP.Checked)
                            nTask.setPresetFilters(setFilters());
                    }
                    if (tp == TaskPreset.AppSettings || btnTypCustom.Checked)
                        nTask.customFilterStr = customFilters;
                    main.addTask(nTask);
                }
                else
                {
                    task.TaskPresetType = tp;
                    task.Name = textBox_taskName.Text;
                    task.Interval = countInterval();
                    task.NextRun = nRun;
                    task.LowPriority = checkBox_lowprio.Checked;
                    if (tp != TaskPreset.AppSettings)
                    {
                        if (archiveDays > 0 && checkBox_arch_days.Checked == true)
                            task.ArchiveDays = archiveDays;
                        else
                            task.ArchiveDays = 0;
                        if (archiveVersions > 0 && checkBox_arch_ver.Checked == true)
                            task.CopyCount = archiveVersions;
                        else
                            task.CopyCount = 0;
                    }
                    else
                    {
                        task.ArchiveDays = 0;
                        task.CopyCount = 0;
                    }
                    task.NotifyNotSendedFiles = this.notifyNotSendedFiles;
                    // The edited task's directories and files are cleared, then re-added from the
                    // wizard's dirs and files, so removed entries do not remain.
                    task.resetDirsAndFiles();
                    foreach (string item in dirs.Keys)
                    {
                        task.addDirectory(item, dirs[item]);
                    }
                    foreach (string item in files)
                    {
                        task.addFile(item);
                    }
                    if (tp != TaskPreset.AppSettings)
                    {
                        if (btnTypAllOther.Checked || btnTypDocs.Checked || btnTypFilmy.Checked || btnTypMusic.Checked || btnTypPic.Checked || btnTypZIP.Checked)
                            task.setPresetFilters(setFilters());
                    }
                    
                    if (tp == TaskPreset.AppSettings || btnTypCustom.Checked)
                        task.customFilterStr = customFilters;
                    main.editTask(task);
                }
                if (twh != null)
                {
                    twh.ThreadKillRequest();
                    twh = null;
                }
                // The main window is told when the first task has just been created, meaning
                // exactly one task exists and this wizard created a new one.
                if (main.Tasks.Count == 1 && newTask == true)
                    main.Window.TaskWizardFirstRunFinished();
                try
                {
                    filetree1.Dispose();
                }

                catch (Exception ex)
                {
                    ErrorLog.errorCaught(ex);
                }
                twh = null;
                GC.Collect();
                this.Close();
            }
        }
        #endregion
    }
}
