/*
 * Runs the main window of a backup client. It shows the task grid, the event log view and the tray
 * icon, all built from the shared Main object and Config.Cfg. The constructor registers a shell
 * DLL through regsvr32 and links itself into Main through main.Window. It then builds the
 * controls, localizes them and may show a first-run dialog, then starts a 2-second icon timer, the
 * log listener, the update check and a background thread that keeps reassigning the tray icon.
 * Most public members are thin wrappers that Invoke a private "D" method on the UI thread and
 * swallow any exception. The tray icon is written from the UI thread and from the refresher
 * thread, and notifyIconLocker keeps those writes apart.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using backuper_client.Forms;
using backuper_client.Properties;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace backuper_client
{
    //----------------------------------------------//
    /// <summary>
    /// 
    /// Główne elementy okna
    /// 
    /// </summary>
    //----------------------------------------------//
    internal partial class MainWindow : Form
    {
        /// <summary>
        /// Decimal forms of the standard Win32 message IDs: WM_CREATE 0x0001, WM_QUERYENDSESSION
        /// 0x0011, WM_ENDSESSION 0x0016 and WM_POWERBROADCAST 0x0218.
        /// </summary>
        private const int WM_CREATE = 1;
        private const int WM_QUERYENDSESSION = 17;
        private const int WM_ENDSESSION = 22;
        private const int WM_POWERBROADCAST = 536;
        private TaskWizard wizardContext;
        private TaskSelector selectorContext;
        private List<string> contextPendingPaths;
        public List<string> firstInstancePendingPaths;
        public bool firstInstancePendingNewTask;

        /// <summary>
        /// Referencja do obiektu głównego
        /// </summary>
        private Main main;

        /// <summary>
        /// Returns or replaces the same reference the constructor stores in main. Setting it does
        /// not change main.Window, which still points at this window.
        /// </summary>
        internal Main Main
        {
            get { return main; }
            set { main = value; }
        }

        /// <summary>
        /// Uchwyt do wątku odświeżającego ikonę w symbolach systemowych
        /// </summary>
        private Thread notifyIconRefresThread;

        /// <summary>
        /// The task whose progress panel is showing; runningTaskD sets it when a task starts.
        /// </summary>
        private Task currTask;
        private UpFile currFile;
        /// <summary>
        /// Filled by getIcons during Load. updateTaskList looks icons up here by key, so the grid
        /// can only be built after getIcons has run.
        /// </summary>
        private Dictionary<string, Icon> icons;
        private Feedback FeedbackForm;
        /// <summary>
        /// Created in the constructor but given no interval or Tick handler there.
        /// </summary>
        private Timer czasomierz;
        private Timer iconUpdater;
        private Timer firstRunTimer;
        private bool ThisFormActive;
        /// <summary>
        /// Becomes true only at the end of MainWindow_Load, after the grid, the log view and the
        /// speed-limit controls are filled.
        /// </summary>
        private bool mainWindowLoaded;
        /// <summary>
        /// The log filter last passed to populateMainLogListD. addEventD redraws the log with this
        /// same filter, so a new event does not reset the filter the user picked.
        /// </summary>
        private MainLogEventStatus currentStatus;
        private int selectedTab;
        /// <summary>
        /// The two tab pointer images, gathered into an array once InitializeComponent has created
        /// them.
        /// </summary>
        private PictureBox[] dziubki;
        private WhitePanel whitePanel;
        private Timer flashingTabTimer;
        private System.Timers.Timer MessageCenterTimer;
        /// <summary>
        /// Has the uint type that RegisterWindowMessage returns.
        /// </summary>
        private uint taskbarRestart;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Public task grid. Column 7 holds the task ID as text, and updateTaskList uses it to
        /// restore the selection after each rebuild.
        /// </summary>
        public DataGridView mainTaskList;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem modyfikujToolStripMenuItem;
        private ToolStripMenuItem skasujToolStripMenuItem;
        private ToolStripMenuItem uruchomTerazToolStripMenuItem;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip trayMenu;
        private ToolStripMenuItem showWindowToolStripMenuItem;
        private ToolStripMenuItem zamknijToolStripMenuItem;
        private ToolTip toolTip1;
        private Panel tab_control_current_task;
        private Panel progressPanel;
        private Label lblRemain;
        private Label lblSpeed;
        private Label lblPercent;
        private ProgressBar taskProgressBar;
        private Label lbllRemain;
        private Label lbllSpeed;
        private Label lblcurrTask;
        private Panel panel_notSendedFilesNotification;
        private Label label_infonotsendfiles_click;
        private Label label_infonotsendfiles;
        private Panel panel_infoIcon;
        private Label lblName;
        private Panel panel2;
        private Label lblDisk;
        private ProgressBarEx progressDisk;
        private Label lbllDisk;
        private Label label1;
        private Button button_cancelTask;
        private ToolStripMenuItem dymkizamknijToolStripMenuItem;
        private ToolStripMenuItem anulujtoolStripMenuItem1;
        private ToolTip toolTip2;
        private ToolStripMenuItem przywroctoolStripMenuItem1;
        private ToolStripMenuItem pokazLogtoolStripMenuItem;
        private Panel panel_tab_control;
        private Panel tab_control;
        private Panel tab_control_stats;
        private Panel tab_control_event_log;
        private DataGridView MainLogView;
        private PictureBox pictureBox3;
        private TableLayoutPanel tableLayoutPanel3;
        private Panel panel1;
        private FlowLayoutPanel flowLayoutPanel4;
        private Panel tab_button1;
        private PictureBox dziubek1;
        private Panel tab_button2;
        private PictureBox dziubek2;
        private Panel tab_button3;
        private LinkLabel linkLabel_feedback;
        private PictureBox pictureBox2;
        private Panel panel3;
        private Panel panel4;
        private Button btnNewTask;
        private PictureBox pictureBox1;
        private Button btnRecover;
        private Button btnSettings;
        private Button button_viewFiles;
        private Button button_deleteFiles;
        private TableLayoutPanel tableLayoutPanel4;
        private Panel panel5;
        private FlowLayoutPanel flowLayoutPanel2;
        private DataGridViewImageColumn ico;
        private DataGridViewTextBoxColumn Time;
        private DataGridViewTextBoxColumn Message;
        private Label lblKBprogresstotal;
        private CheckBox checkBox_usersendspeed;
        private Label label3;
        private TextBox speedLimitBox;
        private PictureBox pictureBox4;
        private Panel panel_speedlimit;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel3;
        private PictureBox pictureBox5;
        private PictureBox pictureBox6;
        private Label limitsWarnLabel;
        private Panel limitsWarnPanel;
        private PictureBox pictureBox7;
        private Label limitsWarnLabelLower;
        private Panel panel_mw_security;
        private Panel panel_mw_security_prompt;
        private Button button_mw_security_ok;
        private TextBox textBox_mw_security;
        private PictureBox pictureBox8;
        private Label label_mw_security_t1;
        private Label label_mw_security_t2;
        private Label label_wm_security_t3;
        private PictureBox pictureBox_msg_btn;
        private Panel panel_inbox;
        private PictureBox pictureBox9;
        private DataGridView MessageCenter;
        private Label label_msg_title;
        private DataGridViewTextBoxColumn MC_msg;
        private DataGridViewImageColumn MC_img;
        private DataGridViewTextBoxColumn MC_date;
        private DataGridViewTextBoxColumn MC_subj;
        private DataGridViewLinkColumn msgdetails;
        private Panel panel_AccountNotActivated;
        private PictureBox pictureBox10;
        private Panel statsPanel;
        private Panel statsPanel2;
        private Label unldisk;
        private Label label_panel_AccountNotActivated_l1;
        private Label label_panel_AccountNotActivated_title;
        private Label label_panel_AccountNotActivated_email;
        private Label label_panel_AccountNotActivated_l5_1;
        private Label label_panel_AccountNotActivated_l4;
        private Label label_panel_AccountNotActivated_l3;
        private FlowLayoutPanel flowLayoutPanel5;
        private Label label_panel_AccountNotActivated_l2_1;
        private Label label_panel_AccountNotActivated_l2_2;
        private Label label9;
        private Label label_panel_AccountNotActivated_l7;
        private FlowLayoutPanel flowLayoutPanel6;
        private LinkLabel label_panel_AccountNotActivated_l5_2;
        private Label label_panel_AccountNotActivated_l5_3;
        private Label label_panel_AccountNotActivated_l6;
        private Label label_panel_AccountNotActivated_l9;
        private Label label_panel_AccountNotActivated_l8;
        private FlowLayoutPanel flowLayoutPanel7;
        private Label label_panel_AccountNotActivated_l10_1;
        private LinkLabel label_panel_AccountNotActivated_l10_2;
        private Label label_panel_AccountNotActivated_l10_3;
        public Button btnPause;
        public ToolStripMenuItem pauzaToolStripMenuItem;
        private DataGridViewImageColumn Stan;
        private DataGridViewTextBoxColumn TaskName;
        private DataGridViewTextBoxColumn FileTypes;
        private DataGridViewTextBoxColumn lastRun;
        private DataGridViewTextBoxColumn nextRun;
        private DataGridViewTextBoxColumn lastRunState;
        private DataGridViewImageColumn TaskControl;
        private DataGridViewTextBoxColumn TaskID;
        private Panel panel_AccountBusinessBanned;
        private Label label_AccountBusinessBanned6;
        private Label label_AccountBusinessBanned3;
        private Label label_AccountBusinessBanned7;
        private FlowLayoutPanel flowLayoutPanel10;
        private Label label_AccountBusinessBanned4;
        private Label label_AccountBusinessBanned5;
        private Label label16;
        private Label label_AccountBusinessBanned2;
        private Label label_AccountBusinessBanned1;
        private Panel panel_AccountBusinessBlocked;
        private Label label_AccountBusinessBlocked5;
        private Label label_AccountBusinessBlocked4;
        private Label label_AccountBusinessBlocked3;
        private Label label_AccountBusinessBlocked2;
        private Label label_AccountBusinessBlocked1;
        private PictureBox pictureBox11;
        private PictureBox pictureBox12;
        private ToolStripMenuItem przegladajtoolStripMenuItem1;
        private ToolStripMenuItem usunPlikiToolStripMenuItem;

        /// <summary>
        /// Win32 call that returns a message ID unique across the system for the given string, or 0
        /// on failure. SetLastError lets Marshal.GetLastWin32Error read the failure code.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);

        /// <summary>
        /// Konstruktor główny wywołując normalny konstruktor odpala dodatkowo
        /// okienko z powiadomieniem o aktualizacji przewodnika po produkcie.
        /// </summary>
        public MainWindow(Main main, bool versionUpdated)
            : this(main)
        {
            // Fills the AUEvent resource format with the assembly info and logs it as a success.
            // By now the chained constructor has attached the window as the log listener.
            string eventMessage = string.Format(Config.Cfg.RM.GetString("AUEvent"),
                                                GatherUserInfo.getAssemblyInfo());
            Config.Cfg.MainLog.addEvent(eventMessage, MainLogEventStatus.Success);

            // Modal, so this constructor does not return until the user closes the box.
            MessageBox.Show(Config.Cfg.RM.GetString("AULabel"),
                            Config.Cfg.RM.GetString("AUTitle"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk,
                            MessageBoxDefaultButton.Button2);
        }

        /// <summary>
        /// Registers the DLL through regsvr32 with /s, which suppresses its dialogs, and without a
        /// console window. Any exception, such as a missing regsvr32, is swallowed, so a failed
        /// registration never stops the window from being built.
        /// </summary>
        private void RegisterContextMenu()
        {
            try
            {
                // The DLL is named by its full path in the program's folder, and regsvr32 by its
                // path in the system folder, so neither is looked for in the working directory.
                string argument = "/s \"" + System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ABEx.dll") + "\"";

                Process pro = new Process();
                pro.StartInfo.FileName = System.IO.Path.Combine(Environment.SystemDirectory, "regsvr32.exe");
                pro.StartInfo.Arguments = argument;
                pro.StartInfo.UseShellExecute = false;
                pro.StartInfo.CreateNoWindow = true;
                pro.StartInfo.RedirectStandardOutput = true;
                pro.Start();
                // Blocks the calling thread, here the constructor on the UI thread, until regsvr32
                // exits. Close then releases the process handle.
                pro.WaitForExit();
                pro.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes a leftover temporary DLL if one exists. The relative path resolves against the
        /// current working directory, not the program folder. A failed delete, for example a locked
        /// file, is ignored, and the check runs again the next time the constructor runs.
        /// </summary>
        private void DeleteOldDLLs()
        {
            if (System.IO.File.Exists("ABEx_tmp.dll"))
                try
                {
                    System.IO.File.Delete("ABEx_tmp.dll");
                }
                catch
                {
                }
        }

        private bool cancelClose = true;
        /// <summary>
        /// Lock object for every write to notifyIcon1.Icon, shared by SetTrayIcon on the UI thread
        /// and notifyIconRefresher on its own thread.
        /// </summary>
        private object notifyIconLocker = new object();
        public MainWindow(Main main)
        {

            // DLL registration and cleanup run before any control exists, so both finish before
            // the window is built.
            RegisterContextMenu();

            DeleteOldDLLs();

            this.main = main;
            this.Name = "MainWindowForm";
            // Set before InitializeComponent and before the FeedbackForm position is worked out,
            // since that math reads main.Window.Left and Top.
            main.Window = this;
            InitializeComponent();
            // The array can only be filled after InitializeComponent has created dziubek1 and
            // dziubek2.
            dziubki = new PictureBox[] { dziubek1, dziubek2 };

            // Localizes before the first-run dialog. firstRunSettingsFormShow calls localize again
            // if the dialog changes the UI culture.
            localize();
            firstRunSettingsFormShow();
            
            // odświeżanie ikon komórek
            iconUpdater = new Timer();
            // Raises iconUpdaterTick every 2000 ms on the UI thread for as long as the window
            // lives.
            iconUpdater.Interval = 2000;
            iconUpdater.Tick += iconUpdaterTick;
            iconUpdater.Start();
            
            czasomierz = new Timer();
            FeedbackForm = new Feedback(false);
            // Puts the feedback form's right edge one pixel left of tableLayoutPanel4's right
            // edge. For example, window Left 100, panel Left 10, panel Width 600 and form Width
            // 200 give -1+100+10+600-200 = 509.
            FeedbackForm.Left = -1 + main.Window.Left + tableLayoutPanel4.Left + tableLayoutPanel4.Width - FeedbackForm.Width;
            // Places the form above row 2 of the layout, which needs at least three RowStyles. For
            // example, panel Height 500, row Height 40, form Height 150 and window Top 50 give
            // 500-40-150+50 = 360. Convert.ToInt16 throws OverflowException outside -32768 to
            // 32767.
            FeedbackForm.Top = Convert.ToInt16(tableLayoutPanel4.Height -
                            tableLayoutPanel4.RowStyles[2].Height -
                            FeedbackForm.Height + 
                            main.Window.Top);
            // MainWindow_Load calls this too, so with StartMinimized set the minimize-and-close
            // routine runs twice.
            checkIfStartMinimized();

            if (main.MainWindowsIconsUpdateNeeded)
            {
                updateIcon(null);
            }
            // Restores the tray icon state kept in main.CurrentMainWindowIcon. SetTrayIcon writes
            // the same value back.
            SetTrayIcon(main.CurrentMainWindowIcon);
            
            // zarejestruj callback od logu do zmieniania głównego okna
            Config.Cfg.MainLog.listenerWindow(this);
            // zaaktualizuj listę event logów w zakładce eventów
            populateMainLogListD(MainLogEventStatus.All);
            // sprawdź i wypuść informację o aktualizacji
            main.Updater = null;
            // The Updater gets this window as its owner, and the update check starts right after.
            // showUF is the entry point for showing its form on the UI thread.
            main.Updater = new Updater(this);
            main.Updater.checkForUpdates();
            // wlacz wątek odświeżania ikony systemowej
            notifyIconRefresher_StartThread();
        }
        //------------------------------------------------------------------//
        // OBSŁUGA PRZYCISKÓW GŁOWNEGO OKNA
        //------------------------------------------------------------------//
        private void MainWindow_Load(object sender, EventArgs e)
        {
            // getIcons has to run before updateTaskList, which looks up the status icons by key.
            checkIfStartMinimized();
            getIcons();
            updateTaskList();

            GUI_LOADmainTaskListColumnsWidth();
            GUI_LOADMWMC_messages();

            // Shows the stored speed limit as text before Interface_check_userspeedlimit updates
            // the related controls.
            speedLimitBox.Text = Config.Cfg.Settings.SpeedLimit.ToString();
            Interface_check_userspeedlimit();
            
            mainWindowLoaded = true;

            // Runs only after mainWindowLoaded is true, so code that checks MainWindowLoaded
            // already sees a loaded window.
            localize_limits();
        }

        /************************************************************/
        public bool MainWindowLoaded
        {
            get
            {
                return mainWindowLoaded;
            }
        }
        /************************************************************/
        public bool speedLimit
        {
            get
            {
                // Reports only whether the user turned the limit on, not its value. The value is
                // the text in speedLimitBox.
                return checkBox_usersendspeed.Checked;
            }
        }
        /************************************************************/
        private void ShowFirstRunHints()
        {
            // Turns off toolTip1 so that only the owner-drawn first-run hint on btnNewTask
            // appears. The 500 ms timer then blinks the button image.
            toolTip2.ShowAlways = false;
            toolTip2.OwnerDraw = true;
            toolTip1.Active = false;
            toolTip2.SetToolTip(btnNewTask, Config.Cfg.RM.GetString("MF_FirstRunNewTaskHint"));
            firstRunTimer = new Timer();
            firstRunTimer.Interval = 500;
            firstRunTimer.Tick += firstRunTimer_Tick;
            firstRunTimer.Enabled = true;
            btnNewTask.FlatAppearance.BorderSize = 1;

        }
        //-----------------------------------------------------------------------
        private void firstRunTimer_Tick(object sender, EventArgs e)
        {
            // Tag works as a 0/1 toggle, and Convert.ToInt32(null) is 0. On the first tick an
            // unset Tag shows the blink image and sets 1, and the next tick puts the normal image
            // back and sets 0, so the image swaps every 500 ms.
            if (Convert.ToInt32(btnNewTask.Tag) == 0)
            {
                this.btnNewTask.BackgroundImage = (Image)backuper_client.Config.Cfg.RM.GetObject("button_nowagrupa_blink");
                btnNewTask.Tag = 1;
            }
            else
            {
                this.btnNewTask.BackgroundImage = (Image)backuper_client.Config.Cfg.RM.GetObject("button_nowagrupa");
                btnNewTask.Tag = 0;
            }
        }
        //------------------------------------------------------------------

        private void GUI_Save_Settings()
        {
            // Only the task grid column widths are saved here.
            GUI_SAVEmainTaskListColumnsWidth();
        }
        //------------------------------------------------------------------//
        /// STATUS TASKA / Czas następnego wykonywania, itp..
        //------------------------------------------------------------------//
        /// <summary>
        /// Sprawdza czy aplikacja ma startować minimałizowana, jeśli tak
        /// - chowa głowne okno do traya i uruchamia główną procedurę zamykania aplikacji,
        ///   bez wyświetlania głownego okna.
        /// </summary>
        public void checkIfStartMinimized()
        {
            // Calls the FormClosing handler directly with UserClosing and Cancel false. The window
            // goes through the same hide-to-tray routine as a user close without a real close
            // message being sent.
            if (Config.Cfg.Settings.StartMinimized)
            {
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
                FormClosingEventArgs ev = new FormClosingEventArgs(CloseReason.UserClosing, false);
                MainWindow_FormClosing(this, ev);
            }
        }

        /// <summary>
        /// Jeśli zostają włączone opcje pierwszego uruchomienia wyświetla okno z tymi opcjami.
        /// </summary>
        public void firstRunSettingsFormShow()
        {
            if (main.isFirstRun)
            {
                // The tray icon is hidden while the modal first-run dialog is open and shown again
                // after it closes.
                notifyIcon1.Visible = false;

                CultureInfo ulastCul = System.Threading.Thread.CurrentThread.CurrentUICulture;

                FirstRunSettingsForm frsw = new FirstRunSettingsForm(main);
                frsw.ShowDialog();

                // CultureInfo does not overload the != operator, so this compares references. Any
                // new culture object the dialog sets, even for the same culture, causes the window
                // to be localized again.
                if (ulastCul != System.Threading.Thread.CurrentThread.CurrentUICulture)
                {
                    localize();
                }
                notifyIcon1.Visible = true;
            }
        }

        /// <summary>
        /// Wczytuje wszystkie możliwe ikony wg. stanów jakie mogą pojawić się
        /// w głównym oknie i tr aytowskich.
        /// </summary>
        private void getIcons()
        {
            // Builds the dictionary from scratch on each call, with the five keys that
            // updateTaskList looks up. A missing resource is stored as a null icon.
            icons = new Dictionary<string, Icon>();
            icons.Add("normal", (Icon)Icons.ResourceManager.GetObject("normal"));
            icons.Add("pending", (Icon)Icons.ResourceManager.GetObject("pending"));
            icons.Add("uploading", (Icon)Icons.ResourceManager.GetObject("uploading"));
            icons.Add("paused", (Icon)Icons.ResourceManager.GetObject("paused"));
            icons.Add("deleting", (Icon)Icons.ResourceManager.GetObject("deleting"));
        }

        /// <summary>
        /// Uaktualnienie głównej listy zadań (w lewej części głównego okna)
        /// </summary>
        public void updateTaskList()
        {
            // Saves the IDs from column 7 of the selected rows, clears the grid and rebuilds one
            // row per task in main.Tasks, then selects the rows whose IDs were saved.
            List<string> tasksToKeepSelected = new List<string>();

            if (mainTaskList.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow dr in mainTaskList.SelectedRows)
                {
                    tasksToKeepSelected.Add(dr.Cells[7].Value.ToString());
                }
            }

            mainTaskList.Rows.Clear();

            foreach (Task t in main.Tasks)
            {
                if (t.NotAllFilesWhereSent)
                {
                    // The not-sent notification appears only if the task asks for it, its log file
                    // exists under the relative logs folder, and no transfer progress bar is
                    // visible.
                    if (t.NotifyNotSendedFiles && System.IO.File.Exists("logs\\" + t.ShortLogName.ToString()) && !taskProgressBar.Visible)
                    {
                        panel_showNotification(true);
                    }
                }

                // powiadomienia
                string ft = "";
                string tr;
                string nr;

                // A task that has never run (LastRun is MinValue) shows only its state text.
                // Otherwise the grid shows the day text, then " - " and the state text when that
                // resource is not empty.
                if (t.LastRun == DateTime.MinValue)
                {
                    nr = Config.Cfg.RM.GetString("TLRS" + t.LastRunState);
                }
                else
                {
                    nr = SizeConverter.dayToText(t.LastRun);
                    if (!string.IsNullOrEmpty(Config.Cfg.RM.GetString("TLRS" + t.LastRunState)))
                    {
                        nr += " - " + Config.Cfg.RM.GetString("TLRS" + t.LastRunState);
                    }
                }

                foreach (PresetFilter pf in t.FilterTypes)
                {
                    ft += Config.Cfg.RM.GetString("PresetFilter" + pf) + ", ";
                }


                // Drops the trailing ", " left by the loop. Two filters A and B give "A, B, " and
                // then "A, B". With no filters the text stays empty.
                if (ft.Length >= 2)
                {
                    ft = ft.Substring(0, ft.Length - 2);
                }

                // For application-settings tasks, this fixed text replaces the filter list.
                if (t.TaskPresetType == TaskPreset.AppSettings)
                {
                    ft = Config.Cfg.RM.GetString("FileTypesAppSettings");
                }

                // Branch order matters. A task that is not running and has Interval Int32.MaxValue
                // shows the request-only text even if it is Pending. Connecting and LoggingIn
                // share one text, and any case not listed falls back to the next-run day text.
                if (t.State != TaskState.Running && t.Interval == Int32.MaxValue)
                {
                    tr = Config.Cfg.RM.GetString("WIZtimeRequestOnly");
                }
                else if (t.State == TaskState.Pending)
                {
                    tr = Config.Cfg.RM.GetString("MWMTL_TaskIsPending");
                }
                else if (t.State == TaskState.Running && t.RunningState == RunningTaskState.PreparingFiles)
                {
                    tr = Config.Cfg.RM.GetString("MWMTL_TaskPreparingFiles");
                }
                else if (t.State == TaskState.Running && t.RunningState == RunningTaskState.TransferingData)
                {
                    tr = Config.Cfg.RM.GetString("MWMTL_TaskIsRunngin");
                }
                else if (t.State == TaskState.Running && t.RunningState == RunningTaskState.Connecting)
                {
                    tr = Config.Cfg.RM.GetString("MWMTL_TaskIsConnecting");
                }
                else if (t.State == TaskState.Running && t.RunningState == RunningTaskState.LoggingIn)
                {
                    tr = Config.Cfg.RM.GetString("MWMTL_TaskIsConnecting");
                }
                else if (t.State == TaskState.Deleting && t.RunningState == RunningTaskState.Deleting)
                {
                    tr = Config.Cfg.RM.GetString("MWMTL_TaskIsDeleting");
                }
                else
                {

                    tr = SizeConverter.dayToText(t.NextRun);
                }
                // end powiadomień



                Icon status;

                // Icon precedence: a global pause beats task state. Below, the offline check
                // overrides everything, so a paused task with no connection shows
                // task_noconnection.
                if (main.Paused)
                {
                    status = icons["paused"];
                }
                else if (t.State == TaskState.Pending)
                {
                    status = icons["pending"];
                }
                else if (t.State == TaskState.Running)
                {
                    status = icons["uploading"];
                }
                else if (t.State == TaskState.Deleting)
                {
                    status = icons["deleting"];
                }
                else
                {
                    status = icons["normal"];
                }

                if (!main.ApplicationOnLine)
                {
                    status = Icons.task_noconnection;
                }

                Image dots = Resources.opcje_normal;
                // Values must follow the grid's column order. nr, the last-run text, goes to
                // column 3; tr, the next-run text, goes to column 4; and the task ID goes to
                // column 7, which the selection restore reads.
                object[] row = { status, t.Name, ft, nr, tr, Config.Cfg.RM.GetString("TLRS" + t.LastRunState), dots, t.ID.ToString() };
                mainTaskList.Rows.Add(row);
            }

            mainTaskList.Refresh();

            if (tasksToKeepSelected.Count > 0)
            {
                // Clears whatever selection the grid picked while rows were added, so that only
                // the saved IDs end up selected.
                foreach (DataGridViewRow dr in mainTaskList.Rows)
                {
                    mainTaskList.Rows[dr.Index].Selected = false;
                }

                foreach (string savedTaskID in tasksToKeepSelected)
                {
                    // A row whose ID cell can't be read is skipped quietly, and the remaining
                    // saved IDs are still tried.
                    try
                    {
                        foreach (DataGridViewRow dr in mainTaskList.Rows)
                        {
                            if (Convert.ToString(dr.Cells[7].Value) == savedTaskID)
                            {
                                dr.Selected = true;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }


        //------------------------------------------------------------------//
        // UAKTUALNIANIE GUI
        //------------------------------------------------------------------//
        public void MessageBoxShow(string msg, MessageBoxIcon mbi)
        {
            // Called from a worker thread, it marshals itself to the UI thread. If Invoke fails,
            // for example on a disposed window, the exception is swallowed and no message is
            // shown.
            if (InvokeRequired)
            {
                try
                {
                    MessageBoxShowDelegate d = MessageBoxShow;
                    Invoke(d, new object[] { msg, mbi });
                }
                catch
                {
                }
            }
            else
            {
                MessageBox.Show(msg, "Auto-Backup", MessageBoxButtons.OK, mbi);
            }
        }

        public void showUF(UpdaterForm uf)
        {
            // Always goes through Invoke, even on the UI thread, where Invoke runs the delegate at
            // once. Failures are swallowed and the form is not shown.
            ShowUFDelegate d = showUFD;
            try
            {
                Invoke(d, new object[] { uf });
            }
            catch
            {
            }
        }

        private void showUFD(UpdaterForm uf)
        {
            uf.Show();
        }

        /// <summary>
        /// Wyświetla wszystkie wiadomości ze wskazanego poziomu logu
        /// </summary>
        /// <param name="status">Uwzględniane poziomy zdarzeń - lista znacznikowa</param>
        public void populateMainLogList(MainLogEventStatus status)
        {
            // Safe-call wrapper: redraws the log on the UI thread with the given filter. An Invoke
            // failure just leaves the view as it was.
            PopulateMainLogListDelegate d = populateMainLogListD;
            try
            {
                Invoke(d, new object[] { status });
            }
            catch
            {
            }
        }

        private void populateMainLogListD(MainLogEventStatus status)
        {
            // Fetches the events for the filter, then enumerates them while holding the MainLog
            // lock. Success, Error and Warning get their own images, and every other status falls
            // back to the info image.
            List<MainLogEvent> list = Config.Cfg.MainLog.getEvents(status);
            currentStatus = status;
            MainLogView.Rows.Clear();

            Image picError = Resources.error;
            Image picWarning = Resources.warning;
            Image picInfo = Resources.info;
            Image picSuccess = Resources.success;
            
            lock (Config.Cfg.MainLog)
            {
                foreach (MainLogEvent item in list)
                {
                    Image picstatus = picInfo;
                    if (item.Status == MainLogEventStatus.Success)
                    {
                        picstatus = picSuccess;
                    }
                    if (item.Status == MainLogEventStatus.Error)
                    {
                        picstatus = picError;
                    }
                    if (item.Status == MainLogEventStatus.Warning)
                    {
                        picstatus = picWarning;
                    }

                    object[] row = { picstatus, item.EventTime, item.Message };
                    MainLogView.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Dodaj pojedyncze zdarzenie do log'a
        /// </summary>
        public void addEvent(MainLogEvent ev)
        {
            // Called from outside the UI thread; the event itself only triggers a redraw on the UI
            // thread.
            EventAddedDelegate d = addEventD;
            try
            {
                Invoke(d, new object[] { ev });
            }
            catch
            {
            }
        }

        private void addEventD(MainLogEvent ev)
        {
            // The event passed in is not used. The whole view is rebuilt from the log with the
            // remembered filter, so the new entry shows up only if that filter lets it through.
            populateMainLogListD(currentStatus);
        }

        /// <summary>
        /// Zaznacza na belce procesowanie danego taska.
        /// </summary>
        public void runningTask(Task task)
        {
            // Marshals the start-of-task display to the UI thread; failures are swallowed.
            RunningTaskDelegate d = runningTaskD;
            try
            {
                Invoke(d, new object[] { task });
            }
            catch
            {
            }
        }

        public void setAciveTab(int index)
        {
            setActiveTabDelegate d = setAciveTabD;
            try
            {
                Invoke(d, new object[] { index });
            }
            catch
            {
            }
        }

        public void setActiveTabFlashing(int index)
        {
            setActiveTabFlashingDelegate d = setActiveTabFlashingD;
            try
            {
                Invoke(d, new object[] { index });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Index 0, 1 or 2 runs the matching tab button's click handler with dummy arguments. Any
        /// other index does nothing.
        /// </summary>
        private void setAciveTabD(int index)
        {
            if (index == 0)
            {
                tab_button1_Click(new object(), new EventArgs());
            }
            else if (index == 1)
            {
                tab_button2_Click(new object(), new EventArgs());
            }
            else if (index == 2)
            {
                tab_button3_Click(new object(), new EventArgs());
            }
        }

        private void setActiveTabFlashingD(int index)
        {
            // Maps index 0 to 2 to the same tab click handlers as setAciveTabD; any other index
            // does nothing.
            if (index == 0)
            {
                tab_button1_Click(new object(), new EventArgs());
            }
            else if (index == 1)
            {
                tab_button2_Click(new object(), new EventArgs());
            }
            else if (index == 2)
            {
                tab_button3_Click(new object(), new EventArgs());
            }
        }

        private void flashingTabTimerStart()
        {
            // Creates the 500 ms timer on the first call only, so the Tick handler is attached
            // once. Later calls just start it again.
            if (flashingTabTimer == null)
            {
                flashingTabTimer = new Timer();
                flashingTabTimer.Interval = 500;
                flashingTabTimer.Tick += flashingTabTimer_Tick;
            }
            flashingTabTimer.Start();
        }

        private void flashingTabTimer_Tick(object sender, EventArgs e)
        {

        }

        private void flashingTabTimerStop()
        {
            // Stops and disposes the timer if one was created; the field keeps the reference.
            if (flashingTabTimer != null)
            {
                flashingTabTimer.Stop();
                flashingTabTimer.Dispose();
            }
        }

        private void runningTaskD(Task task)
        {
            // Switches to the first tab before showing progress, so the progress panel is on
            // screen.
            tab_button1_Click(new object(), new EventArgs());

            taskProgressBar.Value = 0;
            taskProgressBar.Visible = true;
            // Marquee mode shows activity without a percentage until real progress arrives, and
            // Value is reset to 0 first.
            taskProgressBar.Style = ProgressBarStyle.Marquee;
            lblRemain.Text = "";
            lblName.Text = Config.Cfg.RM.GetString("MWlblcurrTask_preparingtext") + " " + task.Name;
            lblName.Visible = true;
            currTask = task;
            lblKBprogresstotal.Text = "";
            progressPanel.Visible = true;
            button_cancelTask.Visible = true;

            // Switches the tray to the sending icon and hides the not-sent notification left from
            // an earlier run.
            SetTrayIcon(TrayIcon.Sending);
            panel_showNotification(false);
        }

        public void updateIcon(Task task)
        {
            // Marshals an icon refresh for the given task to the UI thread. The constructor passes
            // null when Main says an update is needed.
            UpdateIconDelegate d = updateIconD;
            try
            {
                Invoke(d, new object[] { task });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Off the UI thread, it re-invokes itself through Invoke. On the UI thread it stores the
        /// type in main.CurrentMainWindowIcon and sets the matching icon under notifyIconLocker.
        /// Normal and Sending are skipped while main.UserPaused is true, so the paused icon stays,
        /// and Normal also refreshes every other icon. Offline and Paused always apply.
        /// </summary>
        public void SetTrayIcon(TrayIcon TrayIconType)
        {
            if (!InvokeRequired)
            {
                try
                {
                    main.CurrentMainWindowIcon = TrayIconType;
                }
                catch { }
                switch (TrayIconType)
                {
                    case TrayIcon.Normal:
                        {
                            if(!main.UserPaused)
                            {
                                lock (notifyIconLocker)
                                    notifyIcon1.Icon = Icons.auto_backup_tray;

                                updateAllIcons();
                            }
                            break;
                        }
                    case TrayIcon.Offline:
                        {
                            lock (notifyIconLocker)
                                notifyIcon1.Icon = Icons.task_offline_tray;
                            break;
                        }
                    case TrayIcon.Paused:
                        {
                            lock (notifyIconLocker)
                                notifyIcon1.Icon = Icons.task_paused_tray;
                            break;
                        }
                    case TrayIcon.Sending:
                        {
                            if (!main.UserPaused)
                            {
                                lock (notifyIconLocker)
                                    notifyIcon1.Icon = Icons.task_send_tray;
                            }
                            break;
                        }
                }
            }
            else
            {
                SetTrayIconDel ustawIkone = SetTrayIcon;

                try
                {
                    Invoke(ustawIkone, new object[] { TrayIconType });
                }
                catch { }
            }
        }


        /// <summary>
        /// Uruchamia wątek odświeżania ikony tray.
        /// </summary>
        private void notifyIconRefresher_StartThread()
        {
            // Starts the refresher only once per window. A new Thread is a foreground thread by
            // default, so it keeps the process alive until its loop ends.
            if (notifyIconRefresThread==null)
            {
                ThreadStart ts = notifyIconRefresher;
                notifyIconRefresThread = new Thread(ts);
                notifyIconRefresThread.Start();

            }
        }
        private void notifyIconRefresher()
        {
            // Runs on its own thread. It reassigns the tray icon to itself about once a second so
            // the shell keeps showing it. The loop ends when main.ApplicationIsClosing becomes
            // true or this window is disposed, and any exception just waits 500 ms and tries again.
            int czas = 1000;
            do
            {
                try
                {
                    // The lock is let go before the Sleep; held across it, the loop took it back at
                    // once and a SetTrayIcon call on the UI thread could wait for it indefinitely.
                    lock (notifyIconLocker)
                    {
                        notifyIcon1.Icon = notifyIcon1.Icon;
                    }
                    Thread.Sleep(czas);
                }
                catch
                {
                    Thread.Sleep(500);
                }
            }
            while (!main.ApplicationIsClosing && !IsDisposed);
        }



    }
}
