using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using backuper_client;
using backuper_client.pl.auto_backup.main;
using BackuperCommons;
using FileRestoreTree;
using Xunit;
using static Backuper.Tests.FormKit;
using Task = backuper_client.Task;

namespace Backuper.Tests
{
    /// <summary>Restore, view and delete through the forms the main window opens (RecoveryForm,
    /// DeleteForm, DeleteLatestVersion, the FileRestoreTree control in them); application settings.</summary>
    [Collection("client")]
    public class RestoreFormsTests
    {
        private readonly ClientHarness h;
        private readonly EngineKit k;
        private readonly FormKit f;

        public RestoreFormsTests(ClientHarness h)
        {
            this.h = h;
            k = new EngineKit(h);
            f = new FormKit(h);
        }

        /// <summary>A task over a new folder with the files (random bytes), backed up as many times
        /// as versions are asked for, the files changed before each run.</summary>
        private Task Backup(string name, out string dir, int versions, params string[] files)
        {
            dir = h.NewFolder(name);
            Task t = k.AddTask(dir);
            for (int v = 1; v <= versions; v++)
            {
                foreach (string file in files)
                    File.SetLastWriteTime(EngineKit.Write(dir, file, EngineKit.Bytes(1000 + v, v * 10 + Array.IndexOf(files, file))), DateTime.Now.AddSeconds(10 * v));
                k.Run(t);
                Assert.Equal(TaskLastRunState.Success, t.LastRunState);
            }
            return t;
        }

        /// <summary>RecoveryForm from the main window's restore button, on its tree step (the
        /// files, or with programs the application settings, when the service holds both).</summary>
        private RecoveryForm OpenRecovery(bool programs)
        {
            f.PostHandler("btnRecover_Click");
            RecoveryForm rf = h.WaitForForm<RecoveryForm>(10);
            ClientHarness.WaitFor(() => h.UI(() => F<int>(rf, "stepIndex") >= 1), 20);
            if (h.UI(() => F<Panel>(rf, "panel_recoverty_type").Visible))
            {
                h.UI(() => F<RadioButton>(rf, programs ? "radioButton_r_t_programy" : "radioButton_r_t_samodzielnie").Checked = true);
                f.Click(rf, "btnNext");
            }
            else
                Assert.False(programs);
            Assert.Equal(2, h.UI(() => F<int>(rf, "stepIndex")));
            return rf;
        }

        /// <summary>DeleteForm from the main window's view / delete button, on its tree step.</summary>
        private DeleteForm OpenDelete(bool viewOnly)
        {
            f.PostHandler(viewOnly ? "button_viewFiles_Click" : "button2_Click");
            DeleteForm df = h.WaitForForm<DeleteForm>(10);
            ClientHarness.WaitFor(() => h.UI(() => F<int>(df, "StepIndex") == 1), 20);
            f.Click(df, "btnNext");
            Assert.Equal(2, h.UI(() => F<int>(df, "StepIndex")));
            return df;
        }

        private static FileRestoreTree.FileRestoreTree TreeOf(Form form)
        {
            return F<FileRestoreTree.FileRestoreTree>(form, "fileRestoreTree1");
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in All(n.Nodes))
                    yield return c;
            }
        }

        /// <summary>The tree's node of a local file, once the list from the service shows it.</summary>
        private TreeNode WaitNode(Form form, string localFile)
        {
            TreeNode node = null;
            ClientHarness.WaitFor(() => (node = h.UI(() => All(TreeOf(form).Tree.Nodes).FirstOrDefault(n =>
                n.Tag is DownFileInfo && FileSender.localPath(((DownFileInfo)n.Tag).FullName) == localFile))) != null, 20);
            return node;
        }

        private void WaitFinish(Form form)
        {
            ClientHarness.WaitFor(() => h.UI(() => F<Button>(form, "btnNext").Text == S("RFFinish") && F<Button>(form, "btnNext").Enabled), 30);
        }

        private void Finish(Form form)
        {
            WaitFinish(form);
            f.Click(form, "btnNext");
            f.WaitClosed(form);
        }

        // J26: restore button → RecoveryForm lists the service's files → tick one → Flat into a
        // folder → the restored file equals the original.
        [Fact]
        public void Restore_PickedFileFlatIntoAFolder_SameBytes()
        {
            string dir;
            Task t = Backup("rf", out dir, 1, "sub/doc.txt");
            string file = Path.Combine(dir, "sub", "doc.txt");
            try
            {
                RecoveryForm rf = OpenRecovery(false);
                TreeNode n = WaitNode(rf, file);
                h.UI(() => n.Checked = true);
                f.Click(rf, "btnNext");
                string target = h.NewFolder("rf-flat");
                h.UI(() => { F<RadioButton>(rf, "location_temp_flat").Checked = true; F<TextBox>(rf, "location_tbx").Text = target; });
                f.Click(rf, "btnNext");
                WaitFinish(rf);
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(target, "doc.txt")));
                Finish(rf);
            }
            finally
            {
                f.CloseLeftovers();
                k.Remove(t);
            }
        }

        // J26 error paths: starting without a target folder warns and stays; over existing files
        // the user is asked for each: Yes replaces, No keeps the file.
        [Fact]
        public void Restore_NeedsATarget_AndAsksBeforeReplacing()
        {
            string dir, target;
            byte[] old = { 1, 2, 3 };
            Task t = Backup("rf-ask", out dir, 1, "a.txt", "b.txt");
            target = h.NewFolder("rf-existing");
            File.WriteAllBytes(Path.Combine(target, "a.txt"), old);
            File.WriteAllBytes(Path.Combine(target, "b.txt"), old);
            try
            {
                RecoveryForm rf = OpenRecovery(false);
                TreeNode folder = WaitNode(rf, Path.Combine(dir, "a.txt")).Parent;
                h.UI(() => folder.Checked = true);
                Assert.Equal(2, h.UI(() => TreeOf(rf).FinalnaListaPlikow.Count));
                f.Click(rf, "btnNext");
                h.UI(() => F<RadioButton>(rf, "location_temp_flat").Checked = true);
                Func<bool> clicked = f.PostClick(rf, "btnNext");
                Assert.Contains(S("RFNoLocSpecified"), f.TakeMessageBox());
                ClientHarness.WaitFor(clicked, 10);
                Assert.Equal(3, h.UI(() => F<int>(rf, "stepIndex")));

                h.UI(() => F<TextBox>(rf, "location_tbx").Text = target);
                f.Click(rf, "btnNext");
                for (int i = 0; i < 2; i++)
                {
                    Form ask = null;
                    ClientHarness.WaitFor(() => (ask = h.Main.ReplaceExistingFileDialogMsgForm) != null && h.UI(() => ask.Visible), 20);
                    h.UI(() =>
                    {
                        DialogResult answer = ask.Controls[0].Text.Contains("a.txt") ? DialogResult.Yes : DialogResult.No;
                        ask.Controls.OfType<Button>().Single(x => x.DialogResult == answer).PerformClick();
                    });
                    ClientHarness.WaitFor(() => h.Main.ReplaceExistingFileDialogMsgForm != ask, 10);
                }
                Finish(rf);
                Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "a.txt")), File.ReadAllBytes(Path.Combine(target, "a.txt")));
                Assert.Equal(old, File.ReadAllBytes(Path.Combine(target, "b.txt")));
            }
            finally
            {
                f.CloseLeftovers();
                k.Remove(t);
            }
        }

        // J27: the view button → DeleteForm(main, true) lists the service's files read-only:
        // no check boxes, nothing picked, Next finishes, the file is still held. A file gone from
        // this computer is drawn in the "moved or deleted" colour, one still there and its folder
        // are not.
        [Fact]
        public void View_ListsTheServicesFilesReadOnly()
        {
            string dir;
            Task t = Backup("view", out dir, 1, "v.txt", "gone.txt");
            string file = Path.Combine(dir, "v.txt");
            File.Delete(Path.Combine(dir, "gone.txt"));
            try
            {
                DeleteForm df = OpenDelete(true);
                TreeNode n = WaitNode(df, file), gone = WaitNode(df, Path.Combine(dir, "gone.txt"));
                Color missing = h.UI(() => TreeOf(df).FileNotExistLocallyColor);
                Assert.Equal(new[] { false, false, true }, h.UI(() => new[] { n.Parent.ForeColor == missing, n.ForeColor == missing, gone.ForeColor == missing }));
                Assert.Equal(S("RFFinish"), h.UI(() => F<Button>(df, "btnNext").Text));
                Assert.False(h.UI(() => TreeOf(df).Tree.CheckBoxes));
                h.UI(() => n.Checked = true);
                Assert.Empty(h.UI(() => TreeOf(df).FinalnaListaPlikow));
                f.Click(df, "btnNext");
                f.WaitClosed(df);
                Assert.NotNull(k.Listed(file));
            }
            finally
            {
                f.CloseLeftovers();
                k.Remove(t);
            }
        }

        // J28: the delete button → tick a file (its newest version too) → DeleteLatestVersion
        // asks → "delete all" → summary → start → the service no longer lists the file.
        [Fact]
        public void Delete_NewestVersionAsked_DeleteAllRemovesTheFile()
        {
            string dir;
            Task t = Backup("del", out dir, 1, "d.txt");
            string file = Path.Combine(dir, "d.txt");
            try
            {
                DeleteForm df = OpenDelete(false);
                TreeNode n = WaitNode(df, file);
                h.UI(() => n.Checked = true);
                f.PostClick(df, "btnNext");
                f.Click(h.WaitForForm<DeleteLatestVersion>(10), "button_deleteAll");
                ClientHarness.WaitFor(() => h.UI(() => F<int>(df, "StepIndex")) == 3, 10);
                Assert.Contains("d.txt", h.UI(() => F<TextBox>(df, "textBox1").Text));
                f.Click(df, "btnNext");
                WaitFinish(df);
                Assert.Null(k.Listed(file));
                Finish(df);
            }
            finally
            {
                f.CloseLeftovers();
                k.Remove(t);
            }
        }

        // J28 branches: with the newest version picked, "choose manually" goes back to the tree
        // (nothing deleted); "keep latest" takes the newest out, so only the older version goes.
        [Fact]
        public void Delete_LatestVersionDialog_ManuallyGoesBack_KeepLatestKeepsTheNewest()
        {
            string dir;
            Task t = Backup("dlv", out dir, 2, "k.txt");
            string file = Path.Combine(dir, "k.txt");
            DownFileInfo before = k.Listed(file);
            Assert.Equal(2, before.Versions.Count);
            try
            {
                DeleteForm df = OpenDelete(false);
                TreeNode n = WaitNode(df, file);
                h.UI(() => n.Checked = true);
                Assert.Equal(2, h.UI(() => TreeOf(df).FinalnaListaPlikow.Count));

                Func<bool> clicked = f.PostClick(df, "btnNext");
                DeleteLatestVersion dlv = h.WaitForForm<DeleteLatestVersion>(10);
                f.Click(dlv, "button_manually");
                ClientHarness.WaitFor(clicked, 10);
                Assert.True(h.UI(() => F<int>(df, "StepIndex") == 2 && F<GroupBox>(df, "groupBox2").Visible));

                f.PostClick(df, "btnNext");
                dlv = h.WaitForForm<DeleteLatestVersion>(10);
                f.Click(dlv, "button_keepLatest");
                ClientHarness.WaitFor(() => h.UI(() => F<int>(df, "StepIndex")) == 3, 10);
                Assert.Single(h.UI(() => F<TextBox>(df, "textBox1").Lines.Where(l => l.Length > 0).ToArray()));
                f.Click(df, "btnNext");
                Finish(df);
                Assert.Equal(before.Versions.Last().FileID, Assert.Single(k.Listed(file).Versions).FileID);
            }
            finally
            {
                f.CloseLeftovers();
                k.Remove(t);
            }
        }

        // J26/J27 list loading: a file list holding another serializable type is refused unread
        // by the restore and the view form, which tell that no files are backed up; with the
        // service unreachable, the view form closed by its close box ends its list thread.
        [Fact]
        public void FileList_OtherTypeRefused_UnreachableListThreadEndsOnClose()
        {
            MemoryStream other = new MemoryStream();
            new BinaryFormatter().Serialize(other, new NotAFileList());
            string url = AutoBackupWebService.ServiceUrl;
            using (FileListService service = new FileListService(other.ToArray()))
            {
                try
                {
                    AutoBackupWebService.ServiceUrl = service.Url;
                    foreach (string button in new[] { "btnRecover_Click", "button_viewFiles_Click" })
                    {
                        f.PostHandler(button);
                        Form form = button == "btnRecover_Click" ? (Form)h.WaitForForm<RecoveryForm>(10) : h.WaitForForm<DeleteForm>(10);
                        ClientHarness.WaitFor(() => h.UI(() => F<Label>(form, "label_please_wait").Text) == S("RFNoFilesBackedUp"), 20);
                        h.UI(() => form.Close());
                        f.WaitClosed(form);
                    }
                    Assert.Equal(0, NotAFileList.Read);

                    service.Dispose();
                    f.PostHandler("button_viewFiles_Click");
                    DeleteForm df = h.WaitForForm<DeleteForm>(10);
                    ClientHarness.WaitFor(() => h.UI(() => F<Label>(df, "label_please_wait").Text) == S("SFLCConnFailed"), 20);
                    h.UI(() => df.Close());
                    ClientHarness.WaitFor(() => !F<Thread>(df, "th").IsAlive, 10);
                }
                finally
                {
                    AutoBackupWebService.ServiceUrl = url;
                    f.CloseLeftovers();
                    h.Main.checkInternetConnection();
                }
            }
        }

        /// <summary>A serializable type that is no part of a file list; counts its readings.</summary>
        [Serializable]
        public sealed class NotAFileList
        {
            public static int Read;

            [OnDeserialized]
            private void Counted(StreamingContext c) => Read++;
        }

        /// <summary>A service that answers every call with the same file-list bytes.</summary>
        private sealed class FileListService : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly string Url;

            public FileListService(byte[] list)
            {
                TcpListener l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
                l.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                byte[] answer = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + "<getFileListResponse xmlns=\"http://main.auto-backup.pl/\"><getFileListResult>" + Convert.ToBase64String(list) + "</getFileListResult></getFileListResponse></soap:Body></soap:Envelope>");
                new Thread(() =>
                {
                    while (true)
                    {
                        HttpListenerContext c;
                        try { c = listener.GetContext(); }
                        catch (Exception) { return; }
                        c.Response.ContentType = "text/xml; charset=utf-8";
                        c.Response.OutputStream.Write(answer, 0, answer.Length);
                        c.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() => listener.Close();
        }

        // FileRestoreTree rules per role: restore picks one version per file (a file or folder tick
        // its newest, a version tick replaces it); delete picks every version; the application-
        // settings role shows only *appdata* files, without versions (and the others hide them).
        [Fact]
        public void RestoreTree_PickingRulesPerRole()
        {
            DateTime t0 = new DateTime(2024, 1, 1);
            Func<int, int, string, int, DownFileInfo> file = (id, folder, name, days) => new DownFileInfo(id, folder, t0.AddDays(days), 1, name, 100, 112, t0);
            List<DownFileInfo> files = new List<DownFileInfo> { file(10, 1, @"C:\data\a.txt", 0), file(20, 2, @"C:\data\sub\b.doc", 1), file(30, 3, @"*appdata*\App\prefs.js", 2) };
            files[0].Versions.InsertRange(0, new[] { new FileVersion(11, 10, t0, t0.AddHours(1), 50, 64, 1), new FileVersion(12, 10, t0, t0.AddHours(2), 50, 64, 1) });
            files[2].Versions.Insert(0, new FileVersion(31, 30, t0, t0.AddHours(3), 50, 64, 1));
            Dictionary<int, string> folders = new Dictionary<int, string> { { 1, @"C:\data\" }, { 2, @"C:\data\sub\" }, { 3, @"*appdata*\App\" } };
            Func<TreeRole, Action<Func<string, TreeNode>>, string> pick = (role, tick) => h.UI(() =>
            {
                using (Form form = new Form())
                {
                    FileRestoreTree.FileRestoreTree tree = new FileRestoreTree.FileRestoreTree { FileTreeRole = role, ListaFolderow = folders, ListaPlikow = files };
                    form.Controls.Add(tree);
                    form.Show();
                    List<TreeNode> nodes = All(tree.Tree.Nodes).ToList();
                    tick(text => nodes.First(n => n.Text == text));
                    return string.Join(",", nodes.Where(n => n.Tag is DownFileInfo).Select(n => n.Text)) + "+" + nodes.Count(n => n.Tag is FileVersion)
                        + "|" + string.Join(",", tree.FinalnaListaPlikow.Keys.OrderBy(id => id));
                }
            });
            Assert.Equal("b.doc,a.txt+4|10", pick(TreeRole.Restore, n => n("a.txt").Checked = true));
            Assert.Equal("b.doc,a.txt+4|11", pick(TreeRole.Restore, n => { n("a.txt").Checked = true; n(t0.AddHours(1).ToString()).Checked = true; }));
            Assert.Equal("b.doc,a.txt+4|10,20", pick(TreeRole.Restore, n => n("data").Checked = true));
            Assert.Equal("b.doc,a.txt+4|11,12", pick(TreeRole.Delete, n => { n("a.txt").Checked = true; n("a.txt").Nodes[0].Checked = false; }));
            Assert.Equal("prefs.js+0|30", pick(TreeRole.FileAndFolderPicking, n => n("prefs.js").Checked = true));
        }

        // J29: a FileZilla folder under the test's application data → the wizard's application
        // preset finds it installed and backs it up (*appdata* on the service) → the folder is
        // lost → RecoveryForm "programs" lists it and puts it back as it was.
        [Fact]
        public void AppSettings_BackedUpByTheWizard_ProgramsRestorePutsItBack()
        {
            string appDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FileZilla");
            byte[] bytes = EngineKit.Bytes(1500, 27);
            string file = EngineKit.Write(appDir, "filezilla.xml", bytes);
            string name = "J29 " + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                TaskWizard w = f.NewWizard();
                f.Next(w);
                h.UI(() => F<RadioButton>(w, "presetAppSettings").Checked = true);
                f.Next(w);
                AppSettingCheckBox app = h.UI(() => F<List<AppSettingCheckBox>>(w, "appCheckBoxes").Single(c => c.App.Name == "FileZilla"));
                Assert.True(h.UI(() => app.Enabled));
                h.UI(() => app.Checked = true);
                f.Next(w);
                f.WaitScan(w);
                f.NextToFinish(w, () => F<RadioButton>(w, "timeRequestOnly").Checked = true, name);
                Task t = f.ByName(name);
                Assert.Equal(TaskPreset.AppSettings, t.TaskPresetType);
                Assert.True(t.Directories[appDir]);
                k.Run(t);
                Assert.StartsWith("*appdata*", k.Listed(file).FullName);

                Directory.Delete(appDir, true);
                RecoveryForm rf = OpenRecovery(true);
                TreeNode n = WaitNode(rf, file);
                h.UI(() => n.Checked = true);
                f.Click(rf, "btnNext");
                Assert.True(h.UI(() => F<RadioButton>(rf, "location_original").Checked));
                f.Click(rf, "btnNext");
                Finish(rf);
                Assert.Equal(bytes, File.ReadAllBytes(file));
            }
            finally
            {
                f.CloseLeftovers();
                f.Remove(f.ByName(name));
                // The service forgets the application's files: other tests' forms see files only.
                DownFileInfo d = k.Listed(file);
                if (d != null) h.Main.deleteFiles(d.Versions.Select(v => new RecoverFileInfo(d, v)).ToList());
                if (Directory.Exists(appDir)) Directory.Delete(appDir, true);
            }
        }
    }
}
