namespace backuper_client
{
    /// <summary>
    /// What a task is doing now. Task.state is not serialized, so Idle must stay the 0 member.
    /// </summary>
    public enum TaskState { Idle, Ready, Pending, Running, Deleting, Edited }

    /// <summary>
    /// The step a running task is in.
    /// </summary>
    public enum RunningTaskState { Connecting, LoggingIn, PreparingFiles, TransferingData, Deleting }

    /// <summary>
    /// How the last run ended; each name is also a resource key "TLRS" + name. NeverRun is the
    /// default of a task that has not run yet.
    /// </summary>
    public enum TaskLastRunState { NeverRun, Success, Cancelled, ConnectionFailed, LoginFailed, NotAllFilesSent, NotAllFilesSentLimit }

    /// <summary>
    /// The wizard's preset a task was made from.
    /// </summary>
    public enum TaskPreset { Custom, myDocs, Desktop, myDocsAndDesktop, AppSettings, Mixed }

    /// <summary>
    /// File categories of a task; each name is also a resource key "PresetFilter" + name.
    /// </summary>
    public enum PresetFilter { Filmy, Muzyka, Fotki, Dokumenty, Archiwa, Pozostale, Custom }

    public enum FilterResult { None, Include, Exclude }

    public enum FileState { NoUpdateNeeded, Updated, AccessFailed, LimitExceeded }

    /// <summary>
    /// Why a file was not sent; each failure name is also a resource key "UFR" + name.
    /// </summary>
    public enum UploadFailedReason { EveryThingOK, FileNotFound, AccessDenied, LimitExceeded, ServerError }

    public enum LoginResult { Success, Failure, ServerError, VersionTooOld, AccountNotActivated, BusinessAccountBanned, BusinessAccountBlocked }

    /// <summary>
    /// Levels of the event log; a filter combines them, and All (no flag) lets every event through.
    /// </summary>
    [System.Flags]
    public enum MainLogEventStatus { All = 0, Success = 1, Error = 2, Warning = 4, Info = 8 }

    public enum RecoveryType { Original, Temp, Flat }

    public enum WhitePanelMessage { ColorInfo, SpaceAndTransfer, SMessage }

    public enum TrayMsgPanelOption { after1Hour, after5Hours }

    public enum OperatingSystem { WindowsXP, Other }
}

namespace backuper_client.Classes
{
    public enum TaskWizardMode { Stardard, Main, Context }
}
