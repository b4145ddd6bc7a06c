namespace backuper_client
{
    partial class DeleteLatestVersion
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label_message = new System.Windows.Forms.Label();
            this.panel_buttons = new System.Windows.Forms.FlowLayoutPanel();
            this.button_deleteAll = new System.Windows.Forms.Button();
            this.button_manually = new System.Windows.Forms.Button();
            this.button_keepLatest = new System.Windows.Forms.Button();
            this.panel_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_message
            // 
            this.label_message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_message.Name = "label_message";
            this.label_message.Padding = new System.Windows.Forms.Padding(12);
            this.label_message.TabIndex = 0;
            this.label_message.Text = "DLVMessage";
            // 
            // panel_buttons
            // 
            this.panel_buttons.AutoSize = true;
            this.panel_buttons.Controls.Add(this.button_deleteAll);
            this.panel_buttons.Controls.Add(this.button_manually);
            this.panel_buttons.Controls.Add(this.button_keepLatest);
            this.panel_buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_buttons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panel_buttons.Name = "panel_buttons";
            this.panel_buttons.Padding = new System.Windows.Forms.Padding(6);
            this.panel_buttons.TabIndex = 1;
            // 
            // button_deleteAll
            // 
            this.button_deleteAll.AutoSize = true;
            this.button_deleteAll.MinimumSize = new System.Drawing.Size(90, 23);
            this.button_deleteAll.Name = "button_deleteAll";
            this.button_deleteAll.TabIndex = 2;
            this.button_deleteAll.Text = "DLVDeleteAll";
            this.button_deleteAll.UseVisualStyleBackColor = true;
            this.button_deleteAll.Click += new System.EventHandler(this.button_deleteAll_Click);
            // 
            // button_manually
            // 
            this.button_manually.AutoSize = true;
            this.button_manually.MinimumSize = new System.Drawing.Size(90, 23);
            this.button_manually.Name = "button_manually";
            this.button_manually.TabIndex = 1;
            this.button_manually.Text = "DLVChooseManually";
            this.button_manually.UseVisualStyleBackColor = true;
            this.button_manually.Click += new System.EventHandler(this.button_manually_Click);
            // 
            // button_keepLatest
            // 
            this.button_keepLatest.AutoSize = true;
            this.button_keepLatest.MinimumSize = new System.Drawing.Size(90, 23);
            this.button_keepLatest.Name = "button_keepLatest";
            this.button_keepLatest.TabIndex = 0;
            this.button_keepLatest.Text = "DLVKeepLatest";
            this.button_keepLatest.UseVisualStyleBackColor = true;
            this.button_keepLatest.Click += new System.EventHandler(this.button_keepLatest_Click);
            // 
            // DeleteLatestVersion
            // 
            this.AcceptButton = this.button_keepLatest;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_manually;
            this.ClientSize = new System.Drawing.Size(440, 150);
            this.Controls.Add(this.label_message);
            this.Controls.Add(this.panel_buttons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteLatestVersion";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DLVText";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DeleteLatestVersion_FormClosed);
            this.panel_buttons.ResumeLayout(false);
            this.panel_buttons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_message;
        private System.Windows.Forms.FlowLayoutPanel panel_buttons;
        private System.Windows.Forms.Button button_deleteAll;
        private System.Windows.Forms.Button button_manually;
        private System.Windows.Forms.Button button_keepLatest;
    }
}
