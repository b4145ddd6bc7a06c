/*
 * Shows a modal list of the program's tasks, leaving out tasks being deleted and app-settings
 * tasks. Double-clicking a task or pressing add stores it and closes with OK. The new-task button
 * closes with Yes and cancel closes with Cancel; both leave SelectedTask null.
 */
using System;
using System.Windows.Forms;

namespace backuper_client.Forms
{
    /// <summary>
    /// Picks the task that paths from outside are added to; Yes means "make a new task instead".
    /// </summary>
    class TaskSelector : Form
    {
        private ListBox listBox_tasks;
        private Button button_add;
        private Button button_newTask;
        private Button button_cancel;
        private Task selectedTask;

        public TaskSelector(Main main)
        {
            InitializeComponent();
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("TaskSelector_title");
            button_add.Text = Config.Cfg.RM.GetString("TaskSelector_add");
            button_newTask.Text = Config.Cfg.RM.GetString("TaskSelector_newTask");
            button_cancel.Text = Config.Cfg.RM.GetString("TaskSelector_cancel");
            foreach (Task t in main.Tasks)
            {
                if (t.State != TaskState.Deleting && t.TaskPresetType != TaskPreset.AppSettings)
                    listBox_tasks.Items.Add(t);
            }
            // The list holds the Task objects themselves and shows each one's Name.
            listBox_tasks.DisplayMember = "Name";
        }

        /// <summary>
        /// The task chosen with "add", or null.
        /// </summary>
        public Task SelectedTask
        {
            get { return selectedTask; }
        }

        private void InitializeComponent()
        {
            this.listBox_tasks = new ListBox();
            this.button_add = new Button();
            this.button_newTask = new Button();
            this.button_cancel = new Button();
            this.SuspendLayout();
            this.listBox_tasks.Location = new System.Drawing.Point(8, 8);
            this.listBox_tasks.Size = new System.Drawing.Size(364, 200);
            this.listBox_tasks.DoubleClick += new EventHandler(this.button_add_Click);
            this.button_add.Location = new System.Drawing.Point(8, 216);
            this.button_add.Size = new System.Drawing.Size(110, 23);
            this.button_add.Click += new EventHandler(this.button_add_Click);
            this.button_newTask.Location = new System.Drawing.Point(135, 216);
            this.button_newTask.Size = new System.Drawing.Size(110, 23);
            this.button_newTask.DialogResult = DialogResult.Yes;
            this.button_cancel.Location = new System.Drawing.Point(262, 216);
            this.button_cancel.Size = new System.Drawing.Size(110, 23);
            this.button_cancel.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(380, 248);
            this.Controls.Add(this.listBox_tasks);
            this.Controls.Add(this.button_add);
            this.Controls.Add(this.button_newTask);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private void button_add_Click(object sender, EventArgs e)
        {
            // With nothing selected, add does nothing: the dialog stays open and SelectedTask
            // stays null.
            selectedTask = listBox_tasks.SelectedItem as Task;
            if (selectedTask == null)
                return;
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
