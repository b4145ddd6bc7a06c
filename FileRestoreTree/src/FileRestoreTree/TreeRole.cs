namespace FileRestoreTree {
    /// <summary>
    /// The purpose the tree is shown for; the values run from Restore = 0 in declared order, and the
    /// names after AppSettingsDelete are the client forms' names for the same values.
    /// </summary>
    public enum TreeRole { Restore, Delete, AppSettings, View, ViewAppSettings, AppSettingsDelete,
        NormalRestore = Restore, RecoveryMenu = Restore, FileAndFolderPicking = AppSettings,
        NormalDelete = Delete, NormalInfo = View, AppSettingsInfo = ViewAppSettings }
}
