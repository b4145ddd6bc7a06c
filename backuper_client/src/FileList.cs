using System.Collections.Generic;
using System.Windows.Forms;

namespace backuper_client
{
    /// <summary>
    /// Shows the wizard's final file list (the files the task will back up).
    /// </summary>
    internal partial class FileList : Form
    {
        public FileList(List<string> files)
        {
            InitializeComponent();
            this.Icon = Icons.backuper;
            this.Text = Config.Cfg.RM.GetString("FileList_title");
            button_close.Text = Config.Cfg.RM.GetString("FileList_close");
            if (files != null)
            {
                listBox_files.BeginUpdate();
                listBox_files.Items.AddRange(files.ToArray());
                listBox_files.EndUpdate();
            }
        }
    }
}
