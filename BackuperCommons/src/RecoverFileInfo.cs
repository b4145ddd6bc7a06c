/*
 * Flattens a DownFileInfo and one of its FileVersion entries into a single record: the file's name
 * together with that version's ids, server, size and modification time.
 */
using System;

namespace BackuperCommons
{
    [Serializable]
    public class RecoverFileInfo : IComparable
    {
        private int fileID;
        private int idReal;
        private int server;
        private string fullName;
        private long size;
        private DateTime dateModified;

        /// <summary>
        /// Takes the last entry of Versions, so the list must be non-null and non-empty; an empty
        /// list throws ArgumentOutOfRangeException.
        /// </summary>
        public RecoverFileInfo(DownFileInfo dfi) : this(dfi, dfi.Versions[dfi.Versions.Count - 1]) { }

        /// <summary>
        /// Only FullName comes from dfi; the file id, IDReal, server, size and date all come from
        /// fv.
        /// </summary>
        public RecoverFileInfo(DownFileInfo dfi, FileVersion fv)
            : this(fv.FileID, fv.IDReal, dfi.FullName, fv.Server, fv.Size, fv.DateModified)
        {

        }

        public RecoverFileInfo(int fileID, int idReal, string fullName, int server, long size, DateTime dateModified)
        {
            this.FileID = fileID;
            this.idReal = idReal;
            this.FullName = fullName;
            this.Server = server;
            this.size = size;
            this.dateModified = dateModified;
        }

        public int CompareTo(object obj)
        {
            // Orders by FileID alone, so after a sort, entries with equal ids sit together in no
            // set order; obj must be a RecoverFileInfo or the cast throws.
            return fileID.CompareTo(((RecoverFileInfo)obj).FileID);
        }

        public int FileID
        {
            get { return fileID; }
            set { fileID = value; }
        }

        public int IDReal
        {
            get { return idReal; }
            set { idReal = value; }
        }

        public int Server
        {
            get { return server; }
            set { server = value; }
        }

        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }

        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        public DateTime DateModified
        {
            get { return dateModified; }
            set { dateModified = value; }
        }

    }
}
