/*
 * A dialog that edits the client's proxy settings stored in Config.Cfg.Settings. The constructor
 * builds the controls, replaces their texts with resource strings and then fills them from the
 * stored settings. Each edit of the port box is filtered and range-checked, and the parsed number
 * is kept in selectedport. Saving builds a new ProxySettings from host, selectedport and the
 * optional login and password, sets the use-proxy flag and persists the configuration; Cancel
 * closes without saving.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Form class for editing information about proxy server.
    /// </summary>
    class ProxySettingsForm : Form
    {

        private System.ComponentModel.IContainer components;
        private CheckBox checkBox_usingProxy;
        private GroupBox groupBox_proxy_settings;
        private Label label_proxy_host_txt;
        private Label label_proxy_type_txt;
        private TextBox textBox_proxy_port;
        private Label label_proxy_port_txt;
        private TextBox textBox_proxy_host;
        private Button button_OK;
        private Button button_Cancel;
        private CheckBox checkBox_proxy_require_auth;
        private Panel panel_proxy_auth;
        private TextBox textBox_proxy_password;
        private TextBox textBox_proxy_login;
        private Label label_poxy_password_txt;
        private Label label_proxy_login_txt;
        private ToolTip toolTip1;
        /// <summary>
        /// Last port number accepted by the port box handler; saveSettings takes the port from here
        /// rather than re-reading the text.
        /// </summary>
        private int selectedport = 0;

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
            this.components = new System.ComponentModel.Container();
            this.checkBox_usingProxy = new System.Windows.Forms.CheckBox();
            this.groupBox_proxy_settings = new System.Windows.Forms.GroupBox();
            this.checkBox_proxy_require_auth = new System.Windows.Forms.CheckBox();
            this.panel_proxy_auth = new System.Windows.Forms.Panel();
            this.textBox_proxy_password = new System.Windows.Forms.TextBox();
            this.textBox_proxy_login = new System.Windows.Forms.TextBox();
            this.label_poxy_password_txt = new System.Windows.Forms.Label();
            this.label_proxy_login_txt = new System.Windows.Forms.Label();
            this.textBox_proxy_port = new System.Windows.Forms.TextBox();
            this.label_proxy_port_txt = new System.Windows.Forms.Label();
            this.textBox_proxy_host = new System.Windows.Forms.TextBox();
            this.label_proxy_host_txt = new System.Windows.Forms.Label();
            this.label_proxy_type_txt = new System.Windows.Forms.Label();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox_proxy_settings.SuspendLayout();
            this.panel_proxy_auth.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBox_usingProxy
            // 
            this.checkBox_usingProxy.AutoSize = true;
            this.checkBox_usingProxy.Location = new System.Drawing.Point(9, 7);
            this.checkBox_usingProxy.Name = "checkBox_usingProxy";
            this.checkBox_usingProxy.Size = new System.Drawing.Size(127, 17);
            this.checkBox_usingProxy.TabIndex = 0;
            this.checkBox_usingProxy.Text = "uzywaj serwera Proxy";
            this.checkBox_usingProxy.UseVisualStyleBackColor = true;
            this.checkBox_usingProxy.CheckedChanged += new System.EventHandler(this.checkBox_usingProxy_CheckedChanged);
            // 
            // groupBox_proxy_settings
            // 
            this.groupBox_proxy_settings.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.groupBox_proxy_settings.Controls.Add(this.checkBox_proxy_require_auth);
            this.groupBox_proxy_settings.Controls.Add(this.panel_proxy_auth);
            this.groupBox_proxy_settings.Controls.Add(this.textBox_proxy_port);
            this.groupBox_proxy_settings.Controls.Add(this.label_proxy_port_txt);
            this.groupBox_proxy_settings.Controls.Add(this.textBox_proxy_host);
            this.groupBox_proxy_settings.Controls.Add(this.label_proxy_host_txt);
            this.groupBox_proxy_settings.Controls.Add(this.label_proxy_type_txt);
            this.groupBox_proxy_settings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox_proxy_settings.Location = new System.Drawing.Point(12, 24);
            this.groupBox_proxy_settings.Name = "groupBox_proxy_settings";
            this.groupBox_proxy_settings.Size = new System.Drawing.Size(335, 74);
            this.groupBox_proxy_settings.TabIndex = 1;
            this.groupBox_proxy_settings.TabStop = false;
            // 
            // checkBox_proxy_require_auth
            // 
            this.checkBox_proxy_require_auth.AutoSize = true;
            this.checkBox_proxy_require_auth.Enabled = false;
            this.checkBox_proxy_require_auth.Location = new System.Drawing.Point(15, 74);
            this.checkBox_proxy_require_auth.Name = "checkBox_proxy_require_auth";
            this.checkBox_proxy_require_auth.Size = new System.Drawing.Size(158, 17);
            this.checkBox_proxy_require_auth.TabIndex = 8;
            this.checkBox_proxy_require_auth.Text = "_serwer wymaga autoryzacji";
            this.checkBox_proxy_require_auth.UseVisualStyleBackColor = true;
            this.checkBox_proxy_require_auth.CheckedChanged += new System.EventHandler(this.checkBox_proxy_require_auth_CheckedChanged);
            // 
            // panel_proxy_auth
            // 
            this.panel_proxy_auth.Controls.Add(this.textBox_proxy_password);
            this.panel_proxy_auth.Controls.Add(this.textBox_proxy_login);
            this.panel_proxy_auth.Controls.Add(this.label_poxy_password_txt);
            this.panel_proxy_auth.Controls.Add(this.label_proxy_login_txt);
            this.panel_proxy_auth.Enabled = false;
            this.panel_proxy_auth.Location = new System.Drawing.Point(6, 97);
            this.panel_proxy_auth.Name = "panel_proxy_auth";
            this.panel_proxy_auth.Size = new System.Drawing.Size(315, 72);
            this.panel_proxy_auth.TabIndex = 7;
            // 
            // textBox_proxy_password
            // 
            this.textBox_proxy_password.Font = new System.Drawing.Font("Symbol", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textBox_proxy_password.Location = new System.Drawing.Point(82, 41);
            this.textBox_proxy_password.Name = "textBox_proxy_password";
            this.textBox_proxy_password.PasswordChar = '·';
            this.textBox_proxy_password.Size = new System.Drawing.Size(172, 23);
            this.textBox_proxy_password.TabIndex = 3;
            // 
            // textBox_proxy_login
            // 
            this.textBox_proxy_login.Location = new System.Drawing.Point(82, 11);
            this.textBox_proxy_login.Name = "textBox_proxy_login";
            this.textBox_proxy_login.Size = new System.Drawing.Size(172, 20);
            this.textBox_proxy_login.TabIndex = 2;
            // 
            // label_poxy_password_txt
            // 
            this.label_poxy_password_txt.AutoSize = true;
            this.label_poxy_password_txt.Location = new System.Drawing.Point(6, 41);
            this.label_poxy_password_txt.Name = "label_poxy_password_txt";
            this.label_poxy_password_txt.Size = new System.Drawing.Size(37, 13);
            this.label_poxy_password_txt.TabIndex = 1;
            this.label_poxy_password_txt.Text = "hasło:";
            // 
            // label_proxy_login_txt
            // 
            this.label_proxy_login_txt.AutoSize = true;
            this.label_proxy_login_txt.Location = new System.Drawing.Point(6, 18);
            this.label_proxy_login_txt.Name = "label_proxy_login_txt";
            this.label_proxy_login_txt.Size = new System.Drawing.Size(35, 13);
            this.label_proxy_login_txt.TabIndex = 0;
            this.label_proxy_login_txt.Text = "login: ";
            // 
            // textBox_proxy_port
            // 
            this.textBox_proxy_port.Location = new System.Drawing.Point(274, 39);
            this.textBox_proxy_port.MaxLength = 5;
            this.textBox_proxy_port.Name = "textBox_proxy_port";
            this.textBox_proxy_port.Size = new System.Drawing.Size(41, 20);
            this.textBox_proxy_port.TabIndex = 6;
            this.textBox_proxy_port.Text = "0";
            this.toolTip1.SetToolTip(this.textBox_proxy_port, "0-65535");
            this.textBox_proxy_port.TextChanged += new System.EventHandler(this.textBox_proxy_port_TextChanged);
            // 
            // label_proxy_port_txt
            // 
            this.label_proxy_port_txt.AutoSize = true;
            this.label_proxy_port_txt.Location = new System.Drawing.Point(240, 42);
            this.label_proxy_port_txt.Name = "label_proxy_port_txt";
            this.label_proxy_port_txt.Size = new System.Drawing.Size(28, 13);
            this.label_proxy_port_txt.TabIndex = 5;
            this.label_proxy_port_txt.Text = "port:";
            // 
            // textBox_proxy_host
            // 
            this.textBox_proxy_host.Location = new System.Drawing.Point(88, 39);
            this.textBox_proxy_host.Name = "textBox_proxy_host";
            this.textBox_proxy_host.Size = new System.Drawing.Size(148, 20);
            this.textBox_proxy_host.TabIndex = 4;
            // 
            // label_proxy_host_txt
            // 
            this.label_proxy_host_txt.AutoSize = true;
            this.label_proxy_host_txt.Location = new System.Drawing.Point(7, 42);
            this.label_proxy_host_txt.Name = "label_proxy_host_txt";
            this.label_proxy_host_txt.Size = new System.Drawing.Size(33, 13);
            this.label_proxy_host_txt.TabIndex = 3;
            this.label_proxy_host_txt.Text = "host: ";
            // 
            // label_proxy_type_txt
            // 
            this.label_proxy_type_txt.AutoSize = true;
            this.label_proxy_type_txt.Location = new System.Drawing.Point(10, 16);
            this.label_proxy_type_txt.Name = "label_proxy_type_txt";
            this.label_proxy_type_txt.Size = new System.Drawing.Size(71, 13);
            this.label_proxy_type_txt.TabIndex = 1;
            this.label_proxy_type_txt.Text = "HTTP Proxy: ";
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_OK.Location = new System.Drawing.Point(46, 115);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 2;
            this.button_OK.Text = "Zapisz";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(226, 114);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 3;
            this.button_Cancel.Text = "_Anuluj";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // ProxySettingsForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(359, 148);
            this.Controls.Add(this.checkBox_usingProxy);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.groupBox_proxy_settings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ProxySettingsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ProxySettings";
            this.groupBox_proxy_settings.ResumeLayout(false);
            this.groupBox_proxy_settings.PerformLayout();
            this.panel_proxy_auth.ResumeLayout(false);
            this.panel_proxy_auth.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProxySettingsForm()
        {
            // The controls must exist before localize and loadSettings set their properties, and
            // loadSettings runs last so stored values are not overwritten.
            InitializeComponent();
            localize();

            loadSettings();            

        }

        /// <summary>
        /// Load settings from ClientConfiguration (if present) to dialog elements.
        /// </summary>
        private void loadSettings()
        {
            checkBox_usingProxy.Checked = Config.Cfg.Settings.UseProxy;
            // Set explicitly because CheckedChanged does not fire when the stored flag matches the
            // checkbox's initial unchecked state.
            groupBox_proxy_settings.Enabled = checkBox_usingProxy.Checked;
            textBox_proxy_host.Text = Config.Cfg.Settings.ProxySettings.Address;

            selectedport = Config.Cfg.Settings.ProxySettings.Port;
            // A stored -1 is shown as 0 in the box.
            if (selectedport == -1)
                selectedport = 0;    //exception in configuration? 0 the default
            textBox_proxy_port.Text = selectedport.ToString();

            // selectedport keeps the stored value as is, so an untouched port field saves back
            // exactly what was loaded.
            selectedport = Config.Cfg.Settings.ProxySettings.Port;

            // Either value being non-null turns authentication on; empty strings count as present.
            if (Config.Cfg.Settings.ProxySettings.Login != null ||
                Config.Cfg.Settings.ProxySettings.Password != null)
            {
                checkBox_proxy_require_auth.Checked = true;
                textBox_proxy_login.Text = Config.Cfg.Settings.ProxySettings.Login;
                textBox_proxy_password.Text = Config.Cfg.Settings.ProxySettings.Password;
            }
            // Keeps the panel in step with the checkbox whether or not its CheckedChanged handler
            // fired.
            panel_proxy_auth.Enabled = checkBox_proxy_require_auth.Checked;
        }

        /// <summary>
        /// Save settings from dialog elements to ClientConfiguration.
        /// </summary>
        private void saveSettings()
        {
            // A fresh object replaces the stored one, so no earlier field values survive.
            ProxySettings ps = new ProxySettings();
            ps.Address = textBox_proxy_host.Text.Trim();
            ps.Port = selectedport;
            // Credentials are saved only when authentication is ticked; null for both is what
            // loadSettings reads as no authentication.
            if (checkBox_proxy_require_auth.Checked)
            {
                ps.Login = textBox_proxy_login.Text.Trim();
                ps.Password = textBox_proxy_password.Text.Trim();
            }
            else
            {
                ps.Login = null;
                ps.Password = null;
            }
            Config.Cfg.Settings.ProxySettings = ps;
            Config.Cfg.Settings.UseProxy = checkBox_usingProxy.Checked;
            // Persists the updated configuration.
            Config.Cfg.saveSettings();

        }

        private void localize()
        {
            this.Icon = Icons.backuper;
            // Resource strings replace the texts set in InitializeComponent.
            this.Text = Config.Cfg.RM.GetString("PSF_title");
            checkBox_usingProxy.Text = Config.Cfg.RM.GetString("PSF_checkBox_usingProxy");
            label_proxy_host_txt.Text = Config.Cfg.RM.GetString("PSF_label_proxy_host_txt");
            label_proxy_port_txt.Text = Config.Cfg.RM.GetString("PSF_label_proxy_port_txt");
            checkBox_proxy_require_auth.Text = Config.Cfg.RM.GetString("PSF_checkBox_proxy_require_auth");
            label_proxy_login_txt.Text = Config.Cfg.RM.GetString("PSF_label_proxy_login_txt");
            label_poxy_password_txt.Text = Config.Cfg.RM.GetString("PSF_label_poxy_password_txt");
            button_OK.Text = Config.Cfg.RM.GetString("PSF_button_OK");
            button_Cancel.Text = Config.Cfg.RM.GetString("PSF_button_Cancel");
        }

        #region control_events

        private void checkBox_usingProxy_CheckedChanged(object sender, EventArgs e)
        {
            groupBox_proxy_settings.Enabled = (sender as CheckBox).Checked;
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            saveSettings();
            this.Close();
        }

        private void checkBox_proxy_require_auth_CheckedChanged(object sender, EventArgs e)
        {
            panel_proxy_auth.Enabled = (sender as CheckBox).Checked;
        }

        /// <summary>
        /// Rebuilds the port from the box text. For "8a0", parsing fails, only digits are kept, and
        /// writing "80" back raises this handler again, which then parses 80. Text with no digits
        /// leaves the port at 0.
        /// </summary>
        private void textBox_proxy_port_TextChanged(object sender, EventArgs e)
        {
            int port=0;
            try
            {
                port = Convert.ToInt32((sender as TextBox).Text);                
            }
            catch
            {
                char[] chars = (sender as TextBox).Text.ToCharArray();
                string tmp = string.Empty;
                foreach (char ch in chars)
                {
                    if (ch<='9' && ch>='0')
                        tmp +=ch;
                }
                (sender as TextBox).Text = tmp;
                try
                {
                    port = Convert.ToInt32((sender as TextBox).Text);
                }
                catch
                {
                }
            }
            finally
            {
                // Runs after either path. MaxLength 5 allows up to 99999, so "70000" is reset to 0
                // with a message. "-5" parses without error and is also reset here.
                if (port < 0 || port > 65535)
                {
                    MessageBox.Show("0-65535");
                    port = 0;
                    (sender as TextBox).Text = port.ToString();
                }
                
            }
            // Stores whatever port survived parsing and the range check.
            this.selectedport = port;
        }

        #endregion
    }
}
