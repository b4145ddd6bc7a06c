/*
 * Builds one borderless white form for two kinds of content: a fixed localized note chosen by the
 * message type, or a server message with subject, date, body and an optional link. Both
 * constructors let InitializeComponent place every control on a bordered white panel. They then
 * fill the texts and pass the wanted labels to arrange, which stacks them and sizes the form to
 * fit. Only the timed constructor places the form near the pointer and starts the close timer; the
 * message constructor sets neither. Clicks on the close image, the border panel or any non-link
 * label, and the timer's tick, all go to panel_Click, which stops the timer and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// A borderless white info panel, shown modeless: the colours of the restore/delete trees, the
    /// space and transfer figures of the main window, or one message of the message center. A
    /// click on it or on its close button closes it; a message's link opens in the browser.
    /// </summary>
    class WhitePanel : Form
    {
        /// <summary>
        /// Width of each body label. The title gets 24 less so the close image fits at its right,
        /// and the form is 24 wider for 12-pixel margins on both sides.
        /// </summary>
        private const int TextWidth = 330;

        private Panel panel_border;
        private PictureBox pictureBox_close;
        private Label label_title;
        private Label label_date;
        private Label label_text;
        private Label label_present;
        private Label label_missing;
        private LinkLabel linkLabel_link;
        private Timer timer_close;

        /// <summary>
        /// seconds: how long the panel stays open before it closes by itself (20 and 15 at the callers).
        /// </summary>
        public WhitePanel(WhitePanelMessage type, int seconds)
        {
            InitializeComponent();
            // Any type other than ColorInfo gets the space-and-transfer texts.
            if (type == WhitePanelMessage.ColorInfo)
            {
                label_title.Text = Config.Cfg.RM.GetString("WP_ColorInfo_title");
                label_text.Text = Config.Cfg.RM.GetString("WP_ColorInfo_text");
                label_present.Text = Config.Cfg.RM.GetString("WP_ColorInfo_present");
                label_missing.Text = Config.Cfg.RM.GetString("WP_ColorInfo_missing");
                arrange(new Control[] { label_title, label_text, label_present, label_missing });
            }
            else
            {
                label_title.Text = Config.Cfg.RM.GetString("WP_SpaceAndTransfer_title");
                label_text.Text = Config.Cfg.RM.GetString("WP_SpaceAndTransfer_text");
                arrange(new Control[] { label_title, label_text });
            }
            // The callers set no position, so the panel opens beside the pointer that clicked
            // the link, inside the screen.
            Rectangle wa = Screen.FromPoint(Cursor.Position).WorkingArea;
            this.StartPosition = FormStartPosition.Manual;
            // Aims 10 pixels right of and below the pointer, then pulls back so the whole form
            // fits. With a working-area right edge of 1920, a width of 354 and the pointer at x
            // 1800, x becomes min(1810, 1566) = 1566.
            this.Location = new Point(Math.Max(wa.Left, Math.Min(Cursor.Position.X + 10, wa.Right - Width)),
                                      Math.Max(wa.Top, Math.Min(Cursor.Position.Y + 10, wa.Bottom - Height)));
            // Zero or negative seconds become one second, because a Timer interval must be at
            // least 1.
            timer_close.Interval = Math.Max(1, seconds) * 1000;
            timer_close.Start();
        }

        public WhitePanel(WhitePanelMessage type, SMessage msg)
        {
            InitializeComponent();
            label_title.Text = msg.Subject;
            label_date.Text = msg.Date.ToString();
            label_text.Text = msg.Body;
            linkLabel_link.Text = msg.Link;
            if (String.IsNullOrEmpty(msg.Link))
                arrange(new Control[] { label_title, label_date, label_text });
            else
                arrange(new Control[] { label_title, label_date, label_text, linkLabel_link });
        }

        private void InitializeComponent()
        {
            this.panel_border = new Panel();
            this.pictureBox_close = new PictureBox();
            this.label_title = new Label();
            this.label_date = new Label();
            this.label_text = new Label();
            this.label_present = new Label();
            this.label_missing = new Label();
            this.linkLabel_link = new LinkLabel();
            this.timer_close = new Timer();
            this.panel_border.SuspendLayout();
            this.SuspendLayout();
            this.panel_border.Dock = DockStyle.Fill;
            this.panel_border.BorderStyle = BorderStyle.FixedSingle;
            this.panel_border.BackColor = Color.White;
            this.panel_border.Controls.Add(this.pictureBox_close);
            this.panel_border.Controls.Add(this.label_title);
            this.panel_border.Controls.Add(this.label_date);
            this.panel_border.Controls.Add(this.label_text);
            this.panel_border.Controls.Add(this.label_present);
            this.panel_border.Controls.Add(this.label_missing);
            this.panel_border.Controls.Add(this.linkLabel_link);
            this.panel_border.Click += new EventHandler(this.panel_Click);
            this.pictureBox_close.Size = new Size(16, 16);
            this.pictureBox_close.BackgroundImage = Properties.Resources.window_close_button;
            this.pictureBox_close.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox_close.Cursor = Cursors.Hand;
            this.pictureBox_close.Click += new EventHandler(this.panel_Click);
            this.pictureBox_close.MouseEnter += new EventHandler(this.pictureBox_close_MouseEnter);
            this.pictureBox_close.MouseLeave += new EventHandler(this.pictureBox_close_MouseLeave);
            this.label_title.Font = new Font(this.Font, FontStyle.Bold);
            this.label_title.Click += new EventHandler(this.panel_Click);
            this.label_date.ForeColor = Color.Gray;
            this.label_date.Click += new EventHandler(this.panel_Click);
            this.label_text.Click += new EventHandler(this.panel_Click);
            this.label_present.ForeColor = Color.Black;
            this.label_present.Click += new EventHandler(this.panel_Click);
            // The colour RecoveryForm gives files and folders missing locally (DeleteForm keeps the
            // tree's own Maroon, a close shade).
            this.label_missing.ForeColor = Color.DarkRed;
            this.label_missing.Click += new EventHandler(this.panel_Click);
            this.linkLabel_link.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_link_LinkClicked);
            this.timer_close.Tick += new EventHandler(this.panel_Click);
            this.BackColor = Color.White;
            this.Controls.Add(this.panel_border);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = Icons.backuper;
            this.Name = "WhitePanel";
            this.ShowInTaskbar = false;
            this.Text = "Auto-Backup";
            this.panel_border.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the given labels stacked, each as tall as its wrapped text, hides the others and
        /// sizes the panel to them.
        /// </summary>
        private void arrange(Control[] shown)
        {
            // Title and text are never hidden here; only these four are toggled, so an unused
            // label stays out of view.
            foreach (Control c in new Control[] { label_date, label_present, label_missing, linkLabel_link })
                c.Visible = Array.IndexOf(shown, c) >= 0;
            int y = 12;
            foreach (Control c in shown)
            {
                int width = (c == label_title) ? TextWidth - 24 : TextWidth;
                c.Location = new Point(12, y);
                // A height of 0 in the proposed size yields the height of the text wrapped at the
                // fixed width.
                c.Size = new Size(width, c.GetPreferredSize(new Size(width, 0)).Height);
                y += c.Height + 8;
            }
            // After the last label, y is 8 past its bottom, so adding 4 gives a 12-pixel bottom
            // margin that matches the top.
            this.ClientSize = new Size(TextWidth + 24, y + 4);
            pictureBox_close.Location = new Point(ClientSize.Width - 24, 6);
        }

        private void panel_Click(object sender, EventArgs e)
        {
            timer_close.Stop();
            Close();
        }

        private void linkLabel_link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                WebPage.open(linkLabel_link.Text);
            }
            catch
            {
                // No browser could be started; the link stays readable in the panel.
            }
        }

        private void pictureBox_close_MouseEnter(object sender, EventArgs e)
        {
            pictureBox_close.BackgroundImage = Properties.Resources.window_close_button_hover;
        }

        private void pictureBox_close_MouseLeave(object sender, EventArgs e)
        {
            pictureBox_close.BackgroundImage = Properties.Resources.window_close_button;
        }

        protected override void Dispose(bool disposing)
        {
            // The timer sits in no components container, so it is disposed here.
            if (disposing)
                timer_close.Dispose();
            base.Dispose(disposing);
        }
    }
}
