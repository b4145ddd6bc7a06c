/*
 * Runs a wizard that loads a backup's folder and file lists from the server on a background
 * thread. The user picks entries in a FileRestoreTree and sees them as a confirmation list. On
 * confirmation the list goes to main.deleteFiles on a second thread. StepIndex drives both
 * navigation buttons: 0 while waiting, 1 on the type-choice panel, 2 in the tree, 3 on the
 * confirmation list and 4 once deletion has started. Worker threads touch controls only through
 * Invoke wrappers, and the "OK" or "NoFiles" token that the list thread sends through msg2 moves
 * the form from step 0. In view-only mode the tree opens in an info role and Next becomes Finish,
 * so no delete thread is started.
 */
namespace backuper_client
{
    using BackuperCommons;
    using FileRestoreTree;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Owns two worker threads: th reads the file lists and delthr runs the deletion. Cancel and
    /// window close abort them.
    /// </summary>
    internal class DeleteForm : Form
    {
        /// <summary>
        /// Supplies recoveryGetFileLists for the list thread and deleteFiles for the delete thread.
        /// </summary>
        private Main main;
        /// <summary>
        /// th is created in the constructor and started on Load. delthr stays null until step 3
        /// starts a deletion, which is why the cancel handler checks it for null.
        /// </summary>
        private Thread th, delthr; //wątki
        /// <summary>
        /// Set from the tree's FinalnaListaPlikow in showFileList; deselectLatest removes entries
        /// from it before start copies it into final.
        /// </summary>
        private Dictionary<int, RecoverFileInfo> files;
        /// <summary>
        /// List built by start and passed to main.deleteFiles on the delete thread.
        /// </summary>
        private List<RecoverFileInfo> final;

        /// <summary>
        /// Reset in showFileList and set by deselectManually; when true, step 2 keeps the tree on
        /// screen instead of moving to the confirmation list.
        /// </summary>
        private bool goBack;
        /// <summary>
        /// Written from the list thread through AppSettingsInListExist and read by msg2D. When
        /// false, the program-settings radio button is disabled.
        /// </summary>
        private bool AppSettingsInFileList;
        /// <summary>
        /// Wizard position, 0 to 4; both button handlers branch on it.
        /// </summary>
        private int StepIndex;

        /// <summary>
        /// Kept so that repeated clicks on lblKolory open a new panel only when none is visible.
        /// </summary>
        WhitePanel whitePanel;
        private bool viewOnly = false;
       

        #region region visual
        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel2;
        private Button cancButton;
        private Button btnNext;
        private Button btnBack;
        private Panel panel1;
        private GroupBox groupBox2;
        private global::FileRestoreTree.FileRestoreTree fileRestoreTree1;
        private Label label_please_wait;
        private GroupBox groupBox1;
        private Label lblProgress;
        private TextBox textBox1;
        private Panel panel_delete_type;
        private Label label_recovery_type;
        private RadioButton radioButton_r_t_samodzielnie;
        private RadioButton radioButton_r_t_programy;
        private Label DFLabel3;
        private Label DFLabel2;
        private Label DFlabel1;
        private PictureBox pictureBox1;
        private LinkLabel lblKolory;

        #endregion
        #region delegates
        private delegate void AppSettingsInListDelegate(bool value);
        private delegate void CloseForm();
        private delegate void DelFDelegate();
        private delegate void Msg2Delegate(string msg);
        private delegate void buttonCancelEnableddel(bool state);
        private delegate void fileListDownloadUpdateProgressDelegate(long bytesRead, int size);
        #endregion
        #region constructor

        public DeleteForm(Main main, bool viewOnly)
        {
            this.main = main;
            InitializeComponent();
            this.viewOnly = viewOnly;
            // Runs after InitializeComponent because it writes control texts, and after viewOnly
            // is set because it picks view or delete wording from that flag.
            this.localize();
            // Created here but started only on Load.
            th = new Thread(getFileLists);
            Load += delegate { th.Start(); };   // the list thread reports through Invoke, which needs the window
        }


        #endregion
        #region file operations
        /// <summary>
        /// pobiera listę plików z serwera
        /// </summary>
        private void getFileLists()
        {
            // Resolved once, for substituting the *desktop* and *mydocs* markers below.
            string DocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string DesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // A null stream means the fetch failed. The loop retries about every two seconds,
            // showing the wait text and then the connection-failure text, until a stream arrives
            // or an abort is requested.
            MemoryStream fileInfos = main.recoveryGetFileLists();

            if (fileInfos == null)
            {
                while (true)
                {
                    msg2(Config.Cfg.RM.GetString("RM_label_please_wait"));
                    Thread.Sleep(1000);
                    // Cancel and form close abort th; this check leaves the loop with fileInfos
                    // still null, so the return below ends the thread.
                    if (th.ThreadState == ThreadState.AbortRequested)
                        break;
                    fileInfos = main.recoveryGetFileLists();
                    if (fileInfos != null) break;

                    msg2(Config.Cfg.RM.GetString("SFLCConnFailed"));

                    Thread.Sleep(1000);
                }
                if (fileInfos == null) // zamykanie wątku o ile zamknięto okno
                    return;
            }
            // Rewinds the stream so deserialization starts at the first object.
            fileInfos.Position = 0;

            System.Collections.Generic.List<BackuperCommons.DownFileInfo> fileList = null;
            Dictionary<int, string> foldList = null;
            try
            {
                // The stream holds two objects in a row: the folder map (id to path) and then the
                // file list. The Deserialize calls must follow that order, and the binder refuses
                // any type outside its allowed set.
                System.Runtime.Serialization.IFormatter iformat = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                iformat.Binder = new FileListBinder();
                foldList = (Dictionary<int, string>)iformat.Deserialize(fileInfos);
                fileList = (List<DownFileInfo>)iformat.Deserialize(fileInfos);
            }
            catch (Exception ex)
            {
                // Any read failure only logs. fileList stays null, so the no-files branch below
                // runs.
                ErrorLog.minorError(ex.Message);
            }

            // An empty or unreadable list shows the no-files text through msg2D, which keeps Next
            // disabled and StepIndex at 0, and ends the thread.
            if (fileList == null || fileList.Count == 0) // jeśli backup serwera nie zawiera plików do przywrócenia
            {
                msg2("NoFiles");
                return;
            }

            //tworzenie drzewa
            if (th.ThreadState != ThreadState.AbortRequested)
            {
                bool appsettings = false;
                // One folder carrying any of these markers is enough to offer the program-settings
                // choice, hence the break.
                foreach (KeyValuePair<int, string> fold in foldList)
                {
                    if (fold.Value.Contains("*appdata*") ||
                       fold.Value.Contains("*userprofile*") ||
                       fold.Value.Contains("*commonappdata*") ||
                       fold.Value.Contains("*localappdata*") ||
                       fold.Value.Contains("*system*") ||
                       fold.Value.Contains("*programfiles*") ||
                       fold.Value.Contains("*commonprogramfiles*") ||
                       fold.Value.Contains("*identity*"))
                    {
                        appsettings = true;
                        break;
                    }
                }

                //desktop && mydocs
                {
                    // Keys are collected first because assigning foldList[i] inside a foreach over
                    // foldList would invalidate that enumeration.
                    List<int> indexes = new List<int>();

                    foreach (KeyValuePair<int, string> fold in foldList)
                    {
                        if (fold.Value.Contains("*desktop*") || fold.Value.Contains("*mydocs*"))
                            indexes.Add(fold.Key);

                        Console.WriteLine(fold.Value);
                    }
                    // Swaps markers for local paths: for example "*mydocs*\a.txt" becomes
                    // DocumentsPath followed by "\a.txt".
                    for (int i2 = 0; i2 < fileList.Count; i2++)
                    {
                        if (fileList[i2].FullName.Contains("*desktop"))
                            fileList[i2].FullName = fileList[i2].FullName.Replace("*desktop*", DesktopPath);
                        if (fileList[i2].FullName.Contains("*mydocs*"))
                            fileList[i2].FullName = fileList[i2].FullName.Replace("*mydocs*", DocumentsPath);
                    }
                    foreach (int i in indexes)
                    {
                        foldList[i] = foldList[i].Replace("*desktop*", DesktopPath);
                        foldList[i] = foldList[i].Replace("*mydocs*", DocumentsPath);
                        Console.WriteLine(foldList[i]);
                    }
                }
                // The tree receives the lists with desktop and documents markers already replaced;
                // the application-settings markers stay until showFileList.
                fileRestoreTree1.ListaFolderow = foldList;
                fileRestoreTree1.ListaPlikow = fileList;

                if (appsettings)
                {
                    // Called directly because AppSettingsInListExist marshals itself. It must run
                    // before msg2("OK"), since msg2D reads the flag it sets.
                    AppSettingsInListDelegate del = new AppSettingsInListDelegate(AppSettingsInListExist);
                    del(true);
                }
                // "OK" is a token for msg2D, not text shown to the user.
                msg2("OK");
            }
        }

        /// <summary>
        /// dopuszcza przy odczycie listy plików tylko oczekiwane typy
        /// </summary>
        internal sealed class FileListBinder : SerializationBinder
        {
            /// <summary>
            /// Any type outside the allowed set throws SerializationException. That aborts the
            /// whole read, and the reader's catch logs it.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Joins the two names into an assembly-qualified name. Type.GetType returns null
                // when it can't resolve one, and that case is refused like a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !isAllowed(type))
                    throw new SerializationException("Unexpected type in file list: " + typeName);
                return type;
            }

            /// <summary>
            /// Checks a type recursively. Arrays are judged by their element type; generic types by
            /// every type argument and then by their open definition. Example:
            /// Dictionary&lt;int,string&gt; passes because int and string pass and Dictionary`2
            /// sits in the core library under System.Collections.Generic. List&lt;DownFileInfo&gt;
            /// passes because DownFileInfo's assembly is accepted as a whole.
            /// </summary>
            private static bool isAllowed(Type type)
            {
                if (type.IsArray)
                    return isAllowed(type.GetElementType());
                if (type.IsGenericType)
                {
                    foreach (Type arg in type.GetGenericArguments())
                    {
                        if (!isAllowed(arg)) return false;
                    }
                    type = type.GetGenericTypeDefinition();
                }
                if (type.Assembly == typeof(DownFileInfo).Assembly)
                    return true;
                // Outside DownFileInfo's assembly, only core-library types are considered; every
                // other assembly is refused.
                if (type.Assembly != typeof(object).Assembly)
                    return false;
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) ||
                       type == typeof(decimal) || type == typeof(Guid) || type == typeof(TimeSpan) ||
                       type.Namespace == "System.Collections.Generic";
            }
        }

        private void AppSettingsInListExist(bool val)
        {
            // Marshals to the UI thread. Invoke failures, such as when the window is already gone,
            // are ignored and the flag is then not set.
            if (InvokeRequired)
            {
                AppSettingsInListDelegate d = new AppSettingsInListDelegate(AppSettingsInListExist);
                try
                {
                    Invoke(d, new object[] { val });
                }
                catch { }
            }
            else
            {
                AppSettingsInFileList = val;
            }
        }

        /// <summary>
        /// zamyka formę
        /// </summary>
        private void closeForm()
        {
            // Only disables Cancel, through buttonCancelEnabled, which marshals the change to the
            // UI thread.
            buttonCancelEnableddel d = new buttonCancelEnableddel(buttonCancelEnabled);
            d(false);
        }

        private void buttonCancelEnabled(bool state)
        {
            // Marshals to the UI thread when called from the delete thread; Invoke errors are
            // ignored.
            if (cancButton.InvokeRequired)
            {
                buttonCancelEnableddel d = new buttonCancelEnableddel(buttonCancelEnabled);
                try
                {
                    Invoke(d, new object[] { state });
                }
                catch { }
            }
            else
            {
                cancButton.Enabled = state;
            }
        }

        public void deleteFinished()
        {
            // Called on the delete thread. Invoke blocks until the UI thread has enabled Next with
            // the Finish text, which step 4 then uses to close.
            DelFDelegate del = new DelFDelegate(deleteFinishedD);
            try
            {
                Invoke(del);
            }
            catch (Exception)
            {

            }
        }
        private void deleteFinishedD()
        {
            btnNext.Enabled = true;
            btnNext.Text = Config.Cfg.RM.GetString("RFFinish");
        }

        /// <summary>
        /// komunikat wyświetlany użytkownikowi
        /// </summary>
        /// <param name="msg"></param>
        public void msg2(string msg)
        {
            // Invoke is synchronous, so the list thread waits until the UI has changed. Errors,
            // such as a closed window, are dropped.
            Msg2Delegate del = new Msg2Delegate(msg2D);
            try
            {
                Invoke(del, new object[] { msg });
            }
            catch (Exception)
            {

            }
        }

        private void msg2D(string msg)
        {
            // Both outcomes show the type-choice panel and move to step 1. Without
            // application-settings folders, only the files option stays usable.
            if (msg == "OK")
            {
                btnNext.Enabled = true;

                if (AppSettingsInFileList)
                {
                    panel_delete_type.Visible = true;
                    StepIndex = 1;
                }
                else
                {
                    panel_delete_type.Visible = true;
                    radioButton_r_t_programy.Enabled = false;
                    StepIndex = 1;
                }
            }
            else if (msg == "NoFiles")
            {
                btnNext.Enabled = false;
                label_please_wait.Text = Config.Cfg.RM.GetString("RFNoFilesBackedUp");
                StepIndex = 0;
            }
            else
            {
                // Any other text is shown as-is, with Next disabled and the wizard held at step 0.
                btnNext.Enabled = false;
                label_please_wait.Text = msg;
                StepIndex = 0;
            }
        }
        #endregion
        #region tree and usage functions

        /// <summary>
        /// następny krok formy
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // Step 1: the chosen radio button sets the tree role, and viewOnly selects the info
            // role instead of the delete role. The files option is the designer default.
            if (StepIndex == 1)
            {
                if (panel_delete_type.Visible)
                {
                    if (radioButton_r_t_programy.Checked)
                    {
                        panel_delete_type.Visible = false;
                        fileRestoreTree1.Visible = true;
                        if (viewOnly)
                        {
                            fileRestoreTree1.FileTreeRole = TreeRole.AppSettingsInfo;
                        }
                        else
                        {
                            fileRestoreTree1.FileTreeRole = TreeRole.AppSettingsDelete;
                        }
                    }

                    if (radioButton_r_t_samodzielnie.Checked)
                    {
                        if (viewOnly)
                        {
                            fileRestoreTree1.FileTreeRole = TreeRole.NormalInfo;
                        }
                        else
                        {
                            fileRestoreTree1.FileTreeRole = TreeRole.NormalDelete;
                        }
                        panel_delete_type.Visible = false;
                        fileRestoreTree1.Visible = true;
                        lblKolory.Visible = true;
                    }

                    btnBack.Enabled = true;
                    // In view-only mode Next becomes Finish and Cancel is disabled, so the next
                    // click at step 2 closes the form.
                    if(viewOnly)
                    {
                        btnNext.Text = Config.Cfg.RM.GetString("RFFinish");
                        cancButton.Enabled = false;
                    }
                    StepIndex++;
                }
                btnBack.Enabled = false;
            }
            //krok drugi - wyświetla listę plików do usunięcia
            else if (StepIndex == 2)
            {
                // The Finish text is compared with the localized string; it appears at step 2 only
                // in view-only mode.
                if (btnNext.Text == Config.Cfg.RM.GetString("RFFinish"))
                {
                    Close();
                    return;
                }

                // With nothing selected in the tree, the click does nothing.
                if (fileRestoreTree1.FinalnaListaPlikow.Count > 0)
                {
                    showFileList();
                    // goBack may have been set during the modal dialog in showFileList; the wizard
                    // then stays on the tree at step 2.
                    if (goBack) return;
                    lblKolory.Visible = false;
                    groupBox2.Visible = false;
                    groupBox1.Visible = true;
                    btnBack.Enabled = true;
                    // The confirmation step shows the start label on Next in red bold; start and
                    // btnBack_Click reset the colour, and btnBack_Click resets the font.
                    btnNext.Text = Config.Cfg.RM.GetString("DFStart");
                    btnNext.ForeColor = Color.Red;
                    btnNext.Font = new Font(btnNext.Font, FontStyle.Bold);
                    StepIndex++;
                }
            }
            //krok trzeci - uruchamia proces usuwania
            else if (StepIndex == 3)
            {
                // start returns false when nothing is selected, leaving the wizard on step 3.
                if (start()) //jeśli konfiguracja przebiegła prawidłowo
                {
                    btnBack.Enabled = false;
                    StepIndex++;
                }
                return;
            }
            //krok czwarty - finish
            else if (StepIndex == 4)
            {
                btnBack.Enabled = false;
                // Next is disabled at step 4 until deleteFinished enables it with the Finish text.
                if (btnNext.Text == Config.Cfg.RM.GetString("RFFinish"))
                {
                    Close();
                }
            }
        }

        private void showFileList()
        {
            goBack = false;
            files = fileRestoreTree1.FinalnaListaPlikow;

            StringBuilder str = new StringBuilder();
            bool select_latest = false;
            foreach (RecoverFileInfo f in files.Values)
            {
                // One entry with IDReal == -1 is enough to show the DeleteLatestVersion dialog,
                // except in the AppSettingsDelete role.
                if (f.IDReal == -1)
                    select_latest = true;
            }
            // ShowDialog blocks, so any change to goBack or files made while the dialog is open is
            // seen by the code that follows.
            if (select_latest && fileRestoreTree1.FileTreeRole != TreeRole.AppSettingsDelete)
                this.showLatestVersionForm();

            foreach (RecoverFileInfo f in files.Values)
            {
                // Only the first matching marker is handled per entry. The greedy pattern replaces
                // everything up to the marker's last occurrence; for example
                // "X\*appdata*\App\a.ini" becomes the application-data folder followed by
                // "\App\a.ini". The objects' FullName is changed in place.
                if (f.FullName.Contains("*userprofile*"))
                {
                    f.FullName = Regex.Replace(f.FullName, @"(.*)\*userprofile\*", Environment.GetEnvironmentVariable("UserProfile"));
                }
                else if (f.FullName.Contains("*appdata*"))
                {
                    f.FullName = Regex.Replace(f.FullName, @"(.*)\*appdata\*", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                }
                else if (f.FullName.Contains("*localappdata*"))
                {
                    f.FullName = Regex.Replace(f.FullName, @"(.*)\*localappdata\*", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                }
                else if (f.FullName.Contains("*commonappdata*"))
                {
                    f.FullName = Regex.Replace(f.FullName, @"(.*)\*commonappdata\*", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                }
                else if (f.FullName.Contains("*system*"))
                {
                    f.FullName = Regex.Replace(f.FullName, @"(.*)\*system\*", Environment.GetFolderPath(Environment.SpecialFolder.System));
                }
                else if (f.FullName.Contains("*programfiles*"))
                {
                    f.FullName = Regex.Replace(f.FullName, @"(.*)\*programfiles\*", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
                }
                else if (f.FullName.Contains("*commonprogramfiles*"))
                {
                    f.FullName = Regex.Replace(f.FullName, @"(.*)\*commonprogramfiles\*", Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
                }
                else if (f.FullName.Contains("*identity*"))
                {
                    try
                    {
                        // Builds the path from the Identities key's "Default User ID" value. A
                        // missing key or value throws, and the catch falls back to
                        // Config.Cfg.GUID.
                        f.FullName = Regex.Replace(f.FullName, @"(.*)\*identity\*", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Identities\" + Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Identities").GetValue("Default User ID").ToString());
                    }
                    catch
                    {
                        f.FullName = Regex.Replace(f.FullName, @"(.*)\*identity\*", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Identities\" + Config.Cfg.GUID);
                    }
                }
                // Each entry becomes one line of the confirmation text, "path (date)".
                str.Append(f.FullName);
                str.Append(" (");
                str.Append(f.DateModified);
                str.Append(")");
                str.Append("\r\n");
            }
            textBox1.Text = str.ToString();
        }

        private void showLatestVersionForm()
        {
            DeleteLatestVersion dlv = new DeleteLatestVersion(this);
            dlv.ShowDialog();
        }

        public void deselectManually()
        {
            goBack = true;
        }

        /// <summary>
        /// Drops every entry with IDReal == -1. Keys are gathered first because removing from files
        /// while enumerating it would throw.
        /// </summary>
        public void deselectLatest()
        {
            List<int> del = new List<int>();
            foreach (KeyValuePair<int, RecoverFileInfo> f in files)
            {
                if (f.Value.IDReal == -1) del.Add(f.Key);
            }
            foreach (int i in del)
            {
                files.Remove(i);
            }
        }
        #endregion
        #region start-all and basic
        private bool start()
        {
            // Copies the selection before the count check; on an empty selection nothing is
            // started and the user sees a warning.
            final = new List<RecoverFileInfo>();
            foreach (RecoverFileInfo f in files.Values)
            {
                final.Add(f);
            }
            if (files.Count == 0)
            {
                MessageBox.Show(Config.Cfg.RM.GetString("RFNoFilesSelected"), Config.Cfg.RM.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            btnNext.ForeColor = Color.Black;
            // Locks the navigation controls before the thread starts, so the wizard can't move
            // while deletion runs.
            btnNext.Enabled = false;
            btnBack.Enabled = false;
            lblProgress.Enabled = false;
            textBox1.Enabled = false;
            delthr = new Thread(startTh);
            delthr.Start();
            return true;
        }
        /// <summary>
        /// Runs on delthr. After deleteFiles returns, Next is switched to Finish and then Cancel is
        /// disabled.
        /// </summary>
        private void startTh()
        {
            main.deleteFiles(final);
            deleteFinished();
            CloseForm cf = new CloseForm(this.closeForm);
            try
            {
                cf();
            }
            catch { }
        }

        /// <summary>
        /// zatrzymuje rozpoczęty proces usuwania i zamyka formę
        /// </summary>
        private void cancButton_Click(object sender, EventArgs e)
        {
            // Each running thread is aborted and then joined, so the form closes only after both
            // workers have ended.
            if (delthr != null && delthr.IsAlive)
            {
                delthr.Abort();
                delthr.Join();
            }
            if (th != null && th.IsAlive)
            {
                th.Abort();
                th.Join();
            }

            fileRestoreTree1 = null;
            GC.Collect();
            this.Close();
        }

        /// <summary>
        /// Sets control texts from the resource strings and passes the search setting and wording
        /// to the tree. Called once from the constructor.
        /// </summary>
        void localize()
        {
            this.Icon = Icons.backuper;
            btnNext.Text = Config.Cfg.RM.GetString("WIZNavNext");
            btnBack.Text = Config.Cfg.RM.GetString("WIZNavBack");
            cancButton.Text = Config.Cfg.RM.GetString("AScancelButton");
            if(viewOnly)
            {
                Text = Config.Cfg.RM.GetString("DFViewText");
                label_recovery_type.Text = Config.Cfg.RM.GetString("DF_view_type");
                fileRestoreTree1.Localize_ChooseAppSettings = Config.Cfg.RM.GetString("FileTreeAppSettingsView");
            }
            else
            {
                Text = Config.Cfg.RM.GetString("DFText");
                label_recovery_type.Text = Config.Cfg.RM.GetString("DF_delete_type");
                fileRestoreTree1.Localize_ChooseAppSettings = Config.Cfg.RM.GetString("FileTreeAppSettingsDelete");
            }
            label_please_wait.Text = Config.Cfg.RM.GetString("RM_label_please_wait");
            lblProgress.Text = Config.Cfg.RM.GetString("DFWarning");

            fileRestoreTree1.Localize_NajnowszaWersja = Config.Cfg.RM.GetString("FileTreeNajnowsza");
            fileRestoreTree1.Localize_NoFileInfo = Config.Cfg.RM.GetString("RFTreeNoFilesInDirectory");
            radioButton_r_t_programy.Text = Config.Cfg.RM.GetString("radioButton_r_t_programy");
            radioButton_r_t_samodzielnie.Text = Config.Cfg.RM.GetString("radioButton_r_t_samodzielnie");

            fileRestoreTree1.Settings_ForbidSearch = Config.Cfg.Settings.Limits.ForbidSearch;
            fileRestoreTree1.Localize_Search_after_info = Config.Cfg.RM.GetString("RFT_Localize_Search_after_info");
            fileRestoreTree1.Localize_Search_found = Config.Cfg.RM.GetString("RFT_Localize_Search_found");
            fileRestoreTree1.Localize_Search_found_files = Config.Cfg.RM.GetString("RFT_Localize_Search_found_files");
            fileRestoreTree1.Localize_Search_found_folders = Config.Cfg.RM.GetString("RFT_Localize_Search_found_folders");
            fileRestoreTree1.Localize_Search_found_in = Config.Cfg.RM.GetString("RFT_Localize_Search_found_in");
            fileRestoreTree1.Localize_Search_notFound = Config.Cfg.RM.GetString("RFT_Localize_Search_notFound");
            fileRestoreTree1.Localize_ForbidSearchString = Config.Cfg.RM.GetString("RFT_Localize_ForbidSearchString");

            fileRestoreTree1.Localize_MenuWyszukajPliki = Config.Cfg.RM.GetString("RFT_Localize_MenuWyszukajPliki");


            // Replaces the designer's Maroon colour for entries missing locally.
            fileRestoreTree1.FileNotExistLocallyColor = Color.DarkRed;
            fileRestoreTree1.DirectoryNotExistLocallyColor = Color.DarkRed;

            DFlabel1.Text = Config.Cfg.RM.GetString("DFLabel1");
            DFLabel2.Text = Config.Cfg.RM.GetString("DFLabel2");
            DFLabel3.Text = Config.Cfg.RM.GetString("DFLabel3");

            lblKolory.Text = Config.Cfg.RM.GetString("RFlblKolory");
        }

        /// <summary>
        /// Also runs after the cancel handler, when th has usually already ended; a thread still
        /// running, for example when the close box is used, is aborted here.
        /// </summary>
        private void DeleteForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closed by the close box, the list thread may still wait for the server.
            if (th.IsAlive)
                th.Abort();
            GC.Collect();
        }
        #endregion

        /// <summary>
        /// Steps 1 and 2 ignore Back. Step 3 returns to the tree, restores the Next button's look
        /// and goes back to step 2.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (StepIndex == 1)
            {
                return;
            }
            if (StepIndex == 2)
            {
                return;
            }
            if (StepIndex == 3)
            {
                panel_delete_type.Visible = false;
                fileRestoreTree1.Visible = true;
                groupBox1.Visible = false;
                groupBox2.Visible = true;
                btnBack.Enabled = false;
                btnNext.Text = Config.Cfg.RM.GetString("WIZNavNext");
                btnNext.Font = new Font(btnNext.Font, FontStyle.Regular);
                btnNext.ForeColor = Color.Black;
                btnBack.Enabled = false;
                StepIndex--;
                return;
            }
            // Step 4 disables both buttons and then falls through to the view resets below.
            if(StepIndex == 4)
            {
                btnBack.Enabled = false;
                btnNext.Enabled = false;
            }
            // When the confirmation list is showing, swaps back to the tree group and restores the
            // Next button.
            if (!groupBox2.Visible)
            {
                groupBox1.Visible = false;
                groupBox2.Visible = true;
                btnBack.Enabled = false;
                btnNext.Text = Config.Cfg.RM.GetString("WIZNavNext");
                btnNext.Font = new Font(btnNext.Font, FontStyle.Regular);
                btnNext.ForeColor = Color.Black;
            }
            // When the tree is showing, returns to the type-choice panel without changing
            // StepIndex.
            if (fileRestoreTree1.Visible)
            {
                fileRestoreTree1.Visible = false;
                panel_delete_type.Visible = true;
            }
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            pictureBox1.Image = backuper_client.Properties.Resources.delete_files_order_button_hover;
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            pictureBox1.Image = backuper_client.Properties.Resources.delete_files_order_button;
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the address that Config.Cfg.prepareAddress builds from URLsales; any
                // failure is ignored.
                WebPage.open(Config.Cfg.prepareAddress(Config.Cfg.URLsales));
            }
            catch
            {
            }
        }

        private void lblKolory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (whitePanel == null || !whitePanel.Visible)
            {
                whitePanel = new WhitePanel(WhitePanelMessage.ColorInfo, 20);
                whitePanel.Show();
            }
        }

        /// <summary>
        /// Callable from any thread and marshals itself. Example: 512 of 2048 bytes gives 25, shown
        /// as the wait text followed by " (25%)".
        /// </summary>
        public void fileListDownloadUpdateProgress(long bytesRead, int size)
        {
            if (this.InvokeRequired)
            {
                fileListDownloadUpdateProgressDelegate d = new fileListDownloadUpdateProgressDelegate(fileListDownloadUpdateProgress);
                try
                {
                    Invoke(d, new object[] { bytesRead, size });
                }
                catch { }
            }
            else
            {
                try
                {
                    int procent = (int)Math.Abs(((double)bytesRead / size) * 100);
                    label_please_wait.Text = Config.Cfg.RM.GetString("RM_label_please_wait") + " (" + procent + "%)";
                }
                catch { }
            }
        }

        #region designer
        /// <summary>
        /// Disposes the designer container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. panel_delete_type is added to the form before tableLayoutPanel1, so
        /// when visible it lies on top of the wizard area; the tree, the confirmation group and
        /// Back/Next all start hidden or disabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblKolory = new System.Windows.Forms.LinkLabel();
            this.cancButton = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lblProgress = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.fileRestoreTree1 = new global::FileRestoreTree.FileRestoreTree();
            this.label_please_wait = new System.Windows.Forms.Label();
            this.panel_delete_type = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.DFLabel3 = new System.Windows.Forms.Label();
            this.DFLabel2 = new System.Windows.Forms.Label();
            this.DFlabel1 = new System.Windows.Forms.Label();
            this.label_recovery_type = new System.Windows.Forms.Label();
            this.radioButton_r_t_samodzielnie = new System.Windows.Forms.RadioButton();
            this.radioButton_r_t_programy = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel_delete_type.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(505, 492);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.lblKolory);
            this.panel2.Controls.Add(this.cancButton);
            this.panel2.Controls.Add(this.btnNext);
            this.panel2.Controls.Add(this.btnBack);
            this.panel2.Location = new System.Drawing.Point(3, 455);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(499, 34);
            this.panel2.TabIndex = 6;
            // 
            // lblKolory
            // 
            this.lblKolory.AutoSize = true;
            this.lblKolory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblKolory.Location = new System.Drawing.Point(9, 8);
            this.lblKolory.Name = "lblKolory";
            this.lblKolory.Size = new System.Drawing.Size(55, 13);
            this.lblKolory.TabIndex = 5;
            this.lblKolory.TabStop = true;
            this.lblKolory.Text = "linkLabel1";
            this.lblKolory.Visible = false;
            this.lblKolory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblKolory_LinkClicked);
            // 
            // cancButton
            // 
            this.cancButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancButton.Location = new System.Drawing.Point(415, 5);
            this.cancButton.Name = "cancButton";
            this.cancButton.Size = new System.Drawing.Size(75, 23);
            this.cancButton.TabIndex = 4;
            this.cancButton.Text = "button1";
            this.cancButton.UseVisualStyleBackColor = true;
            this.cancButton.Click += new System.EventHandler(this.cancButton_Click);
            // 
            // btnNext
            // 
            this.btnNext.Enabled = false;
            this.btnNext.Location = new System.Drawing.Point(274, 5);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(108, 23);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "button1";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            this.btnBack.Enabled = false;
            this.btnBack.Location = new System.Drawing.Point(160, 5);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(108, 23);
            this.btnBack.TabIndex = 2;
            this.btnBack.Text = "button1";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(499, 446);
            this.panel1.TabIndex = 5;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.lblProgress);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(499, 446);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 46);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(478, 390);
            this.textBox1.TabIndex = 6;
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(9, 16);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(61, 13);
            this.lblProgress.TabIndex = 5;
            this.lblProgress.Text = "DFWarning";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.fileRestoreTree1);
            this.groupBox2.Controls.Add(this.label_please_wait);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.groupBox2.Size = new System.Drawing.Size(499, 446);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            // 
            // fileRestoreTree1
            // 
            this.fileRestoreTree1.AfterSearch = false;
            this.fileRestoreTree1.DirectoryNotExistLocallyColor = System.Drawing.Color.Maroon;
            this.fileRestoreTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileRestoreTree1.FileNotExistLocallyColor = System.Drawing.Color.Maroon;
            this.fileRestoreTree1.FileTreeRole = TreeRole.NormalRestore;
            this.fileRestoreTree1.FinalnaListaPlikow = new System.Collections.Generic.Dictionary<int, BackuperCommons.RecoverFileInfo>();
            this.fileRestoreTree1.ListaFolderow = new System.Collections.Generic.Dictionary<int, string>();
            this.fileRestoreTree1.ListaPlikow = new System.Collections.Generic.List<BackuperCommons.DownFileInfo>();
            this.fileRestoreTree1.Localize_ChooseAppSettings = "Wybierz programy dla których chcesz przywrócić ustawienia: ";
            this.fileRestoreTree1.Localize_ColumnName = "Name";
            this.fileRestoreTree1.Localize_ColumnSize = "Size";
            this.fileRestoreTree1.Localize_DesktopName = "Pulpit";
            this.fileRestoreTree1.Localize_DirectoryNotExistLocallyDelete = "Ten Folder został przeniesiony w inne miejsce lub całkowicie usunięty z twojego komputera, \nzaznacz go aby usunąć go również z bezpiecznej kopii wykonanej przez Auto-Backup";
            this.fileRestoreTree1.Localize_DirectoryNotExistLocallyRestore = "Ten Folder został przeniesiony w inne miejsce lub całkowicie usunięty z twojego komputera, \nzaznacz go aby przywrócić go do oryginalnej lokalizacji";
            this.fileRestoreTree1.Localize_FileNotExistLocallyDelete = "Ten plik został przeniesiony w inne miejsce lub całkowicie usunięty z twojego komputera, \nzaznacz go aby usunąć go również z bezpiecznej kopii wykonanej przez Auto-Backup";
            this.fileRestoreTree1.Localize_FileNotExistLocallyRestore = "Ten plik został przeniesiony w inne miejsce lub całkowicie usunięty z twojego komputera, \nzaznacz go aby przywrócić go do oryginalnej lokalizacji";
            this.fileRestoreTree1.Localize_ForbidSearchString = "wyszukiwanie niedostępne";
            this.fileRestoreTree1.Localize_MenuWyszukajPliki = "Wyszukaj pliki";
            this.fileRestoreTree1.Localize_MyDocumentsName = "Moje Dokumenty";
            this.fileRestoreTree1.Localize_NajnowszaWersja = " ( ( ( ( ( (Najnowsza) ) ) ) ) ) ";
            this.fileRestoreTree1.Localize_NoFileInfo = "No files found in selected Folder.";
            this.fileRestoreTree1.Localize_Search_after_info = "Odnalezione pliki znajdują się w folderach wyróżnionych pogrubioną czcionką";
            this.fileRestoreTree1.Localize_Search_found = "Znaleziono plików : ";
            this.fileRestoreTree1.Localize_Search_found_files = Localization.MWbtnNewTaskText;
            this.fileRestoreTree1.Localize_Search_found_folders = " folderach";
            this.fileRestoreTree1.Localize_Search_found_in = " w ";
            this.fileRestoreTree1.Localize_Search_notFound = "Nie znaleziono plików";
            this.fileRestoreTree1.Location = new System.Drawing.Point(3, 13);
            this.fileRestoreTree1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.fileRestoreTree1.Name = "fileRestoreTree1";
            this.fileRestoreTree1.Settings_ForbidSearch = false;
            this.fileRestoreTree1.Size = new System.Drawing.Size(493, 430);
            this.fileRestoreTree1.TabIndex = 1;
            this.fileRestoreTree1.Visible = false;
            // 
            // label_please_wait
            // 
            this.label_please_wait.Location = new System.Drawing.Point(37, 179);
            this.label_please_wait.Name = "label_please_wait";
            this.label_please_wait.Size = new System.Drawing.Size(425, 67);
            this.label_please_wait.TabIndex = 0;
            this.label_please_wait.Text = "Proszę czekać..";
            this.label_please_wait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel_delete_type
            // 
            this.panel_delete_type.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_delete_type.BackColor = System.Drawing.Color.White;
            this.panel_delete_type.Controls.Add(this.pictureBox1);
            this.panel_delete_type.Controls.Add(this.DFLabel3);
            this.panel_delete_type.Controls.Add(this.DFLabel2);
            this.panel_delete_type.Controls.Add(this.DFlabel1);
            this.panel_delete_type.Controls.Add(this.label_recovery_type);
            this.panel_delete_type.Controls.Add(this.radioButton_r_t_samodzielnie);
            this.panel_delete_type.Controls.Add(this.radioButton_r_t_programy);
            this.panel_delete_type.Location = new System.Drawing.Point(1, 1);
            this.panel_delete_type.Name = "panel_delete_type";
            this.panel_delete_type.Size = new System.Drawing.Size(501, 448);
            this.panel_delete_type.TabIndex = 9;
            this.panel_delete_type.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = backuper_client.Properties.Resources.delete_files_order_button;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Location = new System.Drawing.Point(86, 327);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(172, 33);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
            // 
            // DFLabel3
            // 
            this.DFLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.DFLabel3.Location = new System.Drawing.Point(83, 280);
            this.DFLabel3.Name = "DFLabel3";
            this.DFLabel3.Size = new System.Drawing.Size(269, 61);
            this.DFLabel3.TabIndex = 5;
            this.DFLabel3.Text = "Szybko i tanio możesz zwiększyć ilość dostępnego miejsca na bezpiecznym serwerze.";
            // 
            // DFLabel2
            // 
            this.DFLabel2.AutoSize = true;
            this.DFLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.DFLabel2.Location = new System.Drawing.Point(83, 256);
            this.DFLabel2.Name = "DFLabel2";
            this.DFLabel2.Size = new System.Drawing.Size(307, 15);
            this.DFLabel2.TabIndex = 4;
            this.DFLabel2.Text = "Nie rezygnuj z bezpieczeństwa swoich waznych plików!";
            // 
            // DFlabel1
            // 
            this.DFlabel1.AutoSize = true;
            this.DFlabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.DFlabel1.Location = new System.Drawing.Point(83, 229);
            this.DFlabel1.Name = "DFlabel1";
            this.DFlabel1.Size = new System.Drawing.Size(231, 18);
            this.DFlabel1.TabIndex = 3;
            this.DFlabel1.Text = "Potrzebujesz więcej miejsca?";
            // 
            // label_recovery_type
            // 
            this.label_recovery_type.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_recovery_type.AutoSize = true;
            this.label_recovery_type.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label_recovery_type.Location = new System.Drawing.Point(83, 73);
            this.label_recovery_type.Name = "label_recovery_type";
            this.label_recovery_type.Size = new System.Drawing.Size(111, 18);
            this.label_recovery_type.TabIndex = 2;
            this.label_recovery_type.Text = "Chcę usunąć:";
            // 
            // radioButton_r_t_samodzielnie
            // 
            this.radioButton_r_t_samodzielnie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButton_r_t_samodzielnie.AutoSize = true;
            this.radioButton_r_t_samodzielnie.Checked = true;
            this.radioButton_r_t_samodzielnie.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.radioButton_r_t_samodzielnie.Location = new System.Drawing.Point(99, 105);
            this.radioButton_r_t_samodzielnie.Name = "radioButton_r_t_samodzielnie";
            this.radioButton_r_t_samodzielnie.Size = new System.Drawing.Size(48, 19);
            this.radioButton_r_t_samodzielnie.TabIndex = 1;
            this.radioButton_r_t_samodzielnie.TabStop = true;
            this.radioButton_r_t_samodzielnie.Text = "Pliki";
            this.radioButton_r_t_samodzielnie.UseVisualStyleBackColor = true;
            // 
            // radioButton_r_t_programy
            // 
            this.radioButton_r_t_programy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButton_r_t_programy.AutoSize = true;
            this.radioButton_r_t_programy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.radioButton_r_t_programy.Location = new System.Drawing.Point(99, 134);
            this.radioButton_r_t_programy.Name = "radioButton_r_t_programy";
            this.radioButton_r_t_programy.Size = new System.Drawing.Size(152, 19);
            this.radioButton_r_t_programy.TabIndex = 0;
            this.radioButton_r_t_programy.Text = "Ustawienia programów";
            this.radioButton_r_t_programy.UseVisualStyleBackColor = true;
            // 
            // DeleteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancButton;
            this.ClientSize = new System.Drawing.Size(505, 492);
            this.Controls.Add(this.panel_delete_type);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(513, 519);
            this.Name = "DeleteForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DeleteForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DeleteForm_FormClosed);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.panel_delete_type.ResumeLayout(false);
            this.panel_delete_type.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
