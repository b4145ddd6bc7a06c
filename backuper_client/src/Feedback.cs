/*
 * Shows a borderless, fixed-size window where the user types feedback and sends it to the
 * Auto-Backup web service. Pressing send copies the text, login and assembly info into fields,
 * hides the form and starts a worker thread. That thread calls the service, clears the wtrackie
 * flag and reports the result through feedbacksendstandelegate. A timer hides the sending label
 * once wtrackie is false. The wyslane flag makes the next activation clear a text that was sent.
 * Closing by the user only hides the form, and dragging the header label moves the window.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using backuper_client.pl.auto_backup.main;
using AutoBackupUnInstallQuestion;
using System.Runtime.InteropServices;


namespace backuper_client
{
    /// <summary>
    /// One instance is meant to be hidden and shown again rather than recreated, so its fields
    /// carry state between showings.
    /// </summary>
    public class Feedback : Form
    {
        /// <summary>
        /// Message and hit-test values passed to SendMessage so that a press on the info label acts
        /// like a press on a title bar.
        /// </summary>
        public static uint WM_NCLBUTTONDOWN = 0xA1;
        public static IntPtr HT_CAPTION = (IntPtr)0x2;
        private Thread thread;
        string opinia;
        string login;
        string wersja;
        string msgAfterSend;
        string msgAfterSendTitle;
        string msgSendError;
        /// <summary>
        /// Set only after a successful send and reset by the next activation, which clears the
        /// text.
        /// </summary>
        bool wyslane;
        /// <summary>
        /// True from the start of a send until the worker thread finishes; the timer polls it to
        /// hide the sending label.
        /// </summary>
        public bool wtrackie;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button_feedback_send;
        private System.Windows.Forms.RichTextBox feedback_text;
        private System.Windows.Forms.Button button_feedback_cancel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_feedbackinfo;
        private System.Windows.Forms.Label label1_sending;
        private System.Windows.Forms.Timer timer_update_gui;

        /// <summary>
        /// Carries the send result, true on success, from sendFeedback to the code that shows the
        /// message.
        /// </summary>
        private delegate void feedbacksendstan(bool stan);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// With visible false the form stays hidden after construction.
        /// </summary>
        public Feedback(bool visible)
        {
            this.Hide();
            InitializeComponent();
            if(!visible)
                this.Visible = false;

            // hide while sending is in progress
            if (wtrackie)
            {
                this.Visible = false;
                this.Hide() ;
            }
        }

        private void Feedback_MouseLeave(object sender, EventArgs e)
        {
            this.Hide();
        }

        public void FormActivate()
        {
            Activate();
        }

        private void Feedback_Leave(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void Feedback_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing by the user is cancelled and the form only hides, so the same instance and
            // its typed text are reused; an exit or shutdown closes it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void Feedback_Deactivate(object sender, EventArgs e)
        {
        }

        private void button_feedback_cancel_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void Feedback_Activated(object sender, EventArgs e)
        {
            localize();
            timer_update_gui.Enabled = true;

            // The first activation after a sent text clears it; later drafts stay.
            if ( wyslane )
            {
                label1_sending.Visible = false;
                feedback_text.Clear();
                wyslane = false;
            }
        }

        /// <summary>
        /// Runs on every activation, so the title, images and message texts come from the current
        /// resource manager each time the form is shown.
        /// </summary>
        private void localize()
        {
            Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("Feedback_text");
            Icon = Icons.backuper;
            this.button_feedback_cancel.BackgroundImage = (System.Drawing.Image)(Config.Cfg.RM.GetObject("button_anuluj"));
            this.button_feedback_send.BackgroundImage = (System.Drawing.Image)(Config.Cfg.RM.GetObject("button_wyslij_inactive"));
            label_feedbackinfo.Text = Config.Cfg.RM.GetString("Feedback_infotext");
            msgAfterSend = Config.Cfg.RM.GetString("Feedback_after_send_msg");
            msgAfterSendTitle = Config.Cfg.RM.GetString("Feedback_after_send_msg_title");
            msgSendError = Config.Cfg.RM.GetString("Feedback_send_error");
        }

        private void button_feedback_send_Click(object sender, EventArgs e)
        {
            sendFeedbackStart();
        }

        /// <summary>
        /// Text, login and version are copied into fields here so the worker thread reads those
        /// fields and not the controls.
        /// </summary>
        private void sendFeedbackStart()
        {
            opinia = feedback_text.Text;

            // An empty text only turns the box salmon; the next text change restores the normal
            // colour.
            if (opinia.Length == 0)
            {
                feedback_text.BackColor = System.Drawing.Color.Salmon;
                return;
            }

            wtrackie = true;
            timer_update_gui.Enabled = true;
            label1_sending.Visible = true;
            Hide();
            login = Config.Cfg.Settings.ChomikName;
            // An empty login is sent as a single space rather than an empty string.
            if (login.Length == 0)
                login = " ";
            wersja = GatherUserInfo.getAssemblyInfo();

            // The web call runs off the UI thread, so the form is already hidden while the request
            // is pending.
            thread = new Thread(new ThreadStart(sendFeedback));
            thread.Start();
        }

        private void feedbacksendstandelegate(bool stan)
        {
            // Only a sent text is cleared at the next activation; a failed one stays to be sent
            // again.
            if (stan)
            {
                this.wyslane = true;
                MessageBox.Show(msgAfterSend, msgAfterSendTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(msgSendError, "Auto-Backup");
            }
        }

        // running in separate thread
        private void sendFeedback()
        {
            feedbacksendstan del = new feedbacksendstan(feedbacksendstandelegate);
            bool success = false;
            try
            {
                AutoBackupWebService feed = new AutoBackupWebService();
                if (Config.Cfg.Settings.UseProxy)
                    feed.Proxy = Config.Cfg.Settings.ProxySettings.WebProxy;
                // The last argument is an MD5 of the text with a fixed suffix appended, sent along
                // with the text, login and version.
                success = feed.expressYourSelfX(opinia, login, wersja, Md5.count(opinia + "FEEDBACK_SALT_PLACEHOLDER"));
            }
            catch (Exception)
            {
            }
            // Cleared before the result is reported, so the next timer tick hides the sending
            // label whether the call worked or not.
            this.wtrackie = false;
            // Any exception from the service leaves success false, so the error message is shown.
            if (success)
                del(true);
            else
                del(false);
        }

        private void Feedback_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (thread != null && thread.IsAlive)
                thread.Abort();
        }

        /// <summary>
        /// Runs every 100 ms by default; once no send is in progress it hides the label and stops
        /// itself, and activation or a new send turns it back on.
        /// </summary>
        private void timer_update_gui_Tick(object sender, EventArgs e)
        {
            if ( this.wyslane || !wtrackie )
            {
                label1_sending.Visible = false;

            }
            if (!wtrackie)
                timer_update_gui.Enabled = false;
        }

        /// <summary>
        /// The send button is enabled only while the box has text, and each edit clears the salmon
        /// colour set for an empty send.
        /// </summary>
        private void feedback_text_TextChanged(object sender, EventArgs e)
        {
            feedback_text.BackColor = System.Drawing.SystemColors.Window;
            if ( feedback_text.Text.Length > 0)
            {
                button_feedback_send.Enabled = true;
            }
            else
                button_feedback_send.Enabled = false;
        }

        /// <summary>
        /// Releasing the mouse capture and posting a non-client press on the caption makes Windows
        /// drag the borderless form for as long as the button is held.
        /// </summary>
        private void label_feedbackinfo_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.Cursor = Cursors.SizeAll;
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, (IntPtr)0);

            }
        }

        private void label_feedbackinfo_MouseLeave(object sender, EventArgs e)
        {
        }

        private void label_feedbackinfo_MouseHover(object sender, EventArgs e)
        {
            this.Cursor = Cursors.SizeAll;
        }

        private void label_feedbackinfo_MouseUp(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Restores the arrow cursor that a press or hover on the info label set to SizeAll.
        /// </summary>
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.Cursor != Cursors.Arrow)
                this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Keeps the send button image in line with its enabled state, since the flat button draws
        /// only its background image.
        /// </summary>
        private void button_feedback_send_EnabledChanged(object sender, EventArgs e)
        {
            if (button_feedback_send.Enabled)
                this.button_feedback_send.BackgroundImage = (System.Drawing.Image)(Config.Cfg.RM.GetObject("button_wyslij"));
            else
                this.button_feedback_send.BackgroundImage = (System.Drawing.Image)(Config.Cfg.RM.GetObject("button_wyslij_inactive"));
        }

        /// <summary>
        /// Hover images are swapped only while the button is enabled, so a disabled button keeps
        /// its inactive image.
        /// </summary>
        private void button_feedback_send_MouseEnter(object sender, EventArgs e)
        {
            if (this.button_feedback_send.Enabled)
                this.button_feedback_send.BackgroundImage = (System.Drawing.Image)(Config.Cfg.RM.GetObject("button_wyslij_hover"));
        }

        private void button_feedback_send_MouseLeave(object sender, EventArgs e)
        {
            if (this.button_feedback_send.Enabled)
                this.button_feedback_send.BackgroundImage = (System.Drawing.Image)(Config.Cfg.RM.GetObject("button_wyslij"));
        }

        private void button_feedback_cancel_MouseEnter(object sender, EventArgs e)
        {
            this.button_feedback_cancel.BackgroundImage = (System.Drawing.Image)(Config.Cfg.RM.GetObject("button_anuluj_hover"));
        }

        private void button_feedback_cancel_MouseLeave(object sender, EventArgs e)
        {
            this.button_feedback_cancel.BackgroundImage = (System.Drawing.Image)(Config.Cfg.RM.GetObject("button_anuluj"));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The initial text is set before the TextChanged handler is attached, so the send button
        /// starts disabled until the user edits the box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button_feedback_send = new System.Windows.Forms.Button();
            this.feedback_text = new System.Windows.Forms.RichTextBox();
            this.button_feedback_cancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1_sending = new System.Windows.Forms.Label();
            this.label_feedbackinfo = new System.Windows.Forms.Label();
            this.timer_update_gui = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_feedback_send
            // 
            this.button_feedback_send.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_feedback_send.BackColor = System.Drawing.Color.Transparent;
            this.button_feedback_send.Enabled = false;
            this.button_feedback_send.FlatAppearance.BorderSize = 0;
            this.button_feedback_send.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_feedback_send.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_feedback_send.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_feedback_send.Location = new System.Drawing.Point(103, 183);
            this.button_feedback_send.Name = "button_feedback_send";
            this.button_feedback_send.Size = new System.Drawing.Size(82, 26);
            this.button_feedback_send.TabIndex = 2;
            this.button_feedback_send.UseVisualStyleBackColor = false;
            this.button_feedback_send.MouseLeave += new System.EventHandler(this.button_feedback_send_MouseLeave);
            this.button_feedback_send.Click += new System.EventHandler(this.button_feedback_send_Click);
            this.button_feedback_send.EnabledChanged += new System.EventHandler(this.button_feedback_send_EnabledChanged);
            this.button_feedback_send.MouseEnter += new System.EventHandler(this.button_feedback_send_MouseEnter);
            // 
            // feedback_text
            // 
            this.feedback_text.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.feedback_text.Location = new System.Drawing.Point(9, 68);
            this.feedback_text.Name = "feedback_text";
            this.feedback_text.Size = new System.Drawing.Size(261, 108);
            this.feedback_text.TabIndex = 1;
            this.feedback_text.Text = Localization.AFadvFilter4;
            this.feedback_text.TextChanged += new System.EventHandler(this.feedback_text_TextChanged);
            // 
            // button_feedback_cancel
            // 
            this.button_feedback_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_feedback_cancel.BackColor = System.Drawing.Color.Transparent;
            this.button_feedback_cancel.FlatAppearance.BorderSize = 0;
            this.button_feedback_cancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_feedback_cancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_feedback_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_feedback_cancel.Location = new System.Drawing.Point(189, 183);
            this.button_feedback_cancel.Name = "button_feedback_cancel";
            this.button_feedback_cancel.Size = new System.Drawing.Size(82, 26);
            this.button_feedback_cancel.TabIndex = 3;
            this.button_feedback_cancel.UseVisualStyleBackColor = false;
            this.button_feedback_cancel.MouseLeave += new System.EventHandler(this.button_feedback_cancel_MouseLeave);
            this.button_feedback_cancel.Click += new System.EventHandler(this.button_feedback_cancel_Click);
            this.button_feedback_cancel.MouseEnter += new System.EventHandler(this.button_feedback_cancel_MouseEnter);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.BackgroundImage = global::backuper_client.Properties.Resources.bg;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label1_sending);
            this.panel1.Controls.Add(this.label_feedbackinfo);
            this.panel1.Controls.Add(this.button_feedback_cancel);
            this.panel1.Controls.Add(this.feedback_text);
            this.panel1.Controls.Add(this.button_feedback_send);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(6);
            this.panel1.Size = new System.Drawing.Size(282, 220);
            this.panel1.TabIndex = 4;
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            // 
            // label1_sending
            // 
            this.label1_sending.AutoSize = true;
            this.label1_sending.BackColor = System.Drawing.Color.Transparent;
            this.label1_sending.Location = new System.Drawing.Point(8, 189);
            this.label1_sending.Name = "label1_sending";
            this.label1_sending.Size = new System.Drawing.Size(52, 13);
            this.label1_sending.TabIndex = 5;
            this.label1_sending.Text = "Sending..";
            this.label1_sending.Visible = false;
            // 
            // label_feedbackinfo
            // 
            this.label_feedbackinfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label_feedbackinfo.BackColor = System.Drawing.Color.Transparent;
            this.label_feedbackinfo.Location = new System.Drawing.Point(9, 9);
            this.label_feedbackinfo.Margin = new System.Windows.Forms.Padding(3);
            this.label_feedbackinfo.Name = "label_feedbackinfo";
            this.label_feedbackinfo.Size = new System.Drawing.Size(261, 56);
            this.label_feedbackinfo.TabIndex = 4;
            this.label_feedbackinfo.Text = "label1";
            this.label_feedbackinfo.MouseLeave += new System.EventHandler(this.label_feedbackinfo_MouseLeave);
            this.label_feedbackinfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_feedbackinfo_MouseDown);
            this.label_feedbackinfo.MouseHover += new System.EventHandler(this.label_feedbackinfo_MouseHover);
            this.label_feedbackinfo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label_feedbackinfo_MouseUp);
            // 
            // timer_update_gui
            // 
            this.timer_update_gui.Enabled = true;
            this.timer_update_gui.Tick += new System.EventHandler(this.timer_update_gui_Tick);
            // 
            // Feedback
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(282, 220);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(282, 220);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(282, 220);
            this.Name = "Feedback";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Feedback";
            this.Deactivate += new System.EventHandler(this.Feedback_Deactivate);
            this.Activated += new System.EventHandler(this.Feedback_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Feedback_FormClosed);
            this.Leave += new System.EventHandler(this.Feedback_Leave);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Feedback_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
