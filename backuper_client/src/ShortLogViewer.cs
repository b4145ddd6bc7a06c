using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Lists the files that the given tasks could not send (their short logs); "send again" runs
    /// the unfinished tasks through the main window.
    /// </summary>
    class ShortLogViewer : Form
    {
        private TextBox textBox_files;
        private Button button_sendAgain;
        private Button button_close;
        private MainWindow owner;

        public ShortLogViewer(List<Task> tasks, MainWindow owner)
        {
            this.owner = owner;
            InitializeComponent();
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("ShortLogViewer_title");
            button_sendAgain.Text = Config.Cfg.RM.GetString("ShortLogViewer_sendAgain");
            button_close.Text = Config.Cfg.RM.GetString("LogViewer_close");
            foreach (Task t in tasks)
            {
                textBox_files.AppendText(t.Name + Environment.NewLine);
                // The path is built by plain concatenation, so AppDataDir must end with a
                // directory separator for the short log to be found in its logs folder.
                textBox_files.AppendText(LogViewer.readLog(Config.Cfg.AppDataDir + "logs\\" + t.ShortLogName, string.Empty) + Environment.NewLine);
            }
        }

        /// <summary>
        /// The close button carries DialogResult.OK and is also the CancelButton, so Esc and the
        /// button both close the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox_files = new TextBox();
            this.button_sendAgain = new Button();
            this.button_close = new Button();
            this.SuspendLayout();
            this.textBox_files.Multiline = true;
            this.textBox_files.ReadOnly = true;
            this.textBox_files.ScrollBars = ScrollBars.Both;
            this.textBox_files.Location = new System.Drawing.Point(8, 8);
            this.textBox_files.Size = new System.Drawing.Size(584, 300);
            this.textBox_files.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.button_sendAgain.Location = new System.Drawing.Point(386, 316);
            this.button_sendAgain.Size = new System.Drawing.Size(120, 23);
            this.button_sendAgain.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button_sendAgain.Click += new EventHandler(this.button_sendAgain_Click);
            this.button_close.Location = new System.Drawing.Point(517, 316);
            this.button_close.Size = new System.Drawing.Size(75, 23);
            this.button_close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button_close.DialogResult = DialogResult.OK;
            this.CancelButton = this.button_close;
            this.ClientSize = new System.Drawing.Size(600, 348);
            this.Controls.Add(this.textBox_files);
            this.Controls.Add(this.button_sendAgain);
            this.Controls.Add(this.button_close);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private void button_sendAgain_Click(object sender, EventArgs e)
        {
            owner.runNotCompletedTasks();
            Close();
        }
    }
}
