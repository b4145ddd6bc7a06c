/*
 * Shows folders in a three-state checkbox tree beside a checkbox file list, and keeps the choice
 * in FFlist: dirs_List maps a folder path to true (whole) or false (partial), and files_List holds
 * single files. The constructor starts a worker that builds the root nodes into FirstRunNodeCol; a
 * 100 ms timer attaches them on the UI thread, after which a 3 s timer tracks drives. An unopened
 * folder carries one placeholder child, which BeforeExpand swaps for real subfolders. Selecting or
 * checking a folder runs GetFilesThread, which builds list items and hands them back through
 * fields for listView_files_Fill. Check changes spread up and down the tree and update FFlist on
 * the way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using IconReader = IconHelper.IconReader;
using ThreeState = TreeViewThreeState.ThreeState;
using ThreeStateTreeNode = TreeViewThreeState.ThreeStateTreeNode;

namespace FileTree
{
    public partial class FileTree : UserControl
    {
        /// <summary>
        /// Set as the list view's ListViewItemSorter in the constructor; listView_files_ColumnClick
        /// changes its SortColumn and Order and then asks the list to sort again.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;
        /// <summary>
        /// Holds the selection: dirs_List is a path-to-bool dictionary of folders and files_List a
        /// list of file paths. Every check handler in this class reads and rewrites it, and the
        /// public lista_ properties expose it.
        /// </summary>
        private FFList FFlist;
        /// <summary>
        /// Worker that runs GetFilesThread. It is null until the first FillWithFiles, and each
        /// later FillWithFiles aborts it and starts a new one.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Runs fileTreeMainDisks_populate once at startup; updater_Tick only attaches roots after
        /// this has been assigned.
        /// </summary>
        private Thread FRthread;
        /// <summary>
        /// File system path of the folder whose files are being listed, already converted by
        /// Popraw_litery_dyskow; GetFilesThread copies it when it starts.
        /// </summary>
        private string selectedTreeNodePath;
        /// <summary>
        /// Node whose files were last requested; listView_files_Fill expands it when
        /// config_ExpandAfterCheck is on and the node is checked.
        /// </summary>
        private TreeNode selectedTreeNode;
        /// <summary>
        /// Hand-off from the worker to the UI thread. GetFilesThread sets it to null at its start,
        /// FillItemColection_method stores the finished items, and listView_files_Fill adds them to
        /// the list.
        /// </summary>
        private ListViewItem[] itemColection;
        /// <summary>
        /// Set once in the constructor from checkShowHiddenFiles; when true, both hidden tests
        /// return false, so hidden and system entries are listed.
        /// </summary>
        private bool showHiddenFoldersFiles;
        /// <summary>
        /// Running count of root nodes in GetIcons; a root's image index is this count plus 2,
        /// because the first two slots hold the generic folder icons.
        /// </summary>
        private int licznik;
        /// <summary>
        /// Lets the check handlers act on a change whose Action is neither mouse nor keyboard.
        /// Ft_dirs_AfterCheck clears it, both on entry to its work and on exit.
        /// </summary>
        private bool wymuszone;
        private string DesktopPath;
        private string MyDocumentsPath;
        /// <summary>
        /// Supplies the per-file icons that GetFilesThread puts in the list's image list.
        /// </summary>
        private IconLib iLib;
        /// <summary>
        /// Written by the worker once FirstRunNodeCol is complete and polled by updater_Tick on the
        /// UI thread; it is the only signal between the two threads at startup.
        /// </summary>
        private bool FirstRunNodeColFull;
        /// <summary>
        /// Destination of every diagnostic message in this class; failures that are caught are
        /// mostly logged here instead of being shown.
        /// </summary>
        private TreeErrorLog ErrorLog;
        /// <summary>
        /// Created by fileTreeMainDisks_populate_thread_starter with a 3000 ms interval and started
        /// by updater_Tick; each tick runs MainDisksChecker.
        /// </summary>
        private System.Windows.Forms.Timer timer_DiskDrivesUpdater;

        /// <summary>
        /// Image list of the tree. Index 0 is a closed and index 1 an open folder icon, used by
        /// every non-root node that FillDirectory creates; indexes 2 and up belong to the roots, in
        /// order, as GetIcons rebuilds them.
        /// </summary>
        private ImageList iList_Directory = new ImageList();
        /// <summary>
        /// Image list shown by the file list; listView_files_Fill replaces it with TempIconlist, so
        /// each listing brings its own icons.
        /// </summary>
        private ImageList iList_Files = new ImageList();
        /// <summary>
        /// Icons that the worker collected for the current listing, stored by
        /// iList_files_icon_add_method and taken over by listView_files_Fill.
        /// </summary>
        private ImageList TempIconlist = new ImageList();
        /// <summary>
        /// Progress state of a listing: -1 means a listing has started and the list is being
        /// cleared, 1 to 99 is progress, and 100 makes FillWithFiles_GUI_update fill the list.
        /// listView_files_Fill then raises it to 101, which no branch reacts to, so the list is
        /// filled once.
        /// </summary>
        private int ProgressBarValue = -1;
        /// <summary>
        /// Name and Text of every placeholder child. Ft1_BeforeExpand compares a node's first child
        /// against it to tell an unopened folder from one already filled.
        /// </summary>
        private string tempnodename = "ad162c065baa85b8004113f3b336ca27";
        /// <summary>
        /// Display text of the desktop root. Popraw_litery_dyskow turns a tree path that starts
        /// with this text back into DesktopPath, so the two must match the roots as they were
        /// built.
        /// </summary>
        private string DesktopName = "Pulpit";
        private string MyDocumentsName = "Moje Dokumenty";
        private string localization_error_cantgetfilelist = "Błąd systemu operacyjnego - Nie udało się pobrać listy plików dla tego folderu !";
        /// <summary>
        /// Root nodes built on the worker thread by fileTreeMainDisks_populate and added to the
        /// tree on the UI thread by updater_Tick, once FirstRunNodeColFull is set.
        /// </summary>
        private List<ThreeStateTreeNode> FirstRunNodeCol = new List<ThreeStateTreeNode>();
        /// <summary>
        /// When true, Ft1_AfterExpand records each fully checked child of an expanded node as a
        /// whole folder, and listView_files_Fill expands a checked node after listing it.
        /// wypelnij_drzewko turns it off while it expands nodes.
        /// </summary>
        private bool ExpandAfterCheck = true;

        /// <summary>
        /// Delegate types for passing calls between threads. Some are passed to Invoke; in
        /// GetFilesThread the first, third and sixth are called directly, so their targets run on
        /// the worker thread.
        /// </summary>
        private delegate void FillItemColection(ListViewItem[] itemcol);
        private delegate void ListView_files_ClearDel();
        private delegate void ProgressBar_update(int value);
        private delegate void ThisCursorDelegate(bool isBusy);
        private delegate void UpdateProgressBarVal(int val);
        private delegate void iList_files_icon_add(ImageList ikony);

        public FileTree()
        {
            FFlist = new FFList();
            ErrorLog = new TreeErrorLog();
            // The special folder paths must be known before the populate thread starts, because
            // AddSpecialFolders reads them there.
            GetSpecialFoldersPath();
            InitializeComponent();
            // Needs the image lists that InitializeComponent creates; the order of the adds fixes
            // the state image indexes 0, 1 and 2.
            Zaladuj_CheckboxImages();
            iList_Directory.ColorDepth = ColorDepth.Depth32Bit;
            iList_Files.ColorDepth = ColorDepth.Depth32Bit;
            showHiddenFoldersFiles = checkShowHiddenFiles();
            // Starts the worker and the attach timer. Ft_dirs and ErrorLog must already exist,
            // which is why this follows InitializeComponent.
            fileTreeMainDisks_populate_thread_starter();
            // Gives the size column the room left after the name column and a 5 pixel margin: 475
            // - 200 - 5 = 270 with the designer sizes.
            column_size.Width = listView_files.Width - column_name.Width - 5;
            lvwColumnSorter = new ListViewColumnSorter();
            listView_files.ListViewItemSorter = lvwColumnSorter;
            iLib = new IconLib();
        }

        public string localize_DesktopName
        {
            get { return DesktopName; }
            set { DesktopName = value; }
        }

        public string localize_MyDocumentsName
        {
            get { return MyDocumentsName; }
            set { MyDocumentsName = value; }
        }

        /// <summary>
        /// Before returning, files inside folders stored as true are dropped from FFlist itself, so
        /// a whole folder stands for its files and they are not listed twice.
        /// </summary>
        public List<string> lista_Plikow
        {
            get
            {
                Uporzadkuj_liste_plikow();
                return FFlist.files_List;
            }
            // Only assigns; nothing in the tree or in the list is redrawn here. wypelnij_drzewko
            // applies dirs_List when roots are attached or a folder is filled, and GetFilesThread
            // checks listed files against files_List.
            set { FFlist.files_List = value; }
        }

        public Dictionary<string, bool> lista_Folderow
        {
            // Returns a new dictionary with every folder that has an ancestor stored as true left
            // out, so a whole folder is not repeated by its subfolders. FFlist itself is not
            // changed.
            get { return Uporządkuj_liste_folderow(); }
            set { FFlist.dirs_List = value; }
        }

        public bool config_ExpandAfterCheck
        {
            get { return ExpandAfterCheck; }
            set { ExpandAfterCheck = value; }
        }

        public string localize_ColumnName
        {
            // The setter and the designer's default put six spaces in front of the text; Trim
            // removes them so the caller gets back the text it set.
            get { return column_name.Text.Trim(); }
            set { column_name.Text = "      " + value; }
        }

        public string localize_ColumnSize
        {
            get { return column_size.Text; }
            set { column_size.Text = value; }
        }

        public string localize_NoFilesInfoPanel
        {
            get { return label_noFiles.Text; }
            set { label_noFiles.Text = value; }
        }

        public string localize_error_cantgetfilelist
        {
            get { return localization_error_cantgetfilelist; }
            set { localization_error_cantgetfilelist = value; }
        }

        private void Zaladuj_CheckboxImages()
        {
            Ft1_customstate.Images.Add(global::FileTree.Properties.Resources.Checked1);
            Ft1_customstate.Images.Add(global::FileTree.Properties.Resources.Checked2);
            Ft1_customstate.Images.Add(global::FileTree.Properties.Resources.Checked3);
            ListView_imageList.Images.Add(global::FileTree.Properties.Resources.Checked1);
            ListView_imageList.Images.Add(global::FileTree.Properties.Resources.Checked2);
        }

        /// <summary>
        /// Applies the stored dirs_List to the tree. For each stored folder it finds the nodes
        /// named by that path, opening the drive and any unstored ancestors first when the node is
        /// not built yet, and then marks them Checked for true or Indeterminate for false and
        /// expands them. Expanding an unopened node runs Ft1_BeforeExpand and FillDirectory, which
        /// calls this method again; the saved flag is restored at the end of each call, so nested
        /// calls leave the outer value in place.
        /// </summary>
        private void wypelnij_drzewko()
        {
            bool previousExpandAfterCheck = ExpandAfterCheck;
            // With this off, the expansions below do not make Ft1_AfterExpand record children as
            // whole folders.
            ExpandAfterCheck = false;
            if (FFlist.dirs_List.Count > 0)
            {
                foreach (KeyValuePair<string, bool> folder in FFlist.dirs_List)
                {
                    // Stored keys are already file system paths, so only a bare drive such as "C:"
                    // needs its backslash to match a drive node's Name "C:\".
                    string path = Popraw_litery_dyskow_dla_wypelnij_drzewko(folder.Key);
                    // Searches every level by Name. A folder under the desktop or documents can
                    // appear twice, under its special root and under its drive, so more than one
                    // node can be found.
                    TreeNode[] foundNodes = Ft_dirs.Nodes.Find(path, true);
                    // Longer than 3 skips a drive root such as "C:\", whose node is always at the
                    // top level.
                    if (foundNodes.Length == 0 && path.Length > 3)
                    {
                        // Takes the drive part up to and including the first backslash:
                        // "D:\Data\Music" gives "D:\".
                        string drive = path.Substring(0, path.IndexOf('\\') + 1);
                        TreeNode[] driveNodes = Ft_dirs.Nodes.Find(drive, false);
                        if (driveNodes.Length > 0)
                        {
                            foreach (TreeNode driveNode in driveNodes)
                            {
                                ThreeStateTreeNode driveTreeNode = (ThreeStateTreeNode)driveNode;
                                if (!driveTreeNode.IsExpanded)
                                {
                                    driveTreeNode.Expand();
                                }
                            }

                            // Walks the path one level at a time. "D:\Data\Music" splits into
                            // "D:", "Data" and "Music" and yields "D:\", then "D:\Data", then
                            // "D:\Data\Music"; each one not stored itself is queued for expanding,
                            // so the stored target is not.
                            string[] parts = path.Split('\\');
                            if (parts.Length > 2)
                            {
                                List<string> pathsToExpand = new List<string>();
                                string partialPath = "";
                                for (int i = 0; i < parts.Length; i++)
                                {
                                    if (i > 1)
                                    {
                                        partialPath += '\\';
                                    }
                                    partialPath += parts[i];
                                    if (i == 0)
                                    {
                                        partialPath += '\\';
                                    }
                                    if (!FFlist.dirs_List.ContainsKey(partialPath))
                                    {
                                        pathsToExpand.Add(partialPath);
                                    }
                                }
                                // Expanding a parent builds its children, so the next deeper path
                                // is found on the following turn of the loop.
                                foreach (string pathToExpand in pathsToExpand)
                                {
                                    foreach (TreeNode node in Ft_dirs.Nodes.Find(pathToExpand, true))
                                    {
                                        if (!node.IsExpanded)
                                        {
                                            node.Expand();
                                        }
                                    }
                                }
                            }

                            // Searches again, because the target node may exist only now that its
                            // ancestors are expanded.
                            foreach (TreeNode node in Ft_dirs.Nodes.Find(path, true))
                            {
                                ThreeStateTreeNode treeNode = (ThreeStateTreeNode)node;
                                if (folder.Value)
                                {
                                    treeNode.ThreeStateChecked = ThreeState.Checked;
                                }
                                else
                                {
                                    treeNode.ThreeStateChecked = ThreeState.Indeterminate;
                                }
                                if (!treeNode.IsExpanded)
                                {
                                    treeNode.Expand();
                                }
                            }
                        }
                    }

                    // When the first search found nothing this array is empty, so this loop only
                    // touches nodes that were there from the start.
                    foreach (TreeNode node in foundNodes)
                    {
                        ThreeStateTreeNode treeNode = (ThreeStateTreeNode)node;
                        if (folder.Value)
                        {
                            treeNode.ThreeStateChecked = ThreeState.Checked;
                        }
                        else
                        {
                            treeNode.ThreeStateChecked = ThreeState.Indeterminate;
                        }
                        if (!treeNode.IsExpanded)
                        {
                            treeNode.Expand();
                        }
                    }
                }
            }
            ExpandAfterCheck = previousExpandAfterCheck;
        }

        private void GetSpecialFoldersPath()
        {
            // Either call can return an empty string on a system without that folder;
            // AddSpecialFolders then leaves that root out.
            DesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            MyDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// Builds the desktop and documents roots on the worker thread without attaching them; they
        /// go into FirstRunNodeCol ahead of the drives. Name holds the real path and Text the
        /// display name, and a placeholder is given only to a root that has a subfolder.
        /// </summary>
        private void AddSpecialFolders()
        {
            // Each root needs its own placeholder: a tree node can belong to one parent only.
            ThreeStateTreeNode desktopPlaceholder = new ThreeStateTreeNode();
            desktopPlaceholder.Name = tempnodename;
            desktopPlaceholder.Text = tempnodename;
            ThreeStateTreeNode documentsPlaceholder = new ThreeStateTreeNode();
            documentsPlaceholder.Name = tempnodename;
            documentsPlaceholder.Text = tempnodename;

            if (!string.IsNullOrEmpty(DesktopPath))
            {
                ThreeStateTreeNode desktopNode = new ThreeStateTreeNode();
                DirectoryInfo desktopDir = new DirectoryInfo(DesktopPath);
                desktopNode.Name = DesktopPath;
                desktopNode.Text = DesktopName;
                desktopNode.Tag = desktopDir;
                if (FolderHasChildFolder_Check(desktopNode.Name))
                {
                    desktopNode.Nodes.Add(desktopPlaceholder);
                }
                FirstRunNodeCol.Add(desktopNode);
                ErrorLog.WriteToLog("Dodano: " + DesktopName);
            }

            if (!string.IsNullOrEmpty(MyDocumentsPath))
            {
                DirectoryInfo documentsDir = new DirectoryInfo(MyDocumentsPath);
                ThreeStateTreeNode documentsNode = new ThreeStateTreeNode();
                documentsNode.Name = MyDocumentsPath;
                documentsNode.Text = MyDocumentsName;
                documentsNode.Tag = documentsDir;
                if (FolderHasChildFolder_Check(documentsNode.Name))
                {
                    documentsNode.Nodes.Add(documentsPlaceholder);
                }
                FirstRunNodeCol.Add(documentsNode);
                ErrorLog.WriteToLog("Dodano: " + MyDocumentsName);
            }
        }

        /// <summary>
        /// Fires every 100 ms on the UI thread until the worker has finished and the tree is still
        /// empty. It then attaches the roots, builds their icons, applies the stored folders, hands
        /// over to the drive polling timer and disposes of itself, so it runs its body once.
        /// </summary>
        private void updater_Tick(object sender, EventArgs e)
        {
            if (FRthread != null && FirstRunNodeColFull && Ft_dirs.Nodes.Count == 0)
            {
                ThreeStateTreeNode[] rootNodes = FirstRunNodeCol.ToArray();
                ErrorLog.WriteToLog("Timer Tick: " + FirstRunNodeCol.Count + " dodaje do Tree, ładuje Icons");
                Ft_dirs.Nodes.AddRange(rootNodes);
                // Icons are assigned by root position, so they can only be built after the roots
                // are in the tree.
                GetIcons();
                wypelnij_drzewko();
                System.Windows.Forms.Timer updater = (System.Windows.Forms.Timer)sender;
                updater.Enabled = false;
                timer_DiskDrivesUpdater.Enabled = true;
                timer_DiskDrivesUpdater.Start();
                ErrorLog.WriteToLog("Timer MainDisk Updater end.");
                updater.Dispose();
            }
        }

        /// <summary>
        /// Runs every 3 s. First it adds a root for each non-CD drive whose name matches no root,
        /// then it removes each root that matches no drive, apart from the desktop and documents
        /// roots; a removed drive's entries are also purged from FFlist. GetIcons runs after each
        /// change because root image indexes follow root positions.
        /// </summary>
        private void MainDisksChecker(object sender, EventArgs e)
        {
            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                if (drive.DriveType == DriveType.CDRom)
                {
                    continue;
                }
                TreeNode[] existing = Ft_dirs.Nodes.Find(drive.Name, false);
                if (existing.Length == 0)
                {
                    ThreeStateTreeNode driveNode = new ThreeStateTreeNode();
                    ThreeStateTreeNode placeholder = new ThreeStateTreeNode();
                    placeholder.Name = tempnodename;
                    placeholder.Text = tempnodename;
                    // A drive name such as "C:\" is shown as "C:" and kept whole in Name;
                    // Popraw_litery_dyskow adds the backslash back when the tree path is
                    // converted.
                    driveNode.Text = drive.Name.Substring(0, drive.Name.Length - 1);
                    driveNode.Name = drive.Name;
                    driveNode.Tag = drive;
                    ErrorLog.WriteToLog("znaleziono : " + drive.Name + " " + drive.DriveType);
                    try
                    {
                        Ft_dirs.Nodes.Add(driveNode);
                        if (FolderHasChildFolder_Check(drive.Name))
                        {
                            driveNode.Nodes.Add(placeholder);
                        }
                        GetIcons();
                    }
                    catch
                    {
                    }
                }
            }

            // Compares each root's Name with the drive names exactly, so "C:\" matches the drive
            // "C:\".
            for (int i = 0; i < Ft_dirs.Nodes.Count; i++)
            {
                bool driveExists = false;
                foreach (DriveInfo drive in drives)
                {
                    if (drive.Name == Ft_dirs.Nodes[i].Name)
                    {
                        driveExists = true;
                        break;
                    }
                }
                if (!driveExists && Ft_dirs.Nodes[i].Name != DesktopPath && Ft_dirs.Nodes[i].Name != MyDocumentsPath)
                {
                    try
                    {
                        FFlist.UsunZListZawierajaceDysk(Ft_dirs.Nodes[i].Name);
                        ErrorLog.WriteToLog("usunieto dysk : " + Ft_dirs.Nodes[i].Name);
                        Ft_dirs.Nodes[i].Remove();
                        GetIcons();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Resets the roots and starts the two-stage startup. The drive timer is created before the
        /// attach timer starts, because updater_Tick enables it. The attach timer is a Forms timer,
        /// so its ticks run on the UI thread once the message loop is running.
        /// </summary>
        private void fileTreeMainDisks_populate_thread_starter()
        {
            Ft_dirs.Nodes.Clear();
            FirstRunNodeColFull = false;
            System.Windows.Forms.Timer updater = new System.Windows.Forms.Timer();
            updater.Interval = 100;
            updater.Tick += updater_Tick;
            timer_DiskDrivesUpdater = new System.Windows.Forms.Timer();
            timer_DiskDrivesUpdater.Tick += MainDisksChecker;
            timer_DiskDrivesUpdater.Interval = 3000;
            timer_DiskDrivesUpdater.Enabled = false;
            FRthread = new Thread(fileTreeMainDisks_populate);
            FRthread.Start();
            updater.Start();
            ErrorLog.WriteToLog("Timer MainDisk Updater started");
        }

        /// <summary>
        /// Runs on FRthread. Special folders come first, so they lead the root list, then every
        /// drive except CD drives. If listing the drives throws, the error is logged and the flag
        /// is still set, so the roots gathered so far are still attached.
        /// </summary>
        private void fileTreeMainDisks_populate()
        {
            FirstRunNodeCol.Clear();
            AddSpecialFolders();
            try
            {
                DriveInfo[] drives = DriveInfo.GetDrives();
                ErrorLog.WriteToLog("liczba partycji: " + drives.Length);
                foreach (DriveInfo drive in drives)
                {
                    if (drive.DriveType == DriveType.CDRom)
                    {
                        ErrorLog.WriteToLog("znaleziono :" + drive.Name + " " + drive.DriveType + ", pomijam dodawanie");
                    }
                    else
                    {
                        ThreeStateTreeNode driveNode = new ThreeStateTreeNode();
                        ThreeStateTreeNode placeholder = new ThreeStateTreeNode();
                        placeholder.Name = tempnodename;
                        placeholder.Text = tempnodename;
                        driveNode.Text = drive.Name.Substring(0, drive.Name.Length - 1);
                        driveNode.Name = drive.Name;
                        driveNode.Tag = drive;
                        ErrorLog.WriteToLog("znaleziono :" + drive.Name + " " + drive.DriveType);
                        FirstRunNodeCol.Add(driveNode);
                        // Reading the drive's folders here happens on the worker, so a slow drive
                        // delays only the attach timer and not the UI.
                        if (FolderHasChildFolder_Check(drive.Name))
                        {
                            driveNode.Nodes.Add(placeholder);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToLog("błąd  w fileTreeMainDisks_populate() " + ex.ToString());
            }
            FirstRunNodeColFull = true;
            ErrorLog.WriteToLog("FirstRunNodeColFull: " + FirstRunNodeColFull);
        }

        /// <summary>
        /// Decides whether a node gets a placeholder and so an expand sign. It returns true only
        /// when the folder exists and the first subfolder that GetDirectories returns is
        /// accessible; the loop leaves after that first entry. An empty folder, an inaccessible
        /// first subfolder or any exception gives false.
        /// </summary>
        private bool FolderHasChildFolder_Check(string drv)
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo(drv);
                if (!directory.Exists)
                {
                    return false;
                }
                int accessibleCount = 0;
                foreach (DirectoryInfo subDirectory in directory.GetDirectories())
                {
                    if (!FolderIsAcessible(subDirectory.FullName))
                    {
                        break;
                    }
                    accessibleCount++;
                    break;
                }
                if (accessibleCount == 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToLog("blad w FolderHasChildFolder_Check(string drv), drv: " + drv + " Exist? : " + Directory.Exists(drv).ToString() + " Exception: " + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// A folder counts as accessible when both its subfolders and its files can be listed; any
        /// exception at all gives false.
        /// </summary>
        private bool FolderIsAcessible(string path)
        {
            bool accessible = true;
            try
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                directory.GetDirectories();
                directory.GetFiles();
            }
            catch (UnauthorizedAccessException)
            {
                accessible = false;
            }
            catch
            {
                accessible = false;
            }
            return accessible;
        }

        /// <summary>
        /// Used on drive roots before a check or a selection. An IOException, such as a drive that
        /// is not ready, is shown in a message box and gives false; any other exception is only
        /// logged. On success the result is whether the directory exists.
        /// </summary>
        private bool DiskDriveIsAcessible(string path)
        {
            bool accessible = false;
            try
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                directory.GetDirectories();
                directory.GetFiles();
                accessible = directory.Exists;
            }
            catch (IOException ex)
            {
                ErrorLog.WriteToLog("Dysk: " + path + " " + ex.Message);
                MessageBox.Show("Dysk: " + path + " " + ex.Message, path, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception)
            {
                ErrorLog.WriteToLog("Dysk: " + path + " nie udało sie pobrac listy plików lub folderów");
                return accessible;
            }
            return accessible;
        }

        /// <summary>
        /// Tests one entry's attributes by splitting their text form, for example "Hidden, System,
        /// Directory", on commas and comparing each trimmed part with the names Hidden and System.
        /// FileInfo is used with folder paths too, as FillDirectory passes them. If the attributes
        /// cannot be read the entry is treated as hidden and left out.
        /// </summary>
        private bool FolderOrFileIsHidden(string path)
        {
            if (showHiddenFoldersFiles)
            {
                return false;
            }
            try
            {
                FileInfo info = new FileInfo(path);
                bool hidden = false;
                bool system = false;
                foreach (string attribute in info.Attributes.ToString().Split(','))
                {
                    if (attribute.Trim() == FileAttributes.System.ToString())
                    {
                        system = true;
                    }
                    if (attribute.Trim() == FileAttributes.Hidden.ToString())
                    {
                        hidden = true;
                    }
                }
                return hidden || system;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToLog("blad w FolderOrFileIsHidden(string path), path: " + path + " Exist? : " + File.Exists(path).ToString() + " Exception: " + ex.ToString());
                return true;
            }
        }

        /// <summary>
        /// The same test on attribute names that were already split, so GetFilesThread reads each
        /// file's attributes only once.
        /// </summary>
        private bool FolderOrFileIsHidden_atrib(string[] atributes)
        {
            if (showHiddenFoldersFiles)
            {
                return false;
            }
            bool hidden = false;
            bool system = false;
            foreach (string attribute in atributes)
            {
                if (attribute.Trim() == FileAttributes.System.ToString())
                {
                    system = true;
                }
                if (attribute.Trim() == FileAttributes.Hidden.ToString())
                {
                    hidden = true;
                }
            }
            return hidden || system;
        }

        /// <summary>
        /// Replaces the children of a node, normally its placeholder, with one node per visible,
        /// accessible subfolder, each with its own placeholder when it has subfolders. Checked is
        /// set on each child before it is added to the parent, while it belongs to no tree, so no
        /// check events fire. Afterwards wypelnij_drzewko gives the new nodes their stored
        /// three-state marks.
        /// </summary>
        private void FillDirectory(TreeNode parentt)
        {
            ThreeStateTreeNode parent = (ThreeStateTreeNode)parentt;
            parent.Nodes.Clear();
            // Name holds the real path even under the desktop and documents roots, so it is used
            // here instead of FullPath.
            DirectoryInfo directory = new DirectoryInfo(parent.Name);
            if (!directory.Exists)
            {
                return;
            }
            try
            {
                foreach (DirectoryInfo subDirectory in directory.GetDirectories())
                {
                    if (!FolderIsAcessible(subDirectory.FullName) || FolderOrFileIsHidden(subDirectory.FullName))
                    {
                        continue;
                    }
                    ThreeStateTreeNode child = new ThreeStateTreeNode();
                    ThreeStateTreeNode placeholder = new ThreeStateTreeNode();
                    child.Text = subDirectory.Name;
                    child.ImageIndex = 0;
                    child.SelectedImageIndex = 1;
                    child.Tag = subDirectory;
                    child.Name = subDirectory.FullName;
                    placeholder.Name = tempnodename;
                    placeholder.Text = tempnodename;
                    if (FolderHasChildFolder_Check(subDirectory.FullName))
                    {
                        child.Nodes.Add(placeholder);
                    }

                    // FullPath is built from the display texts, so it is converted first: under
                    // the desktop root, "Pulpit\Work" becomes DesktopPath + "\Work".
                    string parentPath = Popraw_litery_dyskow(parent.FullPath);
                    // A parent stored as true makes every new child checked. A parent stored as
                    // false makes each child follow its own entry.
                    if (FFlist.ListaFolderow_SprawdzCzyJest(parentPath, true))
                    {
                        child.Checked = true;
                    }
                    else if (FFlist.ListaFolderow_SprawdzCzyJest(parentPath, false))
                    {
                        try
                        {
                            string childPath = Popraw_litery_dyskow(child.FullPath);
                            if (FFlist.ListaFolderow_SprawdzCzyJest(childPath, true))
                            {
                                child.Checked = true;
                            }
                            else if (FFlist.ListaFolderow_SprawdzCzyJest(childPath, false))
                            {
                                child.Checked = false;
                            }
                        }
                        catch
                        {
                        }
                    }

                    // A fully checked parent passes its check to all of its children; an
                    // Indeterminate parent does not.
                    if (parent.Checked && parent.ThreeStateChecked != ThreeState.Indeterminate)
                    {
                        child.Checked = true;
                    }
                    parent.Nodes.Add(child);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToLog("blad w FillDirectory(TreeNode parentt), path: " + parentt.FullPath + " Exist? : " + Directory.Exists(parentt.FullPath).ToString() + " Exception: " + ex.ToString());
            }
            // Marks the new nodes from dirs_List and expands any that lead to stored folders.
            wypelnij_drzewko();
        }

        private void Ft1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The wait cursor is only set while the clicked node is scrolled into view.
            this.UseWaitCursor = true;
            e.Node.EnsureVisible();
            this.UseWaitCursor = false;
        }

        /// <summary>
        /// Reads the Explorer "Hidden" value, where "1" means show hidden items. It is read once in
        /// the constructor, so later changes are not picked up. A missing key falls into the catch,
        /// and a missing value reads as empty (the key is still closed): hidden items stay hidden.
        /// </summary>
        private bool checkShowHiddenFiles()
        {
            bool showHidden = false;
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
                if (Convert.ToString(key.GetValue("Hidden")) == "1")
                {
                    showHidden = true;
                }
                key.Close();
                key.Flush();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToLog("blad w checkShowHiddenFiles() Exception: " + ex.ToString());
            }
            return showHidden;
        }

        /// <summary>
        /// Rebuilds the tree's image list from scratch: two generic folder icons, then one icon per
        /// root in root order. With roots Desktop, Documents, C: and D: the roots get indexes 2, 3,
        /// 4 and 5. A root whose icon cannot be read gets the closed folder icon, so each root adds
        /// exactly one image and the indexes stay in step.
        /// </summary>
        public void GetIcons()
        {
            licznik = 0;
            iList_Directory.Images.Clear();
            Icon icon = IconReader.GetFolderIcon(IconReader.IconSize.Small, IconReader.FolderType.Closed);
            iList_Directory.Images.Add(icon);
            icon = IconReader.GetFolderIcon(IconReader.IconSize.Small, IconReader.FolderType.Open);
            iList_Directory.Images.Add(icon);
            foreach (TreeNode node in Ft_dirs.Nodes)
            {
                // A drive root's FullPath is its Text such as "C:", which is converted to "C:\"
                // before its icon is read.
                string path = Popraw_litery_dyskow(node.FullPath);
                try
                {
                    icon = IconReader.GetFileIcon(path, IconReader.IconSize.Small, false);
                    if (node.Name == DesktopPath)
                    {
                        icon = IconReader.DesktopIcon();
                    }
                    if (node.Name == MyDocumentsPath)
                    {
                        icon = IconReader.MyDocumentsIcon();
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteToLog("blad w GetIcons(), dla treenode: " + path + " Exception: " + ex.ToString());
                    icon = IconReader.GetFolderIcon(IconReader.IconSize.Small, IconReader.FolderType.Closed);
                }
                iList_Directory.Images.Add(icon);
                node.ImageIndex = licznik + 2;
                node.SelectedImageIndex = licznik + 2;
                licznik++;
            }
            Ft_dirs.ImageList = iList_Directory;
        }

        /// <summary>
        /// With ExpandAfterCheck on, every fully checked child of the expanded node is stored as a
        /// whole folder, so children that FillDirectory checked under a checked parent become
        /// entries of their own.
        /// </summary>
        private void Ft1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (ExpandAfterCheck)
            {
                foreach (ThreeStateTreeNode child in e.Node.Nodes)
                {
                    if (child.Checked && child.ThreeStateChecked == ThreeState.Checked)
                    {
                        FFlist.ListaFolderow_DodajFolder(Popraw_litery_dyskow(child.FullPath), true);
                    }
                }
            }
            // Ends the wait cursor set in Ft1_BeforeExpand.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// A node only expands when it has children, so Nodes[0] exists. Only a node whose first
        /// child is the placeholder is filled; a node that is already filled keeps its children.
        /// </summary>
        private void Ft1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            TreeNode node = e.Node;
            if (node.Nodes[0].Name == tempnodename)
            {
                FillDirectory(node);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Turns a node's display FullPath into a file system path. Drive roots show Text "C:"
        /// while their Name is "C:\" (the root "/" of other systems shows ""). Special roots show
        /// DesktopName or MyDocumentsName. So "C:" becomes "C:\", and "Pulpit\Projects\A" becomes
        /// DesktopPath + "\Projects\A". A FullPath with no backslash makes Substring throw, which
        /// leaves rest empty. The backslashes of the display path end as this system's separator.
        /// </summary>
        private string Popraw_litery_dyskow(string displayPath)
        {
            string path = displayPath;
            string rest;
            try
            {
                rest = displayPath.Substring(displayPath.IndexOf('\\'));
            }
            catch
            {
                rest = string.Empty;
            }
            // Turns the bare drive text "C:", or the empty text of a root "/", into a root path by
            // adding a backslash.
            if ((path.Contains(":") && path.Length < 3) || path.Length == 0)
            {
                path += '\\';
            }
            // Contains alone is not enough: the name must be the whole path or its first segment.
            // "Pulpit\A" is mapped, while "C:\Pulpit\A" stays as it is because its first segment
            // is "C:".
            if (path.Contains(DesktopName))
            {
                if (path.Length == DesktopName.Length)
                {
                    path = DesktopPath + rest;
                }
                else if (path.Remove(path.IndexOf('\\')) == DesktopName)
                {
                    path = DesktopPath + rest;
                }
            }
            if (path.Contains(MyDocumentsName))
            {
                if (path.Length == MyDocumentsName.Length)
                {
                    path = MyDocumentsPath + rest;
                }
                else if (path.Remove(path.IndexOf('\\')) == MyDocumentsName)
                {
                    path = MyDocumentsPath + rest;
                }
            }
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Stored keys are already real paths, so unlike Popraw_litery_dyskow this only turns a
        /// bare "C:" into "C:\" and maps no special folder names.
        /// </summary>
        private string Popraw_litery_dyskow_dla_wypelnij_drzewko(string folderPath)
        {
            string path = folderPath;
            if (path.Contains(":") && path.Length < 3)
            {
                path += '\\';
            }
            return path;
        }

        /// <summary>
        /// Centres the notice over the list: with a 475 by 586 list and a 150 by 40 panel it lands
        /// at 162, 273.
        /// </summary>
        private void panel_noFiles_position()
        {
            panel_noFiles.Left = listView_files.Width / 2 - panel_noFiles.Width / 2;
            panel_noFiles.Top = listView_files.Height / 2 - panel_noFiles.Height / 2;
        }

        /// <summary>
        /// Called straight from the worker thread through a delegate, so it runs there. It stores
        /// the value and calls FillWithFiles_GUI_update, whose helpers use Invoke to reach the UI
        /// thread; touching the timer from here is wrapped so an error does not stop the listing.
        /// </summary>
        private void ProgressBar_update_method(int value)
        {
            try
            {
                if (!timer_gui_update.Enabled)
                {
                    timer_gui_update.Enabled = true;
                }
            }
            catch
            {
            }
            ProgressBarValue = value;
            FillWithFiles_GUI_update();
        }

        /// <summary>
        /// Runs on the worker thread and only stores the reference; listView_files_Fill picks it up
        /// on the UI thread.
        /// </summary>
        private void iList_files_icon_add_method(ImageList ikony)
        {
            TempIconlist = ikony;
        }

        /// <summary>
        /// Runs on the worker thread and only stores the array; GetFilesThread calls it before
        /// reporting 100, so the items are in place when the fill runs.
        /// </summary>
        private void FillItemColection_method(ListViewItem[] itemcol)
        {
            itemColection = itemcol;
        }

        /// <summary>
        /// Calls itself again through Invoke when reached from another thread, so the cursor is
        /// always changed on the UI thread.
        /// </summary>
        private void ThisCursorMethod(bool isBusy)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ThisCursorDelegate(ThisCursorMethod), new object[] { isBusy });
                return;
            }
            this.Cursor = isBusy ? Cursors.WaitCursor : Cursors.Arrow;
        }

        /// <summary>
        /// Worker body of a listing. It reads the folder's files, skips hidden ones, builds one
        /// list item per file with icon, check state and size, reports progress, and finally hands
        /// the items and icons to the UI thread by reporting 100. A folder that cannot be read ends
        /// the worker early, and the list stays cleared.
        /// </summary>
        private void GetFilesThread()
        {
            itemColection = null;
            // Reads selectedTreeNodePath once at start. FillWithFiles sets it before starting the
            // thread.
            string folderPath = selectedTreeNodePath;
            string sizeText = "";
            int fileCount = 0;
            // When an ancestor or the folder itself is stored as true, every file listed here is
            // checked and recorded as a single file.
            bool parentChecked = FFlist.ListaFolderow_SprawdzCzyRodzicTrue(Popraw_litery_dyskow(folderPath));
            try
            {
                // Only a check that the path can be turned into a DirectoryInfo; a path that
                // cannot be used ends the worker before any progress is reported.
                new DirectoryInfo(folderPath);
            }
            catch
            {
                ErrorLog.WriteToLog(" Błąd w getFilesThread() linia 1240");
                return;
            }

            // At most 2000 distinct icons go into the image list; once the cap is reached the
            // remaining items use image index 0.
            const int maxIcons = 2000;
            int iconCount = 0;
            int itemCount = 0;
            string[] files;
            try
            {
                files = Directory.GetFiles(folderPath);
                fileCount = files.Length;
            }
            catch
            {
                MessageBox.Show(folderPath + " - " + localization_error_cantgetfilelist, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // An empty folder ends the worker with no progress report and no fill, so the list
            // cleared by FillWithFiles stays empty.
            if (fileCount == 0)
            {
                ThisCursorMethod(false);
                return;
            }

            // Sized for every file; skipped files leave null slots that are removed after the
            // loop.
            ListViewItem[] items = new ListViewItem[fileCount];
            ImageList icons = new ImageList();
            icons.ColorDepth = ColorDepth.Depth32Bit;
            FillItemColection fillItems = new FillItemColection(FillItemColection_method);
            iList_files_icon_add setIcons = new iList_files_icon_add(iList_files_icon_add_method);
            ProgressBar_update updateProgress = new ProgressBar_update(ProgressBar_update_method);
            // Reporting -1 clears the list on the UI thread and lets the timer show the progress
            // bar.
            updateProgress(-1);

            if (thread.ThreadState == ThreadState.AbortRequested)
            {
                return;
            }

            foreach (string file in files)
            {
                FileInfo info;
                string[] attributes;
                try
                {
                    info = new FileInfo(file);
                    sizeText = SizeConverter.bytesToString(info.Length);
                    attributes = info.Attributes.ToString().Split(',');
                }
                catch
                {
                    continue;
                }

                // Hidden and system files are skipped unless Explorer is set to show them, as are
                // files whose details could not be read.
                if (FolderOrFileIsHidden_atrib(attributes) || thread.ThreadState == ThreadState.AbortRequested)
                {
                    continue;
                }

                Icon icon = iLib.getFileIcon(info.FullName, info.Extension);
                // Icons are keyed by their handle, so items whose icons share a handle share one
                // image.
                string iconKey = icon.Handle.ToString();
                if (iconCount < maxIcons && !icons.Images.ContainsKey(iconKey))
                {
                    icons.Images.Add(iconKey, icon);
                    iconCount++;
                }

                ListViewItem item = new ListViewItem();
                item.Text = info.Name;
                // A file that is already stored keeps its check. Setting Checked before the item
                // is in a list view raises no ItemCheck, so nothing here goes through
                // listView_files_ItemCheck.
                if (FFlist.ListaPlikow_SprawdzCzyJest(info.FullName))
                {
                    item.Checked = true;
                }
                else if (parentChecked)
                {
                    item.Checked = true;
                    FFlist.ListaPlikow_DodajPlik(info.FullName);
                }
                item.ImageIndex = iconCount < maxIcons ? icons.Images.IndexOfKey(iconKey) : 0;
                item.Tag = info;

                ListViewItem.ListViewSubItem sizeItem = new ListViewItem.ListViewSubItem();
                sizeItem.Text = sizeText;
                // Keeps the raw byte count next to the formatted text of the size column.
                sizeItem.Tag = info.Length;
                item.SubItems.Add(sizeItem);

                items[itemCount] = item;
                itemCount++;
                // Progress is the share of files handled so far, including skipped ones in the
                // total: the third of 8 files gives 37.5, which Convert.ToInt16 rounds to 38.
                double percent = Convert.ToDouble(itemCount) / Convert.ToDouble(fileCount) * 100d;
                updateProgress(Convert.ToInt16(percent));
            }

            // Holds the bar just short of full while the items are compacted and handed over.
            updateProgress(99);

            ListViewItem[] resultItems = items;
            // When files were skipped, the non-null items are copied in order into an array of
            // exactly itemCount slots, so AddRange gets no null entries.
            if (itemCount != fileCount)
            {
                resultItems = new ListViewItem[itemCount];
                int index = 0;
                foreach (ListViewItem item in items)
                {
                    if (item != null)
                    {
                        resultItems[index] = item;
                        index++;
                    }
                }
            }
            // Icons and items are stored before 100 is reported, because reporting 100 is what
            // makes listView_files_Fill read them.
            if (thread.ThreadState != ThreadState.AbortRequested)
            {
                setIcons(icons);
            }
            if (thread.ThreadState != ThreadState.AbortRequested)
            {
                fillItems(resultItems);
            }
            if (thread.ThreadState != ThreadState.AbortRequested)
            {
                updateProgress(100);
            }
        }

        /// <summary>
        /// Starts a new listing for a node. It stores the path and node, aborts any running worker
        /// and waits for it up to 500 ms, clears the list, then starts GetFilesThread. On the first
        /// call thread is null, so the abort throws and the empty catch passes on to the null
        /// branch.
        /// </summary>
        private void FillWithFiles(TreeNode node)
        {
            string path = Popraw_litery_dyskow(node.FullPath);
            selectedTreeNodePath = path;
            selectedTreeNode = node;
            panel_noFiles.Visible = false;
            try
            {
                thread.Abort();
                thread.Join(500);
            }
            catch
            {
            }
            listView_files.Enabled = true;
            lock (listView_files)
            {
                listView_files.Items.Clear();
                listView_files.SmallImageList = null;
                listView_files.LargeImageList = null;
            }

            if (thread == null)
            {
                thread = new Thread(GetFilesThread);
                timer_gui_update.Enabled = true;
                thread.Start();
                // The UI thread spins until the new worker leaves the Running state, which happens
                // when it finishes or blocks, for instance inside Invoke.
                while (thread.ThreadState == ThreadState.Running)
                {
                    timer_gui_update.Enabled = true;
                }
                return;
            }

            bool waiting = true;
            // Waits until the previous worker has stopped before a new one is created, so two
            // workers never fill the shared fields at once.
            while (waiting)
            {
                if (thread.ThreadState == ThreadState.Stopped)
                {
                    thread = new Thread(GetFilesThread);
                    timer_gui_update.Enabled = true;
                    thread.Start();
                    waiting = false;
                    while (thread.ThreadState == ThreadState.Running)
                    {
                        Thread.Sleep(100);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Handles a check change made by mouse or keyboard, or one let through by wymuszone.
        /// Checking marks the parent whole when all siblings are, then walks up with
        /// trzecistan_rodzic_zazn; unchecking collapses the node and walks up with
        /// trzecistan_rodzic_odzn. Then it reapplies stored checks, updates the descendants,
        /// mirrors duplicate nodes, ends the update begun in Ft_dirs_BeforeCheck and lists the
        /// node's files.
        /// </summary>
        private void Ft_dirs_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.Unknown || wymuszone)
            {
                bool isChecked = e.Node.Checked;
                // Cleared first: the programmatic Checked changes made below raise AfterCheck
                // again with Action Unknown, and with the flag false those nested calls do
                // nothing.
                wymuszone = false;
                // A programmatic selection raises AfterSelect with Action Unknown, which
                // Ft_dirs_AfterSelect ignores, so the files are listed only once, by FillWithFiles
                // at the end.
                Ft_dirs.SelectedNode = e.Node;
                if (e.Node.Checked)
                {
                    if (e.Node.Level > 0)
                    {
                        bool allSiblingsChecked = true;
                        foreach (ThreeStateTreeNode sibling in e.Node.Parent.Nodes)
                        {
                            if (!sibling.Checked || sibling.ThreeStateChecked == ThreeState.Indeterminate)
                            {
                                allSiblingsChecked = false;
                            }
                        }
                        // Only fully checked siblings count; an Indeterminate sibling keeps the
                        // parent from being checked here.
                        if (allSiblingsChecked)
                        {
                            e.Node.Parent.Checked = true;
                            refresh_Nodes(e.Node.Parent);
                        }
                    }
                    trzecistan_rodzic_zazn(e.Node);
                }
                else
                {
                    ((ThreeStateTreeNode)e.Node).ThreeStateChecked = ThreeState.Unchecked;
                    e.Node.Collapse();
                    trzecistan_rodzic_odzn(e.Node);
                }
                refresh_Nodes(e.Node);
                checkChildren(e.Node);
                odznacz_zdublowane(e.Node);
                // The steps above can change this node's Checked, so the value it had when the
                // event arrived is put back.
                e.Node.Checked = isChecked;
                Ft_dirs.EndUpdate();
                Ft_dirs.Enabled = true;
                FillWithFiles(e.Node);
            }
            wymuszone = false;
        }

        /// <summary>
        /// Desktop and documents folders can appear twice, under their special root and under their
        /// drive. When the changed node's path lies in one of those folders, every other node with
        /// the same Name gets its Checked and three-state value, and so do their direct children.
        /// </summary>
        private void odznacz_zdublowane(TreeNode node)
        {
            ThreeStateTreeNode sourceNode = (ThreeStateTreeNode)node;
            if (node.Name.Contains(DesktopPath) || node.Name.Contains(MyDocumentsPath))
            {
                foreach (TreeNode found in Ft_dirs.Nodes.Find(node.Name, true))
                {
                    ThreeStateTreeNode duplicate = (ThreeStateTreeNode)found;
                    if (duplicate != sourceNode)
                    {
                        duplicate.Checked = sourceNode.Checked;
                        duplicate.ThreeStateChecked = sourceNode.ThreeStateChecked;
                        odznacz_zdublowane_rekurencja(duplicate, sourceNode);
                    }
                }
            }
        }

        /// <summary>
        /// Copies one level of children, pairing them by Index. It expects both nodes to hold the
        /// same children in the same order, as FillDirectory builds them from the same folder.
        /// </summary>
        private void odznacz_zdublowane_rekurencja(ThreeStateTreeNode node, ThreeStateTreeNode sender_node)
        {
            foreach (ThreeStateTreeNode child in node.Nodes)
            {
                ThreeStateTreeNode sourceChild = (ThreeStateTreeNode)sender_node.Nodes[child.Index];
                child.ThreeStateChecked = sourceChild.ThreeStateChecked;
                child.Checked = sourceChild.Checked;
            }
        }

        /// <summary>
        /// For each folder stored as true, the file entries FFlist matches for it are deleted,
        /// since the folder entry already covers them. With {"C:\A": true, "C:\B": false} and files
        /// "C:\A\x" and "C:\B\y", only "C:\B\y" stays.
        /// </summary>
        private void Uporzadkuj_liste_plikow()
        {
            List<string> checkedFolders = new List<string>();
            foreach (KeyValuePair<string, bool> folder in FFlist.dirs_List)
            {
                if (folder.Value)
                {
                    checkedFolders.Add(folder.Key);
                }
            }
            foreach (string folder in checkedFolders)
            {
                FFlist.ListaPlikow_KasujPlikiZawierajace(folder);
            }
        }

        /// <summary>
        /// Builds a copy of dirs_List without the folders that have an ancestor stored as true.
        /// {"C:\A": true, "C:\A\B": true, "C:\C": false} gives {"C:\A": true, "C:\C": false};
        /// FFlist keeps all three.
        /// </summary>
        private Dictionary<string, bool> Uporządkuj_liste_folderow()
        {
            List<string> coveredFolders = new List<string>();
            foreach (KeyValuePair<string, bool> folder in FFlist.dirs_List)
            {
                if (Uporządkuj_liste_folderow_sprawdz_rodzica(folder.Key))
                {
                    coveredFolders.Add(folder.Key);
                }
            }

            Dictionary<string, bool> result = new Dictionary<string, bool>();
            foreach (KeyValuePair<string, bool> folder in FFlist.dirs_List)
            {
                try
                {
                    result.Add(folder.Key, folder.Value);
                }
                catch
                {
                }
            }
            foreach (string folder in coveredFolders)
            {
                try
                {
                    result.Remove(folder);
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Lists the path and its ancestors and asks whether any ancestor other than the path
        /// itself is stored as true. Splitting on backslash, "C:\A\B" gives "C:\A\B", "C:\A" and
        /// "C:", and the last becomes "C:\" so it matches drive keys.
        /// </summary>
        private bool Uporządkuj_liste_folderow_sprawdz_rodzica(string dirfullpath)
        {
            string[] parts = dirfullpath.Split(FFList.PathSeparators);
            string[] ancestors = new string[parts.Length];
            ancestors[0] = dirfullpath;
            for (int i = 1; i < parts.Length; i++)
            {
                string previous = ancestors[i - 1];
                ancestors[i] = previous.Substring(0, previous.LastIndexOfAny(FFList.PathSeparators));
                if (ancestors[i].Length < 3 && ancestors[i].Contains(":"))
                {
                    ancestors[i] += '\\';
                }
            }
            foreach (string ancestor in ancestors)
            {
                if (FFlist.ListaFolderow_SprawdzCzyJest(ancestor, true) && ancestor != dirfullpath)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks up after something was unchecked. For the parent it counts fully checked siblings,
        /// storing each as true again, Indeterminate siblings, and stored files lying directly in
        /// the parent's folder. Then the parent becomes Unchecked and loses its entry when none of
        /// these remain, or turns Indeterminate and is stored as false. The walk repeats for the
        /// parent and stops at a root, which has no parent.
        /// </summary>
        private void trzecistan_rodzic_odzn(TreeNode node)
        {
            if (node.Level <= 0)
            {
                return;
            }

            int siblingCount = 0;
            int checkedSiblings = 0;
            int indeterminateSiblings = 0;
            foreach (ThreeStateTreeNode sibling in node.Parent.Nodes)
            {
                if (sibling.Checked && sibling.ThreeStateChecked != ThreeState.Indeterminate)
                {
                    FFlist.ListaFolderow_DodajFolder(Popraw_litery_dyskow(sibling.FullPath), true);
                    checkedSiblings++;
                }
                siblingCount++;
                if (sibling.ThreeStateChecked == ThreeState.Indeterminate)
                {
                    indeterminateSiblings++;
                }
            }

            int checkedFiles = 0;
            DirectoryInfo parentDirectory = new DirectoryInfo(Popraw_litery_dyskow(node.Parent.FullPath));
            // Listing the folder is not guarded here, so an unreadable folder throws back to the
            // caller.
            int fileCount = parentDirectory.GetFiles().Length;
            string parentPath = Popraw_litery_dyskow(node.Parent.FullPath);
            // A folder covered whole holds its files without listing them one by one (a task's
            // folder, or files dropped by Uporzadkuj_liste_plikow): they are listed now, before it
            // stops being whole.
            if (FFlist.ListaFolderow_SprawdzCzyRodzicTrue(parentPath))
            {
                foreach (FileInfo file in parentDirectory.GetFiles())
                {
                    FFlist.ListaPlikow_DodajPlik(file.FullName);
                }
            }
            foreach (string file in FFlist.files_List)
            {
                // A file directly on a drive gives the drive, "C:\", to match the parent path.
                string fileFolder = Path.GetDirectoryName(file);
                if (parentPath == fileFolder)
                {
                    checkedFiles++;
                }
            }

            if (checkedSiblings == 0 && checkedFiles == 0)
            {
                if (indeterminateSiblings == 0)
                {
                    node.Parent.Checked = false;
                    ((ThreeStateTreeNode)node.Parent).ThreeStateChecked = ThreeState.Unchecked;
                    FFlist.ListaFolderow_KasujFolder(parentPath);
                }
                else
                {
                    node.Parent.Checked = false;
                    ((ThreeStateTreeNode)node.Parent).ThreeStateChecked = ThreeState.Indeterminate;
                    FFlist.ListaFolderow_KasujFolder(parentPath);
                    FFlist.ListaFolderow_DodajFolder(parentPath, false);
                }
            }
            else if (checkedSiblings <= siblingCount && checkedSiblings > 0 || checkedFiles <= fileCount && checkedFiles > 0)
            {
                node.Parent.Checked = false;
                ((ThreeStateTreeNode)node.Parent).ThreeStateChecked = ThreeState.Indeterminate;
                FFlist.ListaFolderow_KasujFolder(parentPath);
                FFlist.ListaFolderow_DodajFolder(parentPath, false);
            }
            trzecistan_rodzic_odzn(node.Parent);
        }

        /// <summary>
        /// Walks up after something was checked. When every sibling is fully checked and every file
        /// of the parent folder is stored, the parent becomes a single true entry with the entries
        /// below it removed; otherwise it turns Indeterminate and is stored as false. For a root
        /// node Parent is null, so the first access throws and the empty catch ends the walk.
        /// </summary>
        private void trzecistan_rodzic_zazn(TreeNode node)
        {
            try
            {
                if (node.Level >= 0)
                {
                    bool allSiblingsChecked = true;
                    foreach (ThreeStateTreeNode sibling in node.Parent.Nodes)
                    {
                        if (!sibling.Checked || sibling.ThreeStateChecked == ThreeState.Indeterminate)
                        {
                            allSiblingsChecked = false;
                            break;
                        }
                    }

                    string parentPath = Popraw_litery_dyskow(node.Parent.FullPath);
                    if (allSiblingsChecked)
                    {
                        int checkedFiles = FFlist.ListaPlikow_ZliczPlikiWFolderze(parentPath);
                        int fileCount = new DirectoryInfo(parentPath).GetFiles().Length;
                        if (fileCount == checkedFiles)
                        {
                            // The parent's own entry and those under it are removed before the
                            // true entry is added, so one folder entry covers the whole subtree.
                            FFlist.ListaFolderow_KasujFolder(parentPath);
                            FFlist.Lista_Folderow_KasujZawierajace(parentPath);
                            FFlist.ListaFolderow_DodajFolder(parentPath, true);
                            // Setting Checked here raises AfterCheck with Action Unknown, which
                            // Ft_dirs_AfterCheck ignores.
                            node.Parent.Checked = true;
                        }
                        else if (checkedFiles < fileCount)
                        {
                            ((ThreeStateTreeNode)node.Parent).ThreeStateChecked = ThreeState.Indeterminate;
                            FFlist.ListaFolderow_DodajFolder(parentPath, false);
                        }
                    }
                    else
                    {
                        ((ThreeStateTreeNode)node.Parent).ThreeStateChecked = ThreeState.Indeterminate;
                        FFlist.ListaFolderow_DodajFolder(parentPath, false);
                    }
                    trzecistan_rodzic_zazn(node.Parent);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks every node whose Name matches a folder stored as true, at any depth, then checks
        /// each root whose converted tree path is stored as true. It only sets checks and never
        /// clears one.
        /// </summary>
        private void refresh_Nodes(TreeNode parent)
        {
            foreach (KeyValuePair<string, bool> folder in FFlist.dirs_List)
            {
                if (folder.Value)
                {
                    foreach (TreeNode found in Ft_dirs.Nodes.Find(folder.Key, true))
                    {
                        ThreeStateTreeNode foundNode = (ThreeStateTreeNode)found;
                        foundNode.Checked = true;
                    }
                }
            }
            foreach (ThreeStateTreeNode rootNode in Ft_dirs.Nodes)
            {
                if (FFlist.ListaFolderow_SprawdzCzyJest(Popraw_litery_dyskow(rootNode.FullPath), true))
                {
                    rootNode.Checked = true;
                }
            }
        }

        /// <summary>
        /// Carries a check change downward. A fully checked folder gets real children through
        /// FillDirectory, which checks them, and each of its files is stored. An unchecked folder
        /// has its files removed from FFlist, and each child is unchecked, loses its entry and is
        /// handled the same way in turn. A placeholder ends the descent.
        /// </summary>
        private void checkChildren(TreeNode parent)
        {
            if (parent.Name == tempnodename)
            {
                return;
            }
            ThreeStateTreeNode parentNode = (ThreeStateTreeNode)parent;
            string path = Popraw_litery_dyskow(parent.FullPath);
            if (parentNode.Checked && parentNode.ThreeStateChecked != ThreeState.Indeterminate)
            {
                // Filling here means checking a folder that was never opened still builds its
                // first level of children, all checked.
                FillDirectory(parent);
                foreach (FileInfo file in new DirectoryInfo(path).GetFiles())
                {
                    FFlist.ListaPlikow_DodajPlik(file.FullName);
                }
            }
            if (!parent.Checked)
            {
                foreach (FileInfo file in new DirectoryInfo(path).GetFiles())
                {
                    FFlist.ListaPlikow_KasujPlik(file.FullName);
                }
                parent.Checked = false;
                foreach (TreeNode child in parent.Nodes)
                {
                    // The child is in the tree, so this raises AfterCheck with Action Unknown,
                    // which Ft_dirs_AfterCheck ignores unless wymuszone is set.
                    child.Checked = false;
                    FFlist.ListaFolderow_KasujFolder(child.Name);
                    checkChildren(child);
                }
            }
        }

        /// <summary>
        /// Clicking the current sort column flips its order; clicking another column makes it the
        /// sort column, ascending. Sort then reorders the items with the sorter.
        /// </summary>
        private void listView_files_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }
            listView_files.Sort();
        }

        /// <summary>
        /// Called from ItemCheck before the item's Checked changes, so the item being checked still
        /// reads unchecked. It counts the checked files and the checked or partial subfolders and
        /// sets the folder to Checked, Indeterminate or Unchecked, then walks up with
        /// trzecistan_rodzic_zazn.
        /// </summary>
        private void listView_ZaznaczElement(ItemCheckEventArgs e)
        {
            int itemCount = 0;
            int checkedItems = 0;
            int childCount = 0;
            int checkedChildren = 0;
            bool hasIndeterminateChild = false;
            ListViewItem changedItem = listView_files.Items[e.Index];
            FileInfo file = (FileInfo)changedItem.Tag;
            // The item's folder: "C:\Data\a.txt" gives "C:\Data", and "C:\a.txt" the drive "C:\",
            // to match the drive node's Name.
            string folderPath = file.DirectoryName;
            // Takes the first node with that path; for a folder that appears twice, only that
            // first node is updated here.
            ThreeStateTreeNode folderNode = (ThreeStateTreeNode)Ft_dirs.Nodes.Find(folderPath, true)[0];

            foreach (ListViewItem item in listView_files.Items)
            {
                itemCount++;
                if (item.Checked)
                {
                    checkedItems++;
                }
                // Adds the item being checked, since it still reads unchecked. With 4 files, 2
                // already checked, checking a third gives checkedItems 3 of 4, so the folder turns
                // Indeterminate.
                if (item.Index == changedItem.Index && !changedItem.Checked)
                {
                    checkedItems++;
                }
            }
            foreach (ThreeStateTreeNode child in folderNode.Nodes)
            {
                childCount++;
                if (child.Checked || child.ThreeStateChecked == ThreeState.Indeterminate)
                {
                    checkedChildren++;
                    if (child.ThreeStateChecked == ThreeState.Indeterminate)
                    {
                        hasIndeterminateChild = true;
                    }
                }
            }

            string folderNodePath = Popraw_litery_dyskow(folderNode.FullPath);
            // State rules: when every file and every subfolder is fully checked, the folder is stored
            // as true and its single file entries are dropped, because the folder entry covers them.
            // When anything is left unchecked or partial, the file is stored on its own and the
            // folder as false (Indeterminate).
            if (childCount == checkedChildren && itemCount == checkedItems && !hasIndeterminateChild)
            {
                FFlist.ListaPlikow_KasujPlikiZawierajace(folderNodePath);
                folderNode.ThreeStateChecked = ThreeState.Checked;
                FFlist.ListaFolderow_DodajFolder(folderNodePath, true);
            }
            if (checkedItems < itemCount || checkedChildren < childCount || hasIndeterminateChild)
            {
                FFlist.ListaPlikow_DodajPlik(file.FullName);
                FFlist.ListaFolderow_KasujFolder(folderNodePath);
                FFlist.ListaFolderow_DodajFolder(folderNodePath, false);
                folderNode.ThreeStateChecked = ThreeState.Indeterminate;
            }
            if (checkedItems == 0 && checkedChildren == 0)
            {
                FFlist.ListaPlikow_KasujPlik(file.FullName);
                FFlist.ListaFolderow_KasujFolder(folderNodePath);
                folderNode.ThreeStateChecked = ThreeState.Unchecked;
            }
            trzecistan_rodzic_zazn(folderNode);
        }

        /// <summary>
        /// Called from ItemCheck before the item is unchecked. It counts the other checked files
        /// and the checked or partial subfolders. If something remains, the folder is stored as
        /// false, and its checked subfolders and remaining files are stored one by one; if nothing
        /// remains, the folder's entry is removed. Then it walks up with trzecistan_rodzic_odzn.
        /// </summary>
        private void listView_OdznaczElement(ItemCheckEventArgs e)
        {
            int itemCount = 0;
            int checkedItems = 0;
            int childCount = 0;
            int checkedChildren = 0;
            ListViewItem changedItem = listView_files.Items[e.Index];
            FileInfo file = (FileInfo)changedItem.Tag;
            string folderPath = file.DirectoryName;
            ThreeStateTreeNode folderNode = (ThreeStateTreeNode)Ft_dirs.Nodes.Find(folderPath, true)[0];

            foreach (ListViewItem item in listView_files.Items)
            {
                itemCount++;
                // The changed item still reads checked, so it is left out. Unchecking one of 4
                // checked files gives checkedItems 3 of 4: the three others are then stored as
                // single files.
                if (item.Checked && changedItem.Index != item.Index)
                {
                    checkedItems++;
                }
            }
            foreach (ThreeStateTreeNode child in folderNode.Nodes)
            {
                childCount++;
                if (child.Checked || child.ThreeStateChecked == ThreeState.Indeterminate)
                {
                    checkedChildren++;
                }
            }

            string folderNodePath = Popraw_litery_dyskow(folderNode.FullPath);
            if ((checkedItems < itemCount || checkedChildren < childCount) && (checkedItems > 0 || checkedChildren > 0))
            {
                FFlist.ListaPlikow_KasujPlik(file.FullName);
                FFlist.ListaFolderow_KasujFolder(folderNodePath);
                FFlist.ListaFolderow_DodajFolder(folderNodePath, false);
                // The folder is no longer stored as true, so its checked subfolders and files must now
                // be recorded one by one or they would drop out of the selection.
                Foldery_dzieci_dodaj_do_listy(folderNode);
                foreach (ListViewItem item in listView_files.Items)
                {
                    if (item.Checked && changedItem.Index != item.Index)
                    {
                        FFlist.ListaPlikow_DodajPlik(((FileInfo)item.Tag).FullName);
                    }
                }
                folderNode.ThreeStateChecked = ThreeState.Indeterminate;
            }
            if (checkedItems == 0 && checkedChildren == 0)
            {
                FFlist.ListaPlikow_KasujPlik(file.FullName);
                FFlist.ListaFolderow_KasujFolder(folderNodePath);
                folderNode.ThreeStateChecked = ThreeState.Unchecked;
            }
            trzecistan_rodzic_odzn(folderNode);
        }

        /// <summary>
        /// Walks every loaded node under the given folder depth first and brings its entry in line
        /// with the node: fully checked becomes true unless already stored as false, Indeterminate
        /// becomes false unless already stored as true, and unchecked loses its entry.
        /// </summary>
        private void Foldery_dzieci_dodaj_do_listy(ThreeStateTreeNode Folder_rodzic)
        {
            if (Folder_rodzic.Nodes.Count <= 0)
            {
                return;
            }
            foreach (ThreeStateTreeNode child in Folder_rodzic.Nodes)
            {
                string childPath = Popraw_litery_dyskow(child.FullPath);
                if (child.Checked && child.ThreeStateChecked != ThreeState.Indeterminate)
                {
                    if (!FFlist.ListaFolderow_SprawdzCzyJest(childPath, false))
                    {
                        FFlist.ListaFolderow_DodajFolder(childPath, true);
                    }
                }
                else if (child.ThreeStateChecked == ThreeState.Indeterminate)
                {
                    if (!FFlist.ListaFolderow_SprawdzCzyJest(childPath, true))
                    {
                        FFlist.ListaFolderow_DodajFolder(childPath, false);
                    }
                }
                else if (!child.Checked)
                {
                    FFlist.ListaFolderow_KasujFolder(childPath);
                }
                Foldery_dzieci_dodaj_do_listy(child);
            }
        }

        /// <summary>
        /// The wait cursor doubles as a busy flag: while it shows, check changes in the list are
        /// not recorded. A change is handled only when the focused control inside the split
        /// container is a plain ListView, that is when the user is working in the list. If no
        /// control is active the access throws and the catch just restores the cursor.
        /// </summary>
        private void listView_files_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.Cursor == Cursors.WaitCursor)
            {
                return;
            }
            try
            {
                this.Cursor = Cursors.WaitCursor;
                string activeControlType = string.Empty;
                if (this.ActiveControl.GetType().ToString() == "System.Windows.Forms.SplitContainer")
                {
                    activeControlType = splitContainer1.ActiveControl.GetType().ToString();
                }
                if (activeControlType == "System.Windows.Forms.ListView")
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        listView_ZaznaczElement(e);
                    }
                    else
                    {
                        listView_OdznaczElement(e);
                    }
                }
                this.Cursor = Cursors.Arrow;
            }
            catch
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Used before a node is checked. When every sibling is already stored as true, each
        /// sibling's entry is rewritten: true when the node is fully checked or all its files are
        /// stored, otherwise false. The same is then done one level up, until the walk reaches a
        /// root.
        /// </summary>
        private void Ft_dirs_SprawdzRodzica(TreeNode node)
        {
            if (node.Level <= 0)
            {
                return;
            }
            bool anySiblingMissing = false;
            foreach (ThreeStateTreeNode sibling in node.Parent.Nodes)
            {
                if (!FFlist.ListaFolderow_SprawdzCzyJest(Popraw_litery_dyskow(sibling.FullPath), true))
                {
                    anySiblingMissing = true;
                }
            }
            if (!anySiblingMissing)
            {
                foreach (ThreeStateTreeNode sibling in node.Parent.Nodes)
                {
                    FFlist.ListaFolderow_KasujFolder(Popraw_litery_dyskow(sibling.FullPath));
                }
                foreach (ThreeStateTreeNode sibling in node.Parent.Nodes)
                {
                    string siblingPath = Popraw_litery_dyskow(sibling.FullPath);
                    DirectoryInfo directory = new DirectoryInfo(Popraw_litery_dyskow(siblingPath));
                    bool allFilesListed = true;
                    foreach (FileInfo file in directory.GetFiles())
                    {
                        if (!FFlist.ListaPlikow_SprawdzCzyJest(file.FullName))
                        {
                            allFilesListed = false;
                        }
                    }
                    if (sibling.ThreeStateChecked != ThreeState.Indeterminate && sibling.Checked && sibling.ThreeStateChecked == ThreeState.Checked)
                    {
                        allFilesListed = true;
                    }
                    FFlist.ListaFolderow_DodajFolder(siblingPath, allFilesListed);
                }
            }
            Ft_dirs_SprawdzRodzica(node.Parent);
        }

        /// <summary>
        /// Runs before a check change, while Checked still holds the old value. It lets through
        /// only mouse and keyboard changes, or those allowed by wymuszone. A drive that cannot be
        /// read and a folder that no longer exists are removed and the change is cancelled; a drive
        /// with no children gets a placeholder if it now has subfolders.
        /// </summary>
        private void Ft_dirs_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (e.Action != TreeViewAction.ByMouse && e.Action != TreeViewAction.ByKeyboard && !wymuszone)
            {
                return;
            }

            if (e.Node.Level == 0)
            {
                if (!DiskDriveIsAcessible(e.Node.Name))
                {
                    if (e.Node.Nodes.Count > 0)
                    {
                        e.Node.Nodes.Clear();
                    }
                    FFlist.UsunZListZawierajaceDysk(e.Node.Text);
                    e.Node.Remove();
                    this.Cursor = Cursors.Arrow;
                    e.Cancel = true;
                    return;
                }
                if (e.Node.Nodes.Count == 0)
                {
                    try
                    {
                        if (Directory.GetDirectories(e.Node.Name).Length > 0)
                        {
                            ThreeStateTreeNode placeholder = new ThreeStateTreeNode();
                            placeholder.Name = tempnodename;
                            placeholder.Text = tempnodename;
                            e.Node.Nodes.Add(placeholder);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                try
                {
                    if (!Directory.Exists(e.Node.Name))
                    {
                        FFlist.ListaFolderow_KasujFolder(e.Node.Name);
                        e.Node.Remove();
                        e.Cancel = true;
                        this.Cursor = Cursors.Arrow;
                        return;
                    }
                }
                catch
                {
                }
            }

            // Paired with the EndUpdate in Ft_dirs_AfterCheck; every path that cancels the change
            // returns before this point.
            Ft_dirs.BeginUpdate();
            // The node is going from unchecked to checked: its entry is replaced by a true one and
            // its ancestors are reconsidered, which reads the node as still unchecked, so its entry
            // is stored true again after. When unchecking, the entry is simply removed.
            if (!e.Node.Checked)
            {
                try
                {
                    FFlist.ListaFolderow_KasujFolder(Popraw_litery_dyskow(e.Node.FullPath));
                }
                catch
                {
                }
                FFlist.ListaFolderow_DodajFolder(Popraw_litery_dyskow(e.Node.FullPath), true);
                Ft_dirs_SprawdzRodzica(e.Node);
                FFlist.ListaFolderow_DodajFolder(Popraw_litery_dyskow(e.Node.FullPath), true);
                return;
            }
            FFlist.ListaFolderow_KasujFolder(Popraw_litery_dyskow(e.Node.FullPath));
        }

        private void listView_files_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the size column at 70 and gives the name column the rest, less a 5 pixel margin: a
        /// 475 pixel list gives 400. The empty-folder notice is centred again.
        /// </summary>
        private void listView_files_SizeChanged(object sender, EventArgs e)
        {
            column_size.Width = 70;
            column_name.Width = listView_files.Width - column_size.Width - 5;
            panel_noFiles_position();
        }

        /// <summary>
        /// Turns the progress value into a UI step: -1 clears the list, 1 to 99 moves the bar, 100
        /// fills the list. It is reached from the worker thread, and each step marshals itself with
        /// Invoke; 0 and values over 100 do nothing.
        /// </summary>
        private void FillWithFiles_GUI_update()
        {
            if (ProgressBarValue == -1)
            {
                try
                {
                    listView_files_Clear();
                }
                catch
                {
                }
            }
            if (ProgressBarValue > 0 && ProgressBarValue < 100)
            {
                try
                {
                    UpdateProgressBarValue(ProgressBarValue);
                }
                catch
                {
                }
            }
            if (ProgressBarValue == 100)
            {
                listView_files_Fill();
            }
        }

        /// <summary>
        /// Runs on the UI thread and shows a finished listing: it adds the handed-over items,
        /// switches to the icons gathered with them, resets the bar and expands the listed node
        /// when config_ExpandAfterCheck is on and the node is checked.
        /// </summary>
        private void listView_files_Fill()
        {
            if (this.InvokeRequired)
            {
                try
                {
                    // Reuses the parameterless clear delegate type, which matches this method's
                    // signature.
                    this.Invoke(new ListView_files_ClearDel(listView_files_Fill));
                }
                catch
                {
                }
                return;
            }

            // Moves the value to 101 so that neither the timer nor a later call handles the same
            // listing again.
            ProgressBarValue++;
            listView_files.Scrollable = true;
            listView_files.Items.Clear();
            listView_files.Items.AddRange(itemColection);
            iList_Files = TempIconlist;
            progressBar1.Value = 0;
            listView_files.SmallImageList = iList_Files;
            listView_files.LargeImageList = iList_Files;
            if (config_ExpandAfterCheck && selectedTreeNode.Checked)
            {
                try
                {
                    // Expanding runs Ft1_BeforeExpand, which fills the node if it still holds its
                    // placeholder.
                    selectedTreeNode.Expand();
                }
                catch
                {
                }
            }
            this.Cursor = Cursors.Arrow;
        }

        private void listView_files_Clear()
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new ListView_files_ClearDel(listView_files_Clear));
                }
                catch
                {
                }
                return;
            }
            listView_files.Items.Clear();
        }

        private void UpdateProgressBarValue(int val)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new UpdateProgressBarVal(UpdateProgressBarValue), new object[] { val });
                }
                catch
                {
                }
                return;
            }
            progressBar1.Value = val;
        }

        /// <summary>
        /// Polls the progress value on the UI thread: at -1 it shows the bar and turns off
        /// scrolling, which listView_files_Fill turns back on; from 1 to 99 it also shows the wait
        /// cursor.
        /// </summary>
        private void timer_gui_update_Tick(object sender, EventArgs e)
        {
            if (ProgressBarValue < 0)
            {
                progressBar1.Visible = true;
                listView_files.Scrollable = false;
            }
            if (ProgressBarValue > 0 && ProgressBarValue < 100)
            {
                this.Cursor = Cursors.WaitCursor;
                progressBar1.Visible = true;
            }
        }

        /// <summary>
        /// Lists files only for a selection made by keyboard or mouse; a programmatic selection,
        /// such as the one in Ft_dirs_AfterCheck, lists nothing here.
        /// </summary>
        private void Ft_dirs_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (e.Action == TreeViewAction.ByKeyboard || e.Action == TreeViewAction.ByMouse)
            {
                FillWithFiles(Ft_dirs.SelectedNode);
            }
            this.Cursor = Cursors.Arrow;
        }

        private void timer1_Tick_1(object sender, EventArgs e)
        {
        }

        private void listView_files_DoubleClick(object sender, EventArgs e)
        {
        }

        private void Ft_dirs_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs before every selection, programmatic ones included, with the same checks as
        /// Ft_dirs_BeforeCheck: an unreadable drive or a folder that no longer exists is removed
        /// and the selection cancelled, and a drive with no children gets a placeholder if it has
        /// subfolders.
        /// </summary>
        private void Ft_dirs_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Level == 0)
            {
                if (!DiskDriveIsAcessible(e.Node.Name))
                {
                    if (e.Node.Nodes.Count > 0)
                    {
                        e.Node.Nodes.Clear();
                    }
                    FFlist.UsunZListZawierajaceDysk(e.Node.Text);
                    e.Node.Remove();
                    this.Cursor = Cursors.Arrow;
                    e.Cancel = true;
                    return;
                }
                if (e.Node.Nodes.Count == 0)
                {
                    try
                    {
                        if (Directory.GetDirectories(e.Node.Name).Length > 0)
                        {
                            ThreeStateTreeNode placeholder = new ThreeStateTreeNode();
                            placeholder.Name = tempnodename;
                            placeholder.Text = tempnodename;
                            e.Node.Nodes.Add(placeholder);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                try
                {
                    if (!Directory.Exists(e.Node.Name))
                    {
                        FFlist.ListaFolderow_KasujFolder(e.Node.Name);
                        e.Node.Remove();
                        e.Cancel = true;
                    }
                }
                catch
                {
                }
            }
        }

        private void Ft_dirs_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
        }

        private void Ft_dirs_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Drive polling runs only while the control is visible, and only once updater_Tick has
        /// attached the first roots: a drive added earlier would keep its empty-tree test from ever
        /// passing. The timer does not exist yet while InitializeComponent wires this event.
        /// </summary>
        private void FileTree_VisibleChanged(object sender, EventArgs e)
        {
            if (timer_DiskDrivesUpdater == null)
            {
                return;
            }
            if (this.Visible && Ft_dirs.Nodes.Count > 0)
            {
                timer_DiskDrivesUpdater.Start();
            }
            else
            {
                timer_DiskDrivesUpdater.Stop();
            }
        }
    }
}
