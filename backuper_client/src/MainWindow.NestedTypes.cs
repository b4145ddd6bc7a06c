using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace backuper_client
{
    #region Main Window

    internal partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Signature for marshalling an account-activation update onto the UI thread; the three
        /// flags are passed straight through to the handler.
        /// </summary>
        private delegate void ApplicationAccountActivateddel(bool nieaktywowane, bool zablokowacGUI, bool wersjabiznesowa);
        /// <summary>
        /// Parameterless signature used to marshal an account-blocked notification onto the UI
        /// thread.
        /// </summary>
        private delegate void ApplicationAccountBlockeddel();
        /// <summary>
        /// Carries the paths chosen from a context menu when an existing task is edited; the list
        /// may hold files and folders.
        /// </summary>
        private delegate void ContextEditTaskDelegate(List<string> paths);
        /// <summary>
        /// Carries the paths chosen from a context menu when a new task is created.
        /// </summary>
        private delegate void ContextNewTaskDelegate(List<string> paths);
        /// <summary>
        /// Used to hand a log event raised off the UI thread to the form for display.
        /// </summary>
        private delegate void EventAddedDelegate(MainLogEvent ev);
        private delegate void LocLimitsDelegate();

        /// <summary>
        /// Lets a worker thread show a message box through the form's thread, since WinForms
        /// controls must be touched only by the thread that created them.
        /// </summary>
        private delegate void MessageBoxShowDelegate(string msg, MessageBoxIcon mbi);

        /// <summary>
        /// Parameterless refresh call marshalled onto the UI thread.
        /// </summary>
        private delegate void MessageCenter_RefreshDel();
        /// <summary>
        /// Power Broadcast Type
        /// </summary>
        private enum PBT : int
        {
            /// <summary>
            /// APM suspend request.
            /// </summary>
            PBT_APMQUERYSUSPEND = 0x0000,
            /// <summary>
            /// APM standby request.
            /// </summary>
            PBT_APMQUERYSTANDBY = 0x0001,
            /// <summary>
            /// APM suspend request failed.
            /// </summary>
            PBT_APMQUERYSUSPENDFAILED = 0x0002,
            /// <summary>
            /// APM Standby request failed.
            /// </summary>
            PBT_APMQUERYSTANDBYFAILED = 0x0003,
            /// <summary>
            /// APM operation is suspending.
            /// </summary>
            PBT_APMSUSPEND = 0x0004,
            /// <summary>
            /// APM operation is making standby state.
            /// </summary>
            PBT_APMSTANDBY = 0x0005,
            /// <summary>
            /// APM operation is resuming from a critical suspension.
            /// </summary>
            PBT_APMRESUMECRITICAL = 0x0006,
            /// <summary>
            /// APM operation is resuming from a suspension.
            /// </summary>
            PBT_APMRESUMESUSPEND = 0x0007,
            /// <summary>
            /// APM operation is resuming from a standby state.
            /// </summary>
            PBT_APMRESUMESTANDBY = 0x0008,
            /// <summary>
            /// Battery power is low.
            /// </summary>
            PBT_APMBATTERYLOW = 0x0009,
            /// <summary>
            /// Power status has changed.
            /// </summary>
            PBT_APMPOWERSTATUSCHANGE = 0x000A,
            /// <summary>
            /// An OEM-defined power event occurred.
            /// </summary>
            PBT_APMOEMEVENT = 0x000B,
            /// <summary>
            /// A resume was automatic after a system suspend, i.e. no user interaction.
            /// </summary>
            PBT_APMRESUMEAUTOMATIC = 0x0012,
            /// <summary>
            /// Power Setting Change Event
            /// </summary>
            PBT_POWERSETTINGCHANGE = 0x8013,
        }

        /// <summary>
        /// Refills the main log list, narrowed to the given event status.
        /// </summary>
        private delegate void PopulateMainLogListDelegate(MainLogEventStatus status);

        /// <summary>
        /// Progress and speed figures are doubles so fractional values can be shown; units are set
        /// by the caller.
        /// </summary>
        private delegate void ProgressUpdateDelegate(double progress, double speed, double eta, double avgspeed);

        /// <summary>
        /// Passes the task that is currently running to the UI thread.
        /// </summary>
        private delegate void RunningTaskDelegate(Task task);

        private delegate void SelectTaskDelegate(Task task);
        /// <summary>
        /// Switches the tray icon from a non-UI thread.
        /// </summary>
        private delegate void SetTrayIconDel(MainWindow.TrayIcon tr);

        private delegate void ShowUFDelegate(UpdaterForm uf);

        private delegate void TaskEndedDelegate(string msg, bool forced);

        /// <summary>
        /// Tray icon states; the explicit values fix each member's integer, so casts to or from int
        /// depend on them staying as they are.
        /// </summary>
        public enum TrayIcon
        {
            Offline = 0,
            Sending = 1,
            Paused = 2,
            Normal = 3
        }
        private delegate void UnpauseDelegate();
        private delegate void UpdateIconDelegate(Task task);
        private delegate void UpdateListDelegate();

        /// <summary>
        /// Passes the current ETA and the average speed for a notice about a long send.
        /// </summary>
        private delegate void longSendigTaskNotifierD(double curreta, double averageSpeed);

        /// <summary>
        /// Selects a tab by its zero-based index on the UI thread.
        /// </summary>
        private delegate void setActiveTabDelegate(int index);

        private delegate void setActiveTabFlashingDelegate(int index);

        /// <summary>
        /// The last two flags let a caller force the tip to show, or suppress it while the main
        /// window is minimized.
        /// </summary>
        private delegate void showBalloonTipDel2(int timeOut, string title, string msg, ToolTipIcon icon, bool force, bool dontShowWhenMainWMinimized);
    }

    #endregion
}
