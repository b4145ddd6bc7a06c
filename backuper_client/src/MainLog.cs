using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace backuper_client
{
    /// <summary>
    /// One entry of the event log tab.
    /// </summary>
    [Serializable]
    public class MainLogEvent
    {
        private readonly MainLogEventStatus status;
        private readonly DateTime eventTime;
        private readonly string message;

        public MainLogEvent(string message, MainLogEventStatus status, DateTime eventTime)
        {
            this.message = message;
            this.status = status;
            this.eventTime = eventTime;
        }

        public MainLogEventStatus Status
        {
            get { return status; }
        }

        public DateTime EventTime
        {
            get { return eventTime; }
        }

        public string Message
        {
            get { return message; }
        }
    }

    /// <summary>
    /// The program's event log (the event log tab). Events are kept in a file so they survive a
    /// restart; the registered window hears of each new one. Readers and writers lock this
    /// object.
    /// </summary>
    public class MainLog
    {
        /// <summary>
        /// The oldest events are dropped beyond this count.
        /// </summary>
        private const int MaxEvents = 1000;

        private readonly string file;
        private readonly List<MainLogEvent> events;
        private MainWindow window;

        /// <param name="file">The file the events are kept in; read if it exists.</param>
        public MainLog(string file)
        {
            this.file = file;
            events = load(file) ?? new List<MainLogEvent>();
        }

        private static List<MainLogEvent> load(string file)
        {
            if (!File.Exists(file))
            {
                return null;
            }
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return (List<MainLogEvent>)new BinaryFormatter().Deserialize(fs);
                }
            }
            catch (Exception e)
            {
                ErrorLog.minorError("cannot read the event log " + file + ": " + e.Message);
                return null;
            }
        }

        private void save()
        {
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    new BinaryFormatter().Serialize(fs, events);
                }
            }
            catch (Exception e)
            {
                ErrorLog.minorError("cannot save the event log " + file + ": " + e.Message);
            }
        }

        /// <summary>
        /// Adds an event stamped now, saves the log and tells the registered window.
        /// </summary>
        public void addEvent(string message, MainLogEventStatus status)
        {
            MainLogEvent ev = new MainLogEvent(message, status, DateTime.Now);
            MainWindow w;
            lock (this)
            {
                events.Add(ev);
                if (events.Count > MaxEvents)
                {
                    events.RemoveRange(0, events.Count - MaxEvents);
                }
                save();
                w = window;
            }
            // Outside the lock: the window's handler runs on its own thread and locks this log.
            if (w != null)
            {
                w.addEvent(ev);
            }
        }

        /// <summary>
        /// Registers the window that shows the log (a later call replaces it).
        /// </summary>
        internal void listenerWindow(MainWindow window)
        {
            lock (this)
            {
                this.window = window;
            }
        }

        /// <summary>
        /// The events that pass the filter, newest first: All gives every event, any other value
        /// the events whose status is one of its flags.
        /// </summary>
        public List<MainLogEvent> getEvents(MainLogEventStatus status)
        {
            List<MainLogEvent> list = new List<MainLogEvent>();
            lock (this)
            {
                for (int i = events.Count - 1; i >= 0; i--)
                {
                    MainLogEvent ev = events[i];
                    if (status == MainLogEventStatus.All || (ev.Status & status) != 0)
                    {
                        list.Add(ev);
                    }
                }
            }
            return list;
        }
    }
}
