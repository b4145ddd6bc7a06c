/*
 * Lets the user change the stored account login or password, as picked by ToChange, and saves the
 * new value only after the server accepts it. When the form is first shown, prepare fills both
 * boxes from the settings, enables only the box being changed and opens the matching change page
 * in the browser. OK starts a worker thread that calls FileSender.loginCheckLR and hands the
 * outcome back to the UI thread through Invoke. loginDBCheckD displays it and, for outcomes
 * counted as a valid login, writes name and password to Config and to the calling SettingsForm if
 * there is one, saves and closes.
 */
namespace backuper_client
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    internal class SettingsFormLoginPass : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private TextBox chomikPassTbx;
        private Label label_login;
        private Label chomikCheckLabel;
        private TextBox chomikLoginTbx;
        private Label label_pass;
        private Button buttonOK;
        private Button buttonCancel;
        private Label label_info;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label_na_stronie;
        private Label label_url;
        /// <summary>
        /// Worker running loginDBCheck; its ThreadState is checked before each Invoke, so no result
        /// is posted once an abort has been requested.
        /// </summary>
        private System.Threading.Thread thread;

        /// <summary>
        /// Null when the Main-only constructor is used; every write to it is guarded by a null
        /// check.
        /// </summary>
        private SettingsForm sf;
        private Main main;
        /// <summary>
        /// Decides which box is editable, which page opens and which title and labels are shown.
        /// </summary>
        private ToChange action;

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
            this.groupBox1 = new GroupBox();
            this.chomikPassTbx = new TextBox();
            this.label_login = new Label();
            this.chomikCheckLabel = new Label();
            this.chomikLoginTbx = new TextBox();
            this.label_pass = new Label();
            this.label_info = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.label_na_stronie = new Label();
            this.label_url = new Label();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            base.SuspendLayout();
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.chomikPassTbx);
            this.groupBox1.Controls.Add(this.label_login);
            this.groupBox1.Controls.Add(this.chomikCheckLabel);
            this.groupBox1.Controls.Add(this.chomikLoginTbx);
            this.groupBox1.Controls.Add(this.label_pass);
            this.groupBox1.Location = new Point(12, 0x3b);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x145, 0x88);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.chomikPassTbx.Enabled = false;
            this.chomikPassTbx.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 2);
            this.chomikPassTbx.Location = new Point(0x12, 0x53);
            this.chomikPassTbx.Name = "chomikPassTbx";
            this.chomikPassTbx.PasswordChar = '·';
            this.chomikPassTbx.Size = new Size(0x11d, 0x17);
            this.chomikPassTbx.TabIndex = 3;
            this.label_login.AutoSize = true;
            this.label_login.Location = new Point(0x10, 14);
            this.label_login.Name = "label_login";
            this.label_login.Size = new Size(0, 13);
            this.label_login.TabIndex = 1;
            this.chomikCheckLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            this.chomikCheckLabel.Location = new Point(0x3b, 0x71);
            this.chomikCheckLabel.Name = "chomikCheckLabel";
            this.chomikCheckLabel.Size = new Size(0xc3, 0x12);
            this.chomikCheckLabel.TabIndex = 5;
            this.chomikCheckLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.chomikLoginTbx.Enabled = false;
            this.chomikLoginTbx.Location = new Point(0x12, 0x22);
            this.chomikLoginTbx.Name = "chomikLoginTbx";
            this.chomikLoginTbx.Size = new Size(0x11d, 20);
            this.chomikLoginTbx.TabIndex = 0;
            this.label_pass.AutoSize = true;
            this.label_pass.Location = new Point(0x10, 0x3e);
            this.label_pass.Name = "label_pass";
            this.label_pass.Size = new Size(0, 13);
            this.label_pass.TabIndex = 2;
            this.label_info.AutoSize = true;
            this.label_info.Location = new Point(3, 0x1a);
            this.label_info.MaximumSize = new Size(0x146, 60);
            this.label_info.Name = "label_info";
            this.label_info.Size = new Size(0xe8, 13);
            this.label_info.TabIndex = 12;
            this.label_info.Text = "a następnie wprowadź zmiany w tym formularzu.";
            this.buttonOK.Location = new Point(0x37, 0xca);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(0x4b, 0x17);
            this.buttonOK.TabIndex = 10;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Location = new Point(0xda, 0xca);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(0x4b, 0x17);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.flowLayoutPanel1.Controls.Add(this.label_na_stronie);
            this.flowLayoutPanel1.Controls.Add(this.label_url);
            this.flowLayoutPanel1.Controls.Add(this.label_info);
            this.flowLayoutPanel1.Location = new Point(12, 9);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(0x145, 0x33);
            this.flowLayoutPanel1.TabIndex = 13;
            this.label_na_stronie.AutoSize = true;
            this.label_na_stronie.Location = new Point(3, 0);
            this.label_na_stronie.Name = "label_na_stronie";
            this.label_na_stronie.Size = new Size(0xf3, 13);
            this.label_na_stronie.TabIndex = 0;
            this.label_na_stronie.Text = "Wypełnij formularz zmiany adresu e-mail na stronie";
            this.label_url.AutoSize = true;
            this.label_url.Cursor = Cursors.Hand;
            this.label_url.ForeColor = Color.Blue;
            this.label_url.Location = new Point(3, 13);
            this.label_url.Name = "label_url";
            this.label_url.Size = new Size(0x8d, 13);
            this.label_url.TabIndex = 1;
            this.label_url.Text = "http://www.service-site.example/";
            this.label_url.Click += new EventHandler(this.label_url_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x15d, 0xea);
            base.Controls.Add(this.flowLayoutPanel1);
            base.Controls.Add(this.buttonCancel);
            base.Controls.Add(this.buttonOK);
            base.Controls.Add(this.groupBox1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            this.MaximumSize = new Size(0x164, 0x103);
            base.Name = "SettingsFormLoginPass";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SettingsFormLoginPass";
            base.Shown += new EventHandler(this.SettingsFormLoginPass_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Takes Main from the settings form and keeps that form, so accepted credentials are
        /// copied into its fields as well.
        /// </summary>
        public SettingsFormLoginPass(SettingsForm sform, ToChange act)
        {
            this.sf = sform;
            this.main = this.sf.SF_Main;
            this.action = act;
            // localize runs after InitializeComponent because it writes to controls that exist
            // only from then on.
            this.InitializeComponent();
            this.localize();
        }

        public SettingsFormLoginPass(Main m, ToChange act)
        {
            this.main = m;
            this.action = act;
            this.InitializeComponent();
            this.localize();
        }

        private void localize()
        {
            base.Icon = Icons.backuper;
            this.label_pass.Text = Config.Cfg.RM.GetString("SFlabel2");
            this.label_login.Text = Config.Cfg.RM.GetString("AccCreator_username");
            // The link label shows the business site for business accounts and the main site
            // otherwise.
            if (Config.Cfg.Limits.AccountVersion == AccountVersion.Business)
            {
                this.label_url.Text = Config.Cfg.URLMainAutoBackupBiznesSite;
            }
            else
            {
                this.label_url.Text = Config.Cfg.URLMainAutoBackupSite;
            }
            if (this.action == ToChange.Login)
            {
                this.label_na_stronie.Text = Config.Cfg.RM.GetString("SFLPlabel_na_stronieEmail");
            }
            else
            {
                this.label_na_stronie.Text = Config.Cfg.RM.GetString("SFLPlabel_na_stroniePass");
            }
            this.label_info.Text = Config.Cfg.RM.GetString("SFLPlabel_info");
        }

        /// <summary>
        /// Called from the Shown event rather than the constructor, so the browser page opens only
        /// after the dialog has appeared.
        /// </summary>
        private void prepare()
        {
            // Both boxes start with the stored values, so the field that is not being changed is
            // sent unchanged in the check.
            this.chomikPassTbx.Text = Config.Cfg.Settings.ChomikPass;
            this.chomikLoginTbx.Text = Config.Cfg.Settings.ChomikName;
            if (this.action == ToChange.Login)
            {
                this.Text = Config.Cfg.RM.GetString("SFLPTextEmail");
                // Overrides the login label text set in localize; in Password mode label_pass is
                // overridden the same way below.
                this.label_login.Text = Config.Cfg.RM.GetString("SFLPlabel_login");
                this.chomikLoginTbx.Enabled = true;
                this.chomikPassTbx.Enabled = false;
                WebPage.open(Config.Cfg.prepareAddress(Config.Cfg.URLchangeEmail));
            }
            else
            {
                this.Text = Config.Cfg.RM.GetString("SFLPTextPass");
                this.label_pass.Text = Config.Cfg.RM.GetString("SFLPlabel_pass");
                this.chomikPassTbx.Enabled = true;
                this.chomikLoginTbx.Enabled = false;
                WebPage.open(Config.Cfg.prepareAddress(Config.Cfg.URLchangePass));
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The old Font is disposed only after the new one is assigned, so the label never
            // holds a disposed font.
            Font old = this.chomikCheckLabel.Font;
            this.chomikCheckLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            old.Dispose();
            this.chomikCheckLabel.ForeColor = Color.Black;
            this.chomikCheckLabel.Text = Config.Cfg.RM.GetString("SFLCChecking");
            this.chomikCheckLabel.Visible = true;
            // The check runs off the UI thread, so the dialog keeps repainting while the server
            // answers.
            this.thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.loginDBCheck));
            // Copying the UI culture makes resource strings looked up on the worker come back in
            // the same language as the form.
            this.thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            this.thread.Start();
        }

        /// <summary>
        /// Runs on the worker thread. Every label update goes through Invoke to loginDBCheckD
        /// rather than being made here.
        /// </summary>
        private void loginDBCheck()
        {
            LoginResult result = LoginResult.Failure;
            LabelChangeDelegate method = new LabelChangeDelegate(this.loginDBCheckD);
            try
            {
                // Sends the text of both boxes. In Login mode the stored password goes with the
                // new name; in Password mode the stored name goes with the new password.
                result = this.main.FileSender.loginCheckLR(this.chomikLoginTbx.Text, this.chomikPassTbx.Text);
            }
            catch (Exception)
            {
                try
                {
                    if (this.thread.ThreadState != System.Threading.ThreadState.AbortRequested)
                    {
                        base.Invoke(method, new object[] { Color.FromArgb(0xcc, 0x33, 0x33), Config.Cfg.RM.GetString("SFLCConnFailed"), LoginResult.Failure });
                    }
                    return;
                }
                catch
                {
                    // Invoke throws if the form's handle is gone, for example after the dialog was
                    // closed during a check; the worker then just ends.
                    return;
                }
            }
            // Each outcome gets a colour and a resource message, and only Success is green. A
            // value matched by no branch posts nothing, so the checking text stays on the label.
            if (result == LoginResult.Success)
            {
                if (this.thread.ThreadState != System.Threading.ThreadState.AbortRequested)
                {
                    try
                    {
                        base.Invoke(method, new object[] { Color.Green, Config.Cfg.RM.GetString("SFLCAuthOK"), LoginResult.Success });
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            else if (result == LoginResult.Failure)
            {
                if (this.thread.ThreadState != System.Threading.ThreadState.AbortRequested)
                {
                    try
                    {
                        base.Invoke(method, new object[] { Color.FromArgb(0xcc, 0x33, 0x33), Config.Cfg.RM.GetString("SFLCAuthFailed"), LoginResult.Failure });
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            else if (result == LoginResult.VersionTooOld)
            {
                if (this.thread.ThreadState != System.Threading.ThreadState.AbortRequested)
                {
                    try
                    {
                        base.Invoke(method, new object[] { Color.FromArgb(0xcc, 0x33, 0x33), Config.Cfg.RM.GetString("VersionToOldShort"), LoginResult.VersionTooOld });
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            else if (result == LoginResult.AccountNotActivated)
            {
                if (this.thread.ThreadState != System.Threading.ThreadState.AbortRequested)
                {
                    try
                    {
                        base.Invoke(method, new object[] { Color.FromArgb(0xcc, 0x33, 0x33), Config.Cfg.RM.GetString("SFLCAuthOKAccountNotActivated"), LoginResult.AccountNotActivated });
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            else if (result == LoginResult.BusinessAccountBanned)
            {
                if (this.thread.ThreadState != System.Threading.ThreadState.AbortRequested)
                {
                    try
                    {
                        base.Invoke(method, new object[] { Color.FromArgb(0xcc, 0x33, 0x33), Config.Cfg.RM.GetString("SFLCAuthOKBusinessAccountBanned"), LoginResult.BusinessAccountBanned });
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            else if (result == LoginResult.BusinessAccountBlocked)
            {
                if (this.thread.ThreadState != System.Threading.ThreadState.AbortRequested)
                {
                    try
                    {
                        base.Invoke(method, new object[] { Color.FromArgb(0xcc, 0x33, 0x33), Config.Cfg.RM.GetString("SFLCAuthOKBusinessAccountBlocked"), LoginResult.BusinessAccountBlocked });
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            else if (result == LoginResult.ServerError && this.thread.ThreadState != System.Threading.ThreadState.AbortRequested)
            {
                try
                {
                    base.Invoke(method, new object[] { Color.FromArgb(0xcc, 0x33, 0x33), Config.Cfg.RM.GetString("MainServerError"), LoginResult.ServerError });
                }
                catch
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread via Invoke. Success, AccountNotActivated, BusinessAccountBanned
        /// and BusinessAccountBlocked are treated as a valid login, so they save and close;
        /// Failure, VersionTooOld and ServerError leave the form open for another try.
        /// </summary>
        private void loginDBCheckD(Color color, string str, LoginResult lr)
        {
            Font old = this.chomikCheckLabel.Font;
            // Bold marks a finished check; buttonOK_Click restores regular weight for the next
            // one.
            this.chomikCheckLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            old.Dispose();
            this.chomikCheckLabel.ForeColor = color;
            this.chomikCheckLabel.Text = str;
            if (lr == LoginResult.Success || lr == LoginResult.AccountNotActivated || lr == LoginResult.BusinessAccountBanned || lr == LoginResult.BusinessAccountBlocked)
            {
                // Config is updated and written by saveSettings; the SettingsForm copies are set
                // only when one was passed in.
                Config.Cfg.Settings.ChomikName = this.chomikLoginTbx.Text;
                if (this.sf != null)
                {
                    this.sf.SFUserLogin = this.chomikLoginTbx.Text;
                }
                Config.Cfg.Settings.ChomikPass = this.chomikPassTbx.Text;
                if (this.sf != null)
                {
                    this.sf.SFUserPass = this.chomikPassTbx.Text;
                }
                Config.Cfg.saveSettings();
                base.Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void label_url_Click(object sender, EventArgs e)
        {
            if (this.action == ToChange.Login)
            {
                WebPage.open(Config.Cfg.prepareAddress(Config.Cfg.URLchangeEmail));
            }
            else
            {
                WebPage.open(Config.Cfg.prepareAddress(Config.Cfg.URLchangePass));
            }
        }

        private void SettingsFormLoginPass_Shown(object sender, EventArgs e)
        {
            this.prepare();
        }

        /// <summary>
        /// Login selects the e-mail change page and texts, Password the password change page and
        /// texts.
        /// </summary>
        public enum ToChange
        {
            Login,
            Password
        }

        /// <summary>
        /// Matches loginDBCheckD, so the worker can pass colour, message and outcome through
        /// Control.Invoke.
        /// </summary>
        private delegate void LabelChangeDelegate(Color color, string str, LoginResult lr);
    }
}
