/*
 * Gives each task its own tab holding a docked, read-only, scrollable text box, which is filled
 * from the task's log file in the logs folder under the app data directory. readLog is public and
 * static, so it can be called without this form. The close button ends the dialog with OK, and
 * Escape triggers it too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Shows the log of each given task, newest run first as Log writes it; one tab a task.
    /// </summary>
    class LogViewer : Form
    {
        private TabControl tabControl_logs;
        private Button button_close;

        public LogViewer(List<Task> tasks)
        {
            InitializeComponent();
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("LogViewer_title");
            button_close.Text = Config.Cfg.RM.GetString("LogViewer_close");
            foreach (Task t in tasks)
            {
                TabPage page = new TabPage(t.Name);
                TextBox text = new TextBox();
                text.Multiline = true;
                text.ReadOnly = true;
                text.ScrollBars = ScrollBars.Both;
                text.Dock = DockStyle.Fill;
                // The path is built by plain concatenation, so AppDataDir must end with a
                // separator to point into its logs folder.
                text.Text = readLog(Config.Cfg.AppDataDir + "logs\\" + t.LogName, Config.Cfg.RM.GetString("LogViewer_empty"));
                page.Controls.Add(text);
                tabControl_logs.TabPages.Add(page);
            }
        }

        /// <summary>
        /// The log file's text, or the given text when the task has no log yet.
        /// </summary>
        public static string readLog(string path, string whenMissing)
        {
            if (!File.Exists(path))
                return whenMissing;
            // FileShare.ReadWrite lets the file be read while a writer still holds it open.
            using (StreamReader r = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Line endings are normalized. For example, "a\r\nb\nc" first becomes "a\nb\nc",
                // then each \n becomes Environment.NewLine; replacing \r\n first stops it from
                // turning into \r\r\n.
                return r.ReadToEnd().Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            }
        }

        /// <summary>
        /// The anchors make the tab control grow with the window and keep the button at the bottom
        /// right.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl_logs = new TabControl();
            this.button_close = new Button();
            this.SuspendLayout();
            this.tabControl_logs.Location = new System.Drawing.Point(8, 8);
            this.tabControl_logs.Size = new System.Drawing.Size(584, 380);
            this.tabControl_logs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.button_close.Location = new System.Drawing.Point(517, 396);
            this.button_close.Size = new System.Drawing.Size(75, 23);
            this.button_close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button_close.DialogResult = DialogResult.OK;
            this.CancelButton = this.button_close;
            this.ClientSize = new System.Drawing.Size(600, 428);
            this.Controls.Add(this.tabControl_logs);
            this.Controls.Add(this.button_close);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
