/*
 * Exercises the FileTree library's selection list and list-view comparers directly, with no form
 * shown. FFList keeps files without duplicates, folders keyed by path with a flag that is true
 * when the whole folder is ticked, and a parent-folder list that allows repeats. Removal by folder
 * or drive matches whole path segments, so a sibling like C:\ab survives removing C:\a.
 * NumericCompare orders integers by value and other text without case. ListViewColumnSorter
 * compares the name column by text and the size column by the number in the sub-item's Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FileTree;
using Xunit;

namespace Backuper.Tests
{
    // The selection list and the list-view sorting of the FileTree library (no Windows API needed).
    public class FileTreeListTests
    {
        [Fact]
        public void FFList_Files_NoDuplicates_DirectCount_AndFolderRemoval()
        {
            // The repeated C:\a\f1.txt is ignored, so four adds leave three files.
            FFList l = new FFList();
            l.ListaPlikow_DodajPlik(@"C:\a\f1.txt");
            l.ListaPlikow_DodajPlik(@"C:\a\f1.txt");
            l.ListaPlikow_DodajPlik(@"C:\a\b\f2.txt");
            l.ListaPlikow_DodajPlik(@"C:\ab\f3.txt");
            Assert.Equal(3, l.files_List.Count);
            // f2.txt lies in C:\a\b, so only f1.txt counts and the result is 1.
            Assert.Equal(1, l.ListaPlikow_ZliczPlikiWFolderze(@"C:\a"));    // only direct children

            l.ListaPlikow_KasujPlikiZawierajace(@"C:\a");                    // the folder's files at any depth, not its sibling's
            Assert.Equal(new[] { @"C:\ab\f3.txt" }, l.files_List);
            // C:\ is an ancestor of C:\ab\f3.txt, so the last file goes too.
            l.ListaPlikow_KasujPlikiZawierajace(@"C:\");
            Assert.Empty(l.files_List);

            l.ListaPlikow_DodajPlik(@"C:\q.txt");
            l.ListaPlikow_KasujPlik(@"C:\q.txt");
            Assert.False(l.ListaPlikow_SprawdzCzyJest(@"C:\q.txt"));
        }

        [Fact]
        public void FFList_Folders_FlagSwitch_AndAncestorCoverage()
        {
            FFList l = new FFList();
            // Folders are keyed by path, and the flag marks the folder as wholly ticked.
            l.ListaFolderow_DodajFolder(@"C:\a", false);
            l.ListaFolderow_DodajFolder(@"C:\a", true);                      // same path, other flag: replaced
            Assert.Single(l.dirs_List);
            Assert.True(l.ListaFolderow_SprawdzCzyJest(@"C:\a", true));
            Assert.False(l.ListaFolderow_SprawdzCzyJest(@"C:\a", false));

            Assert.True(l.ListaFolderow_SprawdzCzyRodzicTrue(@"C:\a\b\c"));   // covered by C:\a (true)
            // C:\ab starts with the text C:\a but is not inside it, so nothing covers it.
            Assert.False(l.ListaFolderow_SprawdzCzyRodzicTrue(@"C:\ab"));
            l.ListaFolderow_DodajFolder(@"D:\", true);                         // drive root key "D:\"
            Assert.True(l.ListaFolderow_SprawdzCzyRodzicTrue(@"D:\x\y"));
            l.ListaFolderow_DodajFolder(@"E:\p", false);                       // partly checked covers nothing
            Assert.False(l.ListaFolderow_SprawdzCzyRodzicTrue(@"E:\p\q"));
        }

        [Fact]
        public void FFList_Removals_ByPrefixAndByDrive()
        {
            FFList l = new FFList();
            // All five folders are wholly ticked, with files on both drives for the drive removal
            // below.
            foreach (string d in new[] { @"C:\a", @"C:\a\b", @"C:\ab", @"C:\z", @"D:\a" })
                l.ListaFolderow_DodajFolder(d, true);
            l.ListaPlikow_DodajPlik(@"D:\a\f.txt");
            l.ListaPlikow_DodajPlik(@"C:\f.txt");

            l.Lista_Folderow_KasujZawierajace(@"C:\a");                      // the folder and those inside it, not C:\ab
            Assert.Equal(new[] { @"C:\ab", @"C:\z", @"D:\a" }, l.dirs_List.Keys);

            // Dropping a drive clears its folders and its files alike, leaving only C: entries.
            l.UsunZListZawierajaceDysk(@"D:\");
            Assert.Equal(new[] { @"C:\ab", @"C:\z" }, l.dirs_List.Keys);
            Assert.Equal(new[] { @"C:\f.txt" }, l.files_List);
        }

        [Fact]
        public void FFList_ParentList_KeepsDuplicates_RemovesOneAtATime()
        {
            // The parent list counts repeats: two adds need two removes before the path is gone.
            FFList l = new FFList();
            l.ListaFolderowNadrzednych_Dodaj(@"C:\a");
            l.ListaFolderowNadrzednych_Dodaj(@"C:\a");
            l.ListaFolderowNadrzednych_Kasuj(@"C:\a");
            Assert.True(l.ListaFolderowNadrzednych_SprawdzCzyJest(@"C:\a"));
            l.ListaFolderowNadrzednych_Kasuj(@"C:\a");
            Assert.False(l.ListaFolderowNadrzednych_SprawdzCzyJest(@"C:\a"));
        }

        [Theory]
        [InlineData(9L, 10L, -1)]          // numbers compare as numbers: 9 before 10
        [InlineData("abc", "ABC", 0)]      // text compares without case
        [InlineData("2.5", "10", 1)]       // decimals are not numbers here: text order
        public void NumericCompare_Rules(object x, object y, int sign)
        {
            // Only the sign is checked, since the comparer's magnitude is not part of its rule.
            Assert.Equal(sign, Math.Sign(new NumericCompare().Compare(x, y)));
        }

        [Fact]
        public void NumericCompare_DigitsPastInt64_Throw()
        {
            // Twenty digits exceed Int64.MaxValue, so parsing throws instead of falling back to a
            // text comparison.
            Assert.Throws<OverflowException>(() => new NumericCompare().Compare("99999999999999999999", "1"));
        }

        static ListViewItem Item(string name, string sizeText, long size)
        {
            // Sub-item 1 shows the size as text and carries the byte count in its Tag.
            ListViewItem it = new ListViewItem(name);
            it.SubItems.Add(sizeText).Tag = size;
            return it;
        }

        [Fact]
        public void ListViewColumnSorter_NameByText_SizeByTag_OrderAndNone()
        {
            // As text "1 KB" sorts before "900 B", the reverse of their byte counts, 1024 and 900.
            ListViewItem big = Item("beta", "1 KB", 1024), small = Item("Alpha", "900 B", 900);
            ListViewColumnSorter s = new ListViewColumnSorter();
            Assert.Equal(0, s.Compare(big, small));                          // SortOrder.None: all equal

            s.Order = SortOrder.Ascending;
            Assert.True(s.Compare(small, big) < 0);                          // column 0: "Alpha" < "beta", no case
            s.Order = SortOrder.Descending;
            Assert.True(s.Compare(small, big) > 0);

            s.SortColumn = 1;                                                // column 1: the size in Tag, not "1 KB" < "900 B"
            s.Order = SortOrder.Ascending;
            // By Tag, 900 is below 1024, so the smaller file comes first.
            Assert.True(s.Compare(small, big) < 0);
        }
    }
}
