using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using backuper_client;
using backuper_client.pl.auto_backup.main;
using Xunit;

namespace Backuper.Tests
{
    /// <summary>
    /// One run of the program for all client tests, as a user starts it: the service stand-in
    /// (stubs/BackupServer) on a free loopback port with a data folder of its own, a fresh
    /// application-data folder, an account and key already set up, then Program.Main on a UI
    /// thread of its own. Config is one object per process, so every client test shares it.
    /// </summary>
    public sealed class ClientHarness : IDisposable
    {
        public const string Login = "tester";
        public const string Password = "secret";
        public const string Key = "0123456789abcdef";

        public readonly string Root;
        public readonly string ServiceData;
        public readonly int Port;
        private Process server;
        private Thread ui;

        public ClientHarness()
        {
            Root = Path.Combine(Path.GetTempPath(), "backuper-tests-" + Guid.NewGuid().ToString("N"));
            ServiceData = Path.Combine(Root, "service");
            Directory.CreateDirectory(ServiceData);
            // Mono reads the application-data folder from XDG_CONFIG_HOME at each call.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            File.WriteAllText(Path.Combine(ServiceData, "accounts.txt"), Login + " " + Password + " 104857600\n");
            Port = FreePort();
            StartServer();
            AutoBackupWebService.ServiceUrl = "http://127.0.0.1:" + Port + "/AutoBackupWebService.asmx";

            Settings s = Config.Cfg.Settings;
            s.ChomikName = Login;
            s.ChomikPass = Password;
            s.SerializeCipherKey = true;
            s.StringCipherKey = Key;
            Config.Cfg.saveSettings();

            ui = new Thread(() => Program_Main(new string[0]));
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            WaitFor(() => Window != null && Window.IsHandleCreated && Window.Visible, 60);
        }

        /// <summary>The window Program.Main opened.</summary>
        internal MainWindow Window
        {
            get
            {
                foreach (Form f in Application.OpenForms)
                    if (f is MainWindow) return (MainWindow)f;
                return null;
            }
        }

        /// <summary>The Main object the program runs with (MainWindow keeps it).</summary>
        internal Main Main
        {
            get { return (Main)typeof(MainWindow).GetField("main", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window); }
        }

        /// <summary>Runs the action on the program's UI thread and returns what it returns.</summary>
        public T UI<T>(Func<T> f)
        {
            return (T)Window.Invoke(f);
        }

        public void UI(Action a)
        {
            Window.Invoke(a);
        }

        /// <summary>Waits until the condition holds; fails the test after the timeout.</summary>
        public static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Thread.Sleep(100);
            }
        }

        /// <summary>Waits for an open form of type T (e.g. a modal dialog the program opened).</summary>
        public T WaitForForm<T>(int seconds) where T : Form
        {
            T found = null;
            WaitFor(() => (found = UI(() => { foreach (Form f in Application.OpenForms) if (f is T && f.Visible) return (T)f; return (T)null; })) != null, seconds);
            return found;
        }

        /// <summary>A new folder under the test root.</summary>
        public string NewFolder(string name)
        {
            string d = Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(d);
            return d;
        }

        public void StartServer()
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackupServer.exe") + "\" --port " + Port + " --data \"" + ServiceData + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            server = Process.Start(psi);
            Assert.StartsWith("BackupServer listening", server.StandardOutput.ReadLine());
        }

        public void StopServer()
        {
            if (server != null && !server.HasExited) { server.Kill(); server.WaitForExit(); }
        }

        private static void Program_Main(string[] args)
        {
            typeof(Main).Assembly.GetType("backuper_client.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            StopServer();
            try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }

    [CollectionDefinition("client")]
    public class ClientCollection : ICollectionFixture<ClientHarness>
    {
    }
}
