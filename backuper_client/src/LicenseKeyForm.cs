/*
 * Collects a 25-character key typed into five 5-character boxes and sends it to
 * AutoBackupWebService with the account name and a hash built from both. Shared TextChanged, Leave
 * and Enter handlers colour each box by whether it holds exactly five characters, and move focus
 * on once a box is full. The OK handler checks all five lengths again, calls updateAP, and on
 * result 1 refreshes limits through the Main given to the constructor and closes. Every other
 * outcome shows a message and leaves the form open for another try.
 */
namespace backuper_client
{
    using backuper_client.pl.auto_backup.main;
    using AutoBackupUnInstallQuestion;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Net;
    using System.Text;
    using System.Windows.Forms;

    internal class LicenseKeyForm : Form
    {
        /// <summary>
        /// Supplies FileSender, whose limits are refreshed only after the server accepts the key.
        /// </summary>
        private Main main;
        private IContainer components;
        private Panel panel_licenseKey;
        private Label label_panel_licenseKey;
        private TextBox textBox_k5;
        private TextBox textBox_k4;
        private TextBox textBox_k3;
        private TextBox textBox_k2;
        private TextBox textBox_k1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        /// <summary>
        /// Fixed suffix appended to the account name and key before hashing, so the hash sent with
        /// the key depends on all three.
        /// </summary>
        private static readonly string AccountCreatorTekst = "AccountCreator";
        private Button buttonOK;
        private Button button_cancel;

        public LicenseKeyForm(Main main)
        {
            this.InitializeComponent();
            this.main = main;
            this.localize();
        }

        private void localize()
        {
            base.Text = Config.Cfg.RM.GetString("linkLabel_licenseKey");
            this.button_cancel.Text = Config.Cfg.RM.GetString("Cancel");
            base.Icon = Icons.backuper;
            this.label_panel_licenseKey.Text = Config.Cfg.RM.GetString("AccCreator_label_panel_licenseKey");
        }

        private void validateTxtBoxKey_Leave(object sender, EventArgs e)
        {
            // Runs when focus leaves a box: text shorter than five characters is flagged in
            // MistyRose, while a full box keeps the accepted colour. MaxLength 5 rules out longer
            // text.
            if (((TextBox) sender).Text.Length != 5)
            {
                ((TextBox) sender).BackColor = Color.MistyRose;
            }
            else
            {
                ((TextBox) sender).BackColor = Color.FromArgb(230, 0xf5, 0xcd);
            }
        }

        private void validateTxtBoxKey_TextChanged(object sender, EventArgs e)
        {
            // Reaching five characters marks the box accepted and jumps to the next control in tab
            // order, so the key can be typed straight through; tab indexes 0 to 4 order the boxes
            // k1 to k5. Shorter text resets to white, because MistyRose is applied only on
            // leaving.
            if (((TextBox) sender).Text.Length == 5)
            {
                ((TextBox) sender).BackColor = Color.FromArgb(230, 0xf5, 0xcd);
                base.SelectNextControl((TextBox) sender, true, true, true, true);
            }
            else
            {
                ((TextBox) sender).BackColor = Color.White;
            }
        }

        /// <summary>
        /// Selecting all on entry lets a jump into an already full box overwrite its text instead
        /// of being blocked by MaxLength.
        /// </summary>
        private void validateTxtBoxKey_Enter(object sender, EventArgs e)
        {
            ((TextBox) sender).SelectAll();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Repeats the length check because a box may never have been entered or left; pressing
            // Enter also lands here, since OK is the AcceptButton.
            if ((((this.textBox_k1.Text.Length != 5) || (this.textBox_k2.Text.Length != 5)) || ((this.textBox_k3.Text.Length != 5) || (this.textBox_k4.Text.Length != 5))) || (this.textBox_k5.Text.Length != 5))
            {
                MessageBox.Show(Config.Cfg.RM.GetString("AccCreator_msg_wrongKey"), Config.Cfg.RM.GetString("AccCreator_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                AutoBackupWebService service = new AutoBackupWebService();
                if (Config.Cfg.Settings.UseProxy)
                {
                    service.Proxy = Config.Cfg.Settings.ProxySettings.WebProxy;
                }
                // Boxes are joined without separators, e.g. ABCDE, FGHIJ, KLMNO, PQRST, UVWXY give
                // ABCDEFGHIJKLMNOPQRSTUVWXY; CharacterCasing.Upper keeps letters upper case.
                string k = this.textBox_k1.Text + this.textBox_k2.Text + this.textBox_k3.Text + this.textBox_k4.Text + this.textBox_k5.Text;
                string verificationHashedInfo = Md5.count(Config.Cfg.Settings.ChomikName + k + AccountCreatorTekst);
                try
                {
                    // The call runs on the UI thread, so the form does not respond until the
                    // service answers or throws.
                    int result = service.updateAP(Config.Cfg.Settings.ChomikName.ToString(), k.ToString(), verificationHashedInfo.ToString());
                    // Result -10, any code other than 1, -1 and -2, and any exception all end in
                    // the same generic retry message with the form left open.
                    if (result != -10)
                    {
                        switch (result)
                        {
                            case 1:
                                // Only this branch refreshes limits and closes the form.
                                this.main.FileSender.updateLimits();
                                MessageBox.Show(Config.Cfg.RM.GetString("AccCreator_msg_OK"), "Auto-Backup", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                base.Close();
                                return;

                            case -1:
                                MessageBox.Show(Config.Cfg.RM.GetString("AccCreator_msg_errorCodeM4"), Config.Cfg.RM.GetString("AccCreator_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return;

                            case -2:
                                MessageBox.Show(Config.Cfg.RM.GetString("AccCreator_msg_errorCodeM5"), Config.Cfg.RM.GetString("AccCreator_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return;
                        }
                        MessageBox.Show(Config.Cfg.RM.GetString("AccCreator_msg_errorInternalErrorPleaseRepeate"), Config.Cfg.RM.GetString("AccCreator_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        MessageBox.Show(Config.Cfg.RM.GetString("AccCreator_msg_errorInternalErrorPleaseRepeate"), Config.Cfg.RM.GetString("AccCreator_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(Config.Cfg.RM.GetString("AccCreator_msg_errorInternalErrorPleaseRepeate"), Config.Cfg.RM.GetString("AccCreator_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            // The button is also the CancelButton, so pressing Escape leads here as well.
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel_licenseKey = new Panel();
            this.label_panel_licenseKey = new Label();
            this.textBox_k5 = new TextBox();
            this.textBox_k4 = new TextBox();
            this.textBox_k3 = new TextBox();
            this.textBox_k2 = new TextBox();
            this.textBox_k1 = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.buttonOK = new Button();
            this.button_cancel = new Button();
            this.panel_licenseKey.SuspendLayout();
            base.SuspendLayout();
            this.panel_licenseKey.BackColor = Color.Transparent;
            this.panel_licenseKey.Controls.Add(this.label_panel_licenseKey);
            this.panel_licenseKey.Controls.Add(this.textBox_k5);
            this.panel_licenseKey.Controls.Add(this.textBox_k4);
            this.panel_licenseKey.Controls.Add(this.textBox_k3);
            this.panel_licenseKey.Controls.Add(this.textBox_k2);
            this.panel_licenseKey.Controls.Add(this.textBox_k1);
            this.panel_licenseKey.Controls.Add(this.label1);
            this.panel_licenseKey.Controls.Add(this.label2);
            this.panel_licenseKey.Controls.Add(this.label3);
            this.panel_licenseKey.Controls.Add(this.label4);
            this.panel_licenseKey.Location = new Point(12, 12);
            this.panel_licenseKey.Name = "panel_licenseKey";
            this.panel_licenseKey.Size = new Size(0x123, 0x3a);
            this.panel_licenseKey.TabIndex = 13;
            this.label_panel_licenseKey.AutoSize = true;
            this.label_panel_licenseKey.BackColor = Color.Transparent;
            this.label_panel_licenseKey.Location = new Point(0x15, 5);
            this.label_panel_licenseKey.Name = "label_panel_licenseKey";
            this.label_panel_licenseKey.Size = new Size(0, 13);
            this.label_panel_licenseKey.TabIndex = 9;
            this.textBox_k5.CharacterCasing = CharacterCasing.Upper;
            this.textBox_k5.Location = new Point(0xe5, 0x19);
            this.textBox_k5.MaxLength = 5;
            this.textBox_k5.Name = "textBox_k5";
            this.textBox_k5.Size = new Size(0x2d, 20);
            this.textBox_k5.TabIndex = 4;
            this.textBox_k5.TextChanged += new EventHandler(this.validateTxtBoxKey_TextChanged);
            this.textBox_k5.Leave += new EventHandler(this.validateTxtBoxKey_Leave);
            this.textBox_k5.Enter += new EventHandler(this.validateTxtBoxKey_Enter);
            this.textBox_k4.CharacterCasing = CharacterCasing.Upper;
            this.textBox_k4.Location = new Point(0xb2, 0x19);
            this.textBox_k4.MaxLength = 5;
            this.textBox_k4.Name = "textBox_k4";
            this.textBox_k4.Size = new Size(0x2d, 20);
            this.textBox_k4.TabIndex = 3;
            this.textBox_k4.TextChanged += new EventHandler(this.validateTxtBoxKey_TextChanged);
            this.textBox_k4.Leave += new EventHandler(this.validateTxtBoxKey_Leave);
            this.textBox_k4.Enter += new EventHandler(this.validateTxtBoxKey_Enter);
            this.textBox_k3.CharacterCasing = CharacterCasing.Upper;
            this.textBox_k3.Location = new Point(0x7f, 0x19);
            this.textBox_k3.MaxLength = 5;
            this.textBox_k3.Name = "textBox_k3";
            this.textBox_k3.Size = new Size(0x2d, 20);
            this.textBox_k3.TabIndex = 2;
            this.textBox_k3.TextChanged += new EventHandler(this.validateTxtBoxKey_TextChanged);
            this.textBox_k3.Leave += new EventHandler(this.validateTxtBoxKey_Leave);
            this.textBox_k3.Enter += new EventHandler(this.validateTxtBoxKey_Enter);
            this.textBox_k2.CharacterCasing = CharacterCasing.Upper;
            this.textBox_k2.Location = new Point(0x4c, 0x19);
            this.textBox_k2.MaxLength = 5;
            this.textBox_k2.Name = "textBox_k2";
            this.textBox_k2.Size = new Size(0x2d, 20);
            this.textBox_k2.TabIndex = 1;
            this.textBox_k2.TextChanged += new EventHandler(this.validateTxtBoxKey_TextChanged);
            this.textBox_k2.Leave += new EventHandler(this.validateTxtBoxKey_Leave);
            this.textBox_k2.Enter += new EventHandler(this.validateTxtBoxKey_Enter);
            this.textBox_k1.CharacterCasing = CharacterCasing.Upper;
            this.textBox_k1.Location = new Point(0x18, 0x19);
            this.textBox_k1.MaxLength = 5;
            this.textBox_k1.Name = "textBox_k1";
            this.textBox_k1.Size = new Size(0x2d, 20);
            this.textBox_k1.TabIndex = 0;
            this.textBox_k1.TextChanged += new EventHandler(this.validateTxtBoxKey_TextChanged);
            this.textBox_k1.Leave += new EventHandler(this.validateTxtBoxKey_Leave);
            this.textBox_k1.Enter += new EventHandler(this.validateTxtBoxKey_Enter);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x44, 0x1c);
            this.label1.Name = "label1";
            this.label1.Size = new Size(10, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "-";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(0x76, 0x1c);
            this.label2.Name = "label2";
            this.label2.Size = new Size(10, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "-";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(170, 0x1c);
            this.label3.Name = "label3";
            this.label3.Size = new Size(10, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "-";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(0xdd, 0x1c);
            this.label4.Name = "label4";
            this.label4.Size = new Size(10, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "-";
            this.buttonOK.Location = new Point(0x41, 0x4c);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(0x4b, 0x17);
            this.buttonOK.TabIndex = 14;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.button_cancel.DialogResult = DialogResult.Cancel;
            this.button_cancel.Location = new Point(0xb9, 0x4c);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new Size(0x4b, 0x17);
            this.button_cancel.TabIndex = 15;
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new EventHandler(this.button_cancel_Click);
            base.AcceptButton = this.buttonOK;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.button_cancel;
            base.ClientSize = new Size(0x144, 0x7b);
            base.Controls.Add(this.button_cancel);
            base.Controls.Add(this.buttonOK);
            base.Controls.Add(this.panel_licenseKey);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "LicenseKeyForm";
            base.SizeGripStyle = SizeGripStyle.Hide;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "LicenseKeyForm";
            this.panel_licenseKey.ResumeLayout(false);
            this.panel_licenseKey.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
