using System;
using System.Collections.Generic;
using System.Threading;

namespace backuper_client {
    /// <summary>
    /// The scheduler (main.Tman): a background thread that every few seconds queues each idle
    /// task whose isItMyTurn() is true, takes the tasks of enqueueTask, and runs the queue one
    /// task at a time through FileSender. Nothing is queued by the schedule and nothing starts
    /// while the program is paused or offline; while offline it asks the service now and then
    /// whether it answers again.
    /// </summary>
    class TaskManager {
        /// <summary>
        /// How long the thread sleeps between two looks at the schedule (enqueueTask, unPause
        /// and going online wake it at once).
        /// </summary>
        private const int CheckIntervalMs = 5000;
        /// <summary>
        /// How often the service is asked while the program is offline.
        /// </summary>
        private static readonly TimeSpan OfflineCheckInterval = TimeSpan.FromSeconds(30);
        /// <summary>
        /// How long the first run waits for the main window's handle (progress sent to a window
        /// without a handle is lost).
        /// </summary>
        private static readonly TimeSpan WindowWait = TimeSpan.FromSeconds(60);

        private readonly Main main;
        private readonly List<Task> queue = new List<Task>();
        private readonly AutoResetEvent wake = new AutoResetEvent(false);
        private Thread thread;
        private volatile bool stopRequested;
        private DateTime started;
        private DateTime lastOnlineCheck = DateTime.MinValue;
        private bool firstStep = true;

        public TaskManager(Main main) {
            this.main = main;
        }

        /// <summary>
        /// Queues the task for a run as soon as the one running (if any) has finished. A task
        /// that already waits, runs or is being deleted is not queued again.
        /// </summary>
        public void enqueueTask(Task t) {
            if (t == null)
                return;
            lock (queue) {
                if (queue.Contains(t) || t.State == TaskState.Running || t.State == TaskState.Pending || t.State == TaskState.Deleting)
                    return;
                t.State = TaskState.Pending;
                queue.Add(t);
            }
            if (main.Window != null)
                main.Window.updateIcon(t);
            wake.Set();
        }

        /// <summary>
        /// Takes a waiting task out of the queue; false when it was not queued.
        /// </summary>
        internal bool removeFromQueue(Task t) {
            lock (queue) {
                if (!queue.Remove(t))
                    return false;
                if (t.State == TaskState.Pending)
                    t.State = TaskState.Idle;
                return true;
            }
        }

        internal void start() {
            if (thread != null)
                return;
            started = DateTime.Now;
            thread = new Thread(run);
            thread.IsBackground = true;
            thread.Name = "TaskManager";
            thread.CurrentUICulture = Config.Cfg.Settings.Language.getCurrentCultureInfo();
            thread.Start();
        }

        internal void stop() {
            stopRequested = true;
            wake.Set();
        }

        internal void wakeUp() {
            wake.Set();
        }

        private void run() {
            // A short breath first, so the window can finish showing.
            wake.WaitOne(1000);
            while (!stopRequested && !main.ApplicationIsClosing) {
                try {
                    step();
                } catch (Exception e) {
                    ErrorLog.errorCaught(e);
                }
                if (stopRequested)
                    break;
                wake.WaitOne(CheckIntervalMs);
            }
        }

        private void step() {
            if (firstStep) {
                // At start: is the service there, and what are the account's limits now.
                firstStep = false;
                lastOnlineCheck = DateTime.Now;
                if (main.checkInternetConnection())
                    main.FileSender.updateLimits();
            }

            if (!main.ApplicationOnLine) {
                if (DateTime.Now - lastOnlineCheck < OfflineCheckInterval)
                    return;
                lastOnlineCheck = DateTime.Now;
                if (!main.checkInternetConnection())
                    return;
                main.FileSender.updateLimits();
            }

            if (main.Paused || !windowReady())
                return;

            queueDueTasks();

            Task next;
            while (!stopRequested && !main.ApplicationIsClosing && !main.Paused && main.ApplicationOnLine && (next = dequeue()) != null) {
                main.FileSender.runTask(next);
                queueDueTasks();
            }
        }

        /// <summary>
        /// Queues each idle task whose turn it is. isItMyTurn is asked only of idle tasks, because
        /// for a run-once task it also clears the start time.
        /// </summary>
        private void queueDueTasks() {
            if (main.Paused || !main.ApplicationOnLine)
                return;
            List<Task> tasks;
            lock (main.Tasks) {
                tasks = new List<Task>(main.Tasks);
            }
            foreach (Task t in tasks) {
                if (t == null || t.State != TaskState.Idle)
                    continue;
                bool queued;
                lock (queue) {
                    queued = queue.Contains(t);
                }
                if (!queued && t.isItMyTurn())
                    enqueueTask(t);
            }
        }

        /// <summary>
        /// The next waiting task that still belongs to the task list.
        /// </summary>
        private Task dequeue() {
            while (true) {
                Task t;
                lock (queue) {
                    if (queue.Count == 0)
                        return null;
                    t = queue[0];
                    queue.RemoveAt(0);
                }
                bool known;
                lock (main.Tasks) {
                    known = main.Tasks.Contains(t);
                }
                if (known && t.State == TaskState.Pending)
                    return t;
                if (t.State == TaskState.Pending)
                    t.State = TaskState.Idle;
            }
        }

        private bool windowReady() {
            MainWindow w = main.Window;
            if (w == null || w.IsHandleCreated)
                return true;
            return DateTime.Now - started > WindowWait;
        }
    }
}
