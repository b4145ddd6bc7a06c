/*
 * A multi-step restore wizard that fetches the list of backed-up files, lets the user pick files
 * and a target location, then starts recovery on a worker thread. On Load, thread th runs
 * getFileLists: it fetches and deserializes a folder dictionary and a file list, swaps path tokens
 * for the local Desktop and Documents folders, fills the tree control, and reports back through
 * msg2, whose handler sets stepIndex. btnNext_Click and btnBack_Click then move between step 1
 * (recovery type), step 2 (file picking) and step 3 (target location). At step 3, start launches
 * startTh, which reads the choices on the window's thread and calls main.recoverFiles. Progress
 * and completion come back through public methods that marshal onto the window with Invoke, while
 * allFiles and allFolders keep the unfiltered lists for search and clear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using BackuperCommons;
using FileRestoreTree;
using System.Linq;
using System.IO;

namespace backuper_client
{
    internal class RecoveryForm : Form
    {
        /// <summary>
        /// Supplies the file-list stream and performs the recovery; set by the constructor or the
        /// Main property.
        /// </summary>
        private Main main;
        /// <summary>
        /// The list-download thread. getFileLists sets its culture and checks it for
        /// AbortRequested, progressUpdate checks it, and recForm_FormClosed aborts it.
        /// </summary>
        private Thread th;
        /// <summary>
        /// Becomes true only at the very end of a successful getFileLists. Search, clear and the
        /// search bar's visibility on Back all depend on it.
        /// </summary>
        private bool listsDownloaded = false;
        /// <summary>
        /// The unfiltered file list and folder map after token substitution. They are separate
        /// containers from the ones handed to the tree, so a search can replace the tree's lists
        /// and searchBtnClr_Click can rebuild them from these.
        /// </summary>
        private List<DownFileInfo> allFiles;
        private Dictionary<int, string> allFolders;
        /// <summary>
        /// Set on the window's thread by AppSettingsInListExist. It decides whether msg2D opens at
        /// the recovery-type panel (step 1) or goes straight to the file tree (step 2), and how
        /// Back behaves.
        /// </summary>
        private bool AppSettingsInFileList = false;

        // ========= Kroki okna =============== //
        private int stepIndex = 0;
        // ---------- WhitePanel( instrukcja ) -------------- //
        WhitePanel whitePanel;
        // ---------------------------------------------------- //


        // ---------------------- Wygenerowany kod przez Visual Studio ---------------------------------------------
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        private Button btnNext;
        private FolderBrowserDialog folderBrowserDialog1;
        private Button btnBack;
        private ProgressBar recoveryProgress;
        private Label lblProgress;
        private TextBox location_tbx;
        private Button location_path_btn;
        /// <summary>
        /// The three location radio buttons map to RecoveryType.Flat, Temp and Original in startTh.
        /// </summary>
        private RadioButton location_temp_flat;
        private RadioButton location_temp;
        private RadioButton location_original;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label_please_wait;
        /// <summary>
        /// Receives the folder and file lists and exposes the user's selection as
        /// FinalnaListaPlikow, which steps 2 and 3 read.
        /// </summary>
        private FileRestoreTree.FileRestoreTree fileRestoreTree1;
        private Button cancButton;
        private Panel panel1;
        private Panel panel2;
        private TableLayoutPanel tableLayoutPanel1;
        private Button button_pokaz;
        private PictureBox pictureBox_warn;
        private FlowLayoutPanel flowLayoutPanel_search;
        private Label searchLbl;
        private TextBox searchTbx;
        private Button searchBtn;
        private Button searchBtnClr;
        /// <summary>
        /// The step 1 panel, shown only when the backup contains program-settings folders.
        /// </summary>
        private Panel panel_recoverty_type;
        private Label label_recovery_type;
        private RadioButton radioButton_r_t_samodzielnie;
        private RadioButton radioButton_r_t_programy;
        private Panel panel3;
        private Panel panel4;
        private LinkLabel lblKolory;

        /// <summary>
        /// Lets the owner swap the Main instance after construction; every later call to main uses
        /// whichever instance is set last.
        /// </summary>
        internal Main Main
        {
            set { main = value; }
            get { return main; }
        }

        // --------------------------------------------------------- //


        public RecoveryForm(Main main)
        {
            this.main = main;
            InitializeComponent();
            localize();
            // FileRecovery.Instance keeps this form. FormClosed and cancButton later call
            // stopRecovery and CancelRecovery on that same instance.
            FileRecovery.Instance.Form = this;
            // Created here but started only from the Load handler below.
            th = new Thread(new ThreadStart(getFileLists));
            Load += delegate { th.Start(); };   // the list thread reports through Invoke, which needs the window
        }

        /// <summary>
        /// Runs on thread th. It waits until a file-list stream arrives and deserializes it,
        /// rewrites the Desktop and Documents tokens, and keeps copies for search. It then flags
        /// program-settings folders and finally sends "OK" or "NoFiles" to msg2D.
        /// </summary>
        private void getFileLists()
        {
            var desktopFolderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var personalFolderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // Set from inside the thread itself, so resource strings fetched here come back in the
            // configured language.
            th.CurrentUICulture = Config.Cfg.Settings.Language.getCurrentCultureInfo();
            Stream data = main.recoveryGetFileLists();
            // A null stream means no list yet. The loop alternates the wait text and the
            // connection-failed text about once a second, retrying until data arrives or an abort
            // is requested.
            if (data == null)
                while (true)
                {
                    msg2(Config.Cfg.RM.GetString("RM_label_please_wait"));
                    Thread.Sleep(1000);
                    if (th.ThreadState == System.Threading.ThreadState.AbortRequested)                    
                        break;
                    data = main.recoveryGetFileLists();
                    if (data != null)                    
                        break;
                    msg2(Config.Cfg.RM.GetString("SFLCConnFailed"));
                    Thread.Sleep(1000);
                }

            // Still null only when the loop above ended because of an abort request.
            if (data == null)
                return;

            // Deserialization reads from the current position, so the stream is rewound to its
            // start first.
            data.Position = 0;


            List<DownFileInfo> fileList = null;
            Dictionary<int, string> foldersList = null;

            IFormatter formatter;
            try
            {
                formatter = new BinaryFormatter();
                // The binder from DeleteForm is reused to resolve the serialized types. The folder
                // dictionary must be read before the file list, matching their order in the
                // stream.
                formatter.Binder = new DeleteForm.FileListBinder();
                foldersList = (Dictionary<int, string>)formatter.Deserialize(data);

                fileList = (List<DownFileInfo>)formatter.Deserialize(data);
            }
            catch(Exception e)
            {
                // Any failure is only logged. fileList then stays null and the method falls
                // through to the NoFiles message.
                ErrorLog.minorError(e.Message);
            }

            if (fileList == null || fileList.Count == 0)
            {
                msg2("NoFiles");
                return;
            }
            
            // Collects the keys of folders whose path carries a Desktop or Documents token, so
            // only those entries are rewritten below.
            List<int> special = new List<int>();
            foreach(KeyValuePair<int, string> folderData in foldersList)
            {
                if (folderData.Value.Contains("*desktop*") || folderData.Value.Contains("*mydocs*"))
                {
                    special.Add(folderData.Key);
                }                
            }
            // Each token is replaced by the local special folder. For example,
            // "*desktop*\report.doc" becomes the user's Desktop path followed by "\report.doc".
            for (int i = 0; i < fileList.Count; i++)
            {    
                if (fileList[i].FullName.Contains("*desktop"))
                {                      
                    fileList[i].FullName = fileList[i].FullName.Replace("*desktop*", desktopFolderPath);
                }
                if (fileList[i].FullName.Contains("*mydocs*"))
                {
                    fileList[i].FullName = fileList[i].FullName.Replace("*mydocs*", personalFolderPath);
                }
            }
            foreach(int el in special)
            {
                foldersList[el] = foldersList[el].Replace("*desktop*", desktopFolderPath);
                foldersList[el] = foldersList[el].Replace("*mydocs*", personalFolderPath);
            }            
           
            // New containers filled with the same elements. Later reassignments of the tree's
            // lists leave these untouched.
            allFiles = new List<DownFileInfo>();
            allFolders = new Dictionary<int, string>();
            DownFileInfo[] f2 = new DownFileInfo[fileList.Count];
            fileList.CopyTo(f2);
            allFiles.AddRange(f2);
            foreach(KeyValuePair<int, string> pair in foldersList)
            {
                allFolders.Add(pair.Key, pair.Value);
            }
            bool appSettingsInFileList = false;
            

            // A single folder path containing any of these system-location tokens is enough to
            // mark the backup as holding program settings.
            foreach (int key in foldersList.Keys)
            {
                if(foldersList[key].Contains("*appdata*") || foldersList[key].Contains("*userprofile*") || foldersList[key].Contains("*commonappdata*") ||
                   foldersList[key].Contains("*localappdata*") || foldersList[key].Contains("*system*") || foldersList[key].Contains("*programfiles*") ||
                   foldersList[key].Contains("*commonprogramfiles*") || foldersList[key].Contains("*identity*"))
                {
                    appSettingsInFileList = true;
                }
            }

            // The tree gets foldersList and fileList themselves, while allFolders and allFiles
            // stay as the reference copies.
            fileRestoreTree1.ListaFolderow = foldersList;
            fileRestoreTree1.ListaPlikow = fileList;
            

          // Must run before msg2("OK"), because msg2D reads AppSettingsInFileList to choose the
          // starting step. AppSettingsInListExist moves itself onto the window's thread.
          if (appSettingsInFileList)
          {
              AppSettingsInListDelegate delegat = new AppSettingsInListDelegate(AppSettingsInListExist);
              delegat(true);
           }
            
            msg2("OK");
            // Set only after msg2 returns; Invoke waits for msg2D to finish on the window's
            // thread.
            listsDownloaded = true;
        }

        /// <summary>
        /// When called off the window's thread, it re-invokes itself through Invoke. Exceptions
        /// from Invoke, for example on a closed window, are swallowed and the flag is then not set.
        /// </summary>
        private void AppSettingsInListExist(bool value)
        {
            if(this.InvokeRequired)
            {
                AppSettingsInListDelegate delegat = new AppSettingsInListDelegate(AppSettingsInListExist);
                try
                {
                    this.Invoke(delegat, new object[] { value });
                }
                catch { }
            }
            else
                AppSettingsInFileList = value;
        }

        /// <summary>
        /// Returns every ancestor prefix of a backslash path, leaving out the full path itself;
        /// only the first (root) item keeps a trailing backslash. Example: "C:\a\b\f.txt" splits
        /// into 4 parts and gives "C:\", "C:\a" and "C:\a\b". A path with no backslash gives an
        /// empty list.
        /// </summary>
        private List<string> sciezkiPosrednie(string fullpath)
        {
            string[] tablica = fullpath.Split('\\');
            List<string> lista = new List<string>();
            string item = String.Empty;
            for (int i = 0; i < tablica.Length - 1; ++i)
            {
                if (i == 0)
                    item = tablica[0];
                else
                item = item + '\\' + tablica[i];
                
                if (i == 0)
                    lista.Add(item + '\\');
                else
                    lista.Add(item);
            }
            return lista;
        }

        private void location_original_CheckedChanged(object sender, EventArgs e)
        {
            // The browse button is usable only for the two non-original targets. location_tbx
            // itself starts disabled, so the path normally arrives through the dialog below.
            location_path_btn.Enabled = !location_original.Checked;
        }

        private void location_path_btn_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.RootFolder = Environment.SpecialFolder.Desktop;
            dialog.SelectedPath = dialog.RootFolder.ToString();
            dialog.ShowNewFolderButton = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                location_tbx.Text = dialog.SelectedPath;
                // Clears the Salmon highlight that start() applies when no location was given.
                location_tbx.BackColor = Color.White;
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Called from the recovery side. It forwards to the window unless th is null or an abort
        /// has been requested for it. Invoke blocks until the update is drawn, and its exceptions
        /// are swallowed.
        /// </summary>
        public void progressUpdate(double progress, double speed, double eta)
        {
            if (th != null && th.ThreadState != System.Threading.ThreadState.AbortRequested)
            {
                ProgressUpdateDelegate delegat = new ProgressUpdateDelegate(progressUpdateD);
                try
                {
                    this.Invoke(delegat, new object[] { progress, speed, eta });
                }
                catch { }
            }
        }

        /// <summary>
        /// progress is a percentage. 42.37 puts the bar at 42 and shows "42.4" in the text; eta is
        /// in seconds and formatted by SizeConverter.secondsToTime. A value outside the bar's range
        /// throws and is ignored.
        /// </summary>
        private void progressUpdateD(double progress, double speed, double eta)
        {
            try
            {
                recoveryProgress.Value = Convert.ToInt32(progress);
                lblProgress.Text = String.Format(Config.Cfg.RM.GetString("MWTaskProgress"), progress.ToString("#0.0"), speed.ToString("#0.0"), SizeConverter.secondsToTime(eta));
            }
            catch { }
        }

        /// <summary>
        /// Unlike AppSettingsInListExist, it always goes through Invoke, even when already on the
        /// window's thread.
        /// </summary>
        public void msg(string msg)
        {
            MsgDelegate delegat = new MsgDelegate(msgD);
            try
            {
                this.Invoke(delegat, new object[] { msg });
            }
            catch { }
        }

        private void msgD(string msg)
        {
            // Besides the label text, the error case reveals button_pokaz, which opens the
            // temporary folder, and sets the warning icon.
            if (msg == "Err1")  // specjalne zdarzenie: wystąpił błąd
            {
                lblProgress.Text = Config.Cfg.RM.GetString("RFFinished") + ". " + Config.Cfg.RM.GetString("RFFinishedwErr1");
                button_pokaz.Visible = true;
                pictureBox_warn.Image = SystemIcons.Warning.ToBitmap();
            }
            else
                lblProgress.Text = msg;
        }

        /// <summary>
        /// The status channel used by getFileLists. msg2D treats "OK" and "NoFiles" as control
        /// tokens and shows any other string as is.
        /// </summary>
        public void msg2(string msg)
        {
            Msg2Delegate delegat = new Msg2Delegate(msg2D);
            try
            {
                this.Invoke(delegat, new object[] { msg });
            }
            catch { }
        }

        private void msg2D(string msg)
        {
            // "OK" enables Next and sets the step. Without program settings it goes to step 2 with
            // the tree and search bar shown; otherwise it goes to step 1 with the recovery-type
            // panel.
            if (msg == "OK")
            {
                if(!AppSettingsInFileList)
                {
                    stepIndex = 2;
                    btnNext.Enabled = true;
                    fileRestoreTree1.Visible = true;
                    flowLayoutPanel_search.Visible = true;
                }
                else
                {
                    stepIndex = 1;
                    panel_recoverty_type.Visible = true;
                    btnNext.Enabled = true;
                }
            }
            else
            {
                if (msg == "NoFiles")
                {
                    stepIndex = 0;
                    btnNext.Enabled = false;
                    label_please_wait.Text = Config.Cfg.RM.GetString("RFNoFilesBackedUp");
                }
                else
                {
                    // Covers the wait and connection-failed texts from the retry loop. The wizard
                    // stays at step 0 with Next disabled until "OK" arrives.
                    stepIndex = 0;
                    btnNext.Enabled = false;
                    label_please_wait.Text = msg;
                }
            }

        }

        /// <summary>
        /// Called by btnNext_Click at step 3, which then adds one to stepIndex. On either
        /// validation failure it first subtracts one, so stepIndex stays 3 and the user can press
        /// Next again.
        /// </summary>
        private void start()
        {
            if (!location_original.Checked && String.IsNullOrEmpty(location_tbx.Text))
            {
                location_tbx.BackColor = Color.Salmon;
                MessageBox.Show(Config.Cfg.RM.GetString("RFNoLocSpecified"), Config.Cfg.RM.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // btnNext_Click disabled the location controls just before this call, so they are
                // enabled again here for correction.
                location_tbx.Enabled = true;
                location_original.Enabled = true;
                location_tbx.Enabled = true;
                location_temp_flat.Enabled = true;
                location_path_btn.Enabled = true;
                location_temp.Enabled = true;
                stepIndex--;
                return;
            }

            // The tree's selection, keyed by int. An empty selection aborts the start in the same
            // way as a missing location.
            Dictionary<int, RecoverFileInfo> fileList = fileRestoreTree1.FinalnaListaPlikow;

            if( fileList.Count() == 0 )
            {
                MessageBox.Show(Config.Cfg.RM.GetString("RFNoFilesSelected"), Config.Cfg.RM.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                stepIndex--;
                return;
            }

            // Both navigation buttons stay disabled while recovery runs. Only downloadFinishedD or
            // downloadCancelledD enable Next again.
            btnNext.ForeColor = Color.Black;
            btnNext.Enabled = false;
            btnBack.Enabled = false;

            // startowanie wątku
            Thread thread = new Thread(new ThreadStart(startTh));
            // The worker gets the configured UI culture so its resource strings match the window.
            thread.CurrentUICulture = Config.Cfg.Settings.Language.getCurrentCultureInfo();
            thread.Start();

        }

        /// <summary>
        /// Runs on the worker thread started by start(). Nothing runs after main.recoverFiles here;
        /// completion is reported through downloadFinished or downloadCancelled.
        /// </summary>
        private void startTh()
        {
            Dictionary<int, RecoverFileInfo> fileList = null;
            // Original is the default. Temp or Flat override it when their radio button is
            // checked.
            RecoveryType rType = RecoveryType.Original;
            string targetPath = null;
            // The choices are read on the window's thread.
            this.Invoke((MethodInvoker)delegate
            {
                fileList = fileRestoreTree1.FinalnaListaPlikow;
                if (location_temp.Checked) rType = RecoveryType.Temp;
                if (location_temp_flat.Checked) rType = RecoveryType.Flat;
                targetPath = location_tbx.Text;
            });
            // Ensures a trailing separator, so "D:\out" becomes "D:\out\". With the original-path
            // option and an empty box, targetPath becomes "\".
            if (!targetPath.EndsWith("/") && !targetPath.EndsWith("\\")) targetPath += '\\';

            // odpalenie procedury
            main.recoverFiles(fileList, rType, targetPath);
        }

        private void checkPathInput()
        {

        }

        /// <summary>
        /// Lokalizacja napisów
        /// </summary>
        private void localize()
        {
            // Replaces the icon the designer loaded from resources.
            this.Icon = Icons.backuper;
            location_original.Text = Config.Cfg.RM.GetString("RF_location_original");
            location_temp.Text = Config.Cfg.RM.GetString("RF_location_temp");
            location_temp_flat.Text = Config.Cfg.RM.GetString("RF_location_temp_flat");
            location_path_btn.Text = Config.Cfg.RM.GetString("RF_location_path_btn");
            btnNext.Text = Config.Cfg.RM.GetString("WIZNavNext");
            btnBack.Text = Config.Cfg.RM.GetString("WIZNavBack");
            cancButton.Text = Config.Cfg.RM.GetString("AScancelButton");
            Text = Config.Cfg.RM.GetString("RFText");
            label_please_wait.Text = Config.Cfg.RM.GetString("RM_label_please_wait");
            button_pokaz.Text = Config.Cfg.RM.GetString("RFbtn_pokaz");

            fileRestoreTree1.Localize_NajnowszaWersja = Config.Cfg.RM.GetString("FileTreeNajnowsza");
            fileRestoreTree1.Localize_NoFileInfo = Config.Cfg.RM.GetString("FileTreeNoFileInfo");
            fileRestoreTree1.Localize_ChooseAppSettings = Config.Cfg.RM.GetString("FileTreeAppSettingsRecovery");
            fileRestoreTree1.FileNotExistLocallyColor = System.Drawing.Color.DarkRed;
            fileRestoreTree1.DirectoryNotExistLocallyColor = System.Drawing.Color.DarkRed;
                // Passes the search-permission limit to the tree so it can show its no-search
                // text.
                fileRestoreTree1.Settings_ForbidSearch = Config.Cfg.Settings.Limits.ForbidSearch;
                fileRestoreTree1.Localize_Search_after_info = Config.Cfg.RM.GetString("RFT_Localize_Search_after_info");
                fileRestoreTree1.Localize_Search_found = Config.Cfg.RM.GetString("RFT_Localize_Search_found");
                fileRestoreTree1.Localize_Search_found_files = Config.Cfg.RM.GetString("RFT_Localize_Search_found_files");
                fileRestoreTree1.Localize_Search_found_folders = Config.Cfg.RM.GetString("RFT_Localize_Search_found_folders");
                fileRestoreTree1.Localize_Search_found_in = Config.Cfg.RM.GetString("RFT_Localize_Search_found_in");
                fileRestoreTree1.Localize_Search_notFound = Config.Cfg.RM.GetString("RFT_Localize_Search_notFound");
                fileRestoreTree1.Localize_ForbidSearchString = Config.Cfg.RM.GetString("RFT_Localize_ForbidSearchString");
                fileRestoreTree1.Localize_MenuWyszukajPliki = Config.Cfg.RM.GetString("RFT_Localize_MenuWyszukajPliki");
                searchLbl.Text = Config.Cfg.RM.GetString("RFSearch_search");
                searchBtnClr.Text = Config.Cfg.RM.GetString("RFSearch_clean");

            label_recovery_type.Text = Config.Cfg.RM.GetString("RF_recovery_type");
            radioButton_r_t_programy.Text = Config.Cfg.RM.GetString("radioButton_r_t_programy");
            radioButton_r_t_samodzielnie.Text = Config.Cfg.RM.GetString("radioButton_r_t_samodzielnie");

            fileRestoreTree1.Localize_ColumnName = Config.Cfg.RM.GetString("RFTreeFileName");
            fileRestoreTree1.Localize_ColumnSize = Config.Cfg.RM.GetString("RFTreeSize");
            // These two assignments overwrite the values set from other resource keys near the top
            // of this method; the later keys are the ones shown.
            fileRestoreTree1.Localize_NajnowszaWersja = Config.Cfg.RM.GetString("RFTreeLastVer");
            fileRestoreTree1.Localize_NoFileInfo = Config.Cfg.RM.GetString("RFTreeNoFilesInDirectory");

            lblKolory.Text = Config.Cfg.RM.GetString("RFlblKolory");
        }

        /// <summary>
        /// Moves the wizard forward according to stepIndex. Step 1 leaves the type panel and
        /// reaches step 2; step 2 reaches step 3 only if some file is selected; step 3 locks the
        /// location controls, calls start and moves to 4. After that, Next only closes the form,
        /// once its text reads RFFinish.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (stepIndex == 1)         // użytkownik kliknął "Dalej" po wybraniu czy odzyskiwać pliki sam czy nie
            {
                if (panel_recoverty_type.Visible)
                {
                    panel_recoverty_type.Visible = false;
                    // Program settings open the tree in its picking role without the search bar or
                    // colour legend. Manual choice opens the recovery menu role with both.
                    if (radioButton_r_t_programy.Checked)
                    {
                        fileRestoreTree1.FileTreeRole = TreeRole.FileAndFolderPicking;
                        fileRestoreTree1.Visible = true;
                        btnBack.Enabled = true;
                    }
                    if (radioButton_r_t_samodzielnie.Checked)
                    {
                        fileRestoreTree1.FileTreeRole = TreeRole.RecoveryMenu;
                        fileRestoreTree1.Visible = true;
                        flowLayoutPanel_search.Visible = true;
                        btnBack.Enabled = true;
                        lblKolory.Visible = true;
                    }

                }
                else
                    btnBack.Enabled = false;
                stepIndex++;
            }
            else if (stepIndex == 2)        // drugi krok, użytkownik wybrał pliki i kliknął dalej
            {
                if (fileRestoreTree1.FinalnaListaPlikow.Count > 0)                  // ok, użytkownik zaznaczył pliki do odzyskiwania
                {
                    groupBox2.Visible = false;
                    groupBox1.Visible = true;

                    btnBack.Enabled = true;
                    flowLayoutPanel_search.Visible = false;
                    
                    // Next is restyled as a bold green start button. btnBack_Click resets the
                    // text, font and colour.
                    btnNext.Text = Config.Cfg.RM.GetString("RFStart");
                    btnNext.ForeColor = Color.Green;
                    btnNext.Font = new Font(btnNext.Font, FontStyle.Bold);
                    btnNext.Enabled = true;
                    stepIndex++;
                    lblKolory.Visible = false;
                }
            }
            // trzeci krok
            else if (stepIndex == 3)                       // trzeci krok, użytkownik wybrał lokację
            {
                location_tbx.Enabled = false;
                location_original.Enabled = false;
                location_tbx.Enabled = false;
                location_temp_flat.Enabled = false;
                location_path_btn.Enabled = false;
                location_temp.Enabled = false;
                start();
                stepIndex++;
            }
            else if (btnNext.Text == Config.Cfg.RM.GetString("RFFinish"))
            {
                Close();
            }
        }

        /// <summary>
        /// Moves the wizard back. Step 3 returns to file picking at step 2, and step 2 returns to
        /// step 1, showing the type panel again only when program settings exist. Step 1 does
        /// nothing. Any other step only restores the file page's visibility and leaves stepIndex
        /// unchanged.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (stepIndex == 3)         // ostatni krok, powrócił do wyboru plików do odzyskania
            {
                groupBox1.Visible = false;
                groupBox2.Visible = true;
                fileRestoreTree1.Visible = true;
                panel_recoverty_type.Visible = false;
                btnBack.Enabled = false;
                if (listsDownloaded)
                    flowLayoutPanel_search.Visible = true;

                btnNext.Text = Config.Cfg.RM.GetString("WIZNavNext");
                btnNext.Font = new Font(btnNext.Font, FontStyle.Regular);
                btnNext.ForeColor = System.Drawing.Color.Black;

                stepIndex--;
            }
            else if (stepIndex == 2)     // wyb. plików do ods
            {
                // When the tree was never shown, only stepIndex changes. When program settings
                // exist, the recovery-type panel replaces the tree.
                if(fileRestoreTree1.Visible)
                {
                    btnBack.Enabled = false;
                    if(AppSettingsInFileList)
                    {
                        fileRestoreTree1.Visible = false;
                        panel_recoverty_type.Visible = true;
                        groupBox1.Visible = true;
                    }
                    flowLayoutPanel_search.Visible = false;
                }
                stepIndex--;
            }
            else if (stepIndex == 1)   // panel_recoverty_type
            {
                return;
            }
            else             // pierwszy krok (pobieranie list plików z serwerów) - wyjście
            {
                // groupBox2 hidden means the location page is showing. It is swapped back to the
                // file page and Next's look is restored.
                if (!groupBox2.Visible)                 // pobrał listy plików i zaczął odzyskiwać pliki
                {
                    groupBox1.Visible = false;
                    groupBox2.Visible = true;
                    fileRestoreTree1.Visible = true;
                    panel_recoverty_type.Visible = false;
                    if (!AppSettingsInFileList)
                        btnBack.Enabled = false;
                    if (listsDownloaded)
                        flowLayoutPanel_search.Visible = true;

                    btnNext.Text = Config.Cfg.RM.GetString("WIZNavNext");
                    btnNext.Font = new Font(btnNext.Font, FontStyle.Regular);
                    btnNext.ForeColor = System.Drawing.Color.Black;
                }
                else
                {
                    if (fileRestoreTree1.Visible)
                    {
                        btnBack.Enabled = false;
                        if (AppSettingsInFileList)
                        {
                            fileRestoreTree1.Visible = false;
                            panel_recoverty_type.Visible = true;
                            groupBox1.Visible = true;
                        }
                        flowLayoutPanel_search.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Marshals completion onto the window's thread; exceptions from Invoke are swallowed.
        /// </summary>
        public void downloadFinished()
        {
            DownloadFinishedDelegate delegat = new DownloadFinishedDelegate(downloadFinishedD);
            try
            {
                this.Invoke(delegat);
            }
            catch { }
        }
        /// <summary>
        /// Fills the bar to 100 with zero speed and time left. Renaming Next to RFFinish makes the
        /// next click close the form.
        /// </summary>
        public void downloadFinishedD()
        {
            btnNext.Enabled = true;
            progressUpdate(100d, 0d, 0d);
            btnNext.Text = Config.Cfg.RM.GetString("RFFinish");
        }
        /// <summary>
        /// Reuses DownloadFinishedDelegate, since the cancel handler also takes no arguments.
        /// </summary>
        public void downloadCancelled()
        {
            DownloadFinishedDelegate delegat = new DownloadFinishedDelegate(downloadCancelledD);
            try
            {
                this.Invoke(delegat);
            }
            catch { }
        }
        /// <summary>
        /// Resets the bar to 0 and shows the cancelled text. Next then closes the form in the same
        /// way as after a finished recovery.
        /// </summary>
        public void downloadCancelledD()
        {
            btnNext.Enabled = true;
            progressUpdate(0d, 0d, 0d);
            lblProgress.Text = String.Format(Config.Cfg.RM.GetString("RFRecoveryCancelled"));
            btnNext.Text = Config.Cfg.RM.GetString("RFFinish");
        }

        /// <summary>
        /// Stops any running recovery, then aborts the list thread if it still runs and waits at
        /// most one second for it to end.
        /// </summary>
        private void recForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (FileRecovery.Instance != null)
                FileRecovery.Instance.stopRecovery();
            if (th != null && th.IsAlive)
            {
                th.Abort();
                th.Join(1000);
            }
        }

        private void cancButton_Click(object sender, EventArgs e)
        {
            // Close() also raises FormClosed, so stopRecovery runs right after CancelRecovery.
            FileRecovery.Instance.CancelRecovery();
            this.Close();
        }

        private void RecoveryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while main's replace-existing-file dialog is showing. This also
            // blocks the Cancel button's Close.
            if(main.ReplaceExistingFileDialogMsgForm != null && main.ReplaceExistingFileDialogMsgForm.Visible)
            {
                e.Cancel = true;
            }
        }

        private void fileRestoreTree1_Load(object sender, EventArgs e)
        {

        }

        private void button_pokaz_Click(object sender, EventArgs e)
        {
            Process proces = new Process();
            string windir = Environment.GetEnvironmentVariable("windir");
            proces.StartInfo.FileName = windir + "\\explorer.exe";
            // Opens a new Explorer window on the temporary restore folder. Config.Cfg.TempDir is
            // joined directly, so it must end with a separator.
            proces.StartInfo.Arguments = "/n, /e, " + Config.Cfg.TempDir + "abclienttemp\\";
            proces.Start();
        }

        /// <summary>
        /// Checks run in order: the subscription limit, lists downloaded, non-empty query. The
        /// query is trimmed and lowercased, then matched against each file name taken from its last
        /// backslash onward. For example, "rap" matches "...\Raport.doc" because the tested text is
        /// "\raport.doc". Matching files and their folder chains go to the tree with AfterSearch
        /// set, and allFiles stays untouched.
        /// </summary>
        private void searchBtn_Click(object sender, EventArgs e)
        {
            if(Config.Cfg.Limits.ForbidSearch)
            {
                MessageBox.Show("Funkcja wyszukiwania plików dostępna jest tylko po wykupieniu abonamentu");
                return;
            }

            if (!listsDownloaded)
                return;

            if(String.IsNullOrEmpty(searchTbx.Text))
            {
                MessageBox.Show(Config.Cfg.RM.GetString("RFSearch_empty_query"));
                return;
            }

            string query = searchTbx.Text.Trim().ToLower();

            List<DownFileInfo> backup_list = allFiles;
            Dictionary<int, string> backup_folders = allFolders;

            List<DownFileInfo> new_List = new List<DownFileInfo>();
            Dictionary<int, string> new_folders = new Dictionary<int, string>();

            string fileName;

            foreach(DownFileInfo dof in backup_list)
            {
                fileName = dof.FullName.Substring(dof.FullName.LastIndexOf('\\')).ToLower();
                if (fileName.Contains(query))
                {
                    new_List.Add(dof);
                    // Each matching file's folder is added once, together with its ancestors from
                    // allFolders, so the tree can build the path down to it.
                    if(!new_folders.ContainsKey(dof.FolderID))
                    {
                        addFullPath(backup_folders, new_folders, dof.FolderID, backup_folders[dof.FolderID]);
                    }
                }
            }

            if(new_List.Count == 0)
            {
                MessageBox.Show(Config.Cfg.RM.GetString("RFSearch_not_found"));
                return;
            }

            fileRestoreTree1.AfterSearch = true;
            fileRestoreTree1.ListaFolderow = new_folders;
            fileRestoreTree1.ListaPlikow = new_List;
        }
        /// <summary>
        /// Adds path under folderID, adding its ancestors first by recursion, but only those found
        /// in fullPaths and not yet in nFullPaths. Folder paths end with a backslash. For "C:\a\b\"
        /// the parent is "C:\a\", and for "C:\" it is empty, which ends the recursion. A path with
        /// no backslash makes Substring throw, and it is then added alone.
        /// </summary>
        private void addFullPath(Dictionary<int,string> fullPaths, Dictionary<int,string> nFullPaths , int folderID, string path)
        {
            string parentPath = null;
            try
            {
                parentPath = path.Substring(0, path.LastIndexOf('\\'));
                parentPath = parentPath.Substring(0, parentPath.LastIndexOf('\\') + 1);
            }
            catch (Exception)
            {
                nFullPaths.Add(folderID, path);
                return;
            }
            if (String.IsNullOrEmpty(parentPath))
            {
                nFullPaths.Add(folderID, path);
                return;
            }

            if (!nFullPaths.ContainsValue(parentPath))
            {
                int parentID = -1;
                // The parent's ID is found by a linear scan on value. A parent missing from the
                // full map is skipped and the child is still added.
                foreach (var pair in fullPaths)
                {
                    if (pair.Value == parentPath)
                    {
                        parentID = pair.Key;
                        break;
                    }
                }
                if (parentID != -1)
                    addFullPath(fullPaths, nFullPaths, parentID, parentPath);
            }
            nFullPaths.Add(folderID, path);
        }

        /// <summary>
        /// Works only after a search. It rebuilds fresh containers from allFiles and allFolders so
        /// the tree gets the full lists back, and clears AfterSearch.
        /// </summary>
        private void searchBtnClr_Click(object sender, EventArgs e)
        {
            if (!fileRestoreTree1.AfterSearch || !listsDownloaded)
                return;

            searchTbx.Text = "";

            List<DownFileInfo> new_list = new List<DownFileInfo>();
            Dictionary<int, string> new_folders = new Dictionary<int, string>();

            DownFileInfo[] backup_f = new DownFileInfo[allFiles.Count];
            allFiles.CopyTo(backup_f);
            new_list.AddRange(backup_f);

            foreach (var pair in allFolders)
            {
                new_folders.Add(pair.Key, pair.Value);
            }

            fileRestoreTree1.AfterSearch = false;
            fileRestoreTree1.ListaPlikow = new_list;
            fileRestoreTree1.ListaFolderow = new_folders;
        }

        private void lblKolory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only one colour-legend panel at a time: a new one is created only when none exists
            // or the previous one is hidden.
            if (whitePanel != null && whitePanel.Visible)
                return;

            whitePanel = new WhitePanel(WhitePanelMessage.ColorInfo, 20);
            whitePanel.Show();
        }

        /// <summary>
        /// Shows list-download progress as a percentage in the wait label, for example 512 of 2048
        /// bytes gives 25%. Off the window's thread it re-invokes itself; exceptions are swallowed
        /// in both branches.
        /// </summary>
        public void fileListDownloadUpdateProgress(long bytesRead, int size)
        {
            if (this.InvokeRequired )
            {
                fileListDownloadUpdateProgressDelegate delegat = new fileListDownloadUpdateProgressDelegate(fileListDownloadUpdateProgress);
                try
                {
                    this.Invoke(delegat, new object[] { bytesRead, size });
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

        // ------------------------------------------------
        // ------------------------------------------------
        // ------------------------------------------------
        // ----- Wygenerowany kod przez Form Designera ----
        // ------------------------------------------------
        // ------------------------------------------------

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only disposes the designer's component container when disposing is true; the base
            // Form disposes the controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecoveryForm));
            this.btnNext = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.btnBack = new System.Windows.Forms.Button();
            this.recoveryProgress = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.location_tbx = new System.Windows.Forms.TextBox();
            this.location_path_btn = new System.Windows.Forms.Button();
            this.location_temp_flat = new System.Windows.Forms.RadioButton();
            this.location_temp = new System.Windows.Forms.RadioButton();
            this.location_original = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button_pokaz = new System.Windows.Forms.Button();
            this.pictureBox_warn = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel_recoverty_type = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label_recovery_type = new System.Windows.Forms.Label();
            this.radioButton_r_t_samodzielnie = new System.Windows.Forms.RadioButton();
            this.radioButton_r_t_programy = new System.Windows.Forms.RadioButton();
            this.fileRestoreTree1 = new FileRestoreTree.FileRestoreTree();
            this.label_please_wait = new System.Windows.Forms.Label();
            this.cancButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblKolory = new System.Windows.Forms.LinkLabel();
            this.flowLayoutPanel_search = new System.Windows.Forms.FlowLayoutPanel();
            this.searchLbl = new System.Windows.Forms.Label();
            this.searchTbx = new System.Windows.Forms.TextBox();
            this.searchBtn = new System.Windows.Forms.Button();
            this.searchBtnClr = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_warn)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.panel_recoverty_type.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.flowLayoutPanel_search.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            this.btnNext.Enabled = false;
            this.btnNext.Location = new System.Drawing.Point(116, 4);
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
            this.btnBack.Location = new System.Drawing.Point(2, 4);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(108, 23);
            this.btnBack.TabIndex = 2;
            this.btnBack.Text = "button1";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // recoveryProgress
            // 
            this.recoveryProgress.Location = new System.Drawing.Point(25, 235);
            this.recoveryProgress.Name = "recoveryProgress";
            this.recoveryProgress.Size = new System.Drawing.Size(446, 23);
            this.recoveryProgress.TabIndex = 7;
            // 
            // lblProgress
            // 
            this.lblProgress.Location = new System.Drawing.Point(22, 275);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(468, 48);
            this.lblProgress.TabIndex = 5;
            // 
            // location_tbx
            // 
            this.location_tbx.Enabled = false;
            this.location_tbx.Location = new System.Drawing.Point(119, 144);
            this.location_tbx.Name = "location_tbx";
            this.location_tbx.Size = new System.Drawing.Size(343, 20);
            this.location_tbx.TabIndex = 4;
            // 
            // location_path_btn
            // 
            this.location_path_btn.Enabled = false;
            this.location_path_btn.Location = new System.Drawing.Point(16, 142);
            this.location_path_btn.Name = "location_path_btn";
            this.location_path_btn.Size = new System.Drawing.Size(97, 23);
            this.location_path_btn.TabIndex = 3;
            this.location_path_btn.Text = "Folder docelowy";
            this.location_path_btn.UseVisualStyleBackColor = true;
            this.location_path_btn.Click += new System.EventHandler(this.location_path_btn_Click);
            // 
            // location_temp_flat
            // 
            this.location_temp_flat.AutoSize = true;
            this.location_temp_flat.Location = new System.Drawing.Point(6, 114);
            this.location_temp_flat.Name = "location_temp_flat";
            this.location_temp_flat.Size = new System.Drawing.Size(185, 17);
            this.location_temp_flat.TabIndex = 2;
            this.location_temp_flat.Text = "Wszystkie pliki do jednego folderu";
            this.location_temp_flat.UseVisualStyleBackColor = true;
            // 
            // location_temp
            // 
            this.location_temp.AutoSize = true;
            this.location_temp.Location = new System.Drawing.Point(6, 90);
            this.location_temp.Name = "location_temp";
            this.location_temp.Size = new System.Drawing.Size(289, 17);
            this.location_temp.TabIndex = 1;
            this.location_temp.Text = "Katalog tymczasowy (z zachowaniem struktury folderów)";
            this.location_temp.UseVisualStyleBackColor = true;
            // 
            // location_original
            // 
            this.location_original.AutoSize = true;
            this.location_original.Checked = true;
            this.location_original.Location = new System.Drawing.Point(6, 66);
            this.location_original.Name = "location_original";
            this.location_original.Size = new System.Drawing.Size(114, 17);
            this.location_original.TabIndex = 0;
            this.location_original.TabStop = true;
            this.location_original.Text = "Oryginalna ścieżka";
            this.location_original.UseVisualStyleBackColor = true;
            this.location_original.CheckedChanged += new System.EventHandler(this.location_original_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.recoveryProgress);
            this.groupBox1.Controls.Add(this.button_pokaz);
            this.groupBox1.Controls.Add(this.location_original);
            this.groupBox1.Controls.Add(this.lblProgress);
            this.groupBox1.Controls.Add(this.location_temp);
            this.groupBox1.Controls.Add(this.location_tbx);
            this.groupBox1.Controls.Add(this.location_temp_flat);
            this.groupBox1.Controls.Add(this.location_path_btn);
            this.groupBox1.Controls.Add(this.pictureBox_warn);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(499, 446);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // button_pokaz
            // 
            this.button_pokaz.Location = new System.Drawing.Point(63, 335);
            this.button_pokaz.Name = "button_pokaz";
            this.button_pokaz.Size = new System.Drawing.Size(75, 23);
            this.button_pokaz.TabIndex = 2;
            this.button_pokaz.Text = "button1";
            this.button_pokaz.UseVisualStyleBackColor = true;
            this.button_pokaz.Visible = false;
            this.button_pokaz.Click += new System.EventHandler(this.button_pokaz_Click);
            // 
            // pictureBox_warn
            // 
            this.pictureBox_warn.Location = new System.Drawing.Point(25, 326);
            this.pictureBox_warn.Name = "pictureBox_warn";
            this.pictureBox_warn.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_warn.TabIndex = 8;
            this.pictureBox_warn.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.panel_recoverty_type);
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
            // panel_recoverty_type
            // 
            this.panel_recoverty_type.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_recoverty_type.Controls.Add(this.panel3);
            this.panel_recoverty_type.Controls.Add(this.label_recovery_type);
            this.panel_recoverty_type.Controls.Add(this.radioButton_r_t_samodzielnie);
            this.panel_recoverty_type.Controls.Add(this.radioButton_r_t_programy);
            this.panel_recoverty_type.Location = new System.Drawing.Point(16, 38);
            this.panel_recoverty_type.Name = "panel_recoverty_type";
            this.panel_recoverty_type.Size = new System.Drawing.Size(474, 393);
            this.panel_recoverty_type.TabIndex = 2;
            this.panel_recoverty_type.Visible = false;
            // 
            // panel3
            // 
            this.panel3.Location = new System.Drawing.Point(3, 455);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(200, 34);
            this.panel3.TabIndex = 3;
            // 
            // label_recovery_type
            // 
            this.label_recovery_type.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_recovery_type.AutoSize = true;
            this.label_recovery_type.Location = new System.Drawing.Point(124, 141);
            this.label_recovery_type.Name = "label_recovery_type";
            this.label_recovery_type.Size = new System.Drawing.Size(162, 13);
            this.label_recovery_type.TabIndex = 2;
            this.label_recovery_type.Text = "Wybierz co chciałbyś przywrócić";
            // 
            // radioButton_r_t_samodzielnie
            // 
            this.radioButton_r_t_samodzielnie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButton_r_t_samodzielnie.AutoSize = true;
            this.radioButton_r_t_samodzielnie.Checked = true;
            this.radioButton_r_t_samodzielnie.Location = new System.Drawing.Point(127, 174);
            this.radioButton_r_t_samodzielnie.Name = "radioButton_r_t_samodzielnie";
            this.radioButton_r_t_samodzielnie.Size = new System.Drawing.Size(148, 17);
            this.radioButton_r_t_samodzielnie.TabIndex = 1;
            this.radioButton_r_t_samodzielnie.TabStop = true;
            this.radioButton_r_t_samodzielnie.Text = "Wybiorę pliki samodzielnie";
            this.radioButton_r_t_samodzielnie.UseVisualStyleBackColor = true;
            // 
            // radioButton_r_t_programy
            // 
            this.radioButton_r_t_programy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButton_r_t_programy.AutoSize = true;
            this.radioButton_r_t_programy.Location = new System.Drawing.Point(127, 203);
            this.radioButton_r_t_programy.Name = "radioButton_r_t_programy";
            this.radioButton_r_t_programy.Size = new System.Drawing.Size(132, 17);
            this.radioButton_r_t_programy.TabIndex = 0;
            this.radioButton_r_t_programy.Text = "Ustawienia programów";
            this.radioButton_r_t_programy.UseVisualStyleBackColor = true;
            // 
            // fileRestoreTree1
            // 
            this.fileRestoreTree1.AfterSearch = false;
            this.fileRestoreTree1.DirectoryNotExistLocallyColor = System.Drawing.Color.Maroon;
            this.fileRestoreTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileRestoreTree1.FileNotExistLocallyColor = System.Drawing.Color.Maroon;
            this.fileRestoreTree1.FileTreeRole = FileRestoreTree.TreeRole.RecoveryMenu;
            this.fileRestoreTree1.FinalnaListaPlikow = new System.Collections.Generic.Dictionary<int, BackuperCommons.RecoverFileInfo>();
            this.fileRestoreTree1.ListaFolderow = new System.Collections.Generic.Dictionary<int, string>();
            this.fileRestoreTree1.ListaPlikow = new System.Collections.Generic.List<BackuperCommons.DownFileInfo>();
            this.fileRestoreTree1.Localize_ChooseAppSettings = "Wybierz programy dla których chcesz przywrócić ustawienia: ";
            this.fileRestoreTree1.Localize_ColumnName = "Name";
            this.fileRestoreTree1.Localize_ColumnSize = "Size";
            this.fileRestoreTree1.Localize_DesktopName = "Pulpit";
            this.fileRestoreTree1.Localize_DirectoryNotExistLocallyDelete = "Ten Folder został przeniesiony w inne miejsce lub całkowicie usunięty z twojego " +
                "komputera, \nzaznacz go aby usunąć go również z bezpiecznej kopii wykonanej prze" +
                "z Auto-Backup";
            this.fileRestoreTree1.Localize_DirectoryNotExistLocallyRestore = "Ten Folder został przeniesiony w inne miejsce lub całkowicie usunięty z twojego " +
                "komputera, \nzaznacz go aby przywrócić go do oryginalnej lokalizacji";
            this.fileRestoreTree1.Localize_FileNotExistLocallyDelete = "Ten plik został przeniesiony w inne miejsce lub całkowicie usunięty z twojego k" +
                "omputera, \nzaznacz go aby usunąć go również z bezpiecznej kopii wykonanej przez" +
                " Auto-Backup";
            this.fileRestoreTree1.Localize_FileNotExistLocallyRestore = "Ten plik został przeniesiony w inne miejsce lub całkowicie usunięty z twojego k" +
                "omputera, \nzaznacz go aby przywrócić go do oryginalnej lokalizacji";
            this.fileRestoreTree1.Localize_ForbidSearchString = "wyszukiwanie niedostępne";
            this.fileRestoreTree1.Localize_MenuWyszukajPliki = "Wyszukaj pliki";
            this.fileRestoreTree1.Localize_MyDocumentsName = "Moje Dokumenty";
            this.fileRestoreTree1.Localize_NajnowszaWersja = " (Najnowsza) ";
            this.fileRestoreTree1.Localize_NoFileInfo = "No files found in selected Folder.";
            this.fileRestoreTree1.Localize_Search_after_info = "Odnalezione pliki znajdują się w folderach wyróżnionych pogrubioną czcionką";
            this.fileRestoreTree1.Localize_Search_found = "Znaleziono plików : ";
            this.fileRestoreTree1.Localize_Search_found_files = Localization.AFadvFilter4;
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
            this.fileRestoreTree1.Load += new System.EventHandler(this.fileRestoreTree1_Load);
            // 
            // label_please_wait
            // 
            this.label_please_wait.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_please_wait.Location = new System.Drawing.Point(37, 179);
            this.label_please_wait.Name = "label_please_wait";
            this.label_please_wait.Size = new System.Drawing.Size(425, 97);
            this.label_please_wait.TabIndex = 0;
            this.label_please_wait.Text = "Proszę czekać..";
            this.label_please_wait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cancButton
            // 
            this.cancButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancButton.Location = new System.Drawing.Point(277, 4);
            this.cancButton.Name = "cancButton";
            this.cancButton.Size = new System.Drawing.Size(75, 23);
            this.cancButton.TabIndex = 4;
            this.cancButton.Text = "button1";
            this.cancButton.UseVisualStyleBackColor = true;
            this.cancButton.Click += new System.EventHandler(this.cancButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(499, 446);
            this.panel1.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.cancButton);
            this.panel2.Controls.Add(this.btnNext);
            this.panel2.Controls.Add(this.btnBack);
            this.panel2.Location = new System.Drawing.Point(141, 1);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(355, 34);
            this.panel2.TabIndex = 6;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel_search, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(505, 492);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.lblKolory);
            this.panel4.Controls.Add(this.panel2);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 452);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(505, 40);
            this.panel4.TabIndex = 4;
            // 
            // lblKolory
            // 
            this.lblKolory.AutoSize = true;
            this.lblKolory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblKolory.Location = new System.Drawing.Point(5, 8);
            this.lblKolory.Name = "lblKolory";
            this.lblKolory.Size = new System.Drawing.Size(55, 13);
            this.lblKolory.TabIndex = 4;
            this.lblKolory.TabStop = true;
            this.lblKolory.Text = "linkLabel1";
            this.lblKolory.Visible = false;
            this.lblKolory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblKolory_LinkClicked);
            // 
            // flowLayoutPanel_search
            // 
            this.flowLayoutPanel_search.Controls.Add(this.searchLbl);
            this.flowLayoutPanel_search.Controls.Add(this.searchTbx);
            this.flowLayoutPanel_search.Controls.Add(this.searchBtn);
            this.flowLayoutPanel_search.Controls.Add(this.searchBtnClr);
            this.flowLayoutPanel_search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel_search.Location = new System.Drawing.Point(3, 452);
            this.flowLayoutPanel_search.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.flowLayoutPanel_search.Name = "flowLayoutPanel_search";
            this.flowLayoutPanel_search.Size = new System.Drawing.Size(499, 1);
            this.flowLayoutPanel_search.TabIndex = 7;
            this.flowLayoutPanel_search.Visible = false;
            // 
            // searchLbl
            // 
            this.searchLbl.AutoSize = true;
            this.searchLbl.Location = new System.Drawing.Point(3, 8);
            this.searchLbl.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.searchLbl.Name = "searchLbl";
            this.searchLbl.Size = new System.Drawing.Size(59, 13);
            this.searchLbl.TabIndex = 0;
            this.searchLbl.Text = "Wyszukaj: ";
            // 
            // searchTbx
            // 
            this.searchTbx.Location = new System.Drawing.Point(68, 5);
            this.searchTbx.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.searchTbx.Name = "searchTbx";
            this.searchTbx.Size = new System.Drawing.Size(227, 20);
            this.searchTbx.TabIndex = 1;
            // 
            // searchBtn
            // 
            this.searchBtn.Location = new System.Drawing.Point(301, 3);
            this.searchBtn.Name = "searchBtn";
            this.searchBtn.Size = new System.Drawing.Size(75, 23);
            this.searchBtn.TabIndex = 2;
            this.searchBtn.Text = "OK";
            this.searchBtn.UseVisualStyleBackColor = true;
            this.searchBtn.Click += new System.EventHandler(this.searchBtn_Click);
            // 
            // searchBtnClr
            // 
            this.searchBtnClr.Location = new System.Drawing.Point(382, 3);
            this.searchBtnClr.Name = "searchBtnClr";
            this.searchBtnClr.Size = new System.Drawing.Size(75, 23);
            this.searchBtnClr.TabIndex = 3;
            this.searchBtnClr.Text = "Wyczyść";
            this.searchBtnClr.UseVisualStyleBackColor = true;
            this.searchBtnClr.Click += new System.EventHandler(this.searchBtnClr_Click);
            // 
            // RecoveryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancButton;
            this.ClientSize = new System.Drawing.Size(505, 492);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(513, 519);
            this.Name = "RecoveryForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RecoveryForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.recForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RecoveryForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_warn)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.panel_recoverty_type.ResumeLayout(false);
            this.panel_recoverty_type.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.flowLayoutPanel_search.ResumeLayout(false);
            this.flowLayoutPanel_search.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Also used for downloadCancelledD, since both handlers take no arguments.
        /// </summary>
        private delegate void DownloadFinishedDelegate();

        /// <summary>
        /// Matches progressUpdateD: progress in percent, speed, and time left in seconds.
        /// </summary>
        private delegate void ProgressUpdateDelegate(double progress, double speed, double eta);

        private delegate void Msg2Delegate(string msg);

        private delegate void MsgDelegate(string msg);

        /// <summary>
        /// Lets AppSettingsInListExist call itself through Invoke.
        /// </summary>
        private delegate void AppSettingsInListDelegate(bool value);

        /// <summary>
        /// Matches fileListDownloadUpdateProgress so it can re-invoke itself on the window's
        /// thread.
        /// </summary>
        private delegate void fileListDownloadUpdateProgressDelegate(long bytesRead, int size);

    }
}
