using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Backuper.Tests
{
    // The FileTree control P/Invokes user32/shell32, which stubs/win32 stands in for under Mono.
    // A shown tree runs on the program's UI thread: under Mono a second thread pumping X events
    // beside it can wait forever for an event the other one took.
    [Collection("client")]
    public class FileTreeControlTests
    {
        private readonly ClientHarness h;

        public FileTreeControlTests(ClientHarness h)
        {
            this.h = h;
        }

        [Fact]
        public void Selection_DropsEntriesCoveredByFullyCheckedFolders()
        {
            using (Form f = new Form())
            {
                FileTree.FileTree ft = new FileTree.FileTree();
                f.Controls.Add(ft);
                ft.lista_Folderow = new Dictionary<string, bool> { { @"C:\a", true }, { @"C:\a\b", true }, { @"C:\x", false } };
                ft.lista_Plikow = new List<string> { @"C:\a\f.txt", @"C:\y\g.txt" };

                Assert.Equal(new[] { @"C:\a", @"C:\x" }, ft.lista_Folderow.Keys);
                Assert.Equal(new[] { @"C:\y\g.txt" }, ft.lista_Plikow);
            }
        }

        // Executables, shortcuts and icon files show their own icons, whatever the case of the extension.
        [Fact]
        public void FileIcons_OwnPerExecutable_InAnyCase()
        {
            FileTree.IconLib lib = new FileTree.IconLib();
            Assert.NotSame(lib.getFileIcon("/p/one.EXE", ".EXE"), lib.getFileIcon("/p/two.EXE", ".EXE"));
            Assert.Same(lib.getFileIcon("/p/one.txt", ".txt"), lib.getFileIcon("/p/two.txt", ".txt"));
        }

        /// <summary>Runs the UI thread's messages (the control's timers and its file listing) until the condition holds.</summary>
        private static void Pump(Func<bool> until)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); !until(); Thread.Sleep(10))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
            }
        }

        /// <summary>A FileTree shown in a form of its own, driven as its user does on this thread.</summary>
        private sealed class Shown : IDisposable
        {
            public readonly Form Form = new Form { Width = 700, Height = 500 };
            public readonly FileTree.FileTree Ft = new FileTree.FileTree { Dock = DockStyle.Fill };
            public readonly TreeView Tree;
            public readonly ListView List;

            public Shown()
            {
                Tree = FormKit.F<TreeView>(Ft, "Ft_dirs");
                List = FormKit.F<ListView>(Ft, "listView_files");
                Form.Controls.Add(Ft);
                Form.Show();
            }

            public void Loaded()
            {
                Pump(() => Tree.Nodes.Find("/", false).Length > 0);
            }

            /// <summary>The node's files are listed before the user goes on.</summary>
            public void Listed()
            {
                Pump(() => FormKit.F<Thread>(Ft, "thread") != null && (FormKit.F<Thread>(Ft, "thread").ThreadState & ThreadState.Stopped) != 0 && Ft.Cursor != Cursors.WaitCursor);
            }

            public TreeNode Open(string dir)
            {
                TreeNode node = Tree.Nodes.Find("/", false).Single();
                string path = "";
                foreach (string segment in dir.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    node.Expand();
                    node = node.Nodes.Find(path += "/" + segment, false).Single();
                }
                return node;
            }

            public void Tick(TreeNode node, bool on)
            {
                typeof(FileTree.FileTree).GetField("wymuszone", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ft, true);
                node.Checked = on;
                Listed();
            }

            public void Click(TreeNode node)
            {
                Tree.SelectedNode = node;
                typeof(TreeView).GetMethod("OnAfterSelect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Tree, new object[] { new TreeViewEventArgs(node, TreeViewAction.ByMouse) });
                Listed();
            }

            public void TickFile(string name, bool on)
            {
                List.Select();
                List.Items.Cast<ListViewItem>().Single(i => i.Text == name).Checked = on;
            }

            public string[] Whole()
            {
                return Ft.lista_Folderow.Where(d => d.Value).Select(d => d.Key).ToArray();
            }

            public string[] Files()
            {
                return Ft.lista_Plikow.OrderBy(p => p, StringComparer.Ordinal).ToArray();
            }

            public void Dispose()
            {
                Form.Hide();
                Form.Dispose();
            }
        }

        private static string NewFolder(params string[] files)
        {
            string dir = Path.Combine(Path.GetTempPath(), "filetree-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, file)));
                File.WriteAllText(Path.Combine(dir, file), file);
            }
            return dir;
        }

        // A folder with two files and one subfolder of two files: the subfolder unticked leaves the
        // folder partly ticked; the folder's files all ticked in the list make it whole, and one
        // unticked then keeps the other; a partly ticked subfolder keeps the folder partial when its
        // last file is ticked. The drive poller waits for the first load.
        [Fact]
        public void FolderFilesAndSubfolder_TickedInListAndTree_KeepTheSelection()
        {
            string dir = NewFolder("a.doc", "b.doc", "sub/s1.doc", "sub/s2.doc");
            string a = Path.Combine(dir, "a.doc"), b = Path.Combine(dir, "b.doc"), sub = Path.Combine(dir, "sub");
            h.UI(() =>
            {
                using (Shown s = new Shown())
                {
                    Assert.False(FormKit.F<System.Windows.Forms.Timer>(s.Ft, "timer_DiskDrivesUpdater").Enabled);   // not before the first load
                    s.Loaded();
                    Assert.True(FormKit.F<System.Windows.Forms.Timer>(s.Ft, "timer_DiskDrivesUpdater").Enabled);
                    TreeNode node = s.Open(dir);
                    s.Tick(node, true);
                    Assert.Equal(new[] { dir }, s.Whole());

                    s.Tick(node.Nodes.Find(sub, false).Single(), false);
                    Assert.Empty(s.Whole());
                    Assert.False(s.Ft.lista_Folderow[dir]);
                    Assert.Equal(new[] { a, b }, s.Files());
                    s.Tick(node.Nodes.Find(sub, false).Single(), true);
                    Assert.Equal(new[] { dir }, s.Whole());

                    s.Click(node);
                    s.TickFile("a.doc", false);
                    s.TickFile("a.doc", true);
                    Assert.Equal(new[] { dir }, s.Whole());
                    s.TickFile("b.doc", false);
                    Assert.Equal(new[] { sub }, s.Whole());
                    Assert.Equal(new[] { a }, s.Files());

                    s.Click(node.Nodes.Find(sub, false).Single());
                    s.TickFile("s1.doc", false);
                    s.Click(node);
                    s.TickFile("b.doc", true);
                    Assert.Empty(s.Whole());
                    Assert.Equal(new[] { a, b, Path.Combine(sub, "s2.doc") }, s.Files());
                }
            });
            Directory.Delete(dir, true);
        }

        // A task's whole folder given to the tree (its files not listed one by one, as a task keeps
        // them): its only subfolder unticked leaves the folder partly ticked with its own files.
        [Fact]
        public void WholeFolderOfATask_SubfolderUnticked_KeepsItsFiles()
        {
            string dir = NewFolder("a.doc", "sub/s1.doc");
            h.UI(() =>
            {
                using (Shown s = new Shown())
                {
                    s.Ft.lista_Folderow = new Dictionary<string, bool> { { dir, true } };
                    s.Loaded();
                    TreeNode node = s.Open(dir);
                    s.Tick(node.Nodes.Find(Path.Combine(dir, "sub"), false).Single(), false);
                    Assert.False(s.Ft.lista_Folderow[dir]);
                    Assert.Equal(new[] { Path.Combine(dir, "a.doc") }, s.Files());
                }
            });
            Directory.Delete(dir, true);
        }

        // The Desktop root, with no folder at the first load, gets a folder and a file; the root
        // clicked, its file ticked in the list is selected.
        [Fact]
        public void RootWithoutFoldersAtLoad_FileTickedInItsList_IsSelected()
        {
            string desk = NewFolder(), before = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desk);
            try
            {
                h.UI(() =>
                {
                    using (Shown s = new Shown())
                    {
                        s.Loaded();
                        File.WriteAllText(Path.Combine(desk, "x.doc"), "x");
                        Directory.CreateDirectory(Path.Combine(desk, "sub"));
                        s.Click(s.Tree.Nodes.Find(desk, false).Single());
                        s.TickFile("x.doc", true);
                        Assert.Equal(new[] { Path.Combine(desk, "x.doc") }, s.Files());
                    }
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", before);
                Directory.Delete(desk, true);
            }
        }
    }
}
