using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Backuper.Tests
{
    /// <summary>
    /// Leaving the program ends its process: the client runs in a process of its own
    /// (ClientDriver) against the harness's service stand-in.
    /// </summary>
    [Collection("client")]
    public class ClosingTests
    {
        private readonly ClientHarness h;

        public ClosingTests(ClientHarness h)
        {
            this.h = h;
        }

        // J3: the tray menu's "Close", answered "Yes".
        [Fact]
        public void TrayClose_EndsTheProcessCleanly()
        {
            AssertEndsCleanly(ClientHarness.Key, "tray-close");
        }

        // J1/J22: the key asked for at start, closed without a key and answered "No".
        [Fact]
        public void KeyDialogClosedWithoutKey_EndsTheProcess()
        {
            AssertEndsCleanly("-", "key-no");
        }

        private void AssertEndsCleanly(string key, string action)
        {
            string home = h.NewFolder("own-process");
            ProcessStartInfo psi = new ProcessStartInfo("mono", string.Join(" ", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClientDriver.exe") + "\"",
                "http://127.0.0.1:" + h.Port + "/", ClientHarness.Login, ClientHarness.Password, key, action));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
            psi.EnvironmentVariables["HOME"] = home;
            using (Process p = Process.Start(psi))
            {
                Task<string> output = p.StandardOutput.ReadToEndAsync(), errors = p.StandardError.ReadToEndAsync();
                try
                {
                    Assert.True(p.WaitForExit(60000), "the client's process did not end");
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                }
                string text = output.Result + errors.Result;
                Assert.True(p.ExitCode == 0 && !text.Contains("FATAL"), "exit " + p.ExitCode + ": " + text);
                string errorLog = Path.Combine(home, "AutoBackup", "error.log");
                Assert.Equal("", File.Exists(errorLog) ? File.ReadAllText(errorLog) : "");
            }
        }
    }
}
