namespace backuper_client
{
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
    partial class Limits
    {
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
    }
}
