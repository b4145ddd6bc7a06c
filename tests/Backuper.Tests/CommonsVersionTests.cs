/*
 * Checks, with the BackuperCommons types alone, how a file entry keeps its version list, how a
 * restore entry is built from a version, how restore entries sort, and that the folder map and
 * file list survive a BinaryFormatter round trip. No harness or service is used, so unlike the
 * other test classes this one is outside the shared client collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using BackuperCommons;
using Xunit;

namespace Backuper.Tests
{
    // The version rules that the restore and delete lists rest on (BackuperCommons).
    public class CommonsVersionTests
    {
        static readonly DateTime T0 = new DateTime(2020, 1, 2, 3, 4, 5);

        /// <summary>
        /// File id 7 and folder id 3 are the numbers the asserts below check; this eight-argument
        /// constructor, unlike the seven-argument one, starts the version list with one version.
        /// </summary>
        static DownFileInfo NewFile() =>
            new DownFileInfo(7, 3, T0, 1, "*mydocs*\\a.txt", 100, 120, T0.AddHours(1));

        [Fact]
        public void AddVersion_TiesVersionToFile_AndSkipsOnlyTheSameInstance()
        {
            DownFileInfo dfi = NewFile();
            FileVersion seed = Assert.Single(dfi.Versions);
            Assert.Equal(7, seed.FileID);
            Assert.Equal(-1, seed.IDReal);        // the newest version is marked -1

            FileVersion older = new FileVersion(11, T0, T0.AddDays(-1), 90, 110, 2);
            Assert.Equal(-2, older.IDReal);       // untied until added
            dfi.addVersion(older);
            Assert.Equal(7, older.IDReal);        // the caller's object now points at the file
            dfi.addVersion(older);                // same instance: skipped
            dfi.addVersion(new FileVersion(11, T0, T0.AddDays(-1), 90, 110, 2)); // equal values: added
            // Three entries: the seed, the first add of the older version (its repeat skipped),
            // and the equal-valued copy, so the duplicate check compares references, not values.
            Assert.Equal(3, dfi.Versions.Count);
            Assert.Same(older, dfi.Versions[1]);
            Assert.All(dfi.Versions, v => Assert.NotEqual(-2, v.IDReal));
        }

        [Fact]
        public void RecoverFileInfo_TakesLastVersion_WithPathFromFile()
        {
            DownFileInfo dfi = NewFile();
            RecoverFileInfo newest = new RecoverFileInfo(dfi);
            Assert.Equal(new[] { 7, -1 }, new[] { newest.FileID, newest.IDReal });

            dfi.addVersion(new FileVersion(12, T0, T0.AddDays(-3), 50, 60, 4));
            // The added version is now last in the list, so the restore entry takes its id 12,
            // server 4, size 50 and date, while IDReal 7 and the path still come from the file.
            RecoverFileInfo r = new RecoverFileInfo(dfi);
            Assert.Equal(12, r.FileID);           // the stored version's id (what download/delete use)
            Assert.Equal(7, r.IDReal);
            Assert.Equal(4, r.Server);
            Assert.Equal(50, r.Size);
            Assert.Equal(T0.AddDays(-3), r.DateModified);
            Assert.Equal("*mydocs*\\a.txt", r.FullName);
        }

        [Fact]
        public void FileWithoutVersionList_CannotAddOrRecover()
        {
            DownFileInfo bare = new DownFileInfo(7, 3, T0, 1, "x", 1, 1);
            // The seven-argument constructor leaves Versions null, so both calls fail on it; with
            // an empty list, taking the last version is out of range.
            Assert.Throws<NullReferenceException>(() => bare.addVersion(new FileVersion(1, T0, T0, 1, 1, 1)));
            Assert.Throws<NullReferenceException>(() => new RecoverFileInfo(bare));
            bare.Versions = new List<FileVersion>();
            Assert.Throws<ArgumentOutOfRangeException>(() => new RecoverFileInfo(bare));
        }

        [Fact]
        public void RecoverFileInfo_SortsByFileIdOnly()
        {
            List<RecoverFileInfo> list = new List<RecoverFileInfo>
            {
                new RecoverFileInfo(30, -1, "a", 1, 1, T0),
                new RecoverFileInfo(4, 7, "z", 1, 1, T0),
                new RecoverFileInfo(12, -1, "m", 1, 1, T0),
            };
            list.Sort();
            Assert.Equal(new[] { 4, 12, 30 }, list.ConvertAll(r => r.FileID));
            // Same FileID 5 compares as 0 although every other field differs.
            Assert.Equal(0, new RecoverFileInfo(5, 1, "a", 1, 1, T0).CompareTo(new RecoverFileInfo(5, 2, "b", 9, 9, T0.AddDays(1))));
            // CompareTo casts its argument, so anything other than a RecoverFileInfo throws.
            Assert.Throws<InvalidCastException>(() => list[0].CompareTo("4"));
        }

        [Fact]
        public void FileList_RoundTripsThroughBinaryFormatter_WithVersions()
        {
            // getFileList sends the folder map and then List<DownFileInfo> as BinaryFormatter bytes.
            DownFileInfo dfi = NewFile();
            dfi.addVersion(new FileVersion(12, T0, T0.AddDays(-3), 50, 60, 4));
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            // The two objects share one stream and must be read back in the order written, folder
            // map first.
            bf.Serialize(ms, new Dictionary<int, string> { { 3, "*mydocs*" } });
            bf.Serialize(ms, new List<DownFileInfo> { dfi });
            ms.Position = 0;

            Dictionary<int, string> folders = (Dictionary<int, string>)bf.Deserialize(ms);
            DownFileInfo back = Assert.Single((List<DownFileInfo>)bf.Deserialize(ms));
            Assert.Equal("*mydocs*", folders[back.FolderID]);
            // The list order survives: the seed version (-1) first, then the added one tied to
            // file 7.
            Assert.Equal(new[] { -1, 7 }, back.Versions.ConvertAll(v => v.IDReal));
            Assert.Equal(12, new RecoverFileInfo(back).FileID);
        }
    }
}
