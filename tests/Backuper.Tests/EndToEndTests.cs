/*
 * Drives a whole backup and restore through the shared running program: two files of random bytes
 * go into a fresh folder, a task over it runs until it reports Success, then both are restored
 * with RecoveryType.Temp into a second folder and compared byte for byte. The task is removed
 * afterwards whatever the outcome.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using backuper_client;
using BackuperCommons;
using Xunit;

namespace Backuper.Tests
{
    [Collection("client")]
    public class EndToEndTests
    {
        private readonly ClientHarness h;

        public EndToEndTests(ClientHarness h)
        {
            this.h = h;
        }

        // Issue 11: the program as Program.Main started it, the service stand-in on its own port:
        // a task over a folder is backed up, then restored into another folder (the folder
        // structure kept) with identical bytes.
        [Fact]
        public void BackUpAFolder_RestoreItElsewhere_SameBytes()
        {
            EngineKit k = new EngineKit(h);
            string dir = h.NewFolder("e2e");
            Dictionary<string, byte[]> content = new Dictionary<string, byte[]>();
            foreach (string name in new[] { "notes.txt", "photos/big.jpg" })
            {
                // Size and seed come from the name's length: notes.txt gives 90000 bytes from seed
                // 9, photos/big.jpg 140000 bytes from seed 14.
                byte[] bytes = EngineKit.Bytes(name.Length * 10000, name.Length);
                content[EngineKit.Write(dir, name, bytes)] = bytes;
            }
            Task t = k.AddTask(dir);
            try
            {
                k.Run(t);
                Assert.Equal(TaskLastRunState.Success, t.LastRunState);

                string target = h.NewFolder("e2e-restored");
                Dictionary<int, RecoverFileInfo> pick = content.Keys.Select(f => new RecoverFileInfo(k.Listed(f))).ToDictionary(r => r.FileID);
                h.Main.recoverFiles(pick, RecoveryType.Temp, target);
                foreach (KeyValuePair<string, byte[]> f in content)
                {
                    // The local paths are absolute, so trimming the leading '/' places each file
                    // under the target along its whole original folder path.
                    string restored = Path.Combine(target, f.Key.TrimStart('/'));
                    ClientHarness.WaitFor(() => File.Exists(restored) && File.ReadAllBytes(restored).SequenceEqual(f.Value), 30);
                }
            }
            finally
            {
                k.Remove(t);
            }
        }
    }
}
