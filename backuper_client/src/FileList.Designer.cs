namespace backuper_client
{
    partial class FileList
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBox_files;
        private System.Windows.Forms.Button button_close;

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
            this.listBox_files = new System.Windows.Forms.ListBox();
            this.button_close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.listBox_files.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listBox_files.HorizontalScrollbar = true;
            this.listBox_files.IntegralHeight = false;
            this.listBox_files.Location = new System.Drawing.Point(8, 8);
            this.listBox_files.Name = "listBox_files";
            this.listBox_files.Size = new System.Drawing.Size(584, 390);
            this.button_close.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button_close.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_close.Location = new System.Drawing.Point(502, 406);
            this.button_close.Name = "button_close";
            this.button_close.Size = new System.Drawing.Size(90, 26);
            this.AcceptButton = this.button_close;
            this.CancelButton = this.button_close;
            this.ClientSize = new System.Drawing.Size(600, 440);
            this.Controls.Add(this.listBox_files);
            this.Controls.Add(this.button_close);
            this.MinimizeBox = false;
            this.Name = "FileList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
