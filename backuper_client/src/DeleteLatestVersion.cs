using System;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Asked by DeleteForm when the newest version of a file is among the versions picked for
    /// deletion: keep the newest versions (owner.deselectLatest), go back to the tree
    /// (owner.deselectManually; also when the dialog is closed without an answer) or delete them too
    /// (nothing to do).
    /// </summary>
    internal partial class DeleteLatestVersion : Form
    {
        private DeleteForm deleteForm;
        private bool answered;

        public DeleteLatestVersion(DeleteForm owner)
        {
            this.deleteForm = owner;
            InitializeComponent();
            localize();
        }

        private void localize()
        {
            Icon = Icons.backuper;
            Text = Config.Cfg.RM.GetString("DLVText");
            label_message.Text = Config.Cfg.RM.GetString("DLVMessage");
            button_keepLatest.Text = Config.Cfg.RM.GetString("DLVKeepLatest");
            button_manually.Text = Config.Cfg.RM.GetString("DLVChooseManually");
            button_deleteAll.Text = Config.Cfg.RM.GetString("DLVDeleteAll");
        }

        private void button_keepLatest_Click(object sender, EventArgs e)
        {
            answered = true;
            deleteForm.deselectLatest();
            Close();
        }

        private void button_manually_Click(object sender, EventArgs e)
        {
            answered = true;
            deleteForm.deselectManually();
            Close();
        }

        private void button_deleteAll_Click(object sender, EventArgs e)
        {
            answered = true;
            Close();
        }

        private void DeleteLatestVersion_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing with the window button or Esc deletes nothing yet: back to the tree.
            if (!answered)
                deleteForm.deselectManually();
        }
    }
}
