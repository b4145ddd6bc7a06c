using System.Drawing;
using System.Windows.Forms;

namespace backuper_client
{
    partial class AdvancedFilters
    {
        private System.ComponentModel.IContainer components = null;
        private Label label_info;
        private Label label_fileInclude;
        private Label label_dirInclude;
        private Label label_fileExclude;
        private Label label_dirExclude;
        private Label label_whitelist;
        private TextBox textBox_fileInclude;
        private TextBox textBox_dirInclude;
        private TextBox textBox_fileExclude;
        private TextBox textBox_dirExclude;
        private TextBox textBox_whitelist;
        private Button button_ok;
        private Button button_cancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.label_info = Add(new Label(), "label_info", 10, 8, 440, 34);
            this.label_fileInclude = Add(new Label(), "label_fileInclude", 10, 48, 160, 20);
            this.textBox_fileInclude = Add(new TextBox(), "textBox_fileInclude", 174, 46, 276, 20);
            this.label_dirInclude = Add(new Label(), "label_dirInclude", 10, 76, 160, 20);
            this.textBox_dirInclude = Add(new TextBox(), "textBox_dirInclude", 174, 74, 276, 20);
            this.label_fileExclude = Add(new Label(), "label_fileExclude", 10, 104, 160, 20);
            this.textBox_fileExclude = Add(new TextBox(), "textBox_fileExclude", 174, 102, 276, 20);
            this.label_dirExclude = Add(new Label(), "label_dirExclude", 10, 132, 160, 20);
            this.textBox_dirExclude = Add(new TextBox(), "textBox_dirExclude", 174, 130, 276, 20);
            this.label_whitelist = Add(new Label(), "label_whitelist", 10, 160, 160, 20);
            this.textBox_whitelist = Add(new TextBox(), "textBox_whitelist", 174, 158, 276, 20);
            this.button_ok = Add(new Button(), "button_ok", 264, 194, 90, 26);
            this.button_cancel = Add(new Button(), "button_cancel", 360, 194, 90, 26);
            this.button_cancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.button_ok;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new Size(460, 230);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedFilters";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            this.FormClosing += new FormClosingEventHandler(this.AdvancedFilters_FormClosing);
            this.ResumeLayout(false);
        }

        private T Add<T>(T control, string name, int x, int y, int width, int height) where T : Control
        {
            control.Name = name;
            control.Location = new Point(x, y);
            control.Size = new Size(width, height);
            this.Controls.Add(control);
            return control;
        }
    }
}
