/*
 * Keeps the account's storage quota and account flags on the client and answers whether more data
 * may be uploaded. updateFromString fills the fields from a pipe-separated message and records
 * when that happened. LimitsExceeded and canUpload read the two disk-space fields, and an
 * available value of -1 means no quota. Both fileUploaded and updateFromString then call
 * checkLimits.
 */
using System;
using BackuperCommons;

namespace backuper_client
{
     [Serializable]
    partial class Limits
    {
        private long diskSpaceUsed;
        /// <summary>
        /// Set from message field 5; -1 means unlimited and makes both quota checks pass.
        /// </summary>
        private long diskSpaceAvailable;
        private DateTime lastUpdate;
        private DateTime lastWarning;

        private bool hideMessages = false;

        private string accountType;
        private bool forbidSearch;
        private bool forbidVersions;
        private DateTime validThrough;
        private bool notActivated;
        private bool hasNewMessages;
        private int lastGlobalMsgID;

        public AccountVersion AccountVersion { get; set; }

        public void fileUploaded(long size, bool firstRun)
        {
            checkLimits();
        }

        public void updateFromString(string msg)
        {
            // Fields are counted from zero. A missing or non-numeric field 4 or 5 throws out of
            // this method.
            string[] splitted = msg.Split(new char[] { '|' });

            diskSpaceUsed = long.Parse(splitted[4]);
            diskSpaceAvailable = long.Parse(splitted[5]);

            // Fields 9 to 15 are optional. A parse failure stops at that field, earlier fields
            // keep their new values, later fields keep their old ones, and the error is ignored.
            try
            {
                forbidSearch = Convert.ToBoolean(splitted[9]);
                forbidVersions = Convert.ToBoolean(splitted[10]);

                // Field 11 is read as a tick count.
                validThrough = new DateTime(long.Parse(splitted[11]));

                // Field 12 is stored inverted, so "True" there means activated.
                notActivated = !Convert.ToBoolean(splitted[12]);

                hasNewMessages = Convert.ToBoolean(splitted[13]);
                lastGlobalMsgID = Convert.ToInt32(splitted[14]);
                AccountVersion = (AccountVersion)Convert.ToInt32(splitted[15]);
            }
            catch { }

            lastUpdate = DateTime.Now;
            
            checkLimits();
        }

        public void checkLimits()
        {
            if (diskSpaceAvailable == -1) return; // no limit set
        }

        public bool LimitsExceeded
        {
            get
            {
                if (diskSpaceAvailable == -1) // no limit set
                    return false;

                // With 100 used of 100 available, the quota counts as exceeded.
                return diskSpaceUsed >= diskSpaceAvailable;
            }
        }

        public bool canUpload(long size)
        {
            if (diskSpaceAvailable == -1)
                return true; // no limit set

            // With 90 used of 100, a size of 10 is allowed because 100 is not above 100, while a
            // size of 11 is refused.
            if (size + diskSpaceUsed > diskSpaceAvailable)
                return false;
            else return true;
        }

        public bool HideMessages
        {
            get { return hideMessages; }
            set { hideMessages = value; }
        }

        public bool ForbidVersions
        {
            get { return forbidVersions; }
            set { forbidVersions = value; }
        }

        public bool ForbidSearch
        {
            get { return forbidSearch; }
            set { forbidSearch = value; }
        }

        public string AccountType
        {
            get { return accountType; }
            set { accountType = value; }
        }

        public DateTime ValidThrough
        {
            get { return validThrough; }
            set { validThrough = value; }
        }

        public bool NotActivated
        {
            get { return notActivated; }
            set { notActivated = value; }
        }

        public bool HasNewMessages
        {
            get { return hasNewMessages; }
            set { hasNewMessages = value; }
        }

        public int LastGlobalMsgID
        {
            get { return lastGlobalMsgID; }
            set { lastGlobalMsgID = value; }
        }
    }

}
