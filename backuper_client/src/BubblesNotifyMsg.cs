/*
 * Shows a localized notice with a don't-remind box. Pressing OK stores the box's state in the
 * settings and saves them at once, while closing from the title bar saves nothing.
 */
using System;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Reminds that the tray balloon tips can be switched off in the settings; the box stops the
    /// reminder for good.
    /// </summary>
    class BubblesNotifyMsg : Form
    {
        private Label label_info;
        private CheckBox checkBox_dontRemind;
        private Button button_ok;

        public BubblesNotifyMsg()
        {
            InitializeComponent();
            localize();
        }

        private void InitializeComponent()
        {
            this.label_info = new Label();
            this.checkBox_dontRemind = new CheckBox();
            this.button_ok = new Button();
            this.SuspendLayout();
            this.label_info.Location = new System.Drawing.Point(12, 12);
            this.label_info.Size = new System.Drawing.Size(320, 60);
            this.checkBox_dontRemind.Location = new System.Drawing.Point(12, 78);
            this.checkBox_dontRemind.Size = new System.Drawing.Size(230, 20);
            this.button_ok.Location = new System.Drawing.Point(257, 76);
            this.button_ok.Size = new System.Drawing.Size(75, 23);
            this.button_ok.Click += new EventHandler(this.button_ok_Click);
            this.AcceptButton = this.button_ok;
            this.ClientSize = new System.Drawing.Size(344, 110);
            this.Controls.Add(this.label_info);
            this.Controls.Add(this.checkBox_dontRemind);
            this.Controls.Add(this.button_ok);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private void localize()
        {
            this.Icon = Icons.backuper;
            this.Text = "Auto-Backup";
            label_info.Text = Config.Cfg.RM.GetString("BubblesNotifyMsg_text");
            checkBox_dontRemind.Text = Config.Cfg.RM.GetString("BubblesNotifyMsg_dontRemind");
            button_ok.Text = "OK";
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            // Written whether the box is ticked or not, so an unticked box turns a stored reminder
            // stop back off.
            Config.Cfg.Settings.DoNotRemaindMeAboutBubbles = checkBox_dontRemind.Checked;
            Config.Cfg.saveSettings();
            Close();
        }
    }
}
