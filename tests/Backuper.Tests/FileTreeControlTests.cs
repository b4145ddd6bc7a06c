using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace Backuper.Tests
{
    // The FileTree control P/Invokes user32/shell32, which stubs/win32 stands in for under Mono.
    public class FileTreeControlTests
    {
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
    }
}
