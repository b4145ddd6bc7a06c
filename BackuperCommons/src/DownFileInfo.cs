/*
 * Holds the serializable description of one stored file: its ids, server number, name, sizes and
 * modification time, plus a list of FileVersion entries. The list can be passed in whole, seeded
 * with one version, or left null by the shortest constructor. addVersion appends further versions
 * and ties each one to this file's fileID.
 */
using System;
using System.Collections.Generic;

namespace BackuperCommons
{
    [Serializable]
    public class DownFileInfo
    {
        private int fileID;
        private int folderID;
        private int server;
        private DateTime dateModified;
        private string fullName;
        private long size;
        private long realSize;
        private List<FileVersion> versions;

        public DownFileInfo(int fileID, int folderID, DateTime dateModified, int server, string fullName, long size, long realSize, List<FileVersion> versions)
        {
            this.fileID = fileID;
            this.folderID = folderID;
            this.dateModified = dateModified;
            this.server = server;
            this.fullName = fullName;
            this.size = size;
            this.realSize = realSize;
            this.versions = versions;
        }

        /// <summary>
        /// Starts the history with a single version built from the same values, with IDReal -1 and
        /// TimeAdded set to added; this replaces the null passed to the main constructor.
        /// </summary>
        public DownFileInfo(int fileID, int folderID, DateTime dateModified, int server, string fullName, long size, long realSize, DateTime added)
            : this(fileID, folderID, dateModified, server, fullName, size, realSize, null)
        {
            versions = new List<FileVersion>();
            versions.Add(new FileVersion(fileID, -1, added, dateModified, size, realSize, server));
        }

        /// <summary>
        /// Leaves versions null, so Versions must be assigned before addVersion is called.
        /// </summary>
        public DownFileInfo(int fileID, int folderID, DateTime dateModified, int server, string fullName, long size, long realSize)
            : this(fileID, folderID, dateModified, server, fullName, size, realSize, null)
        {
        }

        public void addVersion(FileVersion fv)
        {
            // FileVersion does not override Equals, so Contains compares references: the same
            // object is skipped, but a separate object with equal values is added again.
            if (!versions.Contains(fv))
            {
                // Overwrites whatever IDReal the version arrived with, such as the -2 default,
                // with this file's id.
                fv.IDReal = fileID;


                versions.Add(fv);
            }
        }

        public int FileID
        {
            get { return fileID; }
            set { fileID = value; }
        }

        public int FolderID
        {
            get { return folderID; }
            set { folderID = value; }
        }

        public int Server
        {
            get { return server; }
            set { server = value; }
        }

        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        public long RealSize
        {
            get { return realSize; }
            set { realSize = value; }
        }

        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }

        public List<FileVersion> Versions
        {
            get { return versions; }
            set { versions = value; }
        }

        public DateTime DateModified
        {
            get { return dateModified; }
            set { dateModified = value; }
        }
    }
}
