/*
 * Handles the wizard's Back button, shows or hides the start-after-wizard checkbox, adds a list of
 * paths to the task being edited, and frees the form's components on disposal. Each step change
 * calls PrepareStep for the target step before setting tabControlEx1.SelectedIndex.
 * AddPathsToCurrentTask stops any running twh worker, fills the shared dirs and files collections
 * under AddLocker, and then opens step 3 with Back disabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using backuper_client.Classes;


namespace backuper_client
{
    internal partial class TaskWizard : Form
    {
        private void btnPrevStep_Click(object sender, EventArgs e)
        {
            bool jumpedToFirstStep = false;
            // The move lands on the earliest step for the mode (0 in Main, 3 in Context), so Back
            // is disabled there.
            if (((this.tabControlEx1.SelectedIndex == 1) && (this.mode == TaskWizardMode.Main)) || ((this.tabControlEx1.SelectedIndex == 4) && (this.mode == TaskWizardMode.Context)))
            {
                this.btnPrevStep.Enabled = false;
            }
            // Going back always leaves a later step to return to, so Next is re-enabled.
            this.btnNextStep.Enabled = true;
            // With neither the custom nor the app-settings preset chosen, step 3 goes straight
            // back to step 1, after asking any running twh worker to stop and restoring the
            // cursor.
            if ((this.tabControlEx1.SelectedIndex == 3) && (!this.presetCustom.Checked && !this.presetAppSettings.Checked))
            {
                jumpedToFirstStep = true;
                if (this.twh != null)
                {
                    this.twh.ThreadKillRequest();
                }
                this.btnNextStep.Enabled = true;
                base.Cursor = Cursors.Arrow;
                this.PrepareStep(1);
                this.tabControlEx1.SelectedIndex = 1;
            }
            if ((this.tabControlEx1.SelectedIndex == 4) && this.presetAppSettings.Checked)
            {
                this.PrepareStep(3);
                this.tabControlEx1.SelectedIndex = 3;
            }
            // Ordinary case: prepare the previous step before selecting it.
            if (!jumpedToFirstStep)
            {
                this.PrepareStep(this.tabControlEx1.SelectedIndex - 1);
                this.tabControlEx1.SelectedIndex--;
            }
        }

        private void timeRequestOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (this.timeRequestOnly.Checked)
            {
                // Moves the checkbox to one pixel below the top of timeRequestOnly.
                this.checkBox_taskStartAfterWizard.Top = this.timeRequestOnly.Top + 1;
                this.checkBox_taskStartAfterWizard.Visible = true;
            }
            else
            {
                this.checkBox_taskStartAfterWizard.Visible = false;
            }
        }

        /// <summary>
        /// Folders become dirs keys with value true; each file is listed and its parent folder is
        /// added with false if absent, so "C:\a\b.txt" adds that file and the key "C:\a". Duplicate
        /// paths are ignored.
        /// </summary>
        public void AddPathsToCurrentTask(List<string> paths)
        {
            try
            {
                if (this.twh != null)
                {
                    this.twh.ThreadKillRequest();
                }
                this.twh = null;
                foreach (string path in paths)
                {
                    if (Directory.Exists(path))
                    {
                        lock (AddLocker)
                        {
                            if (!this.dirs.ContainsKey(path))
                            {
                                this.dirs.Add(path, true);
                            }
                            // The continue skips the file branch; leaving the lock still releases
                            // AddLocker.
                            continue;
                        }
                    }
                    lock (AddLocker)
                    {
                        if (!this.files.Contains(path))
                        {
                            this.files.Add(path);
                        }
                        string key = new FileInfo(path).DirectoryName;
                        if (!this.dirs.ContainsKey(key))
                        {
                            this.dirs.Add(key, false);
                        }
                    }
                }
                // Marks the lists as changed before step 3 is prepared.
                this.dirsOrFilesListsChanged = true;
                this.PrepareStep(3);
                this.tabControlEx1.SelectedIndex = 3;
                this.btnPrevStep.Enabled = false;
            }
            catch (Exception e)
            {
                // An exception stops the loop, but paths added before it stay in dirs and files.
                MessageBox.Show(e.Message, Config.Cfg.RM.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
