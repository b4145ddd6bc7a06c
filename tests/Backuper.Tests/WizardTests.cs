using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using backuper_client;
using backuper_client.Forms;
using Xunit;
using static Backuper.Tests.FormKit;
using Task = backuper_client.Task;

namespace Backuper.Tests
{
    /// <summary>Driving the program's forms: fields, clicks posted to the UI thread (a click may open
    /// a modal dialog), the message box shown, and the task wizard's steps.</summary>
    internal sealed class FormKit
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private static readonly Type[] Dialogs = { typeof(TaskWizard), typeof(AdvancedFilters), typeof(TaskSelector),
            typeof(RecoveryForm), typeof(DeleteForm), typeof(DeleteLatestVersion) };
        private readonly ClientHarness h;

        public FormKit(ClientHarness h)
        {
            this.h = h;
        }

        public static T F<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        public static string S(string key)
        {
            return Config.Cfg.RM.GetString(key);
        }

        /// <summary>Runs the action on the UI thread without waiting; the result tells when it returned.</summary>
        public Func<bool> Post(Action a)
        {
            bool done = false;
            h.UI(() => { h.Window.BeginInvoke((Action)(() => { a(); done = true; })); });
            return () => done;
        }

        /// <summary>Calls a main-window handler as its button does, without waiting.</summary>
        public void PostHandler(string handler)
        {
            MethodInfo m = typeof(MainWindow).GetMethod(handler, Any);
            Post(() => m.Invoke(h.Window, new object[] { null, EventArgs.Empty }));
        }

        public void Click(Form f, string button)
        {
            h.UI(() => F<Button>(f, button).PerformClick());
        }

        public Func<bool> PostClick(Form f, string button)
        {
            return Post(() => F<Button>(f, button).PerformClick());
        }

        /// <summary>Waits for the message box the program shows, closes it and returns its text.</summary>
        public string TakeMessageBox()
        {
            Form box = null;
            ClientHarness.WaitFor(() => (box = h.UI(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox") && f.Visible))) != null, 10);
            return h.UI(() =>
            {
                string text = string.Join("|", box.GetType().GetFields(Any).Where(fi => fi.FieldType == typeof(string)).Select(fi => fi.GetValue(box)));
                box.Close();
                return text;
            });
        }

        public void WaitClosed(Form f)
        {
            ClientHarness.WaitFor(() => h.UI(() => f.IsDisposed || !f.Visible), 20);
        }

        /// <summary>Closes what a failed test left open, newest first (the replace question is a Form).</summary>
        public void CloseLeftovers()
        {
            h.UI(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
                    if (f.Visible && (Dialogs.Contains(f.GetType()) || f.GetType() == typeof(Form) || f.GetType().Name.Contains("MessageBox")))
                        f.Close();
            });
        }

        public void Remove(Task t)
        {
            if (t != null && h.Main.Tasks.Contains(t))
                new EngineKit(h).Remove(t);
        }

        /// <summary>The new-task wizard as the main window's button opens it.</summary>
        public TaskWizard NewWizard()
        {
            PostHandler("btnNewTask_Click");
            return h.WaitForForm<TaskWizard>(10);
        }

        /// <summary>The new-task wizard on its folder tree step (the custom preset).</summary>
        public TaskWizard NewCustomWizard()
        {
            TaskWizard w = NewWizard();
            Next(w);
            h.UI(() => F<RadioButton>(w, "presetCustom").Checked = true);
            Next(w);
            Assert.Equal(2, Tab(w));
            return w;
        }

        public int Tab(TaskWizard w)
        {
            return h.UI(() => F<TabControl>(w, "tabControlEx1").SelectedIndex);
        }

        public void Next(TaskWizard w)
        {
            Click(w, "btnNextStep");
        }

        /// <summary>Waits until the size step has measured the selection (and a filtered recount).</summary>
        public void WaitScan(TaskWizard w)
        {
            ClientHarness.WaitFor(() => h.UI(() =>
            {
                TaskWizardHelper twh = F<TaskWizardHelper>(w, "twh");
                return twh != null && twh.CalculationIsDone && F<GroupBox>(w, "groupBox_btns").Enabled && F<Button>(w, "btnNextStep").Enabled;
            }), 30);
        }

        /// <summary>From the size step through options to the name step and Finish.</summary>
        public void NextToFinish(TaskWizard w, Action onOptions = null, string name = null)
        {
            Next(w);
            Assert.Equal(4, Tab(w));
            if (onOptions != null) h.UI(onOptions);
            Next(w);
            Assert.Equal(5, Tab(w));
            if (name != null) h.UI(() => F<TextBox>(w, "textBox_taskName").Text = name);
            Click(w, "btnFinish");
            WaitClosed(w);
        }

        public Task ByName(string name)
        {
            lock (Config.Cfg.Tasks)
                return h.Main.Tasks.FirstOrDefault(t => t.Name == name);
        }
    }

    [Collection("client")]
    public class WizardTests
    {
        private static readonly string[] Categories = { "btnTypDocs", "btnTypPic", "btnTypMusic", "btnTypFilmy", "btnTypZIP", "btnTypAllOther" };
        private readonly ClientHarness h;
        private readonly FormKit f;

        public WizardTests(ClientHarness h)
        {
            this.h = h;
            f = new FormKit(h);
        }

        private static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>One file per category (documents, photos, music, films, archives, others), each
        /// of its own size.</summary>
        private static readonly string[] CategoryFiles = { "a.doc", "b.jpg", "c.mp3", "sub/d.avi", "e.zip", "f.xyz" };

        private string CategoryFolder(string name)
        {
            string dir = h.NewFolder(name);
            for (int i = 0; i < CategoryFiles.Length; i++)
                EngineKit.Write(dir, CategoryFiles[i], new byte[(i + 1) * 1000]);
            return dir;
        }

        private Task OnRequestTask(string dir)
        {
            Task t = new Task(Unique("wiz"), Int32.MaxValue, default(DateTime));
            t.addDirectory(dir, true);
            t.setPresetFilters(new List<PresetFilter> { PresetFilter.Dokumenty });
            h.Main.addTask(t);
            return t;
        }

        // J8: btnNewTask → custom preset over a folder → the scan sizes each category → a custom
        // filter → hourly, no notice of unsent files → the folder's name is proposed and shown in
        // the summary; an empty and a duplicate name are refused → Finish adds the task with the
        // folder, filter, interval and notice setting, and its own scan keeps what the wizard counted.
        [Fact]
        public void NewTask_CustomFolderFilterAndSchedule_FinishAddsIt()
        {
            string dir = CategoryFolder("wiz-new");
            Task taken = new Task(Unique("J8 taken"), Int32.MaxValue, default(DateTime));
            h.Main.addTask(taken);
            string name = Unique("J8");
            try
            {
                TaskWizard w = f.NewCustomWizard();
                h.UI(() => F<FileTree.FileTree>(w, "filetree1").lista_Folderow = new Dictionary<string, bool> { { dir, true } });
                f.Next(w);
                f.WaitScan(w);
                string[] labels = { "label_sizeOfDocuments", "label_sizeOfPhotos", "label_sizeOfMusic", "label_sizeOfMovies", "label_sizeOfArchives", "label_sizeOfOthers" };
                Assert.Equal(CategoryFiles.Select((n, i) => SizeConverter.bytesToString((i + 1) * 1000)), h.UI(() => labels.Select(l => F<Label>(w, l).Text).ToArray()));

                h.UI(() => { foreach (string c in Categories) F<CheckBox>(w, c).Checked = false; });
                Func<bool> ticked = f.Post(() => F<CheckBox>(w, "btnTypCustom").Checked = true);
                AdvancedFilters af = h.WaitForForm<AdvancedFilters>(10);
                h.UI(() => F<TextBox>(af, "textBox_fileInclude").Text = "*.doc, *.jpg");
                f.Click(af, "button_ok");
                ClientHarness.WaitFor(ticked, 10);
                f.WaitScan(w);
                Assert.Equal(3000, h.UI(() => F<long>(w, "size_custom_selection")));

                f.Next(w);
                h.UI(() => { F<Button>(w, "button_time_zmien").PerformClick(); F<RadioButton>(w, "timeHourly").Checked = true; F<CheckBox>(w, "checkBox_notification").Checked = false; });
                f.Next(w);
                TextBox nameBox = h.UI(() => F<TextBox>(w, "textBox_taskName"));
                Assert.Equal(new[] { Path.GetFileName(dir), Path.GetFileName(dir) }, h.UI(() => new[] { nameBox.Text, F<Label>(w, "fTaskName").Text }));
                foreach (string refused in new[] { "", taken.Name.ToUpper() })
                {
                    h.UI(() => nameBox.Text = refused);
                    Func<bool> clicked = f.PostClick(w, "btnFinish");
                    Assert.Contains(refused == "" ? S("WIZErrNoName") : string.Format(S("WIZErrDuplicateNames"), refused), f.TakeMessageBox());
                    ClientHarness.WaitFor(clicked, 10);
                    Assert.True(h.UI(() => w.Visible));
                }
                h.UI(() => nameBox.Text = name);
                f.Click(w, "btnFinish");
                f.WaitClosed(w);

                Task t = f.ByName(name);
                Assert.NotNull(t);
                Assert.Equal(new Dictionary<string, bool> { { dir, true } }, t.Directories);
                Assert.Equal("*.doc, *.jpg", t.customFilterStr[0]);
                Assert.Equal(3600, t.Interval);
                Assert.False(t.NotifyNotSendedFiles);
                f.Remove(t);
                Assert.Equal(new[] { "a.doc", "b.jpg" }, t.prepareUpload().Select(u => Path.GetFileName(u.FullName)).OrderBy(n => n));
            }
            finally
            {
                f.CloseLeftovers();
                f.Remove(f.ByName(name));
                f.Remove(taken);
            }
        }

        // J8 folder button: the folder dialog picks a folder already in the list, then is
        // cancelled; the list keeps the folder once and the wizard stays open.
        [Fact]
        public void FolderButton_SameFolderAgainThenCancelled_ListedOnce()
        {
            string dir = h.NewFolder("wiz-kat");
            try
            {
                TaskWizard w = f.NewWizard();
                MethodInfo kat = typeof(TaskWizard).GetMethod("btnKat_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                h.UI(() => F<FolderBrowserDialog>(w, "folderBrowserDialog1").SelectedPath = dir);
                foreach (bool ok in new[] { true, true, false })
                {
                    Func<bool> done = f.Post(() => kat.Invoke(w, new object[] { null, EventArgs.Empty }));
                    Form dialog = null;
                    ClientHarness.WaitFor(() => (dialog = h.UI(() => Application.OpenForms.Cast<Form>().FirstOrDefault(d => d.GetType().Name == "DialogForm" && d.Visible))) != null, 10);
                    h.UI(() => ((Button)(ok ? dialog.AcceptButton : dialog.CancelButton)).PerformClick());
                    if (ok) f.TakeMessageBox();   // the subfolders question, not answered yes
                    ClientHarness.WaitFor(done, 10);
                }
                Assert.Equal(new Dictionary<string, bool> { { dir, false } }, h.UI(() => F<Dictionary<string, bool>>(w, "dirs")));
                Assert.True(h.UI(() => w.Visible));
            }
            finally
            {
                f.CloseLeftovers();
            }
        }

        // J8 custom selection on this platform: in the wizard's folder tree a folder under the
        // root "/" is opened and ticked as a user does, then one of its subfolders and, in the
        // file list, its own file unticked and ticked again; the selection holds real paths (the
        // folder whole or partly, its parents partly, what stays ticked while it is partly); then
        // the folder is unticked and its subfolders ticked one by one, and the size step counts them.
        [Fact]
        public void CustomTree_FolderUnderTheRootTickedWithItsRealPath()
        {
            string dir = h.NewFolder("tree");
            string file = EngineKit.Write(dir, "a.doc", new byte[1000]);
            EngineKit.Write(dir, "sub/b.jpg", new byte[2000]);
            EngineKit.Write(dir, "sub2/c.mp3", new byte[4000]);
            try
            {
                TaskWizard w = f.NewCustomWizard();
                FileTree.FileTree ft = h.UI(() => F<FileTree.FileTree>(w, "filetree1"));
                TreeView tree = F<TreeView>(ft, "Ft_dirs");
                ListView list = F<ListView>(ft, "listView_files");
                FieldInfo asUser = typeof(FileTree.FileTree).GetField("wymuszone", BindingFlags.NonPublic | BindingFlags.Instance);  // a change counts as the user's
                Action<TreeNode, bool> tick = (n, on) =>
                {
                    h.UI(() => { asUser.SetValue(ft, true); n.Checked = on; });
                    // the node's files are listed before the user goes on
                    ClientHarness.WaitFor(() => (F<System.Threading.Thread>(ft, "thread").ThreadState & System.Threading.ThreadState.Stopped) != 0
                        && h.UI(() => list.Items.Count > 0 && ft.Cursor != Cursors.WaitCursor), 10);
                };
                Func<string[]> whole = () => h.UI(() => ft.lista_Folderow.Where(d => d.Value).Select(d => d.Key).ToArray());
                string sub2 = Path.Combine(dir, "sub2");
                TreeNode node = null, sub = null;
                ClientHarness.WaitFor(() => (node = h.UI(() => tree.Nodes.Find("/", false).FirstOrDefault())) != null, 20);
                h.UI(() =>
                {
                    string path = "";
                    foreach (string segment in dir.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        node.Expand();
                        node = node.Nodes.Find(path += "/" + segment, false).Single();
                    }
                });
                tick(node, true);
                h.UI(() => { node.Expand(); sub = node.Nodes.Find(Path.Combine(dir, "sub"), false).Single(); });
                Assert.Equal(new[] { dir }, whole());
                Assert.All(h.UI(() => ft.lista_Folderow.Keys), d => Assert.True(d == dir || dir.StartsWith(d) && Directory.Exists(d), d));

                tick(sub, false);
                Assert.Equal(new[] { sub2 }, whole());
                Assert.False(h.UI(() => ft.lista_Folderow[dir]));
                Assert.Equal(new[] { file }, h.UI(() => ft.lista_Plikow));
                tick(sub, true);
                Assert.Equal(new[] { dir }, whole());

                h.UI(() =>   // the folder clicked: its own file listed
                {
                    tree.SelectedNode = node;
                    typeof(TreeView).GetMethod("OnAfterSelect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new TreeViewEventArgs(node, TreeViewAction.ByMouse) });
                });
                ClientHarness.WaitFor(() => h.UI(() => list.Items.Count == 1 && ((FileInfo)list.Items[0].Tag).FullName == file && ft.Cursor != Cursors.WaitCursor), 10);
                h.UI(() => { list.Select(); list.Items[0].Checked = false; });
                Assert.Equal(new[] { Path.Combine(dir, "sub"), sub2 }, whole().OrderBy(d => d, StringComparer.Ordinal));
                h.UI(() => list.Items[0].Checked = true);
                Assert.Equal(new[] { dir }, whole());

                tick(node, false);   // the folder open but not ticked: its subfolders ticked one after the other stay whole
                tick(sub, true);
                tick(h.UI(() => node.Nodes.Find(sub2, false).Single()), true);
                Assert.Equal(new[] { Path.Combine(dir, "sub"), sub2 }, whole().OrderBy(d => d, StringComparer.Ordinal));
                f.Next(w);
                f.WaitScan(w);
                Assert.Equal(6000, h.UI(() => F<TaskWizardHelper>(w, "twh").SizeOfAll));
            }
            finally
            {
                f.CloseLeftovers();
            }
        }

        // J9: edit from the main window → TaskWizard(task, main) shows the task's name, schedule,
        // types and notice setting → a daily schedule → editTask keeps the same task (id, folder,
        // notice setting), now daily.
        [Fact]
        public void EditTask_PreFilled_ChangesTheScheduleOfTheSameTask()
        {
            string dir = CategoryFolder("wiz-edit");
            Task t = OnRequestTask(dir);
            t.NotifyNotSendedFiles = false;
            int id = t.ID, count = h.Main.Tasks.Count;
            try
            {
                h.Window.selectTask(t);
                f.PostHandler("btnEditTask_Click");
                TaskWizard w = h.WaitForForm<TaskWizard>(10);
                Assert.Equal(t.Name, h.UI(() => F<TextBox>(w, "textBox_taskName").Text));
                Assert.True(h.UI(() => F<RadioButton>(w, "timeRequestOnly").Checked && F<CheckBox>(w, "btnTypDocs").Checked && !F<CheckBox>(w, "btnTypPic").Checked && !F<CheckBox>(w, "checkBox_notification").Checked));
                f.Next(w);
                f.Next(w);
                f.Next(w);
                f.WaitScan(w);
                f.NextToFinish(w, () => F<RadioButton>(w, "timeDaily").Checked = true);

                Assert.Same(t, h.Main.getTaskByID(id));
                Assert.Equal(count, h.Main.Tasks.Count);
                Assert.Equal(86400, t.Interval);
                Assert.InRange(t.NextRun, DateTime.Now, DateTime.Now.AddDays(1));
                Assert.True(t.Directories[dir]);
                Assert.False(t.NotifyNotSendedFiles);
            }
            finally
            {
                f.CloseLeftovers();
                f.Remove(t);
            }
        }

        // J10: paths from outside (a folder and a file elsewhere) → ContextNewTask opens the wizard
        // on the size step with them → the new task holds the folder whole and the file.
        [Fact]
        public void ContextNewTask_WizardPreFilledWithThePaths()
        {
            string dir = CategoryFolder("ctx-new");
            string file = EngineKit.Write(h.NewFolder("ctx-file"), "y.doc", new byte[10]);
            string name = Unique("J10 new");
            try
            {
                f.Post(() => h.Window.ContextNewTask(new List<string> { dir, file }));
                TaskWizard w = h.WaitForForm<TaskWizard>(10);
                f.WaitScan(w);
                Assert.Equal(3, f.Tab(w));
                f.NextToFinish(w, () => F<RadioButton>(w, "timeRequestOnly").Checked = true, name);

                Task t = f.ByName(name);
                Assert.True(t.Directories[dir]);
                Assert.Equal(new[] { file }, t.Files);
            }
            finally
            {
                f.CloseLeftovers();
                f.Remove(f.ByName(name));
            }
        }

        // J10: ContextEditTask → TaskSelector lists the task → "add" → the wizard adds the folder
        // to that task, which keeps its own folder (also when it was made with a fixed preset,
        // which the added paths turn into a custom selection).
        [Fact]
        public void ContextEditTask_SelectorAddsTheFolderToTheTask()
        {
            string own = CategoryFolder("ctx-own"), added = CategoryFolder("ctx-added");
            Task t = OnRequestTask(own);
            t.TaskPresetType = TaskPreset.myDocs;
            try
            {
                f.Post(() => h.Window.ContextEditTask(new List<string> { added }));
                TaskSelector sel = h.WaitForForm<TaskSelector>(10);
                h.UI(() => F<ListBox>(sel, "listBox_tasks").SelectedItem = t);
                f.Click(sel, "button_add");
                TaskWizard w = h.WaitForForm<TaskWizard>(10);
                f.WaitScan(w);
                f.NextToFinish(w);

                Assert.Same(t, h.Main.getTaskByID(t.ID));
                Assert.True(t.Directories[own]);
                Assert.True(t.Directories[added]);
            }
            finally
            {
                f.CloseLeftovers();
                f.Remove(t);
            }
        }

        // J8 rule (the size step): folders taken whole are walked with their subfolders, a folder
        // that is only a file's parent is not, single files count by their own category, and
        // system files count in the total but in no category and not as files.
        [Fact]
        public void SizeScan_CountsFilesByCategory()
        {
            string whole = CategoryFolder("scan-whole"), parent = CategoryFolder("scan-parent");
            EngineKit.Write(whole, "deep/x/Thumbs.db", new byte[500]);
            string single = Path.Combine(parent, "c.mp3");
            TaskWizardHelper twh = new TaskWizardHelper(new Dictionary<string, bool> { { whole, true }, { parent, false } }, new List<string> { single });
            ClientHarness.WaitFor(() => twh.CalculationIsDone, 10);
            Assert.Equal(new long[] { 1000, 2000, 3000 + 3000, 4000, 5000, 6000 },
                new[] { twh.SizeOfDocuments, twh.SizeOfPhotos, twh.SizeOfMusic, twh.SizeOfMovies, twh.SizeOfArchives, twh.SizeOfOthers });
            Assert.Equal(21000 + 3000 + 500, twh.SizeOfAll);
            Assert.Equal(7, twh.FilesCount);
        }

        // J8 rule (the size step with a custom filter): the wizard lists and counts what the task
        // will back up — a category, a custom include, a file exclude and a folder exclude (at
        // any depth, also right under the Desktop of a Desktop task) as the backup scan applies them.
        [Theory]
        [InlineData(TaskPreset.Custom)]
        [InlineData(TaskPreset.Desktop)]
        public void SizeScan_CustomFilterKeepsWhatTheBackupKeeps(TaskPreset preset)
        {
            string dir = h.NewFolder("scan-custom"), desktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            foreach (string n in new[] { "a.doc", "secret.doc", "b.xyz", "c.mp3", "cache/d.doc", "sub/e.doc", "sub/cache/f.doc" })
                EngineKit.Write(dir, n, new byte[100]);
            string[] filters = { "*.xyz", "*", "secret*", "cache", "" };
            if (preset == TaskPreset.Desktop)
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", dir);   // Mono's Desktop folder
            TaskWizardHelper twh = new TaskWizardHelper(new Dictionary<string, bool> { { dir, true } }, new List<string>(),
                new List<TaskWizardHelper.FileCategory> { TaskWizardHelper.FileCategory.Dokumenty }, filters, preset);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            Task t = new Task("scan", Int32.MaxValue, default(DateTime));
            t.addDirectory(dir, true);
            t.setPresetFilters(new List<PresetFilter> { PresetFilter.Dokumenty });
            t.customFilterStr = filters;
            ClientHarness.WaitFor(() => twh.CalculationIsDone, 10);
            string[] expected = { "a.doc", "b.xyz", Path.Combine("sub", "e.doc") };
            Assert.Equal(expected, twh.FinalFileListWithCustomFilter.Select(p => p.Substring(dir.Length + 1)).OrderBy(p => p, StringComparer.Ordinal));
            Assert.Equal(expected, t.prepareUpload().Select(u => u.FullName.Substring(dir.Length + 1)).OrderBy(p => p, StringComparer.Ordinal));
            Assert.Equal(300, twh.SizeOfAllWithCustomFilter);
        }
    }
}
