/*
 * Keeps a language choice and a login/password pair in the shared Config.Cfg.Settings and writes
 * each change to disk with saveSettings. A language change takes effect on its own, before OK is
 * pressed: it switches the thread's UI culture and relabels the dialog through localize. OK asks
 * main.FileSender.loginCheckLR, reports the outcome in a message box, and stores the account only
 * when the result is accepted. After that it may open the key dialog. noCipherKey reads only the
 * shared settings, so it needs no form instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Shown by MainWindow on the first run: the language and the account. The login and password
    /// are checked with the service; the results that SettingsFormLoginPass also accepts are
    /// stored and saved. When no cipher key is known yet, the encryption key dialog follows.
    /// </summary>
    class FirstRunSettingsForm : Form
    {
        /// <summary>
        /// Handed on to the login check and to the EncryptionKey dialog; the form never replaces
        /// it.
        /// </summary>
        private Main main;

        private Label label_info;
        private Label label_language;
        private ComboBox comboBox_language;
        private Label label_login;
        private TextBox textBox_login;
        private Label label_pass;
        private TextBox textBox_pass;
        private Button button_ok;
        private Button button_cancel;

        public FirstRunSettingsForm(Main main)
        {
            this.main = main;
            InitializeComponent();
            // Each language is named in its own language (0 English, 1 Polish); Default maps to
            // the Polish culture, so it shows as Polish.
            comboBox_language.Items.Add("English");
            comboBox_language.Items.Add("Polski");
            comboBox_language.SelectedIndex = Config.Cfg.Settings.Language.getCurrentLanguageString() == LanguageString.English ? 0 : 1;
            // The handler is attached after SelectedIndex is set, so the initial selection does
            // not fire it and save settings.
            comboBox_language.SelectedIndexChanged += new EventHandler(this.comboBox_language_SelectedIndexChanged);
            // The stored login is filled in, but the password box starts empty, so the password
            // must be typed again.
            textBox_login.Text = Config.Cfg.Settings.ChomikName;
            localize();
        }

        /// <summary>
        /// OK has no DialogResult, so clicking it leaves the form open until button_ok_Click sets
        /// one. Cancel and Escape close the form with Cancel without running any handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_info = new Label();
            this.label_language = new Label();
            this.comboBox_language = new ComboBox();
            this.label_login = new Label();
            this.textBox_login = new TextBox();
            this.label_pass = new Label();
            this.textBox_pass = new TextBox();
            this.button_ok = new Button();
            this.button_cancel = new Button();
            this.SuspendLayout();
            this.label_info.Location = new Point(12, 12);
            this.label_info.Size = new Size(356, 48);
            this.label_language.Location = new Point(12, 72);
            this.label_language.Size = new Size(120, 18);
            this.comboBox_language.Location = new Point(140, 69);
            this.comboBox_language.Size = new Size(228, 21);
            this.comboBox_language.DropDownStyle = ComboBoxStyle.DropDownList;
            this.label_login.Location = new Point(12, 106);
            this.label_login.Size = new Size(120, 18);
            this.textBox_login.Location = new Point(140, 103);
            this.textBox_login.Size = new Size(228, 20);
            this.label_pass.Location = new Point(12, 136);
            this.label_pass.Size = new Size(120, 18);
            this.textBox_pass.Location = new Point(140, 133);
            this.textBox_pass.Size = new Size(228, 20);
            this.textBox_pass.PasswordChar = '*';
            this.button_ok.Location = new Point(188, 172);
            this.button_ok.Size = new Size(90, 23);
            this.button_ok.Click += new EventHandler(this.button_ok_Click);
            this.button_cancel.Location = new Point(284, 172);
            this.button_cancel.Size = new Size(84, 23);
            this.button_cancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.button_ok;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new Size(380, 207);
            this.Controls.Add(this.label_info);
            this.Controls.Add(this.label_language);
            this.Controls.Add(this.comboBox_language);
            this.Controls.Add(this.label_login);
            this.Controls.Add(this.textBox_login);
            this.Controls.Add(this.label_pass);
            this.Controls.Add(this.textBox_pass);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirstRunSettingsForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Every visible text is read at the current UI culture, so calling this again after a
        /// culture switch relabels the whole dialog.
        /// </summary>
        private void localize()
        {
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("FRS_title");
            label_info.Text = Config.Cfg.RM.GetString("FRS_info");
            label_language.Text = Config.Cfg.RM.GetString("SF_language");
            label_login.Text = Config.Cfg.RM.GetString("AccCreator_username");
            label_pass.Text = Config.Cfg.RM.GetString("SFlabel2");
            button_ok.Text = Config.Cfg.RM.GetString("FRS_btnLogin");
            button_cancel.Text = Config.Cfg.RM.GetString("Cancel");
        }

        /// <summary>
        /// The language acts at once: MainWindow re-localizes when it sees another UI culture after
        /// this dialog.
        /// </summary>
        private void comboBox_language_SelectedIndexChanged(object sender, EventArgs e)
        {
            Config.Cfg.Settings.Language.setCurrentLanguage(comboBox_language.SelectedIndex == 0 ? LanguageString.English : LanguageString.Polish);
            // The language is set first because getCurrentCultureInfo reads it, and the culture is
            // set before localize so that GetString returns the new language's texts.
            System.Threading.Thread.CurrentThread.CurrentUICulture = Config.Cfg.Settings.Language.getCurrentCultureInfo();
            Config.Cfg.saveSettings();
            localize();
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            // Only the login is trimmed; spaces in the password are kept as typed.
            string login = textBox_login.Text.Trim();
            string pass = textBox_pass.Text;
            LoginResult lr;
            Cursor = Cursors.WaitCursor;
            try
            {
                lr = main.FileSender.loginCheckLR(login, pass);
            }
            catch (Exception)
            {
                // Any exception counts as a connection failure. Nothing is stored and the form
                // stays open for another try.
                MessageBox.Show(Config.Cfg.RM.GetString("SFLCConnFailed"), "Auto-Backup", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            finally
            {
                // Restored in finally, so the cursor resets even on the early return after an
                // exception.
                Cursor = Cursors.Default;
            }

            // The same four results that SettingsFormLoginPass stores: the service knows the
            // account, even if the account itself is limited.
            bool accepted = lr == LoginResult.Success || lr == LoginResult.AccountNotActivated
                || lr == LoginResult.BusinessAccountBanned || lr == LoginResult.BusinessAccountBlocked;
            // Every result gets a message. For example, Failure shows SFLCAuthFailed with an
            // exclamation icon and returns, so the stored settings stay unchanged.
            MessageBox.Show(loginResultText(lr), "Auto-Backup", MessageBoxButtons.OK, accepted ? MessageBoxIcon.Information : MessageBoxIcon.Exclamation);
            if (!accepted)
                return;

            // The credentials are stored only after an accepted result, so a rejected login never
            // overwrites them.
            Config.Cfg.Settings.ChomikName = login;
            Config.Cfg.Settings.ChomikPass = pass;
            Config.Cfg.saveSettings();

            // The key is checked with the service under the account just stored.
            if (noCipherKey())
            {
                using (EncryptionKey ek = new EncryptionKey(main))
                {
                    // Whatever the key dialog returns, this dialog still ends with OK.
                    ek.ShowDialog(this);
                }
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private static string loginResultText(LoginResult lr)
        {
            switch (lr)
            {
                case LoginResult.Success: return Config.Cfg.RM.GetString("SFLCAuthOK");
                case LoginResult.Failure: return Config.Cfg.RM.GetString("SFLCAuthFailed");
                case LoginResult.VersionTooOld: return Config.Cfg.RM.GetString("VersionToOldShort");
                case LoginResult.AccountNotActivated: return Config.Cfg.RM.GetString("SFLCAuthOKAccountNotActivated");
                case LoginResult.BusinessAccountBanned: return Config.Cfg.RM.GetString("SFLCAuthOKBusinessAccountBanned");
                case LoginResult.BusinessAccountBlocked: return Config.Cfg.RM.GetString("SFLCAuthOKBusinessAccountBlocked");
                // Any result not listed above, including values added to LoginResult later, shows
                // MainServerError.
                default: return Config.Cfg.RM.GetString("MainServerError");
            }
        }

        /// <summary>
        /// No key is known while the key Settings.CipherKey selects is missing (the in-memory copy
        /// is not serialized) or still all zero bytes, as Settings creates it.
        /// </summary>
        internal static bool noCipherKey()
        {
            byte[] key = Config.Cfg.Settings.CipherKey;
            if (key == null)
                return true;
            // A non-empty key with any non-zero byte counts as known. For example, {0, 5} returns
            // false at the second byte, while {0, 0} or an empty array falls through to true.
            foreach (byte b in key)
            {
                if (b != 0)
                    return false;
            }
            return true;
        }
    }
}
