using System;
using System.Drawing;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// The options popup of a task row, opened by a double-click on the row (MainWindow places it
    /// through Left/Top). It offers what the row's context menu offers and acts through the same
    /// MainWindow methods, which work on the selected rows: the double-clicked row is the selected
    /// one. Run now gives way to cancel while the task runs, as in the menu; everything is inactive
    /// while the task is being deleted. It closes when it loses focus.
    /// </summary>
    class TaskControl : Form
    {
        private MainWindow window;

        private Panel panel_border;
        private Label label_taskName;
        private Button button_edit;
        private Button button_delete;
        private Button button_run;
        private Button button_cancel;
        private Button button_log;

        /// <param name="sender">The task grid that was double-clicked; the actions use its selected rows through window.</param>
        public TaskControl(MainWindow window, Main main, string taskName, TaskState state, object sender)
        {
            this.window = window;
            InitializeComponent();
            label_taskName.Text = taskName;
            button_edit.Text = Config.Cfg.RM.GetString("MWmodyfikujToolStripMenuItem");
            button_delete.Text = Config.Cfg.RM.GetString("MWskasujToolStripMenuItem");
            button_run.Text = Config.Cfg.RM.GetString("MWuruchomTerazToolStripMenuItem");
            button_cancel.Text = Config.Cfg.RM.GetString("anulujtoolStripMenuItem1");
            button_log.Text = Config.Cfg.RM.GetString("MWbtnShowLog");

            // Visible reads false until the form is shown, so the shown buttons are listed here.
            Button runOrCancel = (state == TaskState.Running) ? button_cancel : button_run;
            button_run.Visible = (runOrCancel == button_run);
            button_cancel.Visible = (runOrCancel == button_cancel);
            if (state == TaskState.Deleting)
            {
                button_edit.Enabled = false;
                button_delete.Enabled = false;
                button_run.Enabled = false;
                button_cancel.Enabled = false;
                button_log.Enabled = false;
            }
            arrange(new Button[] { button_edit, button_delete, runOrCancel, button_log });
        }

        private void InitializeComponent()
        {
            this.panel_border = new Panel();
            this.label_taskName = new Label();
            this.button_edit = new Button();
            this.button_delete = new Button();
            this.button_run = new Button();
            this.button_cancel = new Button();
            this.button_log = new Button();
            this.panel_border.SuspendLayout();
            this.SuspendLayout();
            this.panel_border.Dock = DockStyle.Fill;
            this.panel_border.BorderStyle = BorderStyle.FixedSingle;
            this.panel_border.BackColor = Color.White;
            this.panel_border.Controls.Add(this.label_taskName);
            this.panel_border.Controls.Add(this.button_edit);
            this.panel_border.Controls.Add(this.button_delete);
            this.panel_border.Controls.Add(this.button_run);
            this.panel_border.Controls.Add(this.button_cancel);
            this.panel_border.Controls.Add(this.button_log);
            this.label_taskName.Font = new Font(this.Font, FontStyle.Bold);
            this.label_taskName.AutoEllipsis = true;
            this.label_taskName.Location = new Point(6, 6);
            this.label_taskName.Size = new Size(168, 18);
            foreach (Button b in new Button[] { button_edit, button_delete, button_run, button_cancel, button_log })
            {
                b.FlatStyle = FlatStyle.Flat;
                b.FlatAppearance.BorderSize = 0;
                b.TextAlign = ContentAlignment.MiddleLeft;
                b.Size = new Size(168, 24);
            }
            this.button_edit.Click += new EventHandler(this.button_edit_Click);
            this.button_delete.Click += new EventHandler(this.button_delete_Click);
            this.button_run.Click += new EventHandler(this.button_run_Click);
            this.button_cancel.Click += new EventHandler(this.button_cancel_Click);
            this.button_log.Click += new EventHandler(this.button_log_Click);
            this.Controls.Add(this.panel_border);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "TaskControl";
            this.ShowInTaskbar = false;
            // MainWindow sets Left and Top before Show.
            this.StartPosition = FormStartPosition.Manual;
            this.Deactivate += new EventHandler(this.TaskControl_Deactivate);
            this.panel_border.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stacks the buttons that are shown under the task name; MainWindow reads the size before
        /// Show.
        /// </summary>
        private void arrange(Button[] shown)
        {
            int y = 28;
            foreach (Button b in shown)
            {
                b.Location = new Point(6, y);
                y += b.Height;
            }
            this.ClientSize = new Size(182, y + 8);
        }

        private void TaskControl_Deactivate(object sender, EventArgs e)
        {
            Close();
        }

        // Each action closes the popup first, so a dialog it opens is not covered by it.
        private void button_edit_Click(object sender, EventArgs e)
        {
            Close();
            window.editSelectedTasks();
        }

        private void button_delete_Click(object sender, EventArgs e)
        {
            Close();
            window.deleteSelectedTasks();
        }

        private void button_run_Click(object sender, EventArgs e)
        {
            Close();
            window.runSelectedTasks();
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            Close();
            window.cancelCurTask();
        }

        private void button_log_Click(object sender, EventArgs e)
        {
            Close();
            window.btnShowLog_Click(null, null);
        }
    }
}
