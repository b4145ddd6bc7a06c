/*
 * A Windows Forms check box that holds an AppSettings reference through App.
 */
using System.Windows.Forms;

namespace backuper_client
{
    class AppSettingCheckBox : CheckBox
    {
        AppSettings app;

        public AppSettings App
        {
            get { return app; }
            set { app = value; }
        }
    }
}
