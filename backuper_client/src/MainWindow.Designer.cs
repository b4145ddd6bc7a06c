using System.Drawing;
using System.Windows.Forms;

namespace backuper_client
{
    partial class MainWindow
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the window: header buttons, task list, the three tabs (current task, statistics,
        /// event log), message inbox, footer, tray icon with menus, and the lock / account panels
        /// that replace the content (tableLayoutPanel4) when shown. Texts and images are set by
        /// localize() at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainTaskList = new System.Windows.Forms.DataGridView();
            this.Stan = new System.Windows.Forms.DataGridViewImageColumn();
            this.TaskName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileTypes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lastRun = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nextRun = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lastRunState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TaskControl = new System.Windows.Forms.DataGridViewImageColumn();
            this.TaskID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.modyfikujToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.skasujToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uruchomTerazToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.anulujtoolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.pokazLogtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.przywroctoolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.przegladajtoolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.usunPlikiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pauzaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dymkizamknijToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zamknijToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnNewTask = new System.Windows.Forms.Button();
            this.btnRecover = new System.Windows.Forms.Button();
            this.button_viewFiles = new System.Windows.Forms.Button();
            this.button_deleteFiles = new System.Windows.Forms.Button();
            this.btnSettings = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox_msg_btn = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_inbox = new System.Windows.Forms.Panel();
            this.MessageCenter = new System.Windows.Forms.DataGridView();
            this.MC_msg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MC_img = new System.Windows.Forms.DataGridViewImageColumn();
            this.MC_date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MC_subj = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.msgdetails = new System.Windows.Forms.DataGridViewLinkColumn();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label_msg_title = new System.Windows.Forms.Label();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.panel_tab_control = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tab_button1 = new System.Windows.Forms.Panel();
            this.dziubek1 = new System.Windows.Forms.PictureBox();
            this.tab_button2 = new System.Windows.Forms.Panel();
            this.dziubek2 = new System.Windows.Forms.PictureBox();
            this.tab_button3 = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.tab_control = new System.Windows.Forms.Panel();
            this.tab_control_current_task = new System.Windows.Forms.Panel();
            this.panel_notSendedFilesNotification = new System.Windows.Forms.Panel();
            this.panel_infoIcon = new System.Windows.Forms.Panel();
            this.label_infonotsendfiles = new System.Windows.Forms.Label();
            this.label_infonotsendfiles_click = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblcurrTask = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.progressPanel = new System.Windows.Forms.Panel();
            this.taskProgressBar = new System.Windows.Forms.ProgressBar();
            this.lblPercent = new System.Windows.Forms.Label();
            this.lbllSpeed = new System.Windows.Forms.Label();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.lbllRemain = new System.Windows.Forms.Label();
            this.lblRemain = new System.Windows.Forms.Label();
            this.lblKBprogresstotal = new System.Windows.Forms.Label();
            this.button_cancelTask = new System.Windows.Forms.Button();
            this.tab_control_stats = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbllDisk = new System.Windows.Forms.Label();
            this.statsPanel = new System.Windows.Forms.Panel();
            this.progressDisk = new backuper_client.ProgressBarEx();
            this.lblDisk = new System.Windows.Forms.Label();
            this.statsPanel2 = new System.Windows.Forms.Panel();
            this.unldisk = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.limitsWarnPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.limitsWarnLabel = new System.Windows.Forms.Label();
            this.limitsWarnLabelLower = new System.Windows.Forms.Label();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.panel_speedlimit = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBox_usersendspeed = new System.Windows.Forms.CheckBox();
            this.speedLimitBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tab_control_event_log = new System.Windows.Forms.Panel();
            this.MainLogView = new System.Windows.Forms.DataGridView();
            this.ico = new System.Windows.Forms.DataGridViewImageColumn();
            this.Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Message = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.linkLabel_feedback = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel_mw_security = new System.Windows.Forms.Panel();
            this.panel_mw_security_prompt = new System.Windows.Forms.Panel();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.label_mw_security_t1 = new System.Windows.Forms.Label();
            this.textBox_mw_security = new System.Windows.Forms.TextBox();
            this.button_mw_security_ok = new System.Windows.Forms.Button();
            this.label_mw_security_t2 = new System.Windows.Forms.Label();
            this.label_wm_security_t3 = new System.Windows.Forms.Label();
            this.panel_AccountNotActivated = new System.Windows.Forms.Panel();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.label_panel_AccountNotActivated_title = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.label_panel_AccountNotActivated_l2_1 = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_email = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l2_2 = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l3 = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l4 = new System.Windows.Forms.Label();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.label_panel_AccountNotActivated_l5_1 = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l5_2 = new System.Windows.Forms.LinkLabel();
            this.label_panel_AccountNotActivated_l5_3 = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l6 = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l8 = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l9 = new System.Windows.Forms.Label();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.label_panel_AccountNotActivated_l10_1 = new System.Windows.Forms.Label();
            this.label_panel_AccountNotActivated_l10_2 = new System.Windows.Forms.LinkLabel();
            this.label_panel_AccountNotActivated_l10_3 = new System.Windows.Forms.Label();
            this.panel_AccountBusinessBanned = new System.Windows.Forms.Panel();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.label_AccountBusinessBanned1 = new System.Windows.Forms.Label();
            this.label_AccountBusinessBanned2 = new System.Windows.Forms.Label();
            this.label_AccountBusinessBanned3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.label_AccountBusinessBanned4 = new System.Windows.Forms.Label();
            this.label_AccountBusinessBanned5 = new System.Windows.Forms.Label();
            this.label_AccountBusinessBanned6 = new System.Windows.Forms.Label();
            this.label_AccountBusinessBanned7 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.panel_AccountBusinessBlocked = new System.Windows.Forms.Panel();
            this.pictureBox12 = new System.Windows.Forms.PictureBox();
            this.label_AccountBusinessBlocked1 = new System.Windows.Forms.Label();
            this.label_AccountBusinessBlocked2 = new System.Windows.Forms.Label();
            this.label_AccountBusinessBlocked3 = new System.Windows.Forms.Label();
            this.label_AccountBusinessBlocked4 = new System.Windows.Forms.Label();
            this.label_AccountBusinessBlocked5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.mainTaskList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MessageCenter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainLogView)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.trayMenu.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.panel_mw_security.SuspendLayout();
            this.SuspendLayout();

            // Small helpers for the many plain labels, picture buttons and stacked text lines.
            void label(Label l, string name, string text, int x, int y)
            {
                l.AutoSize = true;
                l.Location = new Point(x, y);
                l.Name = name;
                l.Text = text;
            }
            void flowLabel(Label l)
            {
                l.AutoSize = true;
                l.Margin = new Padding(0, 3, 0, 0);
            }
            void pictureButton(PictureBox p, string name, string tip, int x, int y, int w, int h)
            {
                p.BackgroundImageLayout = ImageLayout.Stretch;
                p.BorderStyle = BorderStyle.FixedSingle;
                p.Cursor = Cursors.Hand;
                p.Location = new Point(x, y);
                p.Name = name;
                p.Size = new Size(w, h);
                p.TabStop = false;
                this.toolTip1.SetToolTip(p, tip);
            }
            void imageButton(Button b, string name, string text)
            {
                b.BackgroundImageLayout = ImageLayout.Stretch;
                b.FlatStyle = FlatStyle.Flat;
                b.FlatAppearance.BorderSize = 0;
                b.Cursor = Cursors.Hand;
                b.Name = name;
                b.Size = new Size(100, 60);
                b.Text = text;
                b.UseVisualStyleBackColor = true;
            }
            // Lines of an account page, top to bottom; labels wrap at the page width.
            void stack(Panel parent, params Control[] lines)
            {
                FlowLayoutPanel page = new FlowLayoutPanel();
                page.AutoScroll = true;
                page.Dock = DockStyle.Fill;
                page.FlowDirection = FlowDirection.TopDown;
                page.Padding = new Padding(40, 30, 20, 10);
                page.WrapContents = false;
                foreach (Control c in lines)
                {
                    c.Margin = new Padding(0, 0, 0, 8);
                    if (c is PictureBox)
                    {
                        c.Size = new Size(48, 48);
                        ((PictureBox)c).TabStop = false;
                    }
                    else
                    {
                        c.AutoSize = true;
                        c.MaximumSize = new Size(780, 0);
                    }
                    if (c is FlowLayoutPanel)
                    {
                        ((FlowLayoutPanel)c).WrapContents = false;
                    }
                    page.Controls.Add(c);
                }
                parent.Controls.Add(page);
            }
            // The tab panels show their caption through a label that forwards clicks and hover.
            void tabCaption(Panel tab, string text, System.EventHandler click, System.EventHandler enter, System.EventHandler leave)
            {
                Label caption = new Label();
                caption.BackColor = Color.Transparent;
                caption.Cursor = Cursors.Hand;
                caption.Dock = DockStyle.Fill;
                caption.Text = text;
                caption.TextAlign = ContentAlignment.MiddleCenter;
                caption.Click += click;
                caption.MouseEnter += enter;
                caption.MouseLeave += leave;
                tab.Controls.Add(caption);
                tab.BackgroundImageLayout = ImageLayout.Stretch;
                tab.BorderStyle = BorderStyle.FixedSingle;
                tab.Cursor = Cursors.Hand;
                tab.Margin = new Padding(0);
                tab.Dock = DockStyle.Fill;
                tab.Click += click;
                tab.MouseEnter += enter;
                tab.MouseLeave += leave;
            }
            void grid(DataGridView g, string name)
            {
                g.AllowUserToAddRows = false;
                g.AllowUserToDeleteRows = false;
                g.AllowUserToResizeRows = false;
                g.BackgroundColor = SystemColors.Window;
                g.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                g.Dock = DockStyle.Fill;
                g.Name = name;
                g.ReadOnly = true;
                g.RowHeadersVisible = false;
                g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }

            // 
            // mainTaskList: state icon, name, file types, last run, next run / state text,
            // last-run state, options image, task ID (read by index 0..7 in the code)
            // 
            grid(this.mainTaskList, "mainTaskList");
            this.mainTaskList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Stan,
            this.TaskName,
            this.FileTypes,
            this.lastRun,
            this.nextRun,
            this.lastRunState,
            this.TaskControl,
            this.TaskID});
            this.mainTaskList.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.mainTaskList_CellMouseClick);
            this.mainTaskList.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.mainTaskList_CellMouseDoubleClick);
            this.mainTaskList.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.mainTaskList_CellMouseEnter);
            this.mainTaskList.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.mainTaskList_CellMouseLeave);
            // The code puts Icons in this column; see IconImageCell.
            this.Stan.CellTemplate = new IconImageCell();
            this.Stan.HeaderText = "State";
            this.Stan.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.Stan.Name = "Stan";
            this.Stan.ValuesAreIcons = true;
            this.Stan.Width = 45;
            this.TaskName.HeaderText = "Task";
            this.TaskName.Name = "TaskName";
            this.TaskName.Width = 170;
            this.FileTypes.HeaderText = "File types";
            this.FileTypes.Name = "FileTypes";
            this.FileTypes.Width = 170;
            this.lastRun.HeaderText = "Last run";
            this.lastRun.Name = "lastRun";
            this.lastRun.Width = 150;
            this.nextRun.HeaderText = "Next run";
            this.nextRun.Name = "nextRun";
            this.nextRun.Width = 150;
            this.lastRunState.HeaderText = "Last run state";
            this.lastRunState.Name = "lastRunState";
            this.lastRunState.Width = 130;
            this.TaskControl.HeaderText = "Options";
            this.TaskControl.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.TaskControl.Name = "TaskControl";
            this.TaskControl.Width = 60;
            this.TaskID.HeaderText = "ID";
            this.TaskID.Name = "TaskID";
            this.TaskID.Visible = false;
            // 
            // contextMenuStrip1 (task menu, opened by the code on right-click / options cell)
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modyfikujToolStripMenuItem,
            this.skasujToolStripMenuItem,
            this.uruchomTerazToolStripMenuItem,
            this.anulujtoolStripMenuItem1,
            this.pokazLogtoolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.modyfikujToolStripMenuItem.Text = "Edit";
            this.modyfikujToolStripMenuItem.Click += new System.EventHandler(this.modyfikujToolStripMenuItem_Click);
            this.skasujToolStripMenuItem.Text = "Delete";
            this.skasujToolStripMenuItem.Click += new System.EventHandler(this.skasujToolStripMenuItem_Click);
            this.uruchomTerazToolStripMenuItem.Text = "Run now";
            this.uruchomTerazToolStripMenuItem.Click += new System.EventHandler(this.uruchomTerazToolStripMenuItem_Click);
            this.anulujtoolStripMenuItem1.Text = "Cancel";
            this.anulujtoolStripMenuItem1.Visible = false;
            this.anulujtoolStripMenuItem1.Click += new System.EventHandler(this.anulujtoolStripMenuItem1_Click);
            this.pokazLogtoolStripMenuItem.Text = "Show log";
            this.pokazLogtoolStripMenuItem.Click += new System.EventHandler(this.pokazLogtoolStripMenuItem_Click);
            // 
            // notifyIcon1 + trayMenu (same settings and handlers as RefreshTrayIcon)
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon1.BalloonTipText = " ";
            this.notifyIcon1.BalloonTipTitle = " ";
            this.notifyIcon1.ContextMenuStrip = this.trayMenu;
            this.notifyIcon1.Icon = global::backuper_client.Icons.auto_backup_tray;
            this.notifyIcon1.Text = "Auto-Backup";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.BalloonTipClicked += new System.EventHandler(this.notifyIcon1_BalloonTipClicked);
            this.notifyIcon1.BalloonTipShown += new System.EventHandler(this.notifyIcon1_BalloonTipShown);
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showWindowToolStripMenuItem,
            new System.Windows.Forms.ToolStripSeparator(),
            this.przywroctoolStripMenuItem1,
            this.przegladajtoolStripMenuItem1,
            this.usunPlikiToolStripMenuItem,
            new System.Windows.Forms.ToolStripSeparator(),
            this.pauzaToolStripMenuItem,
            this.dymkizamknijToolStripMenuItem,
            new System.Windows.Forms.ToolStripSeparator(),
            this.zamknijToolStripMenuItem});
            this.trayMenu.Name = "trayMenu";
            this.trayMenu.Opening += new System.ComponentModel.CancelEventHandler(this.trayMenu_Opening);
            this.showWindowToolStripMenuItem.Font = new System.Drawing.Font(SystemFonts.MenuFont, System.Drawing.FontStyle.Bold);
            this.showWindowToolStripMenuItem.Text = "Show";
            this.showWindowToolStripMenuItem.Click += new System.EventHandler(this.showWindowToolStripMenuItem_Click);
            this.przywroctoolStripMenuItem1.Text = "Restore files";
            this.przywroctoolStripMenuItem1.Click += new System.EventHandler(this.przywroctoolStripMenuItem1_Click);
            this.przegladajtoolStripMenuItem1.Text = "View files";
            this.przegladajtoolStripMenuItem1.Click += new System.EventHandler(this.przegladajtoolStripMenuItem1_Click);
            this.usunPlikiToolStripMenuItem.Text = "Delete files";
            this.usunPlikiToolStripMenuItem.Click += new System.EventHandler(this.usunPlikiToolStripMenuItem_Click);
            this.pauzaToolStripMenuItem.Text = "Pause";
            this.pauzaToolStripMenuItem.Click += new System.EventHandler(this.pauzaToolStripMenuItem_Click);
            this.dymkizamknijToolStripMenuItem.CheckOnClick = true;
            this.dymkizamknijToolStripMenuItem.Text = "Show tray tips";
            this.dymkizamknijToolStripMenuItem.Click += new System.EventHandler(this.dymkizamknijToolStripMenuItem_Click);
            this.zamknijToolStripMenuItem.Text = "Close";
            this.zamknijToolStripMenuItem.Click += new System.EventHandler(this.zamknijToolStripMenuItem_Click);
            // 
            // tableLayoutPanel4: header, body, footer (the feedback pop-up sits above row 2)
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.panel4, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.flowLayoutPanel2, 0, 2);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel4.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel4_Paint);
            // 
            // panel4: header with the buttons, the site logo link and the message-center button
            // 
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel4.Controls.Add(this.flowLayoutPanel4);
            this.panel4.Controls.Add(this.pictureBox1);
            this.panel4.Controls.Add(this.pictureBox_msg_btn);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.flowLayoutPanel4.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel4.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnNewTask, this.btnRecover, this.button_viewFiles, this.button_deleteFiles, this.btnSettings, this.btnPause});
            this.flowLayoutPanel4.Location = new System.Drawing.Point(0, 3);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(640, 66);
            this.flowLayoutPanel4.WrapContents = false;
            imageButton(this.btnNewTask, "btnNewTask", "New task");
            this.btnNewTask.Click += new System.EventHandler(this.btnNewTask_Click);
            this.btnNewTask.MouseEnter += new System.EventHandler(this.btnNewTask_MouseEnter);
            this.btnNewTask.MouseLeave += new System.EventHandler(this.btnNewTask_MouseLeave);
            imageButton(this.btnRecover, "btnRecover", "Restore");
            this.btnRecover.Click += new System.EventHandler(this.btnRecover_Click);
            this.btnRecover.MouseEnter += new System.EventHandler(this.btnRecover_MouseEnter);
            this.btnRecover.MouseLeave += new System.EventHandler(this.btnRecover_MouseLeave);
            imageButton(this.button_viewFiles, "button_viewFiles", "View files");
            this.button_viewFiles.Click += new System.EventHandler(this.button_viewFiles_Click);
            this.button_viewFiles.MouseEnter += new System.EventHandler(this.button_viewFiles_MouseEnter);
            this.button_viewFiles.MouseLeave += new System.EventHandler(this.button_viewFiles_MouseLeave);
            imageButton(this.button_deleteFiles, "button_deleteFiles", "Delete files");
            this.button_deleteFiles.Click += new System.EventHandler(this.button2_Click);
            this.button_deleteFiles.MouseEnter += new System.EventHandler(this.button_deleteFiles_MouseEnter);
            this.button_deleteFiles.MouseLeave += new System.EventHandler(this.button_deleteFiles_MouseLeave);
            imageButton(this.btnSettings, "btnSettings", "Settings");
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            this.btnSettings.MouseEnter += new System.EventHandler(this.btnSettings_MouseEnter);
            this.btnSettings.MouseLeave += new System.EventHandler(this.btnSettings_MouseLeave);
            imageButton(this.btnPause, "btnPause", "Pause / resume");
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            this.btnPause.MouseEnter += new System.EventHandler(this.btnPause_MouseEnter);
            this.btnPause.MouseLeave += new System.EventHandler(this.btnPause_MouseLeave);
            // localize() / RefreshAccountVersion() place and size the logo (642,0 203x35 or 577,0 268x35).
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Location = new System.Drawing.Point(642, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(203, 35);
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            pictureButton(this.pictureBox_msg_btn, "pictureBox_msg_btn", "Messages", 805, 40, 40, 26);
            this.pictureBox_msg_btn.BackgroundImage = global::backuper_client.Properties.Resources.transfers_info_button;
            this.pictureBox_msg_btn.Click += new System.EventHandler(this.pictureBox_msg_Click);
            // 
            // panel1: body = task list over the tab area; the inbox covers the task list when open
            // 
            this.panel1.Controls.Add(this.panel_inbox);
            this.panel1.Controls.Add(this.mainTaskList);
            this.panel1.Controls.Add(this.panel_tab_control);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            // 
            // panel_inbox: message center
            // 
            this.panel_inbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_inbox.Controls.Add(this.MessageCenter);
            this.panel_inbox.Controls.Add(this.panel5);
            this.panel_inbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_inbox.Name = "panel_inbox";
            this.panel_inbox.Visible = false;
            this.panel5.Controls.Add(this.label_msg_title);
            this.panel5.Controls.Add(this.pictureBox9);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Name = "panel5";
            this.panel5.Padding = new System.Windows.Forms.Padding(0, 4, 6, 4);
            this.panel5.Size = new System.Drawing.Size(898, 30);
            label(this.label_msg_title, "label_msg_title", "Messages", 8, 8);
            this.label_msg_title.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            pictureButton(this.pictureBox9, "pictureBox9", "Close", 0, 0, 22, 22);
            this.pictureBox9.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox9.BackgroundImage = global::backuper_client.Properties.Resources.window_close_button;
            this.pictureBox9.Click += new System.EventHandler(this.pictureBox9_Click);
            this.pictureBox9.MouseEnter += new System.EventHandler(this.pictureBox9_MouseEnter);
            this.pictureBox9.MouseLeave += new System.EventHandler(this.pictureBox9_MouseLeave);
            // MessageCenter: [0] the SMessage itself (hidden), [1] read/unread icon, [2] date, [3] subject, [4] "more" link
            grid(this.MessageCenter, "MessageCenter");
            this.MessageCenter.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MC_msg,
            this.MC_img,
            this.MC_date,
            this.MC_subj,
            this.msgdetails});
            this.MessageCenter.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.MessageCenter_CellContentClick);
            this.MC_msg.HeaderText = "";
            this.MC_msg.Name = "MC_msg";
            this.MC_msg.Visible = false;
            this.MC_img.HeaderText = "";
            this.MC_img.Name = "MC_img";
            this.MC_img.Width = 30;
            this.MC_date.HeaderText = "Date";
            this.MC_date.Name = "MC_date";
            this.MC_date.ValueType = typeof(System.DateTime);
            this.MC_date.Width = 140;
            this.MC_subj.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.MC_subj.HeaderText = "Subject";
            this.MC_subj.Name = "MC_subj";
            this.msgdetails.HeaderText = "";
            this.msgdetails.Name = "msgdetails";
            this.msgdetails.Width = 90;
            // 
            // panel_tab_control: tab strip + the three tab pages (the code brings one to the front)
            // 
            this.panel_tab_control.Controls.Add(this.tab_control);
            this.panel_tab_control.Controls.Add(this.tableLayoutPanel3);
            this.panel_tab_control.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_tab_control.Name = "panel_tab_control";
            this.panel_tab_control.Size = new System.Drawing.Size(900, 235);
            this.tableLayoutPanel3.ColumnCount = 7;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel3.Controls.Add(this.tab_button1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.dziubek1, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.tab_button2, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.dziubek2, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.tab_button3, 4, 0);
            this.tableLayoutPanel3.Controls.Add(this.pictureBox3, 6, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(900, 28);
            tabCaption(this.tab_button1, "Current task", this.tab_button1_Click, this.tab_button1_MouseEnter, this.tab_button1_MouseLeave);
            this.tab_button1.Name = "tab_button1";
            this.tab_button1.Paint += new System.Windows.Forms.PaintEventHandler(this.tab_button1_Paint);
            tabCaption(this.tab_button2, "Statistics", this.tab_button2_Click, this.tab_button2_MouseEnter, this.tab_button2_MouseLeave);
            this.tab_button2.Name = "tab_button2";
            tabCaption(this.tab_button3, "Event log", this.tab_button3_Click, this.tab_button3_MouseEnter, this.tab_button3_MouseLeave);
            this.tab_button3.Name = "tab_button3";
            this.dziubek1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dziubek1.Margin = new System.Windows.Forms.Padding(0);
            this.dziubek1.Name = "dziubek1";
            this.dziubek1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.dziubek1.TabStop = false;
            this.dziubek2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dziubek2.Margin = new System.Windows.Forms.Padding(0);
            this.dziubek2.Name = "dziubek2";
            this.dziubek2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.dziubek2.TabStop = false;
            this.pictureBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            this.tab_control.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tab_control.Controls.Add(this.tab_control_current_task);
            this.tab_control.Controls.Add(this.tab_control_stats);
            this.tab_control.Controls.Add(this.tab_control_event_log);
            this.tab_control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab_control.Name = "tab_control";
            // 
            // tab_control_current_task: unsent-files notice, current task, transfer progress
            // 
            this.tab_control_current_task.Controls.Add(this.progressPanel);
            this.tab_control_current_task.Controls.Add(this.panel3);
            this.tab_control_current_task.Controls.Add(this.panel_notSendedFilesNotification);
            this.tab_control_current_task.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab_control_current_task.Name = "tab_control_current_task";
            this.tab_control_current_task.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.panel_notSendedFilesNotification.BackColor = System.Drawing.Color.LightYellow;
            this.panel_notSendedFilesNotification.Controls.Add(this.panel_infoIcon);
            this.panel_notSendedFilesNotification.Controls.Add(this.label_infonotsendfiles);
            this.panel_notSendedFilesNotification.Controls.Add(this.label_infonotsendfiles_click);
            this.panel_notSendedFilesNotification.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_notSendedFilesNotification.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_notSendedFilesNotification.Name = "panel_notSendedFilesNotification";
            this.panel_notSendedFilesNotification.Size = new System.Drawing.Size(878, 44);
            this.panel_notSendedFilesNotification.Visible = false;
            this.panel_notSendedFilesNotification.Click += new System.EventHandler(this.panel_notSendedFilesNotification_Click);
            this.panel_infoIcon.BackgroundImage = global::backuper_client.Properties.Resources.warning;
            this.panel_infoIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panel_infoIcon.Location = new System.Drawing.Point(4, 6);
            this.panel_infoIcon.Name = "panel_infoIcon";
            this.panel_infoIcon.Size = new System.Drawing.Size(32, 32);
            this.panel_infoIcon.Click += new System.EventHandler(this.panel_notSendedFilesNotification_Click);
            label(this.label_infonotsendfiles, "label_infonotsendfiles", "", 44, 6);
            this.label_infonotsendfiles.Click += new System.EventHandler(this.panel_notSendedFilesNotification_Click);
            label(this.label_infonotsendfiles_click, "label_infonotsendfiles_click", "", 44, 24);
            this.label_infonotsendfiles_click.ForeColor = System.Drawing.Color.Blue;
            this.label_infonotsendfiles_click.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Underline);
            this.label_infonotsendfiles_click.Click += new System.EventHandler(this.panel_notSendedFilesNotification_Click);
            this.panel3.Controls.Add(this.lblcurrTask);
            this.panel3.Controls.Add(this.lblName);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(878, 30);
            label(this.lblcurrTask, "lblcurrTask", "Current task:", 0, 8);
            this.lblcurrTask.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.lblName.AutoEllipsis = true;
            this.lblName.Location = new System.Drawing.Point(120, 8);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(750, 18);
            this.progressPanel.Controls.Add(this.taskProgressBar);
            this.progressPanel.Controls.Add(this.lblPercent);
            this.progressPanel.Controls.Add(this.lbllSpeed);
            this.progressPanel.Controls.Add(this.lblSpeed);
            this.progressPanel.Controls.Add(this.lbllRemain);
            this.progressPanel.Controls.Add(this.lblRemain);
            this.progressPanel.Controls.Add(this.lblKBprogresstotal);
            this.progressPanel.Controls.Add(this.button_cancelTask);
            this.progressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Visible = false;
            this.taskProgressBar.Location = new System.Drawing.Point(0, 8);
            this.taskProgressBar.Name = "taskProgressBar";
            this.taskProgressBar.Size = new System.Drawing.Size(700, 24);
            this.taskProgressBar.Visible = false;
            label(this.lblPercent, "lblPercent", "", 710, 13);
            label(this.lbllSpeed, "lbllSpeed", "Speed:", 0, 44);
            label(this.lblSpeed, "lblSpeed", "", 110, 44);
            label(this.lbllRemain, "lbllRemain", "Remaining:", 0, 66);
            label(this.lblRemain, "lblRemain", "", 110, 66);
            label(this.lblKBprogresstotal, "lblKBprogresstotal", "", 0, 88);
            imageButton(this.button_cancelTask, "button_cancelTask", "Cancel task");
            this.button_cancelTask.FlatAppearance.BorderSize = 1;
            this.button_cancelTask.Location = new System.Drawing.Point(710, 44);
            this.button_cancelTask.Size = new System.Drawing.Size(140, 30);
            this.button_cancelTask.Visible = false;
            this.button_cancelTask.Click += new System.EventHandler(this.button1_Click_1);
            this.button_cancelTask.MouseEnter += new System.EventHandler(this.button_cancelTask_MouseEnter);
            this.button_cancelTask.MouseLeave += new System.EventHandler(this.button_cancelTask_MouseLeave);
            // 
            // tab_control_stats: used / available space, warnings, speed limit
            // 
            this.tab_control_stats.Controls.Add(this.panel2);
            this.tab_control_stats.Controls.Add(this.panel_speedlimit);
            this.tab_control_stats.Controls.Add(this.pictureBox4);
            this.tab_control_stats.Controls.Add(this.label1);
            this.tab_control_stats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab_control_stats.Name = "tab_control_stats";
            this.panel2.Controls.Add(this.lbllDisk);
            this.panel2.Controls.Add(this.statsPanel);
            this.panel2.Controls.Add(this.statsPanel2);
            this.panel2.Controls.Add(this.pictureBox5);
            this.panel2.Controls.Add(this.limitsWarnPanel);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(890, 110);
            label(this.lbllDisk, "lbllDisk", "Disk:", 10, 16);
            this.statsPanel.Controls.Add(this.progressDisk);
            this.statsPanel.Controls.Add(this.lblDisk);
            this.statsPanel.Location = new System.Drawing.Point(110, 8);
            this.statsPanel.Name = "statsPanel";
            this.statsPanel.Size = new System.Drawing.Size(380, 60);
            this.statsPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.statsPanel_Paint);
            this.progressDisk.ForeColor = System.Drawing.Color.Green;
            this.progressDisk.Location = new System.Drawing.Point(0, 4);
            this.progressDisk.Name = "progressDisk";
            this.progressDisk.Size = new System.Drawing.Size(370, 22);
            label(this.lblDisk, "lblDisk", "", 0, 34);
            this.statsPanel2.Controls.Add(this.unldisk);
            this.statsPanel2.Location = new System.Drawing.Point(110, 8);
            this.statsPanel2.Name = "statsPanel2";
            this.statsPanel2.Size = new System.Drawing.Size(380, 60);
            this.statsPanel2.Visible = false;
            label(this.unldisk, "unldisk", "", 0, 8);
            this.unldisk.Font = new System.Drawing.Font(this.Font.FontFamily, 12F);
            pictureButton(this.pictureBox5, "pictureBox5", "Space and transfer", 500, 10, 24, 24);
            this.pictureBox5.BackgroundImage = global::backuper_client.Properties.Resources.transfers_info_button;
            this.pictureBox5.Click += new System.EventHandler(this.pictureBox5_Click);
            this.pictureBox5.MouseEnter += new System.EventHandler(this.pictureBox5_MouseEnter);
            this.pictureBox5.MouseLeave += new System.EventHandler(this.pictureBox5_MouseLeave);
            this.limitsWarnPanel.Controls.Add(this.flowLayoutPanel3);
            this.limitsWarnPanel.Location = new System.Drawing.Point(540, 4);
            this.limitsWarnPanel.Name = "limitsWarnPanel";
            this.limitsWarnPanel.Size = new System.Drawing.Size(345, 104);
            this.flowLayoutPanel3.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pictureBox6, this.limitsWarnLabel, this.limitsWarnLabelLower, this.pictureBox7});
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.WrapContents = false;
            this.pictureBox6.BackgroundImage = global::backuper_client.Properties.Resources.warning_sign;
            this.pictureBox6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(20, 20);
            this.pictureBox6.TabStop = false;
            this.pictureBox6.Visible = false;
            this.limitsWarnLabel.AutoSize = true;
            this.limitsWarnLabel.Font = new System.Drawing.Font(this.Font.FontFamily, 12F);
            this.limitsWarnLabel.MaximumSize = new System.Drawing.Size(335, 0);
            this.limitsWarnLabel.Name = "limitsWarnLabel";
            this.limitsWarnLabelLower.AutoSize = true;
            this.limitsWarnLabelLower.MaximumSize = new System.Drawing.Size(335, 0);
            this.limitsWarnLabelLower.Name = "limitsWarnLabelLower";
            pictureButton(this.pictureBox7, "pictureBox7", "Order more", 0, 0, 120, 24);
            this.pictureBox7.BackgroundImage = global::backuper_client.Properties.Resources.transfer_order_more_button;
            this.pictureBox7.Click += new System.EventHandler(this.pictureBox7_Click);
            this.pictureBox7.MouseEnter += new System.EventHandler(this.pictureBox7_MouseEnter);
            this.pictureBox7.MouseLeave += new System.EventHandler(this.pictureBox7_MouseLeave);
            this.panel_speedlimit.Controls.Add(this.flowLayoutPanel1);
            this.panel_speedlimit.Location = new System.Drawing.Point(0, 112);
            this.panel_speedlimit.Name = "panel_speedlimit";
            this.panel_speedlimit.Size = new System.Drawing.Size(520, 32);
            this.panel_speedlimit.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_speedlimit_Paint);
            this.flowLayoutPanel1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.checkBox_usersendspeed, this.speedLimitBox, this.label3});
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(6, 2, 0, 0);
            this.flowLayoutPanel1.WrapContents = false;
            this.checkBox_usersendspeed.AutoSize = true;
            this.checkBox_usersendspeed.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.checkBox_usersendspeed.Name = "checkBox_usersendspeed";
            this.checkBox_usersendspeed.Text = "Limit upload speed";
            this.checkBox_usersendspeed.CheckedChanged += new System.EventHandler(this.checkBox_usersendspeed_CheckedChanged);
            this.speedLimitBox.Enabled = false;
            this.speedLimitBox.Name = "speedLimitBox";
            this.speedLimitBox.Size = new System.Drawing.Size(60, 20);
            this.speedLimitBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.speedLimitBox.TextChanged += new System.EventHandler(this.speedLimitBox_TextChanged);
            this.label3.AutoSize = true;
            this.label3.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label3.Name = "label3";
            this.label3.Text = "KB/s";
            this.pictureBox4.Location = new System.Drawing.Point(530, 114);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(160, 28);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabStop = false;
            label(this.label1, "label1", "", 10, 154);
            // 
            // tab_control_event_log: MainLog events (image, time, message)
            // 
            this.tab_control_event_log.Controls.Add(this.MainLogView);
            this.tab_control_event_log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab_control_event_log.Name = "tab_control_event_log";
            grid(this.MainLogView, "MainLogView");
            this.MainLogView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ico,
            this.Time,
            this.Message});
            this.ico.HeaderText = "";
            this.ico.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.ico.Name = "ico";
            this.ico.Width = 30;
            this.Time.HeaderText = "Time";
            this.Time.Name = "Time";
            this.Time.Width = 140;
            this.Message.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Message.HeaderText = "Message";
            this.Message.Name = "Message";
            // 
            // flowLayoutPanel2: footer with the feedback link
            // 
            this.flowLayoutPanel2.Controls.Add(this.linkLabel_feedback);
            this.flowLayoutPanel2.Controls.Add(this.pictureBox2);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.linkLabel_feedback.AutoSize = true;
            this.linkLabel_feedback.Margin = new System.Windows.Forms.Padding(3, 6, 10, 0);
            this.linkLabel_feedback.Name = "linkLabel_feedback";
            this.linkLabel_feedback.Text = "Feedback";
            this.linkLabel_feedback.MouseClick += new System.Windows.Forms.MouseEventHandler(this.linkLabel_feedback_MouseClick);
            this.linkLabel_feedback.MouseEnter += new System.EventHandler(this.linkLabel2_MouseEnter);
            this.linkLabel_feedback.MouseLeave += new System.EventHandler(this.linkLabel2_MouseLeave);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(20, 20);
            this.pictureBox2.TabStop = false;
            // 
            // panel_mw_security: replaces tableLayoutPanel4 for the password lock and the
            // account-state pages (not activated / business banned / business blocked)
            // 
            this.panel_mw_security.Controls.Add(this.panel_mw_security_prompt);
            this.panel_mw_security.Controls.Add(this.panel_AccountNotActivated);
            this.panel_mw_security.Controls.Add(this.panel_AccountBusinessBanned);
            this.panel_mw_security.Controls.Add(this.panel_AccountBusinessBlocked);
            this.panel_mw_security.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_mw_security.Name = "panel_mw_security";
            this.panel_mw_security.Visible = false;
            this.panel_mw_security_prompt.Controls.Add(this.pictureBox8);
            this.panel_mw_security_prompt.Controls.Add(this.label_mw_security_t1);
            this.panel_mw_security_prompt.Controls.Add(this.textBox_mw_security);
            this.panel_mw_security_prompt.Controls.Add(this.button_mw_security_ok);
            this.panel_mw_security_prompt.Controls.Add(this.label_mw_security_t2);
            this.panel_mw_security_prompt.Controls.Add(this.label_wm_security_t3);
            this.panel_mw_security_prompt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_mw_security_prompt.Name = "panel_mw_security_prompt";
            this.pictureBox8.Location = new System.Drawing.Point(240, 180);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(48, 48);
            this.pictureBox8.TabStop = false;
            label(this.label_mw_security_t1, "label_mw_security_t1", "", 300, 180);
            this.textBox_mw_security.Location = new System.Drawing.Point(300, 204);
            this.textBox_mw_security.Name = "textBox_mw_security";
            this.textBox_mw_security.PasswordChar = '*';
            this.textBox_mw_security.Size = new System.Drawing.Size(220, 20);
            this.button_mw_security_ok.Location = new System.Drawing.Point(530, 202);
            this.button_mw_security_ok.Name = "button_mw_security_ok";
            this.button_mw_security_ok.Size = new System.Drawing.Size(75, 24);
            this.button_mw_security_ok.Text = "OK";
            this.button_mw_security_ok.UseVisualStyleBackColor = true;
            this.button_mw_security_ok.Click += new System.EventHandler(this.button_mw_security_ok_Click);
            label(this.label_mw_security_t2, "label_mw_security_t2", "", 300, 232);
            this.label_mw_security_t2.ForeColor = System.Drawing.Color.Red;
            this.label_mw_security_t2.Visible = false;
            label(this.label_wm_security_t3, "label_wm_security_t3", "", 300, 256);
            this.label_wm_security_t3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_wm_security_t3.ForeColor = System.Drawing.Color.Blue;
            this.label_wm_security_t3.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Underline);
            this.label_wm_security_t3.Click += new System.EventHandler(this.label_wm_security_t3_Click);
            // account not activated
            this.panel_AccountNotActivated.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_AccountNotActivated.Name = "panel_AccountNotActivated";
            this.panel_AccountNotActivated.Visible = false;
            this.label_panel_AccountNotActivated_title.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this.flowLayoutPanel5.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label_panel_AccountNotActivated_l2_1, this.label_panel_AccountNotActivated_email, this.label_panel_AccountNotActivated_l2_2});
            flowLabel(this.label_panel_AccountNotActivated_l2_1);
            flowLabel(this.label_panel_AccountNotActivated_email);
            this.label_panel_AccountNotActivated_email.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            flowLabel(this.label_panel_AccountNotActivated_l2_2);
            this.flowLayoutPanel6.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label_panel_AccountNotActivated_l5_1, this.label_panel_AccountNotActivated_l5_2, this.label_panel_AccountNotActivated_l5_3});
            flowLabel(this.label_panel_AccountNotActivated_l5_1);
            flowLabel(this.label_panel_AccountNotActivated_l5_2);
            this.label_panel_AccountNotActivated_l5_2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.label_panel_AccountNotActivated_l5_2_LinkClicked);
            flowLabel(this.label_panel_AccountNotActivated_l5_3);
            this.flowLayoutPanel7.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label_panel_AccountNotActivated_l10_1, this.label_panel_AccountNotActivated_l10_2, this.label_panel_AccountNotActivated_l10_3});
            flowLabel(this.label_panel_AccountNotActivated_l10_1);
            flowLabel(this.label_panel_AccountNotActivated_l10_2);
            this.label_panel_AccountNotActivated_l10_2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.panel_AccountNotActivated_link_LinkClicked);
            flowLabel(this.label_panel_AccountNotActivated_l10_3);
            stack(this.panel_AccountNotActivated,
                this.pictureBox10,
                this.label_panel_AccountNotActivated_title,
                this.label_panel_AccountNotActivated_l1,
                this.flowLayoutPanel5,
                this.label_panel_AccountNotActivated_l3,
                this.label_panel_AccountNotActivated_l4,
                this.flowLayoutPanel6,
                this.label_panel_AccountNotActivated_l6,
                this.label_panel_AccountNotActivated_l7,
                this.label9,
                this.label_panel_AccountNotActivated_l8,
                this.label_panel_AccountNotActivated_l9,
                this.flowLayoutPanel7);
            // business account banned
            this.panel_AccountBusinessBanned.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_AccountBusinessBanned.Name = "panel_AccountBusinessBanned";
            this.panel_AccountBusinessBanned.Visible = false;
            this.label_AccountBusinessBanned1.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this.flowLayoutPanel10.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label_AccountBusinessBanned4, this.label_AccountBusinessBanned5});
            flowLabel(this.label_AccountBusinessBanned4);
            flowLabel(this.label_AccountBusinessBanned5);
            this.label_AccountBusinessBanned5.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            stack(this.panel_AccountBusinessBanned,
                this.pictureBox11,
                this.label_AccountBusinessBanned1,
                this.label_AccountBusinessBanned2,
                this.label_AccountBusinessBanned3,
                this.flowLayoutPanel10,
                this.label_AccountBusinessBanned6,
                this.label_AccountBusinessBanned7,
                this.label16);
            // business account blocked
            this.panel_AccountBusinessBlocked.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_AccountBusinessBlocked.Name = "panel_AccountBusinessBlocked";
            this.panel_AccountBusinessBlocked.Visible = false;
            this.label_AccountBusinessBlocked1.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            stack(this.panel_AccountBusinessBlocked,
                this.pictureBox12,
                this.label_AccountBusinessBlocked1,
                this.label_AccountBusinessBlocked2,
                this.label_AccountBusinessBlocked3,
                this.label_AccountBusinessBlocked4,
                this.label_AccountBusinessBlocked5);
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.tableLayoutPanel4);
            this.Controls.Add(this.panel_mw_security);
            this.MinimumSize = new System.Drawing.Size(760, 520);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Auto-Backup";
            this.Activated += new System.EventHandler(this.MainWindow_Activated);
            this.Deactivate += new System.EventHandler(this.MainWindow_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.Shown += new System.EventHandler(this.MainWindow_Shown);
            this.VisibleChanged += new System.EventHandler(this.MainWindow_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.mainTaskList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MessageCenter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainLogView)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.trayMenu.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.panel_mw_security.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Image cell that shows Icon values as images. .NET converts an Icon in an image column
        /// by itself; Mono's image cell only paints Image values.
        /// </summary>
        private class IconImageCell : DataGridViewImageCell
        {
            private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Icon, Image> images =
                new System.Runtime.CompilerServices.ConditionalWeakTable<Icon, Image>();

            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
                System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter,
                DataGridViewDataErrorContexts context)
            {
                Icon icon = value as Icon;
                if (icon != null)
                {
                    return images.GetValue(icon, i => i.ToBitmap());
                }
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }
        }
    }
}
