using System;
using System.Drawing;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// The long-transfer notice near the tray, opened by MainWindow when the remaining time passes
    /// one or five hours. MainWindow finds it by its Name "TrayMsgPanel" and closes it when the
    /// task ends if CloseAfterTaskEnded is set.
    /// </summary>
    class TrayMsgPanel : Form
    {
        private Label label_text;
        private CheckBox checkBox_closeAfterTask;
        private CheckBox checkBox_dontShow;
        private Button button_close;

        /// <param name="speed">The average speed, already formatted (e.g. "250 KB/s").</param>
        /// <param name="eta">The remaining time in seconds.</param>
        public TrayMsgPanel(Main main, TrayMsgPanelOption option, string taskName, string speed, double eta)
        {
            InitializeComponent();
            this.Icon = Icons.backuper;
            this.Text = "Auto-Backup";
            string key = (option == TrayMsgPanelOption.after1Hour) ? "TMP_after1Hour" : "TMP_after5Hours";
            label_text.Text = String.Format(Config.Cfg.RM.GetString(key), taskName, speed, SizeConverter.secondsToTimeNotZero(eta));
            checkBox_closeAfterTask.Text = Config.Cfg.RM.GetString("TMP_closeAfterTask");
            checkBox_dontShow.Text = Config.Cfg.RM.GetString("TMP_dontShow");
            checkBox_dontShow.Checked = Config.Cfg.Settings.DoNotShowTrayMsgPanel;
            checkBox_dontShow.CheckedChanged += new EventHandler(this.checkBox_dontShow_CheckedChanged);
            button_close.Text = "OK";
            // Opens in the corner above the tray.
            Rectangle wa = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(wa.Right - Width - 8, wa.Bottom - Height - 8);
        }

        /// <summary>
        /// True when the panel should close as soon as the running task ends.
        /// </summary>
        public bool CloseAfterTaskEnded
        {
            get { return checkBox_closeAfterTask.Checked; }
        }

        private void InitializeComponent()
        {
            this.label_text = new Label();
            this.checkBox_closeAfterTask = new CheckBox();
            this.checkBox_dontShow = new CheckBox();
            this.button_close = new Button();
            this.SuspendLayout();
            this.label_text.Location = new Point(12, 12);
            this.label_text.Size = new Size(316, 72);
            this.checkBox_closeAfterTask.Location = new Point(12, 88);
            this.checkBox_closeAfterTask.Size = new Size(316, 22);
            this.checkBox_dontShow.Location = new Point(12, 112);
            this.checkBox_dontShow.Size = new Size(316, 22);
            this.button_close.Location = new Point(253, 140);
            this.button_close.Size = new Size(75, 23);
            this.button_close.Click += new EventHandler(this.button_close_Click);
            this.AcceptButton = this.button_close;
            this.ClientSize = new Size(340, 175);
            this.Controls.Add(this.label_text);
            this.Controls.Add(this.checkBox_closeAfterTask);
            this.Controls.Add(this.checkBox_dontShow);
            this.Controls.Add(this.button_close);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrayMsgPanel";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Saved at once, so it holds even when the panel is closed by the task's end.
        /// </summary>
        private void checkBox_dontShow_CheckedChanged(object sender, EventArgs e)
        {
            Config.Cfg.Settings.DoNotShowTrayMsgPanel = checkBox_dontShow.Checked;
            Config.Cfg.saveSettings();
        }

        private void button_close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
