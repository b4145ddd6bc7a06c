/*
 * Describes one stored version of a file: its id, when it was added, its modification time, both
 * sizes and its server number. It also carries an IDReal that links it to the owning file's id.
 */
using System;

namespace BackuperCommons
{
    [Serializable]
    public class FileVersion
    {
        private int fileID;
        /// <summary>
        /// Stays -2 when the six-argument constructor is used; DownFileInfo writes -1 for the first
        /// version it creates, and its own fileID for each version passed to addVersion.
        /// </summary>
        private int idReal = -2;
        private DateTime timeAdded;
        private DateTime dateModified;
        private long size;
        private long realSize;
        private int server;

        public FileVersion(int fileID, DateTime timeAdded, DateTime dateModified, long size, long realSize, int server)
        {
            this.fileID = fileID;
            this.timeAdded = timeAdded;
            this.dateModified = dateModified;
            this.size = size;
            this.realSize = realSize;
            this.server = server;
        }

        /// <summary>
        /// Chains to the six-argument constructor first, so every other field is set before idReal
        /// replaces the -2 default.
        /// </summary>
        public FileVersion(int fileID, int idReal, DateTime timeAdded, DateTime dateModified, long size, long realSize, int server):this(fileID,timeAdded,dateModified,size,realSize,server)
        {
            this.idReal = idReal;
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

        public DateTime TimeAdded
        {
            get { return timeAdded; }
            set { timeAdded = value; }
        }

        public DateTime DateModified
        {
            get { return dateModified; }
            set { dateModified = value; }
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

        public int Server
        {
            get { return server; }
            set { server = value; }
        }
    }
}
