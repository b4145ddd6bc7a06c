using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using backuper_client;
using backuper_client.pl.auto_backup.main;

namespace Backuper.Tests
{
    /// <summary>
    /// Test helper, not part of the program: starts the client in this process as
    /// "mono backuper_client.exe" does (Program.Main on the main thread, after storing the account
    /// that a first run stores) and acts as its user from a background thread, so that a test can
    /// see how the client's process ends.
    ///   mono ClientDriver.exe SERVICE_URL LOGIN PASSWORD KEY|- ACTION
    /// ACTION tray-close: the tray menu's "Close", then "Yes".
    ///        key-no: closes the key dialog that the start asks (KEY "-"), then answers "No".
    /// </summary>
    static class ClientDriver
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [STAThread]
        static void Main(string[] args)
        {
            AutoBackupWebService.ServiceUrl = args[0];
            object settings = typeof(Config).GetProperty("Settings", Any).GetValue(Config.Cfg);
            Set(settings, "ChomikName", args[1]);
            Set(settings, "ChomikPass", args[2]);
            if (args[3] != "-")
            {
                Set(settings, "SerializeCipherKey", true);
                Set(settings, "StringCipherKey", args[3]);
            }
            Config.Cfg.saveSettings();

            Thread user = new Thread(() => Act(args[4]));
            user.IsBackground = true;
            user.Start();
            typeof(Config).Assembly.GetType("backuper_client.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
        }

        private static void Act(string action)
        {
            if (action == "tray-close")
            {
                Form window = WaitFor("MainWindow");
                ToolStripMenuItem close = (ToolStripMenuItem)window.GetType().GetField("zamknijToolStripMenuItem", Any).GetValue(window);
                window.BeginInvoke((Action)close.PerformClick);
                Form question = WaitFor("APPCloseQuestion");
                Button yes = (Button)question.GetType().GetField("button_yes", Any).GetValue(question);
                question.BeginInvoke((Action)yes.PerformClick);
            }
            else
            {
                Form key = WaitFor("EncryptionKey");
                key.BeginInvoke((Action)key.Close);
                Form box = WaitFor("MessageBoxForm");
                box.BeginInvoke((Action)(() => box.Controls.OfType<Button>().Single(b => b.Text == "No").PerformClick()));
            }
        }

        /// <summary>The visible form of that type, as soon as the program shows it.</summary>
        private static Form WaitFor(string typeName)
        {
            for (int i = 0; i < 600; i++)
            {
                try
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == typeName && x.Visible);
                    if (f != null && f.IsHandleCreated)
                        return f;
                }
                catch (InvalidOperationException)
                {
                    // the list changed while it was read
                }
                Thread.Sleep(100);
            }
            Console.Error.WriteLine("ClientDriver: no " + typeName + " appeared");
            Environment.Exit(3);
            return null;
        }

        private static void Set(object o, string property, object value)
        {
            o.GetType().GetProperty(property, Any).SetValue(o, value);
        }
    }
}
