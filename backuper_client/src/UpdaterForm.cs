/*
 * Builds a fixed dialog offering a newer client. The constructor puts localized texts into the
 * controls from InitializeComponent. The download button closes the dialog only when opening the
 * page did not throw, and the close button or Escape simply closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// The update notice: Updater shows it through MainWindow.showUF when the service offers a
    /// newer client. The download button opens the program's web page.
    /// </summary>
    class UpdaterForm : Form
    {
        private Label label_text;
        private Button button_download;
        private Button button_close;

        /// <param name="newVersion">The newest client version the service offers ("major.minor.build.revision").</param>
        public UpdaterForm(string newVersion)
        {
            InitializeComponent();
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("UF_title");
            // The format string gets the offered version as {0} and the running client's version
            // as {1}.
            label_text.Text = String.Format(Config.Cfg.RM.GetString("UF_text"), newVersion, GatherUserInfo.getAssemblyInfo());
            button_download.Text = Config.Cfg.RM.GetString("UF_download");
            button_close.Text = Config.Cfg.RM.GetString("UF_close");
        }

        private void InitializeComponent()
        {
            this.label_text = new Label();
            this.button_download = new Button();
            this.button_close = new Button();
            this.SuspendLayout();
            this.label_text.Location = new Point(12, 12);
            this.label_text.Size = new Size(320, 50);
            this.button_download.Location = new Point(146, 70);
            this.button_download.Size = new Size(100, 23);
            this.button_download.Click += new EventHandler(this.button_download_Click);
            this.button_close.Location = new Point(257, 70);
            this.button_close.Size = new Size(75, 23);
            this.button_close.Click += new EventHandler(this.button_close_Click);
            this.AcceptButton = this.button_download;
            this.CancelButton = this.button_close;
            this.ClientSize = new Size(344, 105);
            this.Controls.Add(this.label_text);
            this.Controls.Add(this.button_download);
            this.Controls.Add(this.button_close);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdaterForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private void button_download_Click(object sender, EventArgs e)
        {
            try
            {
                WebPage.open(Config.Cfg.URLMainAutoBackupSite);
            }
            catch
            {
                // No browser could be started; the notice stays open.
                return;
            }
            // Also reached when the configured URL is empty, since WebPage.open then returns
            // without opening anything.
            Close();
        }

        private void button_close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
