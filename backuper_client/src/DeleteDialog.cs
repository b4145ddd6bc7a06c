/*
 * Lets the user confirm deleting the tasks handed in by Main, then deletes them in two phases. The
 * Delete click runs on the UI thread: it cancels running or pending tasks, marks every task
 * Deleting and starts the worker. The worker, deleteTasks, then clears each task's data and
 * removes it from main.Tasks. The task list is saved and refreshed only after the loop has handled
 * all the tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Confirms the removal of the given tasks. The tasks show the Deleting state at once; their
    /// logs, change-database rows and entries are removed on a worker thread, and the window's
    /// list is refreshed when that is done. Files already on the service stay there.
    /// </summary>
    class DeleteDialog : Form
    {
        private Label label_question;
        private ListBox listBox_tasks;
        private Button button_delete;
        private Button button_cancel;
        private Main main;
        private List<Task> tasks;

        public DeleteDialog(Main main, List<Task> tasks)
        {
            this.main = main;
            this.tasks = tasks;
            InitializeComponent();
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("DeleteDialog_title");
            label_question.Text = Config.Cfg.RM.GetString("DeleteDialog_question");
            button_delete.Text = Config.Cfg.RM.GetString("DeleteDialog_delete");
            button_cancel.Text = Config.Cfg.RM.GetString("DeleteDialog_cancel");
            foreach (Task t in tasks)
                listBox_tasks.Items.Add(t.Name);
        }

        private void InitializeComponent()
        {
            this.label_question = new Label();
            this.listBox_tasks = new ListBox();
            this.button_delete = new Button();
            this.button_cancel = new Button();
            this.SuspendLayout();
            this.label_question.Location = new System.Drawing.Point(8, 8);
            this.label_question.Size = new System.Drawing.Size(324, 34);
            this.listBox_tasks.Location = new System.Drawing.Point(8, 46);
            this.listBox_tasks.Size = new System.Drawing.Size(324, 95);
            this.button_delete.Location = new System.Drawing.Point(176, 150);
            this.button_delete.Size = new System.Drawing.Size(75, 23);
            this.button_delete.Click += new EventHandler(this.button_delete_Click);
            this.button_cancel.Location = new System.Drawing.Point(257, 150);
            this.button_cancel.Size = new System.Drawing.Size(75, 23);
            this.button_cancel.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(340, 182);
            this.Controls.Add(this.label_question);
            this.Controls.Add(this.listBox_tasks);
            this.Controls.Add(this.button_delete);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private void button_delete_Click(object sender, EventArgs e)
        {
            foreach (Task t in tasks)
            {
                // Running or pending tasks are cancelled through Main before being marked. Idle,
                // Ready and Edited tasks go straight to Deleting.
                if (t.State == TaskState.Running || t.State == TaskState.Pending)
                    main.cancelTask(t);
                t.State = TaskState.Deleting;
                t.RunningState = RunningTaskState.Deleting;
                if (main.Window != null) main.Window.updateIcon(t);
            }
            // This is a background thread, so it does not keep the process alive at exit. The
            // dialog closes with OK without waiting for it.
            Thread worker = new Thread(new ThreadStart(deleteTasks));
            worker.IsBackground = true;
            worker.Start();
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void deleteTasks()
        {
            foreach (Task t in tasks)
            {
                // If one task's cleanup throws, the error is logged and the task is still removed
                // from the list.
                try
                {
                    t.deleteLog();
                    t.deleteShortLog();
                    TaskFiles.deleteFilesFromTask(TaskFiles.getFilesFromTask(t.ID), t.ID);
                }
                catch (Exception ex)
                {
                    ErrorLog.errorCaught(ex);
                }
                // Locks the same list object that Main's other users of main.Tasks lock.
                lock (main.Tasks)
                {
                    main.Tasks.Remove(t);
                }
            }
            // Saves once, after all removals.
            Config.Cfg.saveAllTasks();
            if (main.Window != null)
                main.Window.updateList();
        }
    }
}
