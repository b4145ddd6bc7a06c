using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using backuper_client;
using backuper_client.pl.auto_backup.main;
using Microsoft.Win32;
using Xunit;
using Task = backuper_client.Task;

namespace Backuper.Tests
{
    /// <summary>
    /// The settings and service dialogs, opened as the running program opens them and driven
    /// through their own controls. Message boxes are forms under Mono: they are read and answered.
    /// </summary>
    [Collection("client")]
    public class SettingsDialogsTests
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private const string Login = ClientHarness.Login, Password = ClientHarness.Password, Key = ClientHarness.Key;
        private readonly ClientHarness h;
        private readonly EngineKit k;

        public SettingsDialogsTests(ClientHarness h)
        {
            this.h = h;
            k = new EngineKit(h);
        }

        private static Settings S => Config.Cfg.Settings;

        // J1: an account-less start opens FirstRunSettingsForm through the window; the service
        // refuses a wrong password (shown, nothing stored); the right one is shown as accepted,
        // stored and saved, and the form closes (the key is known: no key dialog follows).
        [Fact]
        public void FirstRun_WrongPasswordRefused_RightOneStored()
        {
            S.ChomikName = S.ChomikPass = "";
            h.Main.isFirstRun = true;
            try
            {
                Post(h.Window.firstRunSettingsFormShow);
                FirstRunSettingsForm f = h.WaitForForm<FirstRunSettingsForm>(10);
                Type(f, "textBox_login", Login);
                Type(f, "textBox_pass", "wrong");
                Click(f, "button_ok");
                Assert.Equal(Str("SFLCAuthFailed"), Message());
                Assert.Equal("", S.ChomikPass);
                Assert.True(h.UI(() => f.Visible));

                Type(f, "textBox_pass", Password);
                Click(f, "button_ok");
                Assert.Equal(Str("SFLCAuthOK"), Message());
                Gone(f);
                Assert.Equal(Login + " " + Password, S.ChomikName + " " + S.ChomikPass);
                Assert.Equal(Password, Reload().ChomikPass);
            }
            finally
            {
                CloseDialogs();
                h.Main.isFirstRun = false;
                RestoreAccount();
            }
        }

        // J19: the settings dialog saves log size, tray tips and speed limit with saveSettings
        // (settings.dat read again has them); the limit set there throttles an upload, and
        // lifting it there lets the upload finish at once.
        [Fact]
        public void Settings_SavedInSettingsDat_SpeedLimitActsAtOnce()
        {
            int logSize = S.LogSize, speed = S.SpeedLimit;
            bool tips = S.ShowTrayToolTip;
            string dir = h.NewFolder("j19");
            EngineKit.Write(dir, "s.bin", EngineKit.Bytes(320 * 1024, 19));
            Task t = k.AddTask(dir);
            try
            {
                SettingsForm f = OpenSettings();
                h.UI(() =>
                {
                    F<NumericUpDown>(f, "numericUpDown_logSize").Value = logSize + 1;
                    F<CheckBox>(f, "checkBox_showTrayTips").Checked = !tips;
                    F<NumericUpDown>(f, "numericUpDown_speedLimit").Value = 16;
                });
                Click(f, "button_ok");
                Gone(f);
                Settings saved = Reload();
                Assert.Equal(Tuple.Create(logSize + 1, !tips, 16), Tuple.Create(saved.LogSize, saved.ShowTrayToolTip, saved.SpeedLimit));

                h.Main.enqueueTask(t);
                ClientHarness.WaitFor(() => k.PendingBytes() > 0, 20);
                f = OpenSettings();
                h.UI(() => F<NumericUpDown>(f, "numericUpDown_speedLimit").Value = 0);
                Assert.Equal(TaskState.Running, t.State);
                Click(f, "button_ok");
                ClientHarness.WaitFor(() => t.State == TaskState.Idle, 4);
                Assert.Equal(TaskLastRunState.Success, t.LastRunState);
            }
            finally
            {
                CloseDialogs();
                S.LogSize = logSize;
                S.ShowTrayToolTip = tips;
                S.SpeedLimit = speed;
                Config.Cfg.saveSettings();
                h.Main.changeSpeedLimit();
                k.Remove(t);
            }
        }

        // J19 rule: with ProtectSettingsForm the settings open covered; a wrong password is told
        // and closes them, the account password uncovers them.
        [Fact]
        public void Settings_Protected_WrongPasswordClosesRightOneOpens()
        {
            S.ProtectSettingsForm = true;
            try
            {
                SettingsForm f = OpenSettings();
                Assert.True(h.UI(() => F<Panel>(f, "panel_security").Visible));
                Type(f, "textBox_security", "bad");
                Click(f, "button_security_ok");
                Assert.Equal(Str("SF_protect_wrong"), Message());
                Gone(f);

                f = OpenSettings();
                Type(f, "textBox_security", Password);
                Click(f, "button_security_ok");
                ClientHarness.WaitFor(() => !h.UI(() => F<Panel>(f, "panel_security").Visible), 5);
            }
            finally
            {
                CloseDialogs();
                S.ProtectSettingsForm = false;
                Config.Cfg.saveSettings();
            }
        }

        // J19/J22 rule: with "remember the key" turned off the key leaves settings.dat while the
        // program keeps using it; turned on again it is saved again.
        [Fact]
        public void Settings_KeyKeptInMemoryOnlyWhenNotRemembered()
        {
            try
            {
                foreach (bool remember in new[] { false, true })
                {
                    SettingsForm f = OpenSettings();
                    h.UI(() => F<CheckBox>(f, "checkBox_serializeKey").Checked = remember);
                    Click(f, "button_ok");
                    Gone(f);
                    Assert.Equal(Key, Encoding.ASCII.GetString(S.CipherKey));
                    Assert.Equal(remember, Encoding.GetEncoding(28591).GetString(ReadSettingsDat()).Contains(Key));
                }
            }
            finally
            {
                CloseDialogs();
                S.SerializeCipherKey = true;
                S.StringCipherKey = Key;
                Config.Cfg.saveSettings();
            }
        }

        // J20: after a password change on the service, the settings' change-password dialog checks
        // the pair: a wrong one is refused with its message and not stored; the new one is
        // stored (Settings, the settings form, settings.dat) and the dialog closes.
        [Fact]
        public void ChangePassword_RefusedNotStored_NewOneStored()
        {
            SetAccounts(Login + " secret2 104857600");
            try
            {
                SettingsForm sf = OpenSettings();
                SettingsFormLoginPass f = OpenLoginPass(sf, "button_changePass", "chomikPassTbx");
                Type(f, "chomikPassTbx", "wrong");
                Click(f, "buttonOK");
                ClientHarness.WaitFor(() => CheckLabel(f) == Str("SFLCAuthFailed"), 10);
                Assert.Equal(Password, S.ChomikPass);
                Assert.True(h.UI(() => f.Visible));

                Type(f, "chomikPassTbx", "secret2");
                Click(f, "buttonOK");
                Gone(f);
                Assert.Equal(Str("SFLCAuthOK"), CheckLabel(f));
                Assert.Equal("secret2", S.ChomikPass);
                Assert.Equal("secret2", h.UI(() => sf.SFUserPass));
                Assert.Equal("secret2", Reload().ChomikPass);
            }
            finally
            {
                CloseDialogs();
                RestoreAccount();
            }
        }

        // J20 rule (LoginResult branches): an account the service knows but limits is stored with
        // its own message; a too old client, and a service that cannot be reached, are told and
        // leave the stored account alone and the dialog open.
        [Theory]
        [InlineData("limited", "SFLCAuthOKAccountNotActivated")]
        [InlineData("old", "VersionToOldShort")]
        [InlineData("offline", "SFLCConnFailed")]
        public void ChangeLogin_ResultDecidesWhatIsStored(string state, string message)
        {
            string url = AutoBackupWebService.ServiceUrl, minVersion = Path.Combine(h.ServiceData, "minimum-version.txt");
            SetAccounts(Login + " " + Password + " 104857600\nother " + Password + " 104857600 free notactivated");
            if (state == "old") File.WriteAllText(minVersion, "99.0.0.0\n");
            try
            {
                SettingsFormLoginPass f = OpenLoginPass(OpenSettings(), "button_changeLogin", "chomikLoginTbx");
                if (state == "offline") AutoBackupWebService.ServiceUrl = ClosedPortUrl();
                Type(f, "chomikLoginTbx", "other");
                Click(f, "buttonOK");
                ClientHarness.WaitFor(() => CheckLabel(f) == Str(message), 10);
                bool stored = state == "limited";
                if (stored) Gone(f);
                Assert.Equal(!stored, h.UI(() => f.Visible));
                Assert.Equal(stored ? "other" : Login, S.ChomikName);
            }
            finally
            {
                AutoBackupWebService.ServiceUrl = url;
                File.Delete(minVersion);
                CloseDialogs();
                RestoreAccount();
            }
        }

        // J21: the proxy dialog (from the settings) stores UseProxy and the proxy; a licence key
        // call to a non-loopback service name then goes to that proxy (which refuses it: the
        // call fails); switched off there, the call reaches the service again.
        [Fact]
        public void Proxy_StoredAndServiceCallsGoThroughIt()
        {
            string url = AutoBackupWebService.ServiceUrl;
            ProxySettings saved = F<ProxySettings>(S, "proxySettings");
            // The proxy setters also mirror the proxy into the user's registry (Mono: ~/.mono/registry).
            string[] names = { "UseProxy", "ProxyUrl", "ProxyPort" };
            object[] reg;
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(Config.AppRegKey))
                reg = rk == null ? null : names.Select(n => rk.GetValue(n)).ToArray();
            using (RecordingProxy proxy = new RecordingProxy())
            {
                try
                {
                    SettingsForm sf = OpenSettings();
                    ProxySettingsForm pf = OpenFrom<ProxySettingsForm>(sf, "button_proxy");
                    h.UI(() => F<CheckBox>(pf, "checkBox_usingProxy").Checked = true);
                    Type(pf, "textBox_proxy_host", "127.0.0.1");
                    Type(pf, "textBox_proxy_port", proxy.Port.ToString());
                    Click(pf, "button_OK");
                    Gone(pf);
                    Assert.True(S.UseProxy);
                    Assert.Equal("127.0.0.1:" + proxy.Port, S.ProxySettings.Address + ":" + S.ProxySettings.Port);

                    AutoBackupWebService.ServiceUrl = "http://backupservice.test:" + h.Port + "/AutoBackupWebService.asmx";
                    Assert.Equal(Str("AccCreator_msg_errorInternalErrorPleaseRepeate"), SendLicenceKey(sf, "AAAAA"));
                    Assert.Contains(proxy.Requests, r => r.StartsWith("POST http://backupservice.test:" + h.Port + "/"));
                    AutoBackupWebService.ServiceUrl = url;

                    pf = OpenFrom<ProxySettingsForm>(sf, "button_proxy");
                    h.UI(() => F<CheckBox>(pf, "checkBox_usingProxy").Checked = false);
                    Click(pf, "button_OK");
                    Gone(pf);
                    Assert.False(S.UseProxy);
                    Assert.Equal(Str("AccCreator_msg_errorCodeM4"), SendLicenceKey(sf, "AAAAA"));
                }
                finally
                {
                    AutoBackupWebService.ServiceUrl = url;
                    CloseDialogs();
                    S.UseProxy = false;
                    S.ProxySettings = saved;
                    Config.Cfg.saveSettings();
                    h.Main.checkInternetConnection();
                    if (reg == null) Registry.CurrentUser.DeleteSubKeyTree(Config.AppRegKey, false);
                    else using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Config.AppRegKey))
                            for (int i = 0; i < names.Length; i++)
                                if (reg[i] == null) rk.DeleteValue(names[i], false); else rk.SetValue(names[i], reg[i]);
                }
            }
        }

        // J22: the key dialog from the settings: a key the service does not know is refused
        // (told, nothing stored, the dialog stays); the stored key is accepted, set and saved.
        [Fact]
        public void EncryptionKey_WrongKeyRefused_StoredKeyAccepted()
        {
            Assert.True(h.Main.FileSender.checkCipherKey(Key));   // the service keeps this key's hash
            S.StringCipherKey = "";
            try
            {
                EncryptionKey f = OpenFrom<EncryptionKey>(OpenSettings(), "button_encryptionKey");
                TypeKey(f, "zzzzzzzzzzzzzzzz");
                Click(f, "button_zapisz");
                Assert.Equal(Str("EKFform_msg_WrongKey"), Message());
                Assert.Equal("", S.StringCipherKey);
                Assert.True(h.UI(() => f.Visible));

                TypeKey(f, Key);
                Click(f, "button_zapisz");
                Gone(f);
                Assert.Equal(Key, S.StringCipherKey);
                Assert.Equal(Encoding.ASCII.GetBytes(Key), Reload().CipherKey);
            }
            finally
            {
                CloseDialogs();
                S.StringCipherKey = Key;
                Config.Cfg.saveSettings();
            }
        }

        // J22 rules: a short key is refused before the service is asked; without the service the
        // check reports a verify error and stores nothing; closing without a key asks, and "yes"
        // keeps the dialog open (the other answer exits the program).
        [Fact]
        public void EncryptionKey_ShortKey_NoService_CloseWithoutKey()
        {
            string url = AutoBackupWebService.ServiceUrl;
            try
            {
                EncryptionKey f = OpenFrom<EncryptionKey>(OpenSettings(), "button_encryptionKey");
                TypeKey(f, "abc0123456789abc");
                Type(f, "textBox_key4", "abc");
                Click(f, "button_zapisz");
                Assert.Equal(Str("EKform_msg_KeyToShort"), Message());

                AutoBackupWebService.ServiceUrl = ClosedPortUrl();
                TypeKey(f, "abc0123456789abc");
                Click(f, "button_zapisz");
                Assert.Equal(Str("EKform_msg_VerifyError"), Message());
                Assert.Equal(Key, S.StringCipherKey);

                Post(f.Close);
                Assert.Equal(Str("EKform_msg_MainQuestion"), Message());
                Assert.True(h.UI(() => f.Visible) && !h.Main.ApplicationIsClosing);
            }
            finally
            {
                AutoBackupWebService.ServiceUrl = url;
                CloseDialogs();
                h.Main.checkInternetConnection();
            }
        }

        // J23: the licence key dialog from the settings catches a key that is not 5x5 itself; a
        // well-formed key goes to the service (updateAP), whose refusal is shown; the account
        // stays Free.
        [Fact]
        public void LicenceKey_FormatCaughtLocally_ServiceRefusalShown()
        {
            try
            {
                SettingsForm sf = OpenSettings();
                Assert.Equal(Str("AccCreator_msg_wrongKey"), SendLicenceKey(sf, "ABCD"));
                Assert.Equal(Str("AccCreator_msg_errorCodeM4"), SendLicenceKey(sf, "ABCDE"));
                h.Main.updateLimits();
                Assert.Equal(AccountVersion.Free, Config.Cfg.Limits.AccountVersion);
            }
            finally { CloseDialogs(); }
        }

        // J24: the feedback link opens the feedback panel; the text sent lands in the service's
        // feedback.txt under the login, and the thanks are shown.
        [Fact]
        public void Feedback_TextLandsWithTheService()
        {
            string text = "J24 feedback " + Guid.NewGuid();
            Feedback f = OpenFeedback();
            Type(f, "feedback_text", text);
            Click(f, "button_feedback_send");
            Assert.Equal(Str("Feedback_after_send_msg"), Message());
            string stored = File.ReadAllLines(Path.Combine(h.ServiceData, "feedback.txt")).Single(l => l.EndsWith("\t" + text));
            Assert.Equal(Login, stored.Split('\t')[1]);
            Assert.False(h.UI(() => f.Visible));
        }

        // J24 rules: a send the service does not get is told, and the text is still there when
        // the panel opens again; after a sent text the panel opens empty, and a new draft stays
        // when the panel is activated again.
        [Fact]
        public void Feedback_FailedSendKeepsTheText_NewDraftStays()
        {
            string url = AutoBackupWebService.ServiceUrl;
            try
            {
                Feedback f = OpenFeedback();
                Type(f, "feedback_text", "J24 unsent");
                AutoBackupWebService.ServiceUrl = ClosedPortUrl();
                Click(f, "button_feedback_send");
                Assert.Equal(Str("Feedback_send_error"), Message());
                AutoBackupWebService.ServiceUrl = url;
                OpenFeedback();
                Assert.Equal("J24 unsent", FeedbackText(f));

                Click(f, "button_feedback_send");
                Assert.Equal(Str("Feedback_after_send_msg"), Message());
                OpenFeedback();
                Assert.Equal("", FeedbackText(f));
                Type(f, "feedback_text", "J24 next");
                h.UI(() => Handler(f, "OnActivated", EventArgs.Empty));
                Assert.Equal("J24 next", FeedbackText(f));
            }
            finally
            {
                AutoBackupWebService.ServiceUrl = url;
                h.UI(() => F<Feedback>(h.Window, "FeedbackForm").Hide());
            }
        }

        // J30: choosing Polish (then English again) in the settings sets the window thread's UI
        // culture to pl-PL (en-US) and saves the language; the window's texts still come from
        // Localization, whose neutral English resx serves both.
        [Fact]
        public void Language_SettingsSetTheUICulture()
        {
            LanguageString start = S.Language.getCurrentLanguageString();
            string expected = Localization.ResourceManager.GetString("MWbtnSettings", CultureInfo.InvariantCulture);
            Assert.False(string.IsNullOrEmpty(expected));
            try
            {
                foreach (LanguageString lang in new[] { LanguageString.Polish, LanguageString.English })
                {
                    SettingsForm f = OpenSettings();
                    h.UI(() => F<ComboBox>(f, "comboBox_language").SelectedIndex = lang == LanguageString.English ? 0 : 1);
                    Click(f, "button_ok");
                    Gone(f);
                    Assert.Equal(lang == LanguageString.English ? "en-US" : "pl-PL", OnUI(() => Thread.CurrentThread.CurrentUICulture.Name));
                    Assert.Equal(lang, Reload().Language.getCurrentLanguageString());
                    Assert.Equal(expected, OnUI(() => F<Button>(h.Window, "btnSettings").Text));
                }
            }
            finally
            {
                CloseDialogs();
                S.Language.setCurrentLanguage(start);
                Config.Cfg.saveSettings();
                OnUI(() => Thread.CurrentThread.CurrentUICulture = S.Language.getCurrentCultureInfo());
            }
        }

        private static string Str(string key) => Config.Cfg.RM.GetString(key);

        /// <summary>Runs the action on the window's thread as an event of its own: outside the test
        /// thread's execution context, which Mono would restore afterwards (with its UI culture).</summary>
        private void Post(Action a)
        {
            using (ExecutionContext.SuppressFlow())
                h.Window.BeginInvoke(a);
        }

        private T OnUI<T>(Func<T> f)
        {
            using (ExecutionContext.SuppressFlow())
                return h.UI(f);
        }

        /// <summary>The feedback panel from the window's link, activated as a window manager
        /// delivers it (none runs under Xvfb): the panel loads its texts.</summary>
        private Feedback OpenFeedback()
        {
            Post(() => Handler(h.Window, "linkLabel_feedback_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            Feedback f = h.WaitForForm<Feedback>(10);
            h.UI(() => Handler(f, "OnActivated", EventArgs.Empty));
            return f;
        }

        private string FeedbackText(Feedback f) => h.UI(() => F<RichTextBox>(f, "feedback_text").Text);

        private SettingsForm OpenSettings()
        {
            Post(F<Button>(h.Window, "btnSettings").PerformClick);
            return h.WaitForForm<SettingsForm>(10);
        }

        /// <summary>Clicks the owner's button that opens the modal dialog T and waits for it.</summary>
        private T OpenFrom<T>(Form owner, string button) where T : Form
        {
            Click(owner, button);
            return h.WaitForForm<T>(10);
        }

        /// <summary>The login/password dialog once Shown has filled it with the stored pair.</summary>
        private SettingsFormLoginPass OpenLoginPass(SettingsForm sf, string button, string box)
        {
            SettingsFormLoginPass f = OpenFrom<SettingsFormLoginPass>(sf, button);
            ClientHarness.WaitFor(() => h.UI(() => F<TextBox>(f, box).Enabled), 5);
            return f;
        }

        private string CheckLabel(SettingsFormLoginPass f) => h.UI(() => F<Label>(f, "chomikCheckLabel").Text);

        /// <summary>Sends the key first-BBBBB-BBBBB-BBBBB-BBBBB from the licence dialog of the settings;
        /// returns the message shown.</summary>
        private string SendLicenceKey(SettingsForm sf, string first)
        {
            LicenseKeyForm f = OpenFrom<LicenseKeyForm>(sf, "button_licenseKey");
            Type(f, "textBox_k1", first);
            for (int i = 2; i <= 5; i++)
                Type(f, "textBox_k" + i, "BBBBB");
            Click(f, "buttonOK");
            string text = Message();
            Click(f, "button_cancel");
            Gone(f);
            return text;
        }

        private void TypeKey(EncryptionKey f, string key)
        {
            for (int i = 0; i < 4; i++)
                Type(f, "textBox_key" + (i + 1), key.Substring(4 * i, 4));
        }

        private void Type(Form f, string box, string text) => h.UI(() => F<Control>(f, box).Text = text);

        /// <summary>A click that opens a dialog or a message box returns only when that closes,
        /// so every click is posted.</summary>
        private void Click(Form f, string button) => Post(F<Button>(f, button).PerformClick);

        private void Gone(Form f) => ClientHarness.WaitFor(() => h.UI(() => f.IsDisposed || !f.Visible), 10);

        /// <summary>Waits for the message box the program shows (on whatever thread), clicks its
        /// default button (OK, Yes) and returns its text.</summary>
        private string Message()
        {
            Form box = null;
            ClientHarness.WaitFor(() => (box = h.UI(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm"))) != null, 20);
            string text = F<string>(box, "msgbox_text");
            box.Invoke((Action)(() => box.AcceptButton.PerformClick()));
            ClientHarness.WaitFor(() => !h.UI(() => Application.OpenForms.Cast<Form>().Contains(box)), 10);
            return text;
        }

        /// <summary>Closes what a test leaves open, innermost first; a key dialog is marked saved
        /// first, so that it does not ask to exit the shared program.</summary>
        private void CloseDialogs()
        {
            foreach (Form f in h.UI(() => Application.OpenForms.Cast<Form>().Where(x => x.Visible && !(x is MainWindow) && !(x is Feedback)).Reverse().ToList()))
            {
                if (f is EncryptionKey) typeof(EncryptionKey).GetField("saved", Any).SetValue(f, true);
                f.Invoke((Action)(() => { if (!f.IsDisposed) f.Close(); }));
                Gone(f);
            }
        }

        private void SetAccounts(string lines) => File.WriteAllText(Path.Combine(h.ServiceData, "accounts.txt"), lines + "\n");

        /// <summary>The harness's account back in the service and the settings; online again.</summary>
        private void RestoreAccount()
        {
            SetAccounts(Login + " " + Password + " 104857600");
            S.ChomikName = Login;
            S.ChomikPass = Password;
            Config.Cfg.saveSettings();
            h.Main.checkInternetConnection();
            h.Main.updateLimits();
        }

        private static byte[] ReadSettingsDat()
        {
            byte[] b = null;   // saveFile replaces the file: retry in the moment it is missing
            ClientHarness.WaitFor(() => { try { b = File.ReadAllBytes(Config.Cfg.AppDataDir + "settings.dat"); return true; } catch (IOException) { return false; } }, 5);
            return b;
        }

        /// <summary>settings.dat read again with the BinaryFormatter Config loads it with.</summary>
        private static Settings Reload()
        {
            using (MemoryStream ms = new MemoryStream(ReadSettingsDat()))
                return (Settings)new BinaryFormatter().Deserialize(ms);
        }

        private static string ClosedPortUrl()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return "http://127.0.0.1:" + port + "/AutoBackupWebService.asmx";
        }

        private static T F<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        /// <summary>Calls an event handler or On... method as the control's event would.</summary>
        private static void Handler(object o, string name, EventArgs e)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Any | BindingFlags.DeclaredOnly);
                if (m != null) { m.Invoke(o, m.GetParameters().Length == 1 ? new object[] { e } : new object[] { null, e }); return; }
            }
        }

        /// <summary>An HTTP proxy that records the request lines it gets and answers 502.</summary>
        private sealed class RecordingProxy : IDisposable
        {
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

            public RecordingProxy()
            {
                listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

            private void Serve()
            {
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                while (true)
                {
                    TcpClient c;
                    try { c = listener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    using (c)
                    {
                        try
                        {
                            Requests.Enqueue(new StreamReader(c.GetStream(), Encoding.ASCII).ReadLine());
                            c.GetStream().Write(answer, 0, answer.Length);
                        }
                        catch (Exception) { }
                    }
                }
            }

            public void Dispose() => listener.Stop();
        }
    }
}
