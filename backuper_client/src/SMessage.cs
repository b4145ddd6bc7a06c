/*
 * A serializable message with a type (global or private), date, subject, body, optional link and
 * read flag. Both constructors start a message as unread.
 */
namespace backuper_client
{
    using System;

    [Serializable]
    class SMessage
    {
        public enum SMessageType : int
        {
            MTglobal = 0,
            MTprivate
        }

        SMessageType msgType;
        string subject;
        string body;
        DateTime date;
        string link;
        /// <summary>
        /// This is false after either constructor, and only the Readed setter changes it.
        /// </summary>
        bool readed;

        public SMessage(SMessageType mt, DateTime datetime, string subj, string txt, string lnk)
        {
            msgType = mt;
            date = datetime;
            subject = subj;
            body = txt;
            link = lnk;
            readed = false;
        }

        /// <summary>
        /// This works like the five-argument constructor but leaves the link null, so readers of
        /// Link must handle null.
        /// </summary>
        public SMessage(SMessageType mt, DateTime datetime, string subj, string txt)
        {
            msgType = mt;
            date = datetime;
            subject = subj;
            body = txt;
            link = null;
            readed = false;
        }

        /// <summary>
        /// With no access modifier this property is private, so outside code cannot read or change
        /// a message's type through it.
        /// </summary>
        SMessageType MsgType
        {
            get
            {
                return msgType;
            }
            set
            {
                msgType = value;
            }
        }

        public string Subject
        {
            get
            {
                return subject;
            }
            set
            {
                subject = value;
            }
        }

        public string Body
        {
            get
            {
                return body;
            }
            set
            {
                body = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        public string Link
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
            }
        }

        /// <summary>
        /// SMessageCenter.InboxState reads this flag to decide whether any message in the inbox is
        /// still unread.
        /// </summary>
        public bool Readed
        {
            get
            {
                return readed;
            }
            set
            {
                readed = value;
            }
        }
    }
}
