/*
 * Gives TaskWizard one static object shared by all instances, named as a lock.
 */
using System.Windows.Forms;

namespace backuper_client
{
	partial class TaskWizard : Form
	{
		public static object AddLocker = new object();
	}
}
