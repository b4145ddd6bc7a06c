using System;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Edits the wizard's five custom filter slots in place (see Filters: 0 file include, 1 folder
    /// include, 2 file exclude, 3 folder exclude, 4 file whitelist; comma-separated patterns, * for
    /// any text). Leaving without saving calls the wizard's UncheckbtnTypCustom, which unticks the
    /// custom filter box unless no category is ticked.
    /// </summary>
    internal partial class AdvancedFilters : Form
    {
        private readonly TaskWizard wizard;
        private readonly string[] customFilters;
        private readonly TextBox[] boxes;
        private bool saved;

        public AdvancedFilters(TaskWizard wizard, string[] customFilters)
        {
            this.wizard = wizard;
            this.customFilters = customFilters;
            InitializeComponent();
            boxes = new TextBox[] { textBox_fileInclude, textBox_dirInclude, textBox_fileExclude, textBox_dirExclude, textBox_whitelist };
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("AdvancedFilters_title");
            label_info.Text = Config.Cfg.RM.GetString("AdvancedFilters_info");
            label_fileInclude.Text = Config.Cfg.RM.GetString("AdvancedFilters_fileInclude");
            label_dirInclude.Text = Config.Cfg.RM.GetString("AdvancedFilters_dirInclude");
            label_fileExclude.Text = Config.Cfg.RM.GetString("AdvancedFilters_fileExclude");
            label_dirExclude.Text = Config.Cfg.RM.GetString("AdvancedFilters_dirExclude");
            label_whitelist.Text = Config.Cfg.RM.GetString("AdvancedFilters_whitelist");
            button_ok.Text = Config.Cfg.RM.GetString("AdvancedFilters_ok");
            button_cancel.Text = Config.Cfg.RM.GetString("AdvancedFilters_cancel");
            for (int i = 0; i < boxes.Length && i < customFilters.Length; i++)
                boxes[i].Text = customFilters[i] ?? "";
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            bool empty = true;
            for (int i = 0; i < boxes.Length && i < customFilters.Length; i++)
            {
                customFilters[i] = boxes[i].Text.Trim();
                if (customFilters[i].Length != 0)
                    empty = false;
            }
            saved = true;
            // Cleared filters leave no custom filter to apply.
            if (empty)
                wizard.UncheckbtnTypCustom();
            Close();
        }

        private void AdvancedFilters_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!saved)
                wizard.UncheckbtnTypCustom();
        }
    }
}
