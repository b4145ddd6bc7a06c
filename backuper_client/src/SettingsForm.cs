using System;
using System.Drawing;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// The user-facing settings. Values are written to Config.Cfg.Settings and saved only on OK;
    /// the login and password are changed through SettingsFormLoginPass, which writes them back
    /// through SFUserLogin and SFUserPass. With ProtectSettingsForm the account password is asked
    /// first, and a wrong one closes the dialog.
    /// </summary>
    class SettingsForm : Form
    {
        private Main main;

        private GroupBox groupBox_account;
        private Label label_login;
        private TextBox textBox_login;
        private Button button_changeLogin;
        private Label label_pass;
        private TextBox textBox_pass;
        private Button button_changePass;

        private GroupBox groupBox_general;
        private CheckBox checkBox_autoStart;
        private CheckBox checkBox_showTrayTips;
        private CheckBox checkBox_doNotShowTrayMsgPanel;
        private Label label_language;
        private ComboBox comboBox_language;
        private Label label_logSize;
        private NumericUpDown numericUpDown_logSize;

        private GroupBox groupBox_security;
        private CheckBox checkBox_protectMainWindow;
        private CheckBox checkBox_protectSettingsForm;
        private CheckBox checkBox_storeKeyOnServer;
        private CheckBox checkBox_serializeKey;

        private GroupBox groupBox_transfer;
        private Label label_speedLimit;
        private NumericUpDown numericUpDown_speedLimit;
        private Label label_lowSpeedLimit;
        private NumericUpDown numericUpDown_lowSpeedLimit;
        private Label label_inactivityTime;
        private NumericUpDown numericUpDown_inactivityTime;

        private Button button_proxy;
        private Button button_licenseKey;
        private Button button_encryptionKey;
        private Button button_ok;
        private Button button_cancel;

        private Panel panel_security;
        private Label label_security;
        private TextBox textBox_security;
        private Button button_security_ok;

        public SettingsForm(Main main)
        {
            this.main = main;
            // Controls must exist before localize and loadSettings fill them.
            InitializeComponent();
            localize();
            // Reading ChomikPass here can clear and save the password when another Windows account
            // opens the dialog.
            loadSettings();
            if (Config.Cfg.Settings.ProtectSettingsForm)
            {
                // The settings stay covered until the account password is given.
                panel_security.Visible = true;
                // The panel fills the form; BringToFront keeps it above the groups and buttons.
                panel_security.BringToFront();
                // Enter submits the password instead of saving the settings.
                this.AcceptButton = button_security_ok;
                this.ActiveControl = textBox_security;
            }
        }

        public Main SF_Main
        {
            get { return main; }
        }

        public string SFUserLogin
        {
            get { return textBox_login.Text; }
            set { textBox_login.Text = value; }
        }

        public string SFUserPass
        {
            get { return textBox_pass.Text; }
            set { textBox_pass.Text = value; }
        }

        /// <summary>
        /// Only layout, ranges and handlers are set here; all captions are set later in localize.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox_account = new GroupBox();
            this.label_login = new Label();
            this.textBox_login = new TextBox();
            this.button_changeLogin = new Button();
            this.label_pass = new Label();
            this.textBox_pass = new TextBox();
            this.button_changePass = new Button();
            this.groupBox_general = new GroupBox();
            this.checkBox_autoStart = new CheckBox();
            this.checkBox_showTrayTips = new CheckBox();
            this.checkBox_doNotShowTrayMsgPanel = new CheckBox();
            this.label_language = new Label();
            this.comboBox_language = new ComboBox();
            this.label_logSize = new Label();
            this.numericUpDown_logSize = new NumericUpDown();
            this.groupBox_security = new GroupBox();
            this.checkBox_protectMainWindow = new CheckBox();
            this.checkBox_protectSettingsForm = new CheckBox();
            this.checkBox_storeKeyOnServer = new CheckBox();
            this.checkBox_serializeKey = new CheckBox();
            this.groupBox_transfer = new GroupBox();
            this.label_speedLimit = new Label();
            this.numericUpDown_speedLimit = new NumericUpDown();
            this.label_lowSpeedLimit = new Label();
            this.numericUpDown_lowSpeedLimit = new NumericUpDown();
            this.label_inactivityTime = new Label();
            this.numericUpDown_inactivityTime = new NumericUpDown();
            this.button_proxy = new Button();
            this.button_licenseKey = new Button();
            this.button_encryptionKey = new Button();
            this.button_ok = new Button();
            this.button_cancel = new Button();
            this.panel_security = new Panel();
            this.label_security = new Label();
            this.textBox_security = new TextBox();
            this.button_security_ok = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_logSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_speedLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_lowSpeedLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_inactivityTime)).BeginInit();
            this.groupBox_account.SuspendLayout();
            this.groupBox_general.SuspendLayout();
            this.groupBox_security.SuspendLayout();
            this.groupBox_transfer.SuspendLayout();
            this.panel_security.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_account
            // 
            this.groupBox_account.Location = new Point(12, 12);
            this.groupBox_account.Size = new Size(416, 82);
            this.groupBox_account.Controls.Add(this.label_login);
            this.groupBox_account.Controls.Add(this.textBox_login);
            this.groupBox_account.Controls.Add(this.button_changeLogin);
            this.groupBox_account.Controls.Add(this.label_pass);
            this.groupBox_account.Controls.Add(this.textBox_pass);
            this.groupBox_account.Controls.Add(this.button_changePass);
            this.label_login.Location = new Point(12, 23);
            this.label_login.Size = new Size(100, 18);
            this.textBox_login.Location = new Point(115, 20);
            this.textBox_login.Size = new Size(190, 20);
            this.textBox_login.ReadOnly = true;
            this.button_changeLogin.Location = new Point(315, 18);
            this.button_changeLogin.Size = new Size(90, 23);
            this.button_changeLogin.Click += new EventHandler(this.button_changeLogin_Click);
            this.label_pass.Location = new Point(12, 51);
            this.label_pass.Size = new Size(100, 18);
            this.textBox_pass.Location = new Point(115, 48);
            this.textBox_pass.Size = new Size(190, 20);
            this.textBox_pass.ReadOnly = true;
            this.textBox_pass.PasswordChar = '*';
            this.button_changePass.Location = new Point(315, 46);
            this.button_changePass.Size = new Size(90, 23);
            this.button_changePass.Click += new EventHandler(this.button_changePass_Click);
            // 
            // groupBox_general
            // 
            this.groupBox_general.Location = new Point(12, 100);
            this.groupBox_general.Size = new Size(416, 150);
            this.groupBox_general.Controls.Add(this.checkBox_autoStart);
            this.groupBox_general.Controls.Add(this.checkBox_showTrayTips);
            this.groupBox_general.Controls.Add(this.checkBox_doNotShowTrayMsgPanel);
            this.groupBox_general.Controls.Add(this.label_language);
            this.groupBox_general.Controls.Add(this.comboBox_language);
            this.groupBox_general.Controls.Add(this.label_logSize);
            this.groupBox_general.Controls.Add(this.numericUpDown_logSize);
            this.checkBox_autoStart.Location = new Point(12, 18);
            this.checkBox_autoStart.Size = new Size(395, 22);
            this.checkBox_showTrayTips.Location = new Point(12, 42);
            this.checkBox_showTrayTips.Size = new Size(395, 22);
            this.checkBox_doNotShowTrayMsgPanel.Location = new Point(12, 66);
            this.checkBox_doNotShowTrayMsgPanel.Size = new Size(395, 22);
            this.label_language.Location = new Point(12, 95);
            this.label_language.Size = new Size(250, 18);
            this.comboBox_language.Location = new Point(275, 92);
            this.comboBox_language.Size = new Size(130, 21);
            this.comboBox_language.DropDownStyle = ComboBoxStyle.DropDownList;
            // Each language is named in its own language; the index is the one loadSettings and
            // button_ok_Click use (0 English, 1 Polish).
            this.comboBox_language.Items.AddRange(new object[] { "English", "Polski" });
            this.label_logSize.Location = new Point(12, 122);
            this.label_logSize.Size = new Size(250, 18);
            this.numericUpDown_logSize.Location = new Point(275, 119);
            this.numericUpDown_logSize.Size = new Size(130, 20);
            this.numericUpDown_logSize.Minimum = 1;
            this.numericUpDown_logSize.Maximum = 1048576;
            // 
            // groupBox_security
            // 
            this.groupBox_security.Location = new Point(12, 256);
            this.groupBox_security.Size = new Size(416, 118);
            this.groupBox_security.Controls.Add(this.checkBox_protectMainWindow);
            this.groupBox_security.Controls.Add(this.checkBox_protectSettingsForm);
            this.groupBox_security.Controls.Add(this.checkBox_storeKeyOnServer);
            this.groupBox_security.Controls.Add(this.checkBox_serializeKey);
            this.checkBox_protectMainWindow.Location = new Point(12, 18);
            this.checkBox_protectMainWindow.Size = new Size(395, 22);
            this.checkBox_protectSettingsForm.Location = new Point(12, 42);
            this.checkBox_protectSettingsForm.Size = new Size(395, 22);
            this.checkBox_storeKeyOnServer.Location = new Point(12, 66);
            this.checkBox_storeKeyOnServer.Size = new Size(395, 22);
            this.checkBox_serializeKey.Location = new Point(12, 90);
            this.checkBox_serializeKey.Size = new Size(395, 22);
            // 
            // groupBox_transfer
            // 
            this.groupBox_transfer.Location = new Point(12, 380);
            this.groupBox_transfer.Size = new Size(416, 100);
            this.groupBox_transfer.Controls.Add(this.label_speedLimit);
            this.groupBox_transfer.Controls.Add(this.numericUpDown_speedLimit);
            this.groupBox_transfer.Controls.Add(this.label_lowSpeedLimit);
            this.groupBox_transfer.Controls.Add(this.numericUpDown_lowSpeedLimit);
            this.groupBox_transfer.Controls.Add(this.label_inactivityTime);
            this.groupBox_transfer.Controls.Add(this.numericUpDown_inactivityTime);
            this.label_speedLimit.Location = new Point(12, 22);
            this.label_speedLimit.Size = new Size(250, 18);
            this.numericUpDown_speedLimit.Location = new Point(275, 19);
            this.numericUpDown_speedLimit.Size = new Size(130, 20);
            this.numericUpDown_speedLimit.Maximum = 1000000;
            this.label_lowSpeedLimit.Location = new Point(12, 48);
            this.label_lowSpeedLimit.Size = new Size(250, 18);
            this.numericUpDown_lowSpeedLimit.Location = new Point(275, 45);
            this.numericUpDown_lowSpeedLimit.Size = new Size(130, 20);
            this.numericUpDown_lowSpeedLimit.Maximum = 1000000;
            this.label_inactivityTime.Location = new Point(12, 74);
            this.label_inactivityTime.Size = new Size(250, 18);
            this.numericUpDown_inactivityTime.Location = new Point(275, 71);
            this.numericUpDown_inactivityTime.Size = new Size(130, 20);
            this.numericUpDown_inactivityTime.Maximum = 1440;
            // 
            // buttons
            // 
            this.button_proxy.Location = new Point(12, 490);
            this.button_proxy.Size = new Size(130, 23);
            this.button_proxy.Click += new EventHandler(this.button_proxy_Click);
            this.button_licenseKey.Location = new Point(155, 490);
            this.button_licenseKey.Size = new Size(130, 23);
            this.button_licenseKey.Click += new EventHandler(this.button_licenseKey_Click);
            this.button_encryptionKey.Location = new Point(298, 490);
            this.button_encryptionKey.Size = new Size(130, 23);
            this.button_encryptionKey.Click += new EventHandler(this.button_encryptionKey_Click);
            this.button_ok.Location = new Point(272, 528);
            this.button_ok.Size = new Size(75, 23);
            this.button_ok.Click += new EventHandler(this.button_ok_Click);
            this.button_cancel.Location = new Point(353, 528);
            this.button_cancel.Size = new Size(75, 23);
            this.button_cancel.DialogResult = DialogResult.Cancel;
            // 
            // panel_security (covers the settings while the password is asked)
            // 
            this.panel_security.Dock = DockStyle.Fill;
            this.panel_security.Visible = false;
            this.panel_security.Controls.Add(this.label_security);
            this.panel_security.Controls.Add(this.textBox_security);
            this.panel_security.Controls.Add(this.button_security_ok);
            this.label_security.Location = new Point(40, 200);
            this.label_security.Size = new Size(360, 36);
            this.textBox_security.Location = new Point(40, 240);
            this.textBox_security.Size = new Size(270, 20);
            this.textBox_security.PasswordChar = '*';
            this.button_security_ok.Location = new Point(320, 238);
            this.button_security_ok.Size = new Size(80, 23);
            this.button_security_ok.Click += new EventHandler(this.button_security_ok_Click);
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.button_ok;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new Size(440, 563);
            this.Controls.Add(this.panel_security);
            this.Controls.Add(this.groupBox_account);
            this.Controls.Add(this.groupBox_general);
            this.Controls.Add(this.groupBox_security);
            this.Controls.Add(this.groupBox_transfer);
            this.Controls.Add(this.button_proxy);
            this.Controls.Add(this.button_licenseKey);
            this.Controls.Add(this.button_encryptionKey);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_logSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_speedLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_lowSpeedLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_inactivityTime)).EndInit();
            this.groupBox_account.ResumeLayout(false);
            this.groupBox_general.ResumeLayout(false);
            this.groupBox_security.ResumeLayout(false);
            this.groupBox_transfer.ResumeLayout(false);
            this.panel_security.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs once per dialog, so a language chosen on OK changes these captions only when the
        /// dialog is next opened.
        /// </summary>
        private void localize()
        {
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("SF_title");
            groupBox_account.Text = Config.Cfg.RM.GetString("SF_groupAccount");
            label_login.Text = Config.Cfg.RM.GetString("AccCreator_username");
            label_pass.Text = Config.Cfg.RM.GetString("SFlabel2");
            button_changeLogin.Text = Config.Cfg.RM.GetString("SF_btnChange");
            button_changePass.Text = Config.Cfg.RM.GetString("SF_btnChange");
            groupBox_general.Text = Config.Cfg.RM.GetString("SF_groupGeneral");
            checkBox_autoStart.Text = Config.Cfg.RM.GetString("SF_autoStart");
            checkBox_showTrayTips.Text = Config.Cfg.RM.GetString("SF_showTrayTips");
            checkBox_doNotShowTrayMsgPanel.Text = Config.Cfg.RM.GetString("SF_doNotShowTrayMsgPanel");
            label_language.Text = Config.Cfg.RM.GetString("SF_language");
            label_logSize.Text = Config.Cfg.RM.GetString("SF_logSize");
            groupBox_security.Text = Config.Cfg.RM.GetString("SF_groupSecurity");
            checkBox_protectMainWindow.Text = Config.Cfg.RM.GetString("SF_protectMainWindow");
            checkBox_protectSettingsForm.Text = Config.Cfg.RM.GetString("SF_protectSettingsForm");
            checkBox_storeKeyOnServer.Text = Config.Cfg.RM.GetString("SF_storeKeyCheck");
            checkBox_serializeKey.Text = Config.Cfg.RM.GetString("SF_serializeKey");
            groupBox_transfer.Text = Config.Cfg.RM.GetString("SF_groupTransfer");
            label_speedLimit.Text = Config.Cfg.RM.GetString("SF_speedLimit");
            label_lowSpeedLimit.Text = Config.Cfg.RM.GetString("SF_lowSpeedLimit");
            label_inactivityTime.Text = Config.Cfg.RM.GetString("SF_inactivityTime");
            button_proxy.Text = Config.Cfg.RM.GetString("SF_btnProxy");
            button_licenseKey.Text = Config.Cfg.RM.GetString("linkLabel_licenseKey");
            button_encryptionKey.Text = Config.Cfg.RM.GetString("SF_btnEncryptionKey");
            button_ok.Text = "OK";
            button_cancel.Text = Config.Cfg.RM.GetString("Cancel");
            label_security.Text = Config.Cfg.RM.GetString("SF_protect_prompt");
            button_security_ok.Text = "OK";
        }

        /// <summary>
        /// Fills the controls from the current settings; nothing is written back until OK.
        /// </summary>
        private void loadSettings()
        {
            Settings s = Config.Cfg.Settings;
            textBox_login.Text = s.ChomikName;
            textBox_pass.Text = s.ChomikPass;
            checkBox_autoStart.Checked = s.AutoStart;
            checkBox_showTrayTips.Checked = s.ShowTrayToolTip;
            checkBox_doNotShowTrayMsgPanel.Checked = s.DoNotShowTrayMsgPanel;
            // Default maps to the Polish culture (Language.getCultureInfoFromLanguageString), so it
            // shows as Polish.
            comboBox_language.SelectedIndex = s.Language.getCurrentLanguageString() == LanguageString.English ? 0 : 1;
            // NumericUpDown.Value throws outside Minimum..Maximum, so stored values are clamped: a
            // LogSize of 0 shows as 1, and 2000000 as 1048576.
            numericUpDown_logSize.Value = Math.Max(numericUpDown_logSize.Minimum, Math.Min(numericUpDown_logSize.Maximum, s.LogSize));
            checkBox_protectMainWindow.Checked = s.ProtectMainWindow;
            checkBox_protectSettingsForm.Checked = s.ProtectSettingsForm;
            checkBox_storeKeyOnServer.Checked = s.StoreCipherKeyOnServer;
            checkBox_serializeKey.Checked = s.SerializeCipherKey;
            // These controls keep the default Minimum of 0, so a negative stored value shows as 0.
            numericUpDown_speedLimit.Value = Math.Max(0, Math.Min(numericUpDown_speedLimit.Maximum, s.SpeedLimit));
            numericUpDown_lowSpeedLimit.Value = Math.Max(0, Math.Min(numericUpDown_lowSpeedLimit.Maximum, s.LowSpeedLimit));
            numericUpDown_inactivityTime.Value = Math.Max(0, Math.Min(numericUpDown_inactivityTime.Maximum, s.InactivityTime));
        }

        /// <summary>
        /// Login and password are not written here.
        /// </summary>
        private void button_ok_Click(object sender, EventArgs e)
        {
            Settings s = Config.Cfg.Settings;
            s.AutoStart = checkBox_autoStart.Checked;
            s.ShowTrayToolTip = checkBox_showTrayTips.Checked;
            s.DoNotShowTrayMsgPanel = checkBox_doNotShowTrayMsgPanel.Checked;
            s.LogSize = (int)numericUpDown_logSize.Value;
            s.ProtectMainWindow = checkBox_protectMainWindow.Checked;
            s.ProtectSettingsForm = checkBox_protectSettingsForm.Checked;
            s.StoreCipherKeyOnServer = checkBox_storeKeyOnServer.Checked;
            if (s.SerializeCipherKey != checkBox_serializeKey.Checked)
            {
                // CipherKey reads the copy the flag selects (on disk or in memory only), so the
                // key is moved to the new one; the setter also wipes the disk copy when it is
                // turned off.
                byte[] key = s.CipherKey;
                s.SerializeCipherKey = checkBox_serializeKey.Checked;
                // With the flag off, the memory-only copy is null until a key is set after
                // loading, and then there is nothing to move.
                if (key != null)
                    s.CipherKey = key;
            }
            s.SpeedLimit = (int)numericUpDown_speedLimit.Value;
            s.LowSpeedLimit = (int)numericUpDown_lowSpeedLimit.Value;
            s.InactivityTime = (int)numericUpDown_inactivityTime.Value;

            LanguageString lang = comboBox_language.SelectedIndex == 0 ? LanguageString.English : LanguageString.Polish;
            // Anything but English counts as Polish, as in the combo box, so Default with Polish
            // selected is not taken as a change.
            LanguageString oldLang = s.Language.getCurrentLanguageString() == LanguageString.English ? LanguageString.English : LanguageString.Polish;
            if (lang != oldLang)
            {
                // MainWindow re-localizes when it sees another UI culture after this dialog.
                s.Language.setCurrentLanguage(lang);
                // Only this thread's UI culture changes.
                System.Threading.Thread.CurrentThread.CurrentUICulture = s.Language.getCurrentCultureInfo();
            }

            Config.Cfg.saveSettings();
            // The new limits act on a running transfer at once.
            main.changeSpeedLimit();
            main.changeLowSpeedLimit();
            // Setting DialogResult before Close lets the caller see OK; Cancel closes through its
            // own DialogResult without writing anything.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void button_security_ok_Click(object sender, EventArgs e)
        {
            // An exact, case-sensitive match with ChomikPass is required.
            if (textBox_security.Text == Config.Cfg.Settings.ChomikPass)
            {
                panel_security.Visible = false;
                // Enter saves the settings again once the panel is gone.
                this.AcceptButton = button_ok;
            }
            else
            {
                MessageBox.Show(Config.Cfg.RM.GetString("SF_protect_wrong"), "Auto-Backup", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Closing without a DialogResult makes ShowDialog report Cancel, and nothing is
                // saved.
                Close();
            }
        }

        private void button_changeLogin_Click(object sender, EventArgs e)
        {
            // using disposes the child once its modal dialog closes.
            using (SettingsFormLoginPass f = new SettingsFormLoginPass(this, SettingsFormLoginPass.ToChange.Login))
            {
                f.ShowDialog(this);
            }
        }

        private void button_changePass_Click(object sender, EventArgs e)
        {
            using (SettingsFormLoginPass f = new SettingsFormLoginPass(this, SettingsFormLoginPass.ToChange.Password))
            {
                f.ShowDialog(this);
            }
        }

        private void button_proxy_Click(object sender, EventArgs e)
        {
            using (ProxySettingsForm f = new ProxySettingsForm())
            {
                f.ShowDialog(this);
            }
        }

        private void button_licenseKey_Click(object sender, EventArgs e)
        {
            using (LicenseKeyForm f = new LicenseKeyForm(main))
            {
                f.ShowDialog(this);
            }
        }

        private void button_encryptionKey_Click(object sender, EventArgs e)
        {
            using (EncryptionKey f = new EncryptionKey(main))
            {
                f.ShowDialog(this);
            }
        }
    }
}
