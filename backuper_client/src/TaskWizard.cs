/*
 * Windows Forms wizard that builds or edits a backup task: which folders and files to copy, which
 * file types, how often to run and how many old versions to keep. Four constructors cover a new
 * task, an existing task, and either of those opened with paths handed in, which start on page 3
 * with the back button off. The selection is shared state across the pages: dirs maps a folder
 * path to whether its subfolders are included, and files holds single files. Both are rebuilt when
 * leaving step 0 (from a preset) or step 1 (from the app list or the file tree), and each such
 * rebuild sets dirsOrFilesListsChanged. For an existing task prepareFields loads name, selection,
 * filters, interval and preset into the controls. setFilters and countInterval read the type boxes
 * and the schedule back, the interval in seconds with Int32.MaxValue meaning on request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Threading;
using backuper_client.Classes;
using FileTree;
using System.Drawing;
using BackuperCommons;
using TabControlEx;
using backuper_client.Properties;
using System.Threading.Tasks;

namespace backuper_client
{
    internal partial class TaskWizard : Form
    {
        /// <summary>
        /// Five strings for the custom filter. Slots 2 and 3 are filled from the ticked apps in
        /// cancelStep1, and for a task holding a Custom filter getFilters swaps the whole array for
        /// a copy of the task's own.
        /// </summary>
        private string[] customFilters = new string[] { "*", "*", "", "", "" };
        /// <summary>
        /// Stardard for an existing task and Context when paths are passed in; the plain new-task
        /// constructor leaves the enum's default value.
        /// </summary>
        private backuper_client.Classes.TaskWizardMode mode;
        /// <summary>
        /// The task being edited, or null for a new task; cancelStep0 tests this to decide whether
        /// to reset the type boxes with CheckDefaultBtnTyps.
        /// </summary>
        private Task task;
        private Task nTask;
        /// <summary>
        /// Key is a folder path. The value is true when subfolders are wanted too, by a preset, an
        /// app path or a Yes in the folder prompt; ancestors added on the way to a deeper entry are
        /// false.
        /// </summary>
        private Dictionary<string, bool> dirs;
        /// <summary>
        /// Single files in the order added; the context constructors skip a path that is already
        /// listed.
        /// </summary>
        private List<string> files;
        /// <summary>
        /// Starts true for a new task; the edit constructor takes the task's value and mirrors it
        /// into checkBox_notification.
        /// </summary>
        private bool notifyNotSendedFiles = true;
        private Main main;
        private TaskPreset tp;
        private bool lowPriority;
        private bool taskCountAborted;
        /// <summary>
        /// archiveDays and archiveVersions come from the task's ArchiveDays and CopyCount in the
        /// edit constructor and start at 0 for a new task.
        /// </summary>
        private int archiveDays;
        private int archiveVersions;
        private TaskWizardHelper twh;
        private long size_All;
        private long size_Movies;
        private long size_Music;
        private long size_Photos;
        private long size_Docs;
        private long size_Archives;
        private long size_others;
        /// <summary>
        /// Reset to 0 whenever a folder preset, the app list or the file tree replaces the
        /// selection.
        /// </summary>
        private long size_custom_selection;
        /// <summary>
        /// Set to true each time dirs or files are rebuilt, including by the context constructors.
        /// </summary>
        private bool dirsOrFilesListsChanged;
        private List<string> OstatecznaListaPlikow;
        private bool interface_modyfikacja;
        /// <summary>
        /// True only from the new-task constructor and the context constructor that chains to it.
        /// </summary>
        private bool newTask;
        private List<AppSettingCheckBox> appCheckBoxes;
        private System.Windows.Forms.Timer updateGui;
        private System.Windows.Forms.Timer updateGuiHelper;
        private int default_archiveDays = 30;
        private int default_archiveVersions = 10;
        private List<PresetFilter> lista_typow_zaznaczonych_przedmodyf = new List<PresetFilter>();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.GroupBox groupBox_btns;
        private System.Windows.Forms.CheckBox btnTypZIP;
        private System.Windows.Forms.CheckBox btnTypDocs;
        private System.Windows.Forms.CheckBox btnTypPic;
        private System.Windows.Forms.CheckBox btnTypFilmy;
        private System.Windows.Forms.CheckBox btnTypAllOther;
        private System.Windows.Forms.GroupBox timeBox;
        private System.Windows.Forms.RadioButton timeRequestOnly;
        private System.Windows.Forms.RadioButton timeEvery;
        private System.Windows.Forms.RadioButton timeWeekly;
        private System.Windows.Forms.RadioButton timeDaily;
        private System.Windows.Forms.RadioButton time15min;
        private System.Windows.Forms.ComboBox timeEveryValue;
        private System.Windows.Forms.Button btnKat;
        private System.Windows.Forms.Button btnPlik;
        private System.Windows.Forms.DataGridView sourceList;
        private System.Windows.Forms.RadioButton timeHourly;
        private System.Windows.Forms.Button deleteBtn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Nazwa_lokalzacji;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.Label fTaskName;
        private System.Windows.Forms.Label fFileInfo_label_fcount;
        private System.Windows.Forms.LinkLabel pelnaListaPlikow;
        private System.Windows.Forms.GroupBox groupBox_arch;
        private System.Windows.Forms.CheckBox btnTypCustom;
        private System.Windows.Forms.DateTimePicker dailyTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker weeklyTime;
        private System.Windows.Forms.ComboBox weeklyDay;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton presetMyDocs;
        private System.Windows.Forms.RadioButton presetCustom;
        private System.Windows.Forms.RadioButton presetDesktop;
        private System.Windows.Forms.Label presetLabel;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem usuńToolStripMenuItem;
        private FileTree.FileTree filetree1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label fFileInfo_label_fsize;
        private System.Windows.Forms.Label fFileInfo_files_MB;
        private System.Windows.Forms.Label fFileInfo_files_count;
        private System.Windows.Forms.Panel panel_NewTask;
        private System.Windows.Forms.Label label_New_Task_text1;
        private System.Windows.Forms.Label label_New_Task_text2;
        private System.Windows.Forms.Label label_New_Task_Example;
        private System.Windows.Forms.Label label_NewTask_Example_text;
        private System.Windows.Forms.Panel panel_EditTask;
        private System.Windows.Forms.Label label_EditTask_text;
        private System.Windows.Forms.Label label_step4_desc;
        private System.Windows.Forms.Label label_step4_title;
        private System.Windows.Forms.Label label_step1_subtitle;
        private System.Windows.Forms.Label label_step1_title;
        private System.Windows.Forms.Label label_istep2_subtitle;
        private System.Windows.Forms.Label label_istep2_title;
        private System.Windows.Forms.Label label_step3_subtitle;
        private System.Windows.Forms.Label label_step3_title;
        private System.Windows.Forms.Label label_step3_remember_text;
        private System.Windows.Forms.Label label_step3_Remeber_title;
        private System.Windows.Forms.Label label_fstep_gratulacje_text;
        private System.Windows.Forms.Label label_fstep_gratulacje;
        private System.Windows.Forms.Label label_Arch_title;
        private System.Windows.Forms.CheckBox checkBox_arch_days;
        private System.Windows.Forms.CheckBox checkBox_arch_ver;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label label_arch_days_text;
        private System.Windows.Forms.Label label_arch_previous_versions_count;
        private System.Windows.Forms.NumericUpDown numericUpDown_archdays;
        private System.Windows.Forms.NumericUpDown numericUpDown_archversion;
        private System.Windows.Forms.GroupBox groupBox_wtle;
        private System.Windows.Forms.CheckBox checkBox_notification;
        private System.Windows.Forms.Label label_infonotsendfiles;
        private System.Windows.Forms.Panel panel_taskname;
        private System.Windows.Forms.TextBox textBox_taskName;
        private System.Windows.Forms.Label label_task_name_info;
        private System.Windows.Forms.Label label_sizeOfMovies;
        private System.Windows.Forms.Label label_sizeOfOthers;
        private System.Windows.Forms.Label label_sizeOfArchives;
        private System.Windows.Forms.Label label_sizeOfDocuments;
        private System.Windows.Forms.Label label_sizeOfMusic;
        private System.Windows.Forms.Label label_sizeOfPhotos;
        private System.Windows.Forms.CheckBox btnTypMusic;
        private System.Windows.Forms.Label label_inspection_info;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lbllDisk;
        private System.Windows.Forms.Label lblDisk;
        private System.Windows.Forms.ProgressBar progressBar_inspection;
        private System.Windows.Forms.Panel panel_size_podsumowanie;
        private System.Windows.Forms.Label label_size_suma;
        private System.Windows.Forms.Label label_size_sumatxt;
        private System.Windows.Forms.Panel panel_limit_exceed;
        private System.Windows.Forms.Label label_custom_selected_offlimit;
        private System.Windows.Forms.Label label_panel_limit_exceed;
        private System.Windows.Forms.Label label_inspection_after_info;
        private System.Windows.Forms.Label label_panel_limit_exceedp2;
        private System.Windows.Forms.Button button_FilesSelectionHelper;
        private System.Windows.Forms.Panel panel_importantFilesSelected;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label_importantFilesSelected_info;
        private System.Windows.Forms.Button button_panel_importantFilesSelect_back;
        private System.Windows.Forms.Label label_arch_newest;
        private System.Windows.Forms.Label label_arch_previous_versions_days;
        private System.Windows.Forms.Panel panel_dekstop_icon;
        private System.Windows.Forms.Panel panel_mydoc_icon;
        private System.Windows.Forms.Button button_CloseForm;
        private System.Windows.Forms.Panel panel_browse_icon;
        private System.Windows.Forms.Label label_startstep5;
        private System.Windows.Forms.Label label_startstep4;
        private System.Windows.Forms.Label label_startstep3;
        private System.Windows.Forms.Label label_startstep2;
        private System.Windows.Forms.Label label_startstep1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.MaskedTextBox timeEveryAmount;
        private System.Windows.Forms.RadioButton presetMyDocsAndDesktop;
        private System.Windows.Forms.Panel panel_dekstop_icon1;
        private System.Windows.Forms.Panel panel_mydoc_icon1;
        private System.Windows.Forms.Panel panelBigWhite;
        private System.Windows.Forms.Button button_time_zmien;
        private System.Windows.Forms.Label label_lowprio_desc;
        private System.Windows.Forms.CheckBox checkBox_lowprio;
        private System.Windows.Forms.Panel panel_plus;
        private System.Windows.Forms.CheckBox checkBox_taskStartAfterWizard;
        private System.Windows.Forms.Panel appSettingsPanel;
        private System.Windows.Forms.RadioButton presetAppSettings;
        private System.Windows.Forms.FlowLayoutPanel appFlowLayoutPanel;
        private System.Windows.Forms.Label label_appSettings_Title;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel_apps_icon;
        private System.Windows.Forms.Panel panel_importantFilesNoSelection;
        private System.Windows.Forms.Label label_importantFilesNoSelection_info;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// SelectedIndex is the page shown; the code sets it straight to 2 or 3, each time after
        /// calling PrepareStep with the same number.
        /// </summary>
        private TabControlEx.TabControlEx tabControlEx1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.Button btnNextStep;
        private System.Windows.Forms.Button btnPrevStep;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label step0Title;
        private System.Windows.Forms.PictureBox step0Image;
        private System.Windows.Forms.Panel panelBottomLine;
        private System.Windows.Forms.PictureBox step1Image;
        private System.Windows.Forms.PictureBox step2Image;
        private System.Windows.Forms.PictureBox step3Image;
        private System.Windows.Forms.PictureBox step4Image;
        private System.Windows.Forms.PictureBox step5Image;

        /// <summary>
        /// Handles leaving step 0. For a ready-made preset it refills dirs with the matching
        /// special folders (or leaves them empty for app settings), then shows page 2 or 3 itself
        /// and returns true; it also returns true after showing a warning. For the custom preset it
        /// returns false without moving the page.
        /// </summary>
        private bool cancelStep0()
        {
            // KROK 0
            appSettingsPanel.Visible = false;
            List<string> error = new List<string>();
            if (presetCustom.Checked == false)
            {
                // Type boxes are reset only for a new task, so an edited task keeps the types that
                // getFilters ticked.
                if (task == null)
                    CheckDefaultBtnTyps(true);
                if (presetMyDocs.Checked == true)
                {
                    dirs.Clear();
                    files.Clear();
                    dirsOrFilesListsChanged = true;
                    if (task == null)
                        CheckDefaultBtnTyps(true);
                    // SpecialFolder.Personal is the user's documents folder; it goes in with
                    // subfolders, and the two earlier Clear calls guarantee the key is new.
                    dirs.Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal), true);
                    size_custom_selection = 0;
                }
                else if (presetDesktop.Checked == true)
                {
                    dirs.Clear();
                    files.Clear();
                    if (task == null)
                        CheckDefaultBtnTyps(true);
                    dirsOrFilesListsChanged = true;
                    dirs.Add(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), true);
                    size_custom_selection = 0;
                }
                else if (presetMyDocsAndDesktop.Checked == true)
                {
                    dirs.Clear();
                    files.Clear();
                    if (task == null)
                        CheckDefaultBtnTyps(true);
                    dirsOrFilesListsChanged = true;

                    dirs.Add(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), true);
                    dirs.Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal), true);
                    size_custom_selection = 0;
                }
                else if (presetAppSettings.Checked == true)
                {
                    // Nothing is added for the app preset; cancelStep1 builds dirs from the apps
                    // the user ticks.
                    dirs.Clear();
                    files.Clear();
                    if (task == null)
                        CheckDefaultBtnTyps(true);
                    dirsOrFilesListsChanged = true;
                }
                // Warns when no preset radio button is ticked at all.
                if (presetCustom.Checked == false && presetDesktop.Checked == false && presetMyDocs.Checked == false
                    && presetMyDocsAndDesktop.Checked == false
                    && presetAppSettings.Checked == false)
                    error.Add(Config.Cfg.RM.GetString("WIZErrNoNoSelection"));
                if (error.Count != 0)
                {
                    // Every error becomes a "- text" line and all of them go into one warning box.
                    string msg = string.Empty;
                    foreach (string er in error)
                        msg = msg + "- " + er + "\n";
                    MessageBox.Show(msg, Config.Cfg.RM.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return true;
                }
                else
                {
                    // The app preset shows appSettingsPanel and opens page 2; the folder presets
                    // skip straight to page 3.
                    if (presetAppSettings.Checked == true)
                    {
                        appSettingsPanel.Visible = true;
                        PrepareStep(2);
                        tabControlEx1.SelectedIndex = 2;
                    }
                    else
                    {
                        PrepareStep(3);
                        tabControlEx1.SelectedIndex = 3;
                    }
                    return true;
                }
            }
            else
            {
                if (presetCustom.Checked == false && presetDesktop.Checked == false && presetMyDocs.Checked == false && presetMyDocsAndDesktop.Checked == false
                    && presetAppSettings.Checked == false)
                    error.Add(Config.Cfg.RM.GetString("WIZErrNoNoSelection"));
                if (error.Count != 0)
                {
                    string msg = string.Empty;
                    foreach (string er in error)
                        msg = msg + "- " + er + "\n";
                    MessageBox.Show(msg, Config.Cfg.RM.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return true;
                }
                else
                {
                    // Returns false without changing the page; the file tree's choice is copied
                    // into dirs and files later by cancelStep1.
                    return false;
                }
            }
        }
        /// <summary>
        /// Checks and stores the selection, either from the app list when appSettingsPanel is shown
        /// or from the file tree for the custom preset. Returns true after a warning when no app
        /// was found, none was ticked, or dirs and files end up both empty; returns false when the
        /// selection can be used.
        /// </summary>
        private bool cancelStep1()
        {
            // KROK 1
            if (appSettingsPanel.Visible)
            {
                // With no app boxes there is nothing to tick, so the user is warned and held on
                // the page.
                if (appCheckBoxes.Count == 0)
                {
                    MessageBox.Show(Config.Cfg.RM.GetString("WIZAppSettNoAppsFoundMsg"), Config.Cfg.RM.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return true;
                }
                bool unselected = true;
                dirs.Clear();
                files.Clear();
                size_custom_selection = 0;
                dirsOrFilesListsChanged = true;
                // Slots 2 and 3 collect omitted file names and paths as " entry," pieces. They are
                // emptied first so each pass builds the lists again from the current ticks.
                customFilters[2] = "";
                customFilters[3] = "";
                // Example: a ticked app with path "C:\A\B" adds "C:\" and "C:\A" as false, then
                // sets "C:\A\B" to true.
                foreach (var checkbox in appCheckBoxes)
                {
                    if (checkbox.Checked)
                    {
                        foreach (var path in checkbox.App.Paths)
                        {
                            foreach (var pp in sciezkiPosrednie(path))
                            {
                                try
                                {
                                    // Add throws on a key that is already present and the empty
                                    // catch drops it, so an ancestor of one app never lowers an
                                    // entry that an earlier app set to true.
                                    dirs.Add(pp, false);
                                }
                                catch { }
                            }
                            // The app path itself is taken with subfolders, also when it was
                            // already added as another app's parent.
                            try
                            {
                                dirs[path] = true;
                            }
                            catch { }
                        }
                        if (checkbox.App.OmitPaths.Count > 0)
                        {
                            foreach (var omit in checkbox.App.OmitPaths)
                            {
                                // Example: omit paths "Cache" and "Temp" across the ticked apps
                                // leave " Cache, Temp," in slot 3.
                                customFilters[3] += " " + omit + ",";
                            }
                        }
                        if (checkbox.App.OmitFiles.Count > 0)
                        {
                            foreach (var ofile in checkbox.App.OmitFiles)
                            {
                                customFilters[2] += " " + ofile + ",";
                            }
                        }
                        unselected = false;
                    }
                }
                // One ticked app is enough to return false here.
                if (!unselected)
                {
                    return false;
                }
                MessageBox.Show(Config.Cfg.RM.GetString("WIZAppSettNoAppsSelected"), Config.Cfg.RM.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
            // For the custom preset the file tree's lists replace dirs and files; for a folder
            // preset dirs and files stay as cancelStep0 set them and only the check below runs.
            if (presetCustom.Checked)
            {
                dirs.Clear();
                foreach (var isFullDir in filetree1.lista_Folderow)
                    dirs.Add(isFullDir.Key, isFullDir.Value);
                files.Clear();
                files.AddRange(filetree1.lista_Plikow);
                size_custom_selection = 0;
                dirsOrFilesListsChanged = true;
            }
            List<string> error = new List<string>();
            // The selection counts as empty only when both are empty; one folder or one file is
            // enough.
            if (dirs.Count == 0 && files.Count == 0)
            {
                error.Add(Config.Cfg.RM.GetString("WIZErrNoFiles"));
            }
            if (error.Count != 0)
            {
                string msg = string.Empty;
                foreach (string er in error)
                    msg = msg + "- " + er + "\n";
                MessageBox.Show(msg, Config.Cfg.RM.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns each ancestor of a backslash-separated path, not the path itself. The first
        /// piece gets a trailing backslash, so "C:\A\B" gives "C:\" and "C:\A"; unlike
        /// AddDirectoryWithParents, which writes the root as "C:". A path with no backslash, or an
        /// empty string, gives an empty list, and a trailing backslash makes the last real folder
        /// an ancestor: "C:\A\" gives "C:\" and "C:\A".
        /// </summary>
        private List<string> sciezkiPosrednie(string fullpath)
        {
            string[] segments = fullpath.Split('\\');
            List<string> ancestors = new List<string>();
            string ancestor = string.Empty;
            // Stops before the last piece, which is the path itself.
            for (int i = 0; i < segments.Length - 1; i++)
            {
                if (i == 0)
                    ancestor = segments[0];
                else
                    ancestor += '\\' + segments[i];
                if (i == 0)
                    ancestors.Add(ancestor + '\\');
                else
                    ancestors.Add(ancestor);
            }
            return ancestors;
        }

        /// <summary>
        /// Starts a new task: empty selection, hourly schedule, weekly day at index 0 and the
        /// custom unit at index 1, default type boxes, and the app list filled through
        /// Config.Cfg.FillwizardAppSettings. dirs and files are created before InitializeComponent
        /// here.
        /// </summary>
        public TaskWizard(Main main)
        {
            this.main = main;
            newTask = true;
            appCheckBoxes = new List<AppSettingCheckBox>();
            dirs = new Dictionary<string, bool>();
            files = new List<string>();
            InitializeComponent();

            ClientSize = new Size(534, 458);
            loadIcon();
            localize();
            weeklyDay.SelectedIndex = 0;
            timeEveryValue.SelectedIndex = 1;
            timeHourly.Checked = true;
            panel_NewTask.Visible = true;
            CheckDefaultBtnTyps(true);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            Config.Cfg.FillwizardAppSettings();
            // The version limit follows the account: 50 for Business or Paid, 10 for Free; any
            // other account keeps the designer's Maximum.
            if (Config.Cfg.Limits.AccountVersion == AccountVersion.Business || Config.Cfg.Limits.AccountVersion == AccountVersion.Paid)
            {
                numericUpDown_archversion.Maximum = 50;
            }
            else if (Config.Cfg.Limits.AccountVersion == AccountVersion.Free)
            {
                numericUpDown_archversion.Maximum = 10;
            }
        }
        /// <summary>
        /// Opens an existing task. The controls get their defaults first so prepareFields can
        /// overwrite them from the task, and dirs and files must exist before prepareFields adds
        /// the task's entries to them. Notification, low priority, archive days and CopyCount are
        /// then copied into fields, the first two also into their check boxes.
        /// </summary>
        public TaskWizard(Task task, Main main)
        {
            this.mode = TaskWizardMode.Stardard;
            newTask = false;
            this.main = main;
            this.task = task;
            appCheckBoxes = new List<AppSettingCheckBox>();
            InitializeComponent();
            dirs = new Dictionary<string, bool>();
            files = new List<string>();
            ClientSize = new Size(534, 458);
            loadIcon();
            localize();
            weeklyDay.SelectedIndex = 0;
            timeEveryValue.SelectedIndex = 1;
            timeHourly.Checked = true;
            // Runs after the hourly default is set, so a task with another interval ticks its own
            // button and step3bigwhitepanel sees that choice.
            prepareFields();
            notifyNotSendedFiles = task.NotifyNotSendedFiles;
            checkBox_notification.Checked = notifyNotSendedFiles;
            lowPriority = task.LowPriority;
            checkBox_lowprio.Checked = lowPriority;
            archiveDays = task.ArchiveDays;
            archiveVersions = task.CopyCount;
            panel_EditTask.Visible = true;
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            interface_modyfikacja = true;
            Config.Cfg.FillwizardAppSettings();
            // Same account-based version limit as in the new-task constructor.
            if (Config.Cfg.Limits.AccountVersion == AccountVersion.Business || Config.Cfg.Limits.AccountVersion == AccountVersion.Paid)
            {
                numericUpDown_archversion.Maximum = 50;
            }
            else if (Config.Cfg.Limits.AccountVersion == AccountVersion.Free)
            {
                numericUpDown_archversion.Maximum = 10;
            }
        }

        /// <summary>
        /// Opens a new task with paths handed in, after the plain new-task constructor has run. A
        /// folder goes in with subfolders along with its ancestors. A file is listed once and only
        /// its folder's ancestors go into dirs, since the last folder is skipped when full is
        /// false. Example: "C:\A\f.txt" adds the file and "C:" as false.
        /// </summary>
        public TaskWizard(List<string> paths, Main main)
            :this (main)
        {
            mode = TaskWizardMode.Context;
            tp = TaskPreset.Custom;
            presetCustom.Checked = true;
            dirsOrFilesListsChanged = true;
            foreach (string path in paths)
            {
                if (Directory.Exists(path))
                {
                    AddDirectoryWithParents(path, true);
                }
                else
                {
                    if (!files.Contains(path))
                    {
                        files.Add(path);
                    }
                    // FileInfo.DirectoryName gives the file's parent folder without needing the
                    // file to exist.
                    AddDirectoryWithParents(new FileInfo(path).DirectoryName, false);
                }
            }
            // The wizard opens straight on page 3.
            PrepareStep(3);
            tabControlEx1.SelectedIndex = 3;
            // na poziomie pierwszego kroku nie ma wiec sie odwoluje do 3 czyli druuiego jak by nie liczyc
            btnPrevStep.Enabled = false;
        }
        /// <summary>
        /// Same as the context constructor above but built on an existing task, whose folders are
        /// put back into dirs before the passed paths are merged in.
        /// </summary>
        public TaskWizard(List<string> paths, Task task, Main main)
        : this(task, main)
        {
            mode = TaskWizardMode.Context;
            tp = TaskPreset.Custom;
            presetCustom.Checked = true;
            // Unticking the task's own preset above clears dirs; its folders are kept.
            foreach (KeyValuePair<string, bool> d in task.Directories)
                if (!dirs.ContainsKey(d.Key)) dirs.Add(d.Key, d.Value);
            dirsOrFilesListsChanged = true;
            foreach (string path in paths)
            {
                if (Directory.Exists(path))
                {
                    AddDirectoryWithParents(path, true);
                }
                else
                {
                    if (!files.Contains(path))
                    {
                        files.Add(path);
                    }
                    AddDirectoryWithParents(new FileInfo(path).DirectoryName, false);
                }
            }
            PrepareStep(3);
            tabControlEx1.SelectedIndex = 3;
            // na poziomie pierwszego kroku nie ma wiec sie odwoluje do 3 czyli druuiego jak by nie liczyc
            btnPrevStep.Enabled = false;
        }

        /// <summary>
        /// Adds every ancestor of the path as not-full and the last segment with the given flag.
        /// Keys already present keep their value. Both slash kinds are split, and the key is
        /// rebuilt with the platform's separator (a backslash on Windows). Example: "C:/A/B" with
        /// full gives "C:" false, "C:\A" false, "C:\A\B" true. With full false the last folder is
        /// not added at all.
        /// </summary>
        private void AddDirectoryWithParents(string path, Boolean full)
        {
            string[] folders = path.Split(new char[] { '\\', '/' });
            string _path = "";
            for (int numer_folderu = 0; numer_folderu < folders.Length; numer_folderu++)
            {
                if (numer_folderu > 0)
                {
                    _path += Path.DirectorySeparatorChar;
                }
                _path += folders[numer_folderu];
                // A path that starts at the root ("/home/a") has an empty first piece, no folder.
                if (_path.Length == 0) continue;
                // czy mam dany folder
                if (!dirs.ContainsKey(_path))
                {
                    // Pieces before the last are ancestors and go in as false when they are new.
                    if (numer_folderu < (folders.Length - 1))
                    {
                        dirs.Add(_path, false);
                    }
                    else if (full)
                    {
                        dirs.Add(_path, true);
                    }
                }
            }

        }
        /// <summary>
        /// Sets the window icon, then the large shell icons on the preset panels. On Windows XP
        /// panel_plus is hidden and the method returns before any panel image is set.
        /// </summary>
        private void loadIcon()
        {
            this.Icon = Icons.backuper;
            if (main.CurrentOperatingSystem == OperatingSystem.WindowsXP)
            {
                panel_plus.Visible = false;
                return;
            }
            panel_dekstop_icon.BackgroundImage = IconHelper.IconReader.DesktopIconLarge().ToBitmap();
            panel_mydoc_icon.BackgroundImage = IconHelper.IconReader.MyDocumentsIconLarge().ToBitmap();
            panel_browse_icon.BackgroundImage = IconHelper.IconReader.FolderSearchIcon().ToBitmap();

            panel_dekstop_icon1.BackgroundImage = IconHelper.IconReader.DesktopIconLarge().ToBitmap();
            panel_mydoc_icon1.BackgroundImage = IconHelper.IconReader.MyDocumentsIconLarge().ToBitmap();
            panel_apps_icon.BackgroundImage = IconHelper.IconReader.AppSettingsIcon().ToBitmap();
        }
        /// <summary>
        /// Loads an existing task into the form: name, folders and files, then filters, interval,
        /// the step 3 panel and presets, in that order. step3bigwhitepanel must follow getInterval
        /// because it reads the radio button getInterval ticks.
        /// </summary>
        private void prepareFields()
        {
            textBox_taskName.Text = task.Name;

            foreach (string s in task.Directories.Keys)
            {
                // dirs was just created empty by the constructor, so Add meets no duplicate keys
                // here.
                dirs.Add(s, task.Directories[s]);
            }

            foreach (string s in task.Files)
            {
                files.Add(s);
            }

            List<string> plikilistapom = new List<string>();
            plikilistapom.AddRange(files);
            Dictionary<string, bool> katalogi = new Dictionary<string, bool>();
            foreach (KeyValuePair<string, bool> d in dirs)
                katalogi.Add(d.Key, d.Value);
            // The tree gets new list and dictionary objects, so ticking in the tree leaves dirs
            // and files alone until cancelStep1 copies the tree's lists back.
            filetree1.lista_Plikow = plikilistapom;
            filetree1.lista_Folderow = katalogi;


            getFilters();
            getInterval();
            step3bigwhitepanel();
            getPresets();
        }
        /// <summary>
        /// Hides panelBigWhite and button_time_zmien unless the hourly interval is ticked.
        /// </summary>
        private void step3bigwhitepanel()
        {
            if (timeHourly.Checked == false)
            {
                panelBigWhite.Visible = false;
                button_time_zmien.Visible = false;
            }
        }
        /// <summary>
        /// presetCustom is ticked first so it stays the choice when the task's preset type matches
        /// none of the four checks below.
        /// </summary>
        private void getPresets()
        {
            presetCustom.Checked = true;
            if (task.TaskPresetType == TaskPreset.myDocs)
                presetMyDocs.Checked = true;
            if (task.TaskPresetType == TaskPreset.Desktop)
                presetDesktop.Checked = true;
            if (task.TaskPresetType == TaskPreset.myDocsAndDesktop)
                presetMyDocsAndDesktop.Checked = true;
            if (task.TaskPresetType == TaskPreset.AppSettings)
            {
                presetAppSettings.Checked = true;
            }
            textBox_taskName.Text = task.Name;
        }
        /// <summary>
        /// Puts the task's schedule into the controls. The time pickers get today's date with
        /// NextRun's hour and minute, keeping the current seconds. Example: at 14:37:12 with
        /// NextRun at 09:05, AddHours(-14 + 9) gives 09:37:12 and AddMinutes(-37 + 5) gives
        /// 09:05:12.
        /// </summary>
        private void getInterval()
        {
            DateTime now = DateTime.Now;
            now = now.AddHours(-now.Hour + task.NextRun.Hour);
            now = now.AddMinutes(-now.Minute + task.NextRun.Minute);

            dailyTime.Value = now;
            weeklyTime.Value = now;

            // DayOfWeek counts Sunday as 0, so Sunday becomes index 6 and Monday index 0.
            int day = (int)task.NextRun.DayOfWeek - 1;
            if (day == -1) day = 6;

            weeklyDay.SelectedIndex = day;

            // The fixed intervals are matched exactly in seconds, the same values countInterval
            // returns; Int32.MaxValue means on request and resets both pickers to now.
            if (task.Interval == 900)
                time15min.Checked = true;
            else if (task.Interval == 3600)
                timeHourly.Checked = true;
            else if (task.Interval == 86400)
                timeDaily.Checked = true;
            else if (task.Interval == 604800)
                timeWeekly.Checked = true;
            else if (task.Interval == Int32.MaxValue)
            {
                dailyTime.Value = DateTime.Now;
                weeklyTime.Value = DateTime.Now;
                timeRequestOnly.Checked = true;
            }
            else
            {
                // Any other value is shown in the largest unit it reaches, by integer division:
                // 1800 gives 30 at index 0, 7200 gives 2 at index 1, 172800 gives 2 at index 2.
                timeEvery.Checked = true;
                if (task.Interval < 3600)
                {
                    timeEveryAmount.Text = (task.Interval / 60).ToString();
                    timeEveryValue.SelectedIndex = 0;
                }
                else if (task.Interval < 86400)
                {
                    timeEveryAmount.Text = (task.Interval / 3600).ToString();
                    timeEveryValue.SelectedIndex = 1;
                }
                else
                {
                    timeEveryAmount.Text = (task.Interval / 86400).ToString();
                    timeEveryValue.SelectedIndex = 2;
                }
            }

        }
        /// <summary>
        /// Ticks the type box for each filter in the task. Boxes are only ticked here, never
        /// cleared, so any box already ticked stays ticked.
        /// </summary>
        private void getFilters()
        {
            foreach (PresetFilter filtr in task.FilterTypes)
            {
                switch (filtr)
                {
                    case PresetFilter.Filmy:
                        btnTypFilmy.Checked = true;
                        break;

                    case PresetFilter.Muzyka:
                        btnTypMusic.Checked = true;
                        break;

                    case PresetFilter.Fotki:
                        btnTypPic.Checked = true;
                        break;


                    case PresetFilter.Dokumenty:
                        btnTypDocs.Checked = true;
                        break;


                    case PresetFilter.Archiwa:
                        btnTypZIP.Checked = true;
                        break;


                    case PresetFilter.Pozostale:
                        btnTypAllOther.Checked = true;
                        break;


                    case PresetFilter.Custom:
                        btnTypCustom.Checked = true;
                        // A copy of the task's custom filter strings replaces the defaults.
                        customFilters = (string[])task.customFilterStr.Clone();
                        break;
                }
            }
        }

        /// <summary>
        /// Takes a folder only when OK was pressed and the path is non-empty and exists; the Yes or
        /// No answer sets whether its subfolders are included.
        /// </summary>
        private void btnKat_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK && folderBrowserDialog1.SelectedPath != "" && new DirectoryInfo(folderBrowserDialog1.SelectedPath).Exists)
            {
                // A folder picked again takes the new answer.
                if (MessageBox.Show(Config.Cfg.RM.GetString("WIZSubCatPromptText"), Config.Cfg.RM.GetString("WIZSUbCatPromptTitle"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    dirs[folderBrowserDialog1.SelectedPath] = true;
                else
                    dirs[folderBrowserDialog1.SelectedPath] = false;
                updateSourceList();
            }
        }
        private void btnPlik_Click(object sender, EventArgs e)
        {
            openFileDialog1.ShowDialog();
        }

        private void btnTypALL_Click(object sender, EventArgs e)
        {
        }


        private void updateSourceList()
        {
           

        }
        /// <summary>
        /// Stores low priority, archive days and the notify choice in the fields; archiveVersions
        /// and the check boxes are left as they are.
        /// </summary>
        public void setAdvancedSettings(bool lowPriority, int archiveDays, bool notifyNotSendedFiles)
        {
            this.lowPriority = lowPriority;
            this.archiveDays = archiveDays;
            this.notifyNotSendedFiles = notifyNotSendedFiles;
        }
        private void btnTypFilmy_Click(object sender, EventArgs e)
        {

        }
        private void btnTypMusic_Click(object sender, EventArgs e)
        {
       
        }
        private void btnTypPic_Click(object sender, EventArgs e)
        {

        }
        private void btnTypDocs_Click(object sender, EventArgs e)
        {

        }
        private void btnTypZIP_Click(object sender, EventArgs e)
        {

          
        }

        /// <summary>
        /// Reads the six fixed type boxes into a list in the order Pozostale, Filmy, Muzyka, Fotki,
        /// Dokumenty, Archiwa; the list is empty when none is ticked, and btnTypCustom is not read.
        /// </summary>
        private List<PresetFilter> setFilters()
        {
            List<PresetFilter> temp = new List<PresetFilter>();
            if (btnTypAllOther.Checked == true)
                temp.Add(PresetFilter.Pozostale);
            if (btnTypFilmy.Checked == true)
                temp.Add(PresetFilter.Filmy);
            if (btnTypMusic.Checked == true)
                temp.Add(PresetFilter.Muzyka);
            if (btnTypPic.Checked == true)
                temp.Add(PresetFilter.Fotki);
            if (btnTypDocs.Checked == true)
                temp.Add(PresetFilter.Dokumenty);
            if (btnTypZIP.Checked == true)
                temp.Add(PresetFilter.Archiwa);
            return temp;
        }
        /// <summary>
        /// Turns the schedule controls into seconds: 900, 3600, 86400 or 604800 for the fixed
        /// choices and Int32.MaxValue for on request. These are the values getInterval matches, so
        /// a custom "every 15 minutes" returns 900 and reopens as the 15-minute button.
        /// </summary>
        private long countInterval()
        {
            if (time15min.Checked)
                return (15 * 60);
            else if (timeHourly.Checked)
                return (60 * 60);
            else if (timeDaily.Checked)
                return (24 * 60 * 60);
            else if (timeWeekly.Checked)
                return (7 * 24 * 60 * 60);
            else if (timeRequestOnly.Checked)
                return Int32.MaxValue;
            else if (timeEvery.Checked)
            {
                // Held as long so the multiplications below stay out of Int32 range: 30000 days
                // gives 2,592,000,000 seconds. Example: 3 hours gives 3 * 3600 = 10800.
                long time = Int32.Parse(timeEveryAmount.Text);
                // The unit is found by comparing the shown item with the localized MINUTES, HOURS
                // and DAYS strings, so the combo's items must equal those resource texts.
                if (timeEveryValue.SelectedItem.ToString() == Config.Cfg.RM.GetString("MINUTES"))
                    return time * 60;
                else if (timeEveryValue.SelectedItem.ToString() == Config.Cfg.RM.GetString("HOURS"))
                    return (time * 60 * 60);
                else if (timeEveryValue.SelectedItem.ToString() == Config.Cfg.RM.GetString("DAYS"))
                    return (time * 60 * 60 * 24);
            }
            // Reached when no schedule button is ticked or the unit text matched none of the
            // three; the problem is logged and the value for on request is returned.
            ErrorLog.minorError("Coś sie z częstotliwością popsuło: " + timeEveryValue.SelectedText + " - " + timeEveryValue.SelectedValue + " - " + timeEveryValue.SelectedItem);
            return Int32.MaxValue;
        }
    }
}
