namespace backuper_client
{
    using AutoBackupUnInstallQuestion;
    using System;

    public enum AccountVersion : int
    {
        Free = 0,
        Paid,
        Business
    }

    /// <summary>
    /// Represents current account limits.
    /// </summary>
    [Serializable]
    class Limits
    {
        private long diskSpaceUsed;
        private long diskSpaceAvailable;
        private DateTime lastUpdate;
        private DateTime lastWarning;
        private bool hideMessages;

        public AccountVersion AccountVersion { get; set; }

        private string accountType;
        private bool forbidSearch;
        private bool forbidVersions;
        private DateTime validThrough;
        private bool notActivated;
        
        private bool hasNewMessages;
        private Int32 lastGlobalMsgID;

        public void fileUploaded(long size, bool firstRun)
        {
        }

        public void updateFromString(string msg)
        {
        }

        public void checkLimits()
        {
            bool d = diskSpaceAvailable == -1;
        }

        /// <summary>
        /// Check if limits are exceeded
        /// </summary>
        public bool LimitsExceeded
        {
            get
            {
                if (diskSpaceAvailable == -1) return false;
                else if ((diskSpaceUsed >= diskSpaceAvailable)) return true;
                else return false;
            }
        }

        /// <summary>
        /// Check if the given file can be uploaded
        /// </summary>
        /// <param name="size">Size on the file to upload</param>
        /// <returns>true if the file can be uploaded</returns>
        public bool canUpload(long size)
        {
            return true;
        }
        /// <summary>
        /// Gets or sets the last update time.
        /// </summary>
        /// <value>
        /// The last update time.
        /// </value>
        public DateTime LastUpdate
        {
            get
            {
                return lastUpdate;
            }
            set
            {
                lastUpdate = value;
            }
        }

        /// <summary>
        /// Gets or sets the time of the last warning about account limits exceeded.
        /// </summary>
        /// <value>
        /// The last warning.
        /// </value>
        public DateTime LastWarning
        {
            get
            {
                return lastWarning;
            }
            set
            {
                lastWarning = value;
            }
        }

        public bool HideMessages
        {
            get
            {
                return hideMessages;
            }
            set
            {
                hideMessages = value;
            }
        }

        /// <summary>
        /// Gets or sets the disk space used.
        /// </summary>
        /// <value>
        /// The disk space used.
        /// </value>
        public long DiskSpaceUsed
        {
            get
            {
                return diskSpaceUsed;
            }
            set
            {
                diskSpaceUsed = value;
            }
        }

        /// <summary>
        /// Gets or sets the disk space available.
        /// </summary>
        /// <value>
        /// The disk space available.
        /// </value>
        public long DiskSpaceAvailable
        {
            get
            {
                return diskSpaceAvailable;
            }
            set
            {
                diskSpaceAvailable = value;
            }
        }

        #region Obsolete Properties

        public bool ForbidVersions
        {
            get
            {
                return forbidVersions;
            }
            set
            {
                forbidVersions = value;
            }
        }

        public bool ForbidSearch
        {
            get
            {
                return forbidSearch;
            }
            set
            {
                forbidSearch = value;
            }
        }

        public string AccountType
        {
            get
            {
                return accountType;
            }
            set
            {
                accountType = value;
            }
        }

        public DateTime ValidThrough
        {
            get
            {
                return validThrough;
            }
            set
            {
                validThrough = value;
            }
        }

        public bool NotActivated
        {
            get
            {
                return notActivated;
            }
            set
            {
                notActivated = value;
            }
        }
        #endregion

        public bool HasNewMessages
        {
            get
            {
                return hasNewMessages;
            }
            set
            {
                hasNewMessages = value;
            }
        }

        public Int32 LastGlobalMsgID
        {
            get
            {
                return lastGlobalMsgID;
            }
            set
            {
                lastGlobalMsgID = value;
            }
        }
    }
}
