/*
 * Keeps the inbox of received messages and the id of the last downloaded global message. Messages
 * are appended in arrival order, and only global ones update the stored id.
 */
namespace backuper_client
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    class SMessageCenter
    {
        List<SMessage> inbox;
        /// <summary>
        /// This is -1 until the first global message arrives. After that it holds the id from the
        /// latest newGlobalMessage call, even if that id is smaller.
        /// </summary>
        int idLastDownloadedGlobalMsg = -1;

        public SMessageCenter()
        {
            inbox = new List<SMessage>();
        }

        public void newPrivateMessage(object main, DateTime dt, string sub, string txt, string link)
        {
            // The Inbox setter can leave the list null, so it is recreated before adding.
            if (inbox == null)
                inbox = new List<SMessage>();
            inbox.Add(new SMessage(SMessage.SMessageType.MTprivate, dt, sub, txt, link));
        }

        public void newGlobalMessage(object main, int id, DateTime dt, string sub, string txt, string link)
        {
            if (inbox == null)
                inbox = new List<SMessage>();
            inbox.Add(new SMessage(SMessage.SMessageType.MTglobal, dt, sub, txt, link));
            idLastDownloadedGlobalMsg = id;
        }

        public List<SMessage> Inbox
        {
            get
            {
                return inbox;
            }
            set
            {
                inbox = value;
            }
        }

        /// <summary>
        /// Returns -1 for a null or empty inbox, 1 at the first unread message, and 0 when all are
        /// read. For example, with three messages where the second is unread, it returns 1 after
        /// checking two.
        /// </summary>
        public int InboxState()
        {
            if (Inbox == null)
                return -1;
            if (Inbox.Count == 0)
                return -1;
            foreach (SMessage tmp in Inbox)
            {
                if (tmp.Readed == false)
                    return 1;
            }
            return 0;
        }

        public int IdLastDownloadedGlobalMsg
        {
            get
            {
                return idLastDownloadedGlobalMsg;
            }
            set
            {
                idLastDownloadedGlobalMsg = value;
            }
        }

    }
}
