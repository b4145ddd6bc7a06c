using System;
using System.Drawing;
using System.Windows.Forms;

namespace backuper_client
{
    partial class TaskWizard
    {
        /// <summary>
        /// Creates every control the wizard declares. Texts are set by localize() at run time.
        /// Tab indexes: 0 start, 1 preset, 2 sources, 3 size check and categories, 4 versions and
        /// schedule, 5 name and summary; the code switches them through SelectedIndex.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.openFileDialog1 = new OpenFileDialog();
            this.toolTip1 = new ToolTip(this.components);
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.usuńToolStripMenuItem = new ToolStripMenuItem();
            this.tabControlEx1 = new TabControlEx.TabControlEx();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.tabPage3 = new TabPage();
            this.tabPage4 = new TabPage();
            this.tabPage5 = new TabPage();
            this.tabPage6 = new TabPage();
            this.panel1 = new Panel();
            this.SuspendLayout();

            this.openFileDialog1.Multiselect = true;
            this.usuńToolStripMenuItem.Name = "usuńToolStripMenuItem";
            this.contextMenuStrip1.Items.Add(this.usuńToolStripMenuItem);
            this.contextMenuStrip1.Name = "contextMenuStrip1";

            // The pages keep no headers: the wizard moves between them only through its buttons.
            this.tabControlEx1.Name = "tabControlEx1";
            this.tabControlEx1.Dock = DockStyle.Fill;
            this.tabControlEx1.Appearance = TabAppearance.FlatButtons;
            this.tabControlEx1.ItemSize = new Size(0, 1);
            this.tabControlEx1.SizeMode = TabSizeMode.Fixed;
            TabPage[] pages = { tabPage1, tabPage2, tabPage3, tabPage4, tabPage5, tabPage6 };
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].Name = "tabPage" + (i + 1);
                pages[i].BackColor = SystemColors.Window;
                this.tabControlEx1.TabPages.Add(pages[i]);
            }
            Font bold = new Font(Control.DefaultFont, FontStyle.Bold);
            Font title = new Font(Control.DefaultFont.FontFamily, 12F, FontStyle.Bold);

            // tab 0: start
            this.step0Image = Add(new PictureBox(), "step0Image", tabPage1, 12, 10, 40, 40);
            this.step0Title = Add(new Label(), "step0Title", tabPage1, 60, 18, 340, 26);
            this.step0Title.Font = title;
            this.pictureBox1 = Add(new PictureBox(), "pictureBox1", tabPage1, 410, 6, 100, 48);
            this.pictureBox1.Image = global::backuper_client.Properties.Resources.creator_logo;
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.panel_NewTask = Add(new Panel(), "panel_NewTask", tabPage1, 12, 62, 500, 170);
            this.panel_NewTask.Visible = false;
            this.label_New_Task_text1 = Add(new Label(), "label_New_Task_text1", panel_NewTask, 0, 0, 500, 40);
            this.label_New_Task_text2 = Add(new Label(), "label_New_Task_text2", panel_NewTask, 0, 44, 500, 40);
            this.label_New_Task_Example = Add(new Label(), "label_New_Task_Example", panel_NewTask, 0, 90, 500, 18);
            this.label_New_Task_Example.Font = bold;
            this.label_NewTask_Example_text = Add(new Label(), "label_NewTask_Example_text", panel_NewTask, 0, 110, 500, 58);
            this.panel_EditTask = Add(new Panel(), "panel_EditTask", tabPage1, 12, 62, 500, 170);
            this.panel_EditTask.Visible = false;
            this.label_EditTask_text = Add(new Label(), "label_EditTask_text", panel_EditTask, 0, 0, 500, 168);
            this.panel4 = Add(new Panel(), "panel4", tabPage1, 12, 238, 500, 150);
            this.step1Image = Add(new PictureBox(), "step1Image", panel4, 0, 0, 24, 24);
            this.step2Image = Add(new PictureBox(), "step2Image", panel4, 0, 30, 24, 24);
            this.step3Image = Add(new PictureBox(), "step3Image", panel4, 0, 60, 24, 24);
            this.step4Image = Add(new PictureBox(), "step4Image", panel4, 0, 90, 24, 24);
            this.step5Image = Add(new PictureBox(), "step5Image", panel4, 0, 120, 24, 24);
            this.label_startstep1 = Add(new Label(), "label_startstep1", panel4, 30, 4, 466, 20);
            this.label_startstep2 = Add(new Label(), "label_startstep2", panel4, 30, 34, 466, 20);
            this.label_startstep3 = Add(new Label(), "label_startstep3", panel4, 30, 64, 466, 20);
            this.label_startstep4 = Add(new Label(), "label_startstep4", panel4, 30, 94, 466, 20);
            this.label_startstep5 = Add(new Label(), "label_startstep5", panel4, 30, 124, 466, 20);

            // tab 1: preset (all preset radio buttons share this page, so one unticks the others)
            this.presetLabel = Add(new Label(), "presetLabel", tabPage2, 12, 12, 500, 36);
            this.presetLabel.Font = bold;
            this.panel_mydoc_icon = Icon32("panel_mydoc_icon", 12, 60);
            this.presetMyDocs = Add(new RadioButton(), "presetMyDocs", tabPage2, 110, 65, 400, 24);
            this.panel_dekstop_icon = Icon32("panel_dekstop_icon", 12, 110);
            this.presetDesktop = Add(new RadioButton(), "presetDesktop", tabPage2, 110, 115, 400, 24);
            this.panel_mydoc_icon1 = Icon32("panel_mydoc_icon1", 12, 160);
            this.panel_plus = Add(new Panel(), "panel_plus", tabPage2, 48, 170, 12, 12);
            this.panel_dekstop_icon1 = Icon32("panel_dekstop_icon1", 64, 160);
            this.presetMyDocsAndDesktop = Add(new RadioButton(), "presetMyDocsAndDesktop", tabPage2, 110, 165, 400, 24);
            this.panel_apps_icon = Icon32("panel_apps_icon", 12, 210);
            this.presetAppSettings = Add(new RadioButton(), "presetAppSettings", tabPage2, 110, 215, 400, 24);
            this.panel_browse_icon = Icon32("panel_browse_icon", 12, 260);
            this.presetCustom = Add(new RadioButton(), "presetCustom", tabPage2, 110, 265, 400, 24);

            // tab 2: sources (file tree for the custom preset, application list for app settings)
            this.label_step1_title = Add(new Label(), "label_step1_title", tabPage3, 12, 6, 500, 20);
            this.label_step1_title.Font = bold;
            this.label_step1_subtitle = Add(new Label(), "label_step1_subtitle", tabPage3, 12, 28, 500, 32);
            this.appSettingsPanel = Add(new Panel(), "appSettingsPanel", tabPage3, 8, 62, 510, 326);
            this.appSettingsPanel.Visible = false;
            this.label_appSettings_Title = Add(new Label(), "label_appSettings_Title", appSettingsPanel, 0, 0, 510, 20);
            this.appFlowLayoutPanel = Add(new FlowLayoutPanel(), "appFlowLayoutPanel", appSettingsPanel, 0, 22, 510, 304);
            this.appFlowLayoutPanel.AutoScroll = true;
            this.filetree1 = Add(new FileTree.FileTree(), "filetree1", tabPage3, 8, 62, 510, 326);
            this.filetree1.localize_ColumnName = "Name";
            this.filetree1.localize_ColumnSize = "Size";
            // The older source list with its buttons stays hidden; the file tree replaced it.
            this.sourceList = Add(new DataGridView(), "sourceList", tabPage3, 8, 62, 510, 290);
            this.Nazwa_lokalzacji = new DataGridViewTextBoxColumn();
            this.Nazwa_lokalzacji.Name = "Nazwa_lokalzacji";
            this.Nazwa_lokalzacji.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column1 = new DataGridViewCheckBoxColumn();
            this.Column1.Name = "Column1";
            this.sourceList.Columns.AddRange(new DataGridViewColumn[] { this.Nazwa_lokalzacji, this.Column1 });
            this.sourceList.AllowUserToAddRows = false;
            this.sourceList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.sourceList.Visible = false;
            this.btnKat = Add(new Button(), "btnKat", tabPage3, 8, 358, 120, 26);
            this.btnPlik = Add(new Button(), "btnPlik", tabPage3, 134, 358, 120, 26);
            this.deleteBtn = Add(new Button(), "deleteBtn", tabPage3, 398, 358, 120, 26);
            this.btnKat.Visible = this.btnPlik.Visible = this.deleteBtn.Visible = false;

            // tab 3: size check and file categories
            this.label_istep2_title = Add(new Label(), "label_istep2_title", tabPage4, 12, 6, 500, 20);
            this.label_istep2_title.Font = bold;
            this.label_istep2_subtitle = Add(new Label(), "label_istep2_subtitle", tabPage4, 12, 28, 500, 34);
            // In front of panel3, which grows over it for the app-settings preset.
            this.panel5 = Add(new Panel(), "panel5", tabPage4, 8, 353, 509, 44);
            this.panel_size_podsumowanie = Add(new Panel(), "panel_size_podsumowanie", panel5, 0, 0, 340, 44);
            this.panel_size_podsumowanie.Visible = false;
            this.label_size_sumatxt = Add(new Label(), "label_size_sumatxt", panel_size_podsumowanie, 0, 4, 226, 40);
            this.label_size_suma = Add(new Label(), "label_size_suma", panel_size_podsumowanie, 230, 4, 110, 24);
            this.lbllDisk = Add(new Label(), "lbllDisk", panel5, 344, 2, 100, 30);
            this.lblDisk = Add(new Label(), "lblDisk", panel5, 444, 9, 65, 20);
            this.panel3 = Add(new Panel(), "panel3", tabPage4, 8, 66, 509, 52);
            this.label_inspection_info = Add(new Label(), "label_inspection_info", panel3, 6, 5, 496, 26);
            this.label_inspection_after_info = Add(new Label(), "label_inspection_after_info", panel3, 3, 5, 496, 43);
            this.label_inspection_after_info.Visible = false;
            this.progressBar_inspection = Add(new ProgressBar(), "progressBar_inspection", panel3, 70, 34, 110, 10);
            this.progressBar1 = Add(new ProgressBar(), "progressBar1", panel3, 190, 34, 110, 10);
            this.progressBar1.Visible = false;
            this.groupBox_btns = Add(new GroupBox(), "groupBox_btns", tabPage4, 8, 120, 276, 230);
            this.btnTypDocs = TypeRow("btnTypDocs", 20, out this.label_sizeOfDocuments, "label_sizeOfDocuments");
            this.btnTypPic = TypeRow("btnTypPic", 46, out this.label_sizeOfPhotos, "label_sizeOfPhotos");
            this.btnTypMusic = TypeRow("btnTypMusic", 72, out this.label_sizeOfMusic, "label_sizeOfMusic");
            this.btnTypFilmy = TypeRow("btnTypFilmy", 98, out this.label_sizeOfMovies, "label_sizeOfMovies");
            this.btnTypZIP = TypeRow("btnTypZIP", 124, out this.label_sizeOfArchives, "label_sizeOfArchives");
            this.btnTypAllOther = TypeRow("btnTypAllOther", 150, out this.label_sizeOfOthers, "label_sizeOfOthers");
            this.btnTypCustom = Add(new CheckBox(), "btnTypCustom", groupBox_btns, 10, 182, 150, 24);
            this.button1 = Add(new Button(), "button1", groupBox_btns, 166, 182, 100, 24);
            this.panel_limit_exceed = Add(new Panel(), "panel_limit_exceed", tabPage4, 290, 120, 228, 223);
            this.label_panel_limit_exceed = Add(new Label(), "label_panel_limit_exceed", panel_limit_exceed, 4, 4, 220, 40);
            this.label_custom_selected_offlimit = Add(new Label(), "label_custom_selected_offlimit", panel_limit_exceed, 4, 44, 220, 20);
            this.label_custom_selected_offlimit.Font = bold;
            this.label_custom_selected_offlimit.ForeColor = Color.Red;
            this.label_panel_limit_exceedp2 = Add(new Label(), "label_panel_limit_exceedp2", panel_limit_exceed, 4, 66, 220, 36);
            this.pictureBox3 = Add(new PictureBox(), "pictureBox3", panel_limit_exceed, 4, 105, 220, 34);
            this.pictureBox3.BackgroundImage = global::backuper_client.Properties.Resources.order_more_button;
            this.pictureBox3.Cursor = Cursors.Hand;
            this.button_FilesSelectionHelper = Add(new Button(), "button_FilesSelectionHelper", panel_limit_exceed, 4, 143, 220, 40);
            this.button_FilesSelectionHelper.BackgroundImage = global::backuper_client.Properties.Resources.help_choose_files;
            this.button_FilesSelectionHelper.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel_importantFilesSelected = Add(new Panel(), "panel_importantFilesSelected", tabPage4, 290, 120, 228, 223);
            this.label8 = Add(new Label(), "label8", panel_importantFilesSelected, 4, 4, 20, 20);
            this.label_importantFilesSelected_info = Add(new Label(), "label_importantFilesSelected_info", panel_importantFilesSelected, 26, 4, 198, 170);
            this.button_panel_importantFilesSelect_back = Add(new Button(), "button_panel_importantFilesSelect_back", panel_importantFilesSelected, 4, 182, 220, 28);
            this.panel_importantFilesNoSelection = Add(new Panel(), "panel_importantFilesNoSelection", tabPage4, 290, 120, 228, 223);
            this.panel6 = Add(new Panel(), "panel6", panel_importantFilesNoSelection, 0, 0, 228, 2);
            this.pictureBox4 = Add(new PictureBox(), "pictureBox4", panel_importantFilesNoSelection, 4, 6, 20, 20);
            this.label1 = Add(new Label(), "label1", panel_importantFilesNoSelection, 4, 200, 220, 18);
            this.label_importantFilesNoSelection_info = Add(new Label(), "label_importantFilesNoSelection_info", panel_importantFilesNoSelection, 26, 6, 198, 120);
            this.pictureBox2 = Add(new PictureBox(), "pictureBox2", panel_importantFilesNoSelection, 4, 132, 220, 34);
            this.pictureBox2.BackgroundImage = global::backuper_client.Properties.Resources.choose_files_error_order_button;
            this.pictureBox2.Cursor = Cursors.Hand;
            this.panel_limit_exceed.Visible = this.panel_importantFilesSelected.Visible = this.panel_importantFilesNoSelection.Visible = false;

            // tab 4: schedule (left), versions, low priority and notification (right)
            this.label_step3_title = Add(new Label(), "label_step3_title", tabPage5, 12, 6, 292, 20);
            this.label_step3_title.Font = bold;
            this.label_step3_subtitle = Add(new Label(), "label_step3_subtitle", tabPage5, 12, 28, 292, 32);
            this.label_step4_title = Add(new Label(), "label_step4_title", tabPage5, 314, 6, 204, 20);
            this.label_step4_title.Font = bold;
            this.label_step4_desc = Add(new Label(), "label_step4_desc", tabPage5, 314, 28, 204, 32);
            // The white panel covers the schedule while the hourly default stands; its button
            // uncovers it.
            this.button_time_zmien = Add(new Button(), "button_time_zmien", tabPage5, 100, 350, 110, 26);
            this.panelBigWhite = Add(new Panel(), "panelBigWhite", tabPage5, 8, 62, 300, 324);
            this.panelBigWhite.BackColor = Color.White;
            this.label_step3_Remeber_title = Add(new Label(), "label_step3_Remeber_title", panelBigWhite, 10, 20, 280, 20);
            this.label_step3_Remeber_title.Font = bold;
            this.label_step3_remember_text = Add(new Label(), "label_step3_remember_text", panelBigWhite, 10, 46, 280, 200);
            this.timeBox = Add(new GroupBox(), "timeBox", tabPage5, 8, 62, 300, 324);
            this.time15min = Add(new RadioButton(), "time15min", timeBox, 8, 22, 280, 22);
            this.timeHourly = Add(new RadioButton(), "timeHourly", timeBox, 8, 48, 280, 22);
            this.timeDaily = Add(new RadioButton(), "timeDaily", timeBox, 8, 74, 118, 22);
            this.label3 = Add(new Label(), "label3", timeBox, 128, 77, 20, 18);
            this.dailyTime = TimePicker("dailyTime", 150, 74);
            this.timeWeekly = Add(new RadioButton(), "timeWeekly", timeBox, 8, 140, 118, 22);
            this.weeklyDay = Add(new ComboBox(), "weeklyDay", timeBox, 128, 140, 80, 21);
            this.label2 = Add(new Label(), "label2", timeBox, 210, 143, 16, 18);
            this.weeklyTime = TimePicker("weeklyTime", 228, 140);
            this.timeEvery = Add(new RadioButton(), "timeEvery", timeBox, 8, 206, 118, 22);
            this.timeEveryAmount = Add(new MaskedTextBox(), "timeEveryAmount", timeBox, 128, 206, 36, 20);
            this.timeEveryAmount.Mask = "999";
            this.timeEveryAmount.PromptChar = ' ';
            this.timeEveryAmount.Text = "1";
            this.timeEveryValue = Add(new ComboBox(), "timeEveryValue", timeBox, 168, 206, 100, 21);
            this.timeRequestOnly = Add(new RadioButton(), "timeRequestOnly", timeBox, 8, 236, 118, 22);
            // Only its Top moves (below the daily or weekly row, beside "on request"), so it sits
            // right of the radio buttons.
            this.checkBox_taskStartAfterWizard = Add(new CheckBox(), "checkBox_taskStartAfterWizard", timeBox, 128, 237, 166, 34);
            this.weeklyDay.DropDownStyle = this.timeEveryValue.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dailyTime.Visible = this.weeklyDay.Visible = this.label2.Visible = this.weeklyTime.Visible = false;
            this.timeEveryAmount.Visible = this.timeEveryValue.Visible = this.checkBox_taskStartAfterWizard.Visible = false;
            this.groupBox_arch = Add(new GroupBox(), "groupBox_arch", tabPage5, 314, 62, 204, 190);
            this.label_Arch_title = Add(new Label(), "label_Arch_title", groupBox_arch, 6, 16, 192, 18);
            this.checkBox1 = Add(new CheckBox(), "checkBox1", groupBox_arch, 6, 38, 18, 18);
            this.checkBox1.Checked = true;
            this.label_arch_newest = Add(new Label(), "label_arch_newest", groupBox_arch, 24, 39, 174, 30);
            this.checkBox_arch_ver = Add(new CheckBox(), "checkBox_arch_ver", groupBox_arch, 6, 72, 18, 18);
            this.label_arch_previous_versions_count = Add(new Label(), "label_arch_previous_versions_count", groupBox_arch, 24, 73, 174, 30);
            this.numericUpDown_archversion = Add(new NumericUpDown(), "numericUpDown_archversion", groupBox_arch, 24, 104, 54, 20);
            this.checkBox_arch_days = Add(new CheckBox(), "checkBox_arch_days", groupBox_arch, 6, 130, 18, 18);
            this.label_arch_previous_versions_days = Add(new Label(), "label_arch_previous_versions_days", groupBox_arch, 24, 131, 174, 30);
            this.numericUpDown_archdays = Add(new NumericUpDown(), "numericUpDown_archdays", groupBox_arch, 24, 162, 54, 20);
            this.label_arch_days_text = Add(new Label(), "label_arch_days_text", groupBox_arch, 82, 165, 110, 18);
            this.numericUpDown_archversion.Minimum = 1;
            this.numericUpDown_archversion.Maximum = 50;
            this.numericUpDown_archversion.Value = 10;
            this.numericUpDown_archdays.Minimum = 1;
            this.numericUpDown_archdays.Maximum = 365;
            this.numericUpDown_archdays.Value = 30;
            this.numericUpDown_archversion.Enabled = this.numericUpDown_archdays.Enabled = false;
            this.groupBox_wtle = Add(new GroupBox(), "groupBox_wtle", tabPage5, 314, 256, 204, 130);
            this.checkBox_lowprio = Add(new CheckBox(), "checkBox_lowprio", groupBox_wtle, 6, 14, 192, 22);
            this.label_lowprio_desc = Add(new Label(), "label_lowprio_desc", groupBox_wtle, 24, 36, 174, 50);
            this.label_lowprio_desc.Visible = false;
            this.checkBox_notification = Add(new CheckBox(), "checkBox_notification", groupBox_wtle, 6, 90, 18, 18);
            this.checkBox_notification.Checked = true;
            this.label_infonotsendfiles = Add(new Label(), "label_infonotsendfiles", groupBox_wtle, 24, 91, 174, 36);

            // tab 5: name and summary
            this.label_fstep_gratulacje = Add(new Label(), "label_fstep_gratulacje", tabPage6, 12, 8, 500, 24);
            this.label_fstep_gratulacje.Font = title;
            this.label_fstep_gratulacje_text = Add(new Label(), "label_fstep_gratulacje_text", tabPage6, 12, 36, 500, 36);
            this.panel_taskname = Add(new Panel(), "panel_taskname", tabPage6, 8, 78, 510, 54);
            this.label_task_name_info = Add(new Label(), "label_task_name_info", panel_taskname, 4, 4, 500, 18);
            this.textBox_taskName = Add(new TextBox(), "textBox_taskName", panel_taskname, 4, 26, 500, 22);
            this.fTaskName = Add(new Label(), "fTaskName", tabPage6, 12, 144, 500, 20);
            this.fTaskName.Font = bold;
            this.fFileInfo_label_fcount = Add(new Label(), "fFileInfo_label_fcount", tabPage6, 12, 170, 200, 18);
            this.fFileInfo_files_count = Add(new Label(), "fFileInfo_files_count", tabPage6, 216, 170, 300, 18);
            this.fFileInfo_label_fsize = Add(new Label(), "fFileInfo_label_fsize", tabPage6, 12, 192, 200, 18);
            this.fFileInfo_files_MB = Add(new Label(), "fFileInfo_files_MB", tabPage6, 216, 192, 300, 18);
            this.pelnaListaPlikow = Add(new LinkLabel(), "pelnaListaPlikow", tabPage6, 12, 216, 300, 18);

            // navigation bar
            this.panel1.Name = "panel1";
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Height = 44;
            this.panelBottomLine = Add(new Panel(), "panelBottomLine", panel1, 0, 0, 534, 1);
            this.panelBottomLine.Dock = DockStyle.Top;
            this.panelBottomLine.BackColor = SystemColors.ControlDark;
            this.button_CloseForm = Add(new Button(), "button_CloseForm", panel1, 8, 10, 24, 24);
            this.button_CloseForm.Visible = false;
            this.btnPrevStep = Add(new Button(), "btnPrevStep", panel1, 246, 10, 90, 26);
            this.btnPrevStep.Enabled = false;
            this.btnNextStep = Add(new Button(), "btnNextStep", panel1, 340, 10, 90, 26);
            this.btnFinish = Add(new Button(), "btnFinish", panel1, 340, 10, 90, 26);
            this.btnFinish.Visible = false;
            this.btnCancel = Add(new Button(), "btnCancel", panel1, 436, 10, 90, 26);

            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(534, 458);
            this.Controls.Add(this.tabControlEx1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskWizard";
            this.StartPosition = FormStartPosition.CenterParent;

            // events
            this.FormClosed += new FormClosedEventHandler(this.TaskWizard_FormClosed);
            this.KeyPress += new KeyPressEventHandler(this.TaskWizard_KeyPress);
            this.btnNextStep.Click += new EventHandler(this.btnNextStep_Click);
            this.btnPrevStep.Click += new EventHandler(this.btnPrevStep_Click);
            this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.button_CloseForm.Click += new EventHandler(this.button_CloseForm_Click);
            this.panel_NewTask.Paint += new PaintEventHandler(this.panel_NewTask_Paint);
            this.presetMyDocs.CheckedChanged += new EventHandler(this.presetMyDocs_CheckedChanged);
            this.presetDesktop.CheckedChanged += new EventHandler(this.presetDesktop_CheckedChanged);
            this.presetMyDocsAndDesktop.CheckedChanged += new EventHandler(this.presetMyDocsAndDesktop_CheckedChanged);
            this.presetAppSettings.CheckedChanged += new EventHandler(this.presetAppSettings_CheckedChanged);
            this.presetCustom.CheckedChanged += new EventHandler(this.presetCustom_CheckedChanged);
            this.appFlowLayoutPanel.Paint += new PaintEventHandler(this.flowLayoutPanel1_Paint);
            this.sourceList.CellMouseClick += new DataGridViewCellMouseEventHandler(this.sourceList_CellMouseClick);
            this.usuńToolStripMenuItem.Click += new EventHandler(this.usuńToolStripMenuItem_Click);
            this.btnKat.Click += new EventHandler(this.btnKat_Click);
            this.btnPlik.Click += new EventHandler(this.btnPlik_Click);
            this.deleteBtn.Click += new EventHandler(this.deleteBtn_Click);
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            this.progressBar_inspection.Click += new EventHandler(this.progressBar2_Click);
            this.btnTypAllOther.CheckedChanged += new EventHandler(this.btnTypALL_CheckedChanged);
            this.btnTypAllOther.Click += new EventHandler(this.btnTypALL_Click);
            this.btnTypFilmy.CheckedChanged += new EventHandler(this.btnTypFilmy_CheckedChanged);
            this.btnTypFilmy.Click += new EventHandler(this.btnTypFilmy_Click);
            this.btnTypMusic.CheckedChanged += new EventHandler(this.btnTypMusic_CheckedChanged);
            this.btnTypMusic.Click += new EventHandler(this.btnTypMusic_Click);
            this.btnTypPic.CheckedChanged += new EventHandler(this.btnTypPic_CheckedChanged);
            this.btnTypPic.Click += new EventHandler(this.btnTypPic_Click);
            this.btnTypDocs.CheckedChanged += new EventHandler(this.btnTypDocs_CheckedChanged);
            this.btnTypDocs.Click += new EventHandler(this.btnTypDocs_Click);
            this.btnTypZIP.CheckedChanged += new EventHandler(this.btnTypZIP_CheckedChanged);
            this.btnTypZIP.Click += new EventHandler(this.btnTypZIP_Click);
            // A two-state box raises CheckedChanged whenever its CheckState changes; Mono raises
            // CheckStateChanged only for clicks, not when code sets Checked (button1_Click,
            // RefresbtnTyps, UncheckbtnTypCustom).
            this.btnTypCustom.CheckedChanged += new EventHandler(this.btnTypCustom_CheckStateChanged);
            this.btnTypCustom.Click += new EventHandler(this.btnTypCustom_Click);
            this.button1.Click += new EventHandler(this.button1_Click);
            this.label_sizeOfMusic.Click += new EventHandler(this.label_sizeOfMusic_Click);
            this.panel5.Paint += new PaintEventHandler(this.panel_limits_Paint);
            this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
            this.pictureBox2.MouseEnter += new EventHandler(this.pictureBox2_MouseEnter);
            this.pictureBox2.MouseLeave += new EventHandler(this.pictureBox2_MouseLeave);
            this.pictureBox3.Click += new EventHandler(this.pictureBox3_Click);
            this.pictureBox3.MouseEnter += new EventHandler(this.pictureBox3_MouseEnter);
            this.pictureBox3.MouseLeave += new EventHandler(this.pictureBox3_MouseLeave);
            this.button_FilesSelectionHelper.Click += new EventHandler(this.button_FilesSelectionHelper_Click);
            this.button_FilesSelectionHelper.MouseEnter += new EventHandler(this.button_FilesSelectionHelper_MouseEnter);
            this.button_FilesSelectionHelper.MouseLeave += new EventHandler(this.button_FilesSelectionHelper_MouseLeave);
            this.button_panel_importantFilesSelect_back.Click += new EventHandler(this.button_panel_importantFilesSelect_back_Click);
            this.button_time_zmien.Click += new EventHandler(this.button2_Click);
            this.timeBox.Enter += new EventHandler(this.timeBox_Enter);
            this.timeDaily.CheckedChanged += new EventHandler(this.timeDaily_CheckedChanged);
            this.timeWeekly.CheckedChanged += new EventHandler(this.timeWeekly_CheckedChanged);
            this.timeEvery.CheckedChanged += new EventHandler(this.timeEvery_CheckedChanged);
            this.timeRequestOnly.CheckedChanged += new EventHandler(this.timeRequestOnly_CheckedChanged);
            this.dailyTime.ValueChanged += new EventHandler(this.dateTimePicker1_ValueChanged);
            this.weeklyTime.ValueChanged += new EventHandler(this.weeklyTime_ValueChanged);
            this.weeklyDay.SelectedIndexChanged += new EventHandler(this.weeklyDay_SelectedIndexChanged);
            this.timeEveryValue.SelectedIndexChanged += new EventHandler(this.timeEveryValue_SelectedIndexChanged);
            this.timeEveryAmount.Click += new EventHandler(this.timeEveryAmount_Click);
            this.groupBox_arch.Enter += new EventHandler(this.groupBox1_Enter);
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            this.checkBox_arch_ver.CheckedChanged += new EventHandler(this.checkBox2_CheckedChanged);
            this.checkBox_arch_days.CheckedChanged += new EventHandler(this.checkBox3_CheckedChanged);
            this.numericUpDown_archversion.ValueChanged += new EventHandler(this.numericUpDown1_ValueChanged);
            this.numericUpDown_archdays.ValueChanged += new EventHandler(this.numericUpDown2_ValueChanged);
            this.checkBox_lowprio.CheckedChanged += new EventHandler(this.checkBox_lowprio_CheckedChanged);
            this.checkBox_notification.CheckedChanged += (s, e) => this.notifyNotSendedFiles = this.checkBox_notification.Checked;
            this.checkBox_lowprio.MouseEnter += new EventHandler(this.checkBox_lowprio_MouseEnter);
            this.checkBox_lowprio.MouseLeave += new EventHandler(this.checkBox_lowprio_MouseLeave);
            this.pelnaListaPlikow.LinkClicked += new LinkLabelLinkClickedEventHandler(this.pelnaListaPlikow_LinkClicked);
            this.panel_taskname.Paint += new PaintEventHandler(this.panel_taskname_Paint);
            this.textBox_taskName.Enter += new EventHandler(this.textBox_taskName_Enter);
            this.ResumeLayout(false);
        }

        private static T Add<T>(T control, string name, Control parent, int x, int y, int width, int height) where T : Control
        {
            control.Name = name;
            control.Location = new Point(x, y);
            control.Size = new Size(width, height);
            parent.Controls.Add(control);
            return control;
        }

        private Panel Icon32(string name, int x, int y)
        {
            Panel p = Add(new Panel(), name, tabPage2, x, y, 32, 32);
            p.BackgroundImageLayout = ImageLayout.Stretch;
            return p;
        }

        private CheckBox TypeRow(string name, int y, out Label size, string sizeName)
        {
            size = Add(new Label(), sizeName, groupBox_btns, 166, y + 3, 100, 18);
            size.TextAlign = ContentAlignment.TopRight;
            return Add(new CheckBox(), name, groupBox_btns, 10, y, 150, 24);
        }

        private DateTimePicker TimePicker(string name, int x, int y)
        {
            DateTimePicker p = Add(new DateTimePicker(), name, timeBox, x, y, 66, 20);
            p.Format = DateTimePickerFormat.Custom;
            p.CustomFormat = "HH:mm";
            p.ShowUpDown = true;
            return p;
        }
    }
}
