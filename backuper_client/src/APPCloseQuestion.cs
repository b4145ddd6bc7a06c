/*
 * Shows a fixed-size, localized yes/no dialog. No or Escape closes it with DialogResult.No. Yes
 * closes it with DialogResult.Yes and then tells the owning MainWindow to close the application.
 */
using System;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Asks whether to close the program from the tray menu; yes closes it through the window.
    /// </summary>
    class APPCloseQuestion : Form
    {
        private Label label_question;
        private Button button_yes;
        private Button button_no;
        private MainWindow window;

        public APPCloseQuestion(MainWindow window)
        {
            this.window = window;
            InitializeComponent();
            localize();
        }

        private void InitializeComponent()
        {
            this.label_question = new Label();
            this.button_yes = new Button();
            this.button_no = new Button();
            this.SuspendLayout();
            this.label_question.Location = new System.Drawing.Point(12, 12);
            this.label_question.Size = new System.Drawing.Size(300, 40);
            this.button_yes.Location = new System.Drawing.Point(150, 60);
            this.button_yes.Size = new System.Drawing.Size(75, 23);
            this.button_yes.Click += new EventHandler(this.button_yes_Click);
            this.button_no.Location = new System.Drawing.Point(237, 60);
            this.button_no.Size = new System.Drawing.Size(75, 23);
            this.button_no.DialogResult = DialogResult.No;
            this.AcceptButton = this.button_yes;
            this.CancelButton = this.button_no;
            this.ClientSize = new System.Drawing.Size(324, 95);
            this.Controls.Add(this.label_question);
            this.Controls.Add(this.button_yes);
            this.Controls.Add(this.button_no);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private void localize()
        {
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("APPCloseQuestion_title");
            label_question.Text = Config.Cfg.RM.GetString("APPCloseQuestion_text");
            button_yes.Text = Config.Cfg.RM.GetString("APPCloseQuestion_yes");
            button_no.Text = Config.Cfg.RM.GetString("APPCloseQuestion_no");
        }

        private void button_yes_Click(object sender, EventArgs e)
        {
            // Set before Close so a ShowDialog caller reads Yes; the application is closed only
            // after this dialog has gone.
            this.DialogResult = DialogResult.Yes;
            Close();
            window.closeApplication();
        }
    }
}
