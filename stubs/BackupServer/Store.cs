// The BackupServer stand-in's data and rules (file formats: see the top of Program.cs).
// Every public method takes the one lock, so calls run one at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using BackuperCommons;

namespace BackupServer
{
    class Account
    {
        public string Login, Password, State = "activated";
        public long Quota = -1, ValidTicks;
        public bool ForbidSearch, ForbidVersions;
    }

    /// <summary>One stored version of a file (a line of index.txt).</summary>
    class Ver
    {
        public int Id;
        public long Added, Modified, Size, Stored;
        public string Path;
        public int CopyCount, ArchiveDays; // only used for pending uploads

        public static Ver Parse(string line)
        {
            string[] f = line.Split('\t');
            Ver v = new Ver { Id = int.Parse(f[0]), Added = long.Parse(f[1]), Modified = long.Parse(f[2]), Size = long.Parse(f[3]), Stored = long.Parse(f[4]), Path = f[5] };
            if (f.Length > 7) { v.CopyCount = int.Parse(f[6]); v.ArchiveDays = int.Parse(f[7]); }
            return v;
        }

        public string ToLine(bool withRetention)
        {
            string s = Id + "\t" + Added + "\t" + Modified + "\t" + Size + "\t" + Stored + "\t" + Path;
            return withRetention ? s + "\t" + CopyCount + "\t" + ArchiveDays : s;
        }
    }

    class Msg
    {
        public bool Global;
        public int Id;
        public DateTime Date;
        public string Target, Subject, Text, Link;
    }

    class Store
    {
        readonly string dir;
        readonly object gate = new object();
        const int MaxChunk = 16 * 1024 * 1024;
        static readonly Encoding Utf8 = new UTF8Encoding(false);

        public Store(string dir)
        {
            this.dir = dir;
            Directory.CreateDirectory(Path.Combine(dir, "users"));
            string acc = Path.Combine(dir, "accounts.txt");
            if (!File.Exists(acc))
                File.WriteAllText(acc, "# login password quotaBytes [activated|notactivated|banned|blocked] [forbidsearch] [forbidversions] [valid=yyyy-MM-dd]\n" +
                                       "demo demo 1073741824\n");
        }

        public static string Md5(string s)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.ASCII.GetBytes(s)).Select(b => b.ToString("x2")));
        }

        // ---------- accounts ----------

        Account Find(string login)
        {
            if (string.IsNullOrEmpty(login)) return null;
            foreach (string raw in ReadLines("accounts.txt"))
            {
                string[] f = raw.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 3 || f[0].StartsWith("#") || f[0] != login) continue;
                Account a = new Account { Login = f[0], Password = f[1], Quota = long.Parse(f[2]) };
                foreach (string opt in f.Skip(3).Select(o => o.ToLowerInvariant()))
                {
                    if (opt == "activated" || opt == "notactivated" || opt == "banned" || opt == "blocked") a.State = opt;
                    else if (opt == "forbidsearch") a.ForbidSearch = true;
                    else if (opt == "forbidversions") a.ForbidVersions = true;
                    else if (opt.StartsWith("valid=")) a.ValidTicks = DateTime.ParseExact(opt.Substring(6), "yyyy-MM-dd", CultureInfo.InvariantCulture).Ticks;
                }
                return a;
            }
            return null;
        }

        Account Auth(string login, string passHash)
        {
            Account a = Find(login);
            if (a == null || passHash == null || !string.Equals(Md5(a.Password), passHash.Trim(), StringComparison.OrdinalIgnoreCase)) return null;
            return a;
        }

        public int LoginCheck(string login, string passHash, string version)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null) return 1;
                Version min, mine;
                string minText = ReadSetting("minimum-version.txt", null);
                if (minText != null && Version.TryParse(minText, out min) && Version.TryParse(version ?? "", out mine) && mine < min) return 3;
                switch (a.State)
                {
                    case "notactivated": return 4;
                    case "banned": return 5;
                    case "blocked": return 6;
                    default: return 0;
                }
            }
        }

        /// <summary>The line for Limits.updateFromString: [4] used, [5] quota, [9]..[15] flags.</summary>
        public string GetLimits(string login, string passHash)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null) return null;
                List<Msg> msgs = Messages();
                HashSet<int> delivered = Delivered(a);
                bool hasNew = msgs.Any(m => !m.Global && m.Target == a.Login && !delivered.Contains(m.Id));
                int lastGlobal = msgs.Where(m => m.Global).Select(m => m.Id).DefaultIfEmpty(-1).Max();
                string[] f = new string[16];
                for (int i = 0; i < f.Length; i++) f[i] = "";
                f[4] = Used(Index(a)).ToString();
                f[5] = a.Quota.ToString();
                f[9] = a.ForbidSearch.ToString();
                f[10] = a.ForbidVersions.ToString();
                f[11] = a.ValidTicks.ToString();
                f[12] = (a.State != "notactivated").ToString();
                f[13] = hasNew.ToString();
                f[14] = lastGlobal.ToString();
                f[15] = "0"; // (int)AccountVersion.Free: every account of the stand-in is unpaid
                return string.Join("|", f);
            }
        }

        public int CheckCipherKey(string login, string passHash, string keyHash)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null) return -1;
                if (string.IsNullOrWhiteSpace(keyHash)) return 0;
                string file = Path.Combine(UserDir(a), "keyhash.txt");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, keyHash.Trim() + "\n");
                    return 1;
                }
                return string.Equals(File.ReadAllText(file).Trim(), keyHash.Trim(), StringComparison.OrdinalIgnoreCase) ? 1 : 0;
            }
        }

        // ---------- uploads ----------

        public int UploadBegin(string login, string passHash, string serverPath, long modifiedTicks, long originalSize, long encryptedSize, int copyCount, int archiveDays)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null) return -1;
                if (string.IsNullOrEmpty(serverPath) || serverPath.IndexOfAny(new[] { '\t', '\r', '\n' }) >= 0 || encryptedSize < 0) return -3;
                Ver v = new Ver { Id = NextId(), Added = DateTime.Now.Ticks, Modified = modifiedTicks, Size = originalSize, Stored = encryptedSize, Path = serverPath, CopyCount = copyCount, ArchiveDays = archiveDays };
                if (!Fits(a, Index(a), v)) return -2;
                string pending = Directory.CreateDirectory(Path.Combine(UserDir(a), "pending")).FullName;
                File.WriteAllText(Path.Combine(pending, v.Id + ".txt"), v.ToLine(true) + "\n");
                File.WriteAllBytes(Path.Combine(pending, v.Id + ".part"), new byte[0]);
                return v.Id;
            }
        }

        public bool UploadChunk(string login, string passHash, int uploadId, long offset, byte[] data)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                string part = a == null ? null : PendingFile(a, uploadId, ".part");
                if (part == null || data == null || offset < 0) return false;
                Ver v = Ver.Parse(File.ReadAllText(PendingFile(a, uploadId, ".txt")).Trim());
                using (FileStream fs = new FileStream(part, FileMode.Open, FileAccess.Write))
                {
                    if (offset > fs.Length || offset + data.Length > v.Stored) return false;
                    fs.Position = offset;
                    fs.Write(data, 0, data.Length);
                }
                return true;
            }
        }

        /// <summary>&gt; 0 the new version's id; -1 login, -2 quota, -3 size differs, -4 unknown upload.</summary>
        public int UploadEnd(string login, string passHash, int uploadId)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null) return -1;
                string part = PendingFile(a, uploadId, ".part"), meta = PendingFile(a, uploadId, ".txt");
                if (part == null || meta == null) return -4;
                Ver v = Ver.Parse(File.ReadAllText(meta).Trim());
                if (new FileInfo(part).Length != v.Stored) return -3;
                List<Ver> index = Index(a);
                if (!Fits(a, index, v)) { File.Delete(part); File.Delete(meta); return -2; }
                foreach (Ver old in Prunable(index, v))
                {
                    index.Remove(old);
                    File.Delete(DataFile(a, old.Id));
                }
                v.Added = DateTime.Now.Ticks;
                File.Move(part, DataFile(a, v.Id));
                File.Delete(meta);
                index.Add(v);
                SaveIndex(a, index);
                return v.Id;
            }
        }

        public void UploadCancel(string login, string passHash, int uploadId)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null) return;
                foreach (string ext in new[] { ".part", ".txt" })
                {
                    string f = PendingFile(a, uploadId, ext);
                    if (f != null) File.Delete(f);
                }
            }
        }

        /// <summary>
        /// Older versions of v's path that go once v is stored: beyond v.CopyCount versions in all
        /// (v counts as one), or added more than v.ArchiveDays days ago. 0 turns a limit off.
        /// </summary>
        static List<Ver> Prunable(List<Ver> index, Ver v)
        {
            List<Ver> older = index.Where(o => string.Equals(o.Path, v.Path, StringComparison.OrdinalIgnoreCase))
                                   .OrderByDescending(o => o.Id).ToList();
            DateTime oldest = DateTime.Now.AddDays(-v.ArchiveDays);
            return older.Where((o, i) => (v.CopyCount > 0 && i + 1 >= v.CopyCount) ||
                                         (v.ArchiveDays > 0 && new DateTime(o.Added) < oldest)).ToList();
        }

        bool Fits(Account a, List<Ver> index, Ver v)
        {
            if (a.Quota < 0) return true;
            return Used(index) - Prunable(index, v).Sum(o => o.Stored) + v.Stored <= a.Quota;
        }

        static long Used(List<Ver> index) { return index.Sum(v => v.Stored); }

        // ---------- list, download, delete ----------

        /// <summary>
        /// BinaryFormatter bytes of Dictionary&lt;int,string&gt; folders then List&lt;DownFileInfo&gt;.
        /// A folder path ends with '\' and every ancestor folder is listed too ("*desktop*\",
        /// "*desktop*\a\"); DownFileInfo.FolderID is the file's own folder, FullName the whole server
        /// path, FileID the newest version's id. Versions run oldest to newest; the newest (last)
        /// has IDReal -1, older ones IDReal = the newest's id. FileVersion.FileID is the stored
        /// version's id (download/deleteFiles). Size = original bytes, RealSize = stored bytes.
        /// </summary>
        public byte[] GetFileList(string login, string passHash)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null) return null;
                Dictionary<int, string> folders = new Dictionary<int, string>();
                Dictionary<string, int> folderIds = new Dictionary<string, int>();
                List<DownFileInfo> files = new List<DownFileInfo>();
                foreach (var g in Index(a).GroupBy(v => v.Path, StringComparer.OrdinalIgnoreCase).OrderBy(g => g.Key, StringComparer.OrdinalIgnoreCase))
                {
                    List<Ver> vs = g.OrderBy(v => v.Id).ToList();
                    Ver newest = vs[vs.Count - 1];
                    int cut = newest.Path.LastIndexOf('\\');
                    int folderId = AddFolder(folders, folderIds, cut < 0 ? "" : newest.Path.Substring(0, cut + 1));
                    List<FileVersion> fvs = vs.Select(v => new FileVersion(v.Id, v == newest ? -1 : newest.Id, new DateTime(v.Added),
                                                                           new DateTime(v.Modified), v.Size, v.Stored, 0)).ToList();
                    files.Add(new DownFileInfo(newest.Id, folderId, new DateTime(newest.Modified), 0, newest.Path, newest.Size, newest.Stored, fvs));
                }
                MemoryStream ms = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, folders);
                bf.Serialize(ms, files);
                return ms.ToArray();
            }
        }

        static int AddFolder(Dictionary<int, string> folders, Dictionary<string, int> ids, string folder)
        {
            int id = 0;
            for (int i = 0; i < folder.Length; i++)
            {
                if (folder[i] != '\\') continue;
                string f = folder.Substring(0, i + 1);
                if (f.Trim('\\') == "" && i + 1 < folder.Length) continue; // the leading "\\" of a UNC path
                if (!ids.TryGetValue(f, out id)) { id = folders.Count + 1; ids[f] = id; folders[id] = f; }
            }
            if (folder == "" && !ids.TryGetValue("", out id)) { id = folders.Count + 1; ids[""] = id; folders[id] = ""; }
            return id;
        }

        public byte[] Download(string login, string passHash, int fileId, long offset, int count)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null || !Index(a).Any(v => v.Id == fileId)) return null;
                using (FileStream fs = File.OpenRead(DataFile(a, fileId)))
                {
                    if (offset < 0 || offset >= fs.Length || count <= 0) return new byte[0];
                    byte[] buf = new byte[Math.Min(Math.Min(count, MaxChunk), fs.Length - offset)];
                    fs.Position = offset;
                    int got = 0;
                    while (got < buf.Length) got += fs.Read(buf, got, buf.Length - got);
                    return buf;
                }
            }
        }

        public int DeleteFiles(string login, string passHash, int[] fileIds)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null) return -1;
                List<Ver> index = Index(a);
                List<Ver> gone = index.Where(v => fileIds.Contains(v.Id)).ToList();
                foreach (Ver v in gone)
                {
                    index.Remove(v);
                    File.Delete(DataFile(a, v.Id));
                }
                if (gone.Count > 0) SaveIndex(a, index);
                return gone.Count;
            }
        }

        // ---------- messages, feedback, versions ----------

        public List<Msg> GetMessages(string login, string passHash, int afterGlobalId)
        {
            lock (gate)
            {
                Account a = Auth(login, passHash);
                if (a == null) return null;
                HashSet<int> delivered = Delivered(a);
                List<Msg> result = Messages().Where(m => m.Global ? m.Id > afterGlobalId : m.Target == a.Login && !delivered.Contains(m.Id)).ToList();
                List<int> newPrivate = result.Where(m => !m.Global).Select(m => m.Id).ToList();
                if (newPrivate.Count > 0)
                    File.AppendAllLines(Path.Combine(UserDir(a), "delivered.txt"), newPrivate.Select(i => i.ToString()));
                return result;
            }
        }

        List<Msg> Messages()
        {
            List<Msg> list = new List<Msg>();
            string file = Path.Combine(dir, "messages.txt");
            if (!File.Exists(file)) return list;
            DateTime fileTime = File.GetLastWriteTime(file);
            string[] lines = File.ReadAllLines(file, Utf8);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] f = lines[i].Split('\t');
                if (lines[i].StartsWith("#") || f.Length < 3) continue;
                DateTime date;
                if (f.Length < 5 || !DateTime.TryParseExact(f[4].Trim(), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    date = fileTime;
                list.Add(new Msg
                {
                    Id = i + 1, Target = f[0].Trim(), Global = f[0].Trim() == "*", Date = date, Subject = f[1],
                    Text = f[2].Replace("\\n", "\n"), Link = f.Length > 3 && f[3].Trim() != "" ? f[3].Trim() : null
                });
            }
            return list;
        }

        HashSet<int> Delivered(Account a)
        {
            string file = Path.Combine(UserDir(a), "delivered.txt");
            HashSet<int> set = new HashSet<int>();
            if (File.Exists(file))
                foreach (string l in File.ReadAllLines(file)) { int id; if (int.TryParse(l.Trim(), out id)) set.Add(id); }
            return set;
        }

        public bool Feedback(string opinion, string login, string version, string hash)
        {
            lock (gate)
            {
                Func<string, string> one = s => (s ?? "").Replace("\r", "").Replace("\n", "\\n").Replace("\t", " ");
                File.AppendAllText(Path.Combine(dir, "feedback.txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + one(login) + "\t" + one(version) + "\t" + one(hash) + "\t" + one(opinion) + "\n", Utf8);
                return true;
            }
        }

        public string NewestVersion()
        {
            lock (gate) return ReadSetting("newest-version.txt", "1.0.0.0");
        }

        // ---------- files ----------

        string ReadSetting(string name, string def)
        {
            string file = Path.Combine(dir, name);
            string s = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
            return s == "" ? def : s;
        }

        IEnumerable<string> ReadLines(string name)
        {
            string file = Path.Combine(dir, name);
            return File.Exists(file) ? File.ReadAllLines(file, Utf8) : new string[0];
        }

        string UserDir(Account a)
        {
            StringBuilder sb = new StringBuilder("u_");
            foreach (char c in a.Login)
                sb.Append(c < 128 && (char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.' || c == '@') ? c.ToString() : "%" + ((int)c).ToString("X4"));
            string d = Path.Combine(dir, "users", sb.ToString());
            Directory.CreateDirectory(Path.Combine(d, "files"));
            return d;
        }

        string DataFile(Account a, int id) { return Path.Combine(UserDir(a), "files", id + ".bin"); }

        string PendingFile(Account a, int id, string ext)
        {
            string f = Path.Combine(UserDir(a), "pending", id + ext);
            return File.Exists(f) ? f : null;
        }

        List<Ver> Index(Account a)
        {
            string file = Path.Combine(UserDir(a), "index.txt");
            if (!File.Exists(file)) return new List<Ver>();
            return File.ReadAllLines(file, Utf8).Where(l => l.Trim() != "").Select(Ver.Parse).ToList();
        }

        void SaveIndex(Account a, List<Ver> index)
        {
            string file = Path.Combine(UserDir(a), "index.txt");
            File.WriteAllLines(file + ".tmp", index.Select(v => v.ToLine(false)), Utf8);
            if (File.Exists(file)) File.Delete(file);
            File.Move(file + ".tmp", file);
        }

        int NextId()
        {
            int id = int.Parse(ReadSetting("next-id.txt", "0")) + 1;
            File.WriteAllText(Path.Combine(dir, "next-id.txt"), id + "\n");
            return id;
        }
    }
}
