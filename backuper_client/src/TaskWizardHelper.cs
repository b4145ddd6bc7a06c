/*
 * Scans the chosen directories and files on background threads, sorts each file into a category by
 * matching its name against preset wildcard lists, and totals the sizes per category. Constructing
 * an instance starts count_size at once. It builds the preset regexes and walks each recursively
 * marked directory depth first, filling dirs_temp and finalFileList. When custom filter strings
 * were given, it then runs a second pass on another thread that re-checks those directories and
 * files against custom include and exclude patterns. Callers poll CalculationIsDone and
 * CalculationWithCustomFilterIsDone before trusting the totals and lists, which the workers write
 * without locks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Text.RegularExpressions;

namespace backuper_client
{
    class TaskWizardHelper
    {
        /// <summary>
        /// Entries whose value is false are never walked by findallFast, so they never reach
        /// dirs_temp or the custom pass.
        /// </summary>
        Dictionary<string, bool> dirs; // lista wszystkich katalogow do wyslania (scieszka - rekurencja)
        List<string> files; // lista wszystkich plikow do wyslania

        /// <summary>
        /// Every file found by the fast pass, Systemowe ones included; count_size replaces it with
        /// the custom-filtered list when custom filters are set.
        /// </summary>
        List<FinalListFileInfo> finalFileList;
        /// <summary>
        /// The categories that FinalFileList keeps; while this is null, FinalFileList returns null.
        /// </summary>
        FileCategory[] finalFileList_Selected_Categories;

        /// <summary>
        /// Every directory the fast pass walked, in pre-order (each directory before its
        /// subdirectories); the custom pass filters only these.
        /// </summary>
        List<string> dirs_temp = new List<string>(); // lista wszystkich katalogow
        public List<FileCategory> EnabledPresetFilters = new List<FileCategory>();

        //ENUMS
        public enum FileCategory { Filmy, Muzyka, Fotki, Dokumenty, Archiwa, Pozostale, Systemowe, CustomFilter };

        /// <summary>
        /// Decides which root checkContent cuts from directory paths before matching.
        /// </summary>
        TaskPreset taskPreset;

        // zmienne do obliczania rozmiaru
        int files_Count;
        /// <summary>
        /// Includes the sizes of Systemowe files, although files_Count does not count those files.
        /// </summary>
        long size_all;
        long size_movies;
        long size_music;
        long size_images;
        long size_documents;
        long size_archives;
        long size_others;
        long size_WithCustomFilters;

        /// <summary>
        /// Set only at the very end of count_size, after any custom pass has finished and the final
        /// list has been swapped.
        /// </summary>
        bool calculationIsDone = false;
        bool calculationWithCustomFilterIsDone = false;
        Thread thread;
        Thread customFiltersThread;

        //FILTR
        string[] customFiltersTable;  

        //STRING z opisami katalogow (do filtrow)
        string desktopPath;
        string myDocsPath;

        //FILTR
        List<Regex>[] LCustomFilter;

        List<Regex> LFilmy = new List<Regex>();
        List<Regex> LMuzyka = new List<Regex>();
        List<Regex> LFotki = new List<Regex>();
        List<Regex> LDokumenty = new List<Regex>();
        List<Regex> LArchiwa = new List<Regex>();
        List<Regex> LPozostale = new List<Regex>();
        List<Regex> LSystemowe = new List<Regex>();

        /// <summary>
        /// Results of the custom pass; both stay null until count_custom_size first runs.
        /// </summary>
        List<string> dirs_temp_WithCustomFilter; // lista wszystkich katalogow
        List<FinalListFileInfo> finalFileList_WithCustomFilters;

        #region constructors
        /// <summary>
        /// Starts the scan immediately, so every argument must be ready. A non-null filtersTable
        /// also triggers the custom pass, using tp to decide how directory paths are cut.
        /// </summary>
        public TaskWizardHelper(Dictionary<string, bool> dirs_list, List<string> file_list, List<FileCategory> enabledPresetFilters, string[] filtersTable, TaskPreset tp)
        {
            dirs = dirs_list;
            files = file_list;
            EnabledPresetFilters = enabledPresetFilters;
            customFiltersTable = filtersTable;
            taskPreset = tp;

            desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            myDocsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            finalFileList = new List<FinalListFileInfo>();

            ThreadStart starter = new ThreadStart(count_size);
            thread = new Thread(starter);
            thread.Priority = ThreadPriority.AboveNormal;
            thread.Start();
        }

        /// <summary>
        /// Fast pass only: customFiltersTable stays null, so count_size never starts the custom
        /// pass, and EnabledPresetFilters keeps its empty initial list.
        /// </summary>
        public TaskWizardHelper(Dictionary<string, bool> dirs_list, List<string> file_list)
        {
            dirs = dirs_list;
            files = file_list;
            desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            myDocsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            
            finalFileList = new List<FinalListFileInfo>();

            ThreadStart starter = new ThreadStart(count_size);
            thread = new Thread(starter);
            thread.Priority = ThreadPriority.AboveNormal;
            thread.Start();
        }
        #endregion

        #region statusValues
        public long SizeOfAll
        {
            get { return size_all; }
        }

        public long SizeOfMovies
        {
            get { return size_movies; }
        }

        public long SizeOfMusic
        {
            get { return size_music; }
        }

        public long SizeOfDocuments
        {
            get { return size_documents; }
        }

        public long SizeOfPhotos
        {
            get { return size_images; }
        }

        public long SizeOfArchives
        {
            get { return size_archives; }
        }

        public long SizeOfOthers
        {
            get { return size_others; }
        }

        public int FilesCount
        {
            get { return files_Count; }
        }

        public bool CalculationIsDone
        {
            get { return calculationIsDone; }
        }

        public bool CalculationWithCustomFilterIsDone
        {
            get { return calculationWithCustomFilterIsDone; }
        }

        public long SizeOfAllWithCustomFilter
        {
            get { return size_WithCustomFilters; }
        }

        public FileCategory[] FinalFileList_Selected_Categories
        {
            get
            {
                try
                {
                    return finalFileList_Selected_Categories;
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                finalFileList_Selected_Categories = value;
            }
        }

        public List<string> FinalFileList
        {
            get
            {
                try
                {
                    // Builds a fresh list holding the paths of entries whose category is among the
                    // selected ones. The break stops at the first matching category, so a category
                    // listed twice does not add a path twice. Any exception during the walk yields
                    // null.
                    if (finalFileList_Selected_Categories != null)
                    {
                        List<string> tempStringList = new List<string>();
                        foreach (FinalListFileInfo flfi in finalFileList)
                        {
                            foreach (FileCategory tempFC in finalFileList_Selected_Categories)
                            {
                                if (tempFC == flfi.Category)
                                {
                                    tempStringList.Add(flfi.Path);
                                    break;
                                }
                            }
                        }
                        return tempStringList;
                    }
                    else
                    {
                        return null;
                    }
                }
                catch
                {
                    return null;
                }
            }
        }

        public List<string> FinalFileListWithCustomFilter
        {
            get
            {
                List<string> result = new List<string>();
                // Throws if count_custom_size has never run, because the list is then null; read
                // it after CalculationWithCustomFilterIsDone.
                foreach (FinalListFileInfo flfi in finalFileList_WithCustomFilters)
                {
                    result.Add(flfi.Path);
                }
                return result;
            }
        }
        #endregion

        #region public Methods

        public void ThreadKillRequest()
        {
            // Each worker is aborted and given up to one second to end; a worker still alive after
            // that is not waited for any longer.
            if ((thread != null) && thread.IsAlive)
            {
                thread.Abort();
                thread.Join(1000);
            }
            if ((customFiltersThread != null) && customFiltersThread.IsAlive)
            {
                customFiltersThread.Abort();
                customFiltersThread.Join(1000);
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Resets the custom results and starts count_custom_size_thread. filtersTable needs at
        /// least four entries, and exactly five for any patterns to be compiled (see buildFilters).
        /// </summary>
        public void count_custom_size(string[] filtersTable, TaskPreset tp)
        {
            taskPreset = tp;
            calculationWithCustomFilterIsDone = false;
            LCustomFilter = new List<Regex>[4];
            for (int i = 0; i < 4; i++)
            {
                LCustomFilter[i] = new List<Regex>();
            }
            dirs_temp_WithCustomFilter = new List<string>();
            finalFileList_WithCustomFilters = new List<FinalListFileInfo>();
            size_WithCustomFilters = 0;
            prepareCustomFilter(filtersTable);
            ThreadStart starter = new ThreadStart(count_custom_size_thread);
            customFiltersThread = new Thread(starter);
            customFiltersThread.Start();
        }

        private void prepareCustomFilter(string[] filtersTable)
        {
            // The copy keeps the caller's array length but takes only the first four entries, so
            // entry 4 stays null.
            customFiltersTable = new String[filtersTable.Length];
            for (int i = 0; i < 4; i++)
            {
                customFiltersTable[i] = filtersTable[i];
            }
            buildFilters();
        }

        private void count_custom_size_thread()
        {
            // Directories are filtered before files because findallfiles_WithCustomFilter reads
            // only the directories kept here.
            findalldirs_WithCustomFilter();
            findallfiles_WithCustomFilter();        

            //obliczanie rozmiaru i wszystkiego
            foreach (FinalListFileInfo flfi in finalFileList_WithCustomFilters)
            {
                size_WithCustomFilters += flfi.Size;
            }

            // Set after the size sum, so a poller that sees true also sees the final total.
            calculationWithCustomFilterIsDone = true;
        }

        #endregion

        #region private Methods
        private void count_size()
        {
            // The preset regexes must exist before any file is categorized; PrepareFilters appends
            // to the lists, so it runs once per instance.
            PrepareFilters();

            clearCalculations();
            findallFast();

            if (customFiltersTable != null)
            {
                count_custom_size(customFiltersTable, taskPreset);         

                // Waits here, checking every 100 ms, so that calculationIsDone is not set before
                // the custom list exists.
                do
                {
                    Thread.Sleep(100);
                }
                while (!calculationWithCustomFilterIsDone);
                // Switches the result to the custom-filtered entries, with CustomFilter as the
                // only selected category. FilesCount becomes the custom entry count, while the
                // size totals still come from the fast pass.
                finalFileList_Selected_Categories = new FileCategory[1];
                finalFileList_Selected_Categories[0] = FileCategory.CustomFilter;
                finalFileList = finalFileList_WithCustomFilters;
                files_Count = finalFileList.Count;
            }
            calculationIsDone = true;
        }

        private void clearCalculations()
        {
            files_Count = 0;
            size_all = 0;
            size_movies = 0;
            size_music = 0;
            size_images = 0;
            size_documents = 0;
            size_archives = 0;
            size_others = 0;
        }

        private void findallFast()
        {
            // TaskWizard.AddLocker is held while dirs and files are enumerated, so code taking the
            // same lock cannot change them mid-walk.
            lock (TaskWizard.AddLocker)
            {
                foreach (KeyValuePair<string, bool> dir in dirs)
                {
                    if (dir.Value) // jesli zaznaczony - z rekurencja
                    {
                        // Pre-order: the directory is recorded and its own files counted before
                        // its subdirectories are walked.
                        dirs_temp.Add(dir.Key);
                        fastFilesCalculateSize(dir.Key);
                        findsubdirsFast(dir.Key);
                    }
                }
            }

            lock (TaskWizard.AddLocker)
            {
                foreach (String filename in files)
                {
                    try
                    {
                        // A missing or unreadable file throws here or at Length and is skipped
                        // without logging, unlike files found inside directories.
                        FileInfo fileInfo = new FileInfo(filename);
                        FinalListFileInfo tempClass = new FinalListFileInfo(fileInfo.FullName, fileInfo.Name, fileInfo.Length, FileCategory.Pozostale);
                        calculateFileCategory(tempClass);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void fastFilesCalculateSize(String dirpath)
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(dirpath);
                // Lists only this directory's own files; findsubdirsFast handles subdirectories.
                // If the listing fails, the directory is skipped silently; a failure on one file
                // is logged and the remaining files continue.
                FileInfo[] dirFiles = dirInfo.GetFiles();
                if (dirFiles.Length > 0)
                {
                    foreach (FileInfo tempFi in dirFiles)
                    {
                        try
                        {

                            FinalListFileInfo tempClass = new FinalListFileInfo(tempFi.FullName, tempFi.Name, tempFi.Length, FileCategory.Pozostale);
                            calculateFileCategory(tempClass);
                        }
                        catch (Exception e)
                        {
                            ErrorLog.minorError(e.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void findsubdirsFast(String dirPath)
        {
            DirectoryInfo di = new DirectoryInfo(dirPath);
            try
            {
                // If listing subdirectories fails, the whole level below this directory is skipped
                // and the error is logged; recursion depth equals nesting depth.
                DirectoryInfo[] subdirs = di.GetDirectories();
                if (subdirs.Length > 0)
                {
                    foreach (DirectoryInfo tempDi in subdirs)
                    {
                        dirs_temp.Add(tempDi.FullName);
                        fastFilesCalculateSize(tempDi.FullName);
                        findsubdirsFast(tempDi.FullName);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.minorError(e.ToString());
            }
        }

        private void calculateFileCategory(FinalListFileInfo flfi)
        {
            // Every file first adds to size_all and files_Count; Systemowe then takes the count
            // back. Example: ten files with two Systemowe give FilesCount 8, while size_all still
            // holds all ten sizes.
            size_all += flfi.Size;
            files_Count++;
            // The category comes from the file name alone, via ReturnFileCategory.
            flfi.Category =  ReturnFileCategory(flfi.FileName);

            switch (flfi.Category)
            {
                case FileCategory.Filmy:
                    size_movies += flfi.Size;
                    flfi.Category = FileCategory.Filmy;
                    break;
                case FileCategory.Fotki:
                    size_images += flfi.Size;
                    flfi.Category = FileCategory.Fotki;
                    break;
                case FileCategory.Muzyka:
                    size_music += flfi.Size;
                    flfi.Category = FileCategory.Muzyka;
                    break;
                case FileCategory.Dokumenty:
                    size_documents += flfi.Size;
                    flfi.Category = FileCategory.Dokumenty;
                    break;
                case FileCategory.Archiwa:
                    size_archives += flfi.Size;
                    flfi.Category = FileCategory.Archiwa;
                    break;
                case FileCategory.Pozostale:
                    size_others += flfi.Size;
                    flfi.Category = FileCategory.Pozostale;
                    break;
                case FileCategory.Systemowe:
                    files_Count--;
                    flfi.Category = FileCategory.Systemowe;
                    break;
            }

            // Added whatever its category, so finalFileList also holds Systemowe files, which
            // FinalFileList drops unless Systemowe is selected.
            finalFileList.Add(flfi);
        }

        private void PrepareFilters() // STWORZENIE TABELI REGEXOW
        {
            string presetExpFilm = PresetFilterFileTypes.Ext_Filmy;
            string presetExpMuzyka = PresetFilterFileTypes.Ext_Muzyka;
            string presetExpFoto = PresetFilterFileTypes.Ext_Fotki;
            string presetExpDoc = PresetFilterFileTypes.Ext_Dokumenty;
            string presetExpArch = PresetFilterFileTypes.Ext_Archiwa;
            string presetExpSystem = PresetFilterFileTypes.Pliki_Systemowe;

            // Only dots and asterisks are translated, so an entry such as *.txt becomes .*\.txt.
            // Any other regex characters in the preset strings keep their regex meaning.
            presetExpFilm = presetExpFilm.Replace(".", @"\.");
            presetExpFilm = presetExpFilm.Replace("*", ".*");
            String[] tempArrFilm = presetExpFilm.Split(',');

            presetExpMuzyka = presetExpMuzyka.Replace(".", @"\.");
            presetExpMuzyka = presetExpMuzyka.Replace("*", ".*");
            String[] tempArrMuzyka = presetExpMuzyka.Split(',');

            presetExpFoto = presetExpFoto.Replace(".", @"\.");
            presetExpFoto = presetExpFoto.Replace("*", ".*");
            String[] tempArrFoto = presetExpFoto.Split(',');

            presetExpDoc = presetExpDoc.Replace(".", @"\.");
            presetExpDoc = presetExpDoc.Replace("*", ".*");
            String[] tempArrDoc = presetExpDoc.Split(',');

            presetExpArch = presetExpArch.Replace(".", @"\.");
            presetExpArch = presetExpArch.Replace("*", ".*");
            String[] tempArrArch = presetExpArch.Split(',');

            presetExpSystem = presetExpSystem.Replace(".", @"\.");
            presetExpSystem = presetExpSystem.Replace("*", ".*");
            String[] tempArrSystem = presetExpSystem.Split(',');

            foreach (String s in tempArrFilm)
            {
                if (s.Length != 0)
                {
                    // Each entry is trimmed, anchored at both ends and matched case-insensitively;
                    // empty entries are skipped.
                    LFilmy.Add(new Regex(String.Format("^{0}$", s.Trim()), RegexOptions.IgnoreCase | RegexOptions.Compiled));
                }
            }

            foreach (String s in tempArrMuzyka)
            {
                if (s.Length != 0)
                {
                    LMuzyka.Add(new Regex(String.Format("^{0}$", s.Trim()), RegexOptions.IgnoreCase | RegexOptions.Compiled));
                }
            }

            foreach (String s in tempArrFoto)
            {
                if (s.Length != 0)
                {
                    LFotki.Add(new Regex(String.Format("^{0}$", s.Trim()), RegexOptions.IgnoreCase | RegexOptions.Compiled));
                }
            }

            foreach (String s in tempArrDoc)
            {
                if (s.Length != 0)
                {
                    LDokumenty.Add(new Regex(String.Format("^{0}$", s.Trim()), RegexOptions.IgnoreCase | RegexOptions.Compiled));
                }
            }

            foreach (String s in tempArrArch)
            {
                if (s.Length != 0)
                {
                    LArchiwa.Add(new Regex(String.Format("^{0}$", s.Trim()), RegexOptions.IgnoreCase | RegexOptions.Compiled));
                }
            }

            foreach (String s in tempArrSystem)
            {
                if (s.Length != 0)
                {
                    LSystemowe.Add(new Regex(String.Format("^{0}$", s.Trim()), RegexOptions.IgnoreCase | RegexOptions.Compiled));
                }
            }


        }

        /// <summary>
        /// Lists are tried in a fixed order (Filmy, Muzyka, Fotki, Dokumenty, Archiwa, then
        /// Systemowe) and the first match wins, so a name matching two lists gets the earlier
        /// category. No match gives Pozostale, and CustomFilter is never returned.
        /// </summary>
        private FileCategory ReturnFileCategory(String fname) // zwraca kategorie filtru do ktorego sie pliko dopasowal
        {
            foreach (Regex regEx in LFilmy)
            {
                if (regEx.IsMatch(fname))
                {
                    return FileCategory.Filmy;
                }
            }

            foreach (Regex regEx in LMuzyka)
            {
                if (regEx.IsMatch(fname))
                {
                    return FileCategory.Muzyka;
                }
            }

            foreach (Regex regEx in LFotki)
            {
                if (regEx.IsMatch(fname))
                {
                    return FileCategory.Fotki;
                }
            }

            foreach (Regex regEx in LDokumenty)
            {
                if (regEx.IsMatch(fname))
                {
                    return FileCategory.Dokumenty;
                }
            }

            foreach (Regex regEx in LArchiwa)
            {
                if (regEx.IsMatch(fname))
                {
                    return FileCategory.Archiwa;
                }
            }

            foreach (Regex regEx in LSystemowe)
            {
                if (regEx.IsMatch(fname))
                {
                    return FileCategory.Systemowe;
                }
            }

            return FileCategory.Pozostale;
        }
        #endregion

        #region private CustomFilterMethods
        private void buildFilters()
        {
            // Unless the table has exactly five entries, no custom regexes are built, so the file
            // and directory include checks never match.
            if (customFiltersTable.Length != 5)
            {
                return;
            }

            // Entries 0 to 3 are compiled into LCustomFilter of the same index; checkContent reads
            // 0 and 2 for files and 1 for directories.
            for (int i = 0; i < 4; i++)
            {
                if ((customFiltersTable[i] != null) && (customFiltersTable[i] != ""))
                {
                    String filter = customFiltersTable[i];
                    // Backslashes are doubled before other replacements add new ones, and the dot
                    // is escaped before * becomes .*, so *.log ends as .*\.log.
                    filter = filter.Replace(@"\", @"\\");
                    filter = filter.Replace(".", @"\.");
                    filter = filter.Replace("*", ".*");
                    filter = filter.Replace("[", @"\[");
                    filter = filter.Replace("_", @"[_]");
                    filter = filter.Replace("{", @"\{");
                    filter = filter.Replace("(", @"\(");
                    filter = filter.Replace(")", @"\)");
                    filter = filter.Replace("^", @"\^");
                    filter = filter.Replace("$", @"\$");
                    filter = filter.Replace("#", @"\#");

                    String[] tempArr = filter.Split(',');

                    foreach (String s in tempArr)
                    {
                        // When any preset category is enabled, a bare * in the file include list
                        // (now .*) is dropped. It would make checkFile return Include for every
                        // file name not excluded, and so keep files of every category regardless
                        // of the preset choice.
                        if (!((i == 0) && (EnabledPresetFilters.Count > 0) && (s.Trim() == ".*")))
                        {
                            if (s.Length != 0)
                            {
                                string customFilter = '^' + s.Trim() + '$';
                                LCustomFilter[i].Add(new Regex(customFilter, RegexOptions.IgnoreCase | RegexOptions.Compiled));
                            }
                        }
                    }
                }
            }
        }

        private void findalldirs_WithCustomFilter()
        {
            // A directory is kept only when checkDir says Include, and each directory in dirs_temp
            // is judged on its own path. A subdirectory therefore needs its own match: pattern
            // Photos keeps Photos but not Photos\2020, while Photos* keeps both.
            foreach (String tempDir in dirs_temp)
            {
                if (checkDir(tempDir))
                {
                    dirs_temp_WithCustomFilter.Add(tempDir);
                }
            }
        }

        private void findallfiles_WithCustomFilter()
        {
            foreach (String temppath in dirs_temp_WithCustomFilter)
            {
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(temppath);
                    // Only this directory's own files; its subdirectories are separate entries in
                    // the kept list.
                    FileInfo[] dirFiles = dirInfo.GetFiles();
                    if (dirFiles.Length > 0)
                    {
                        foreach (FileInfo tempFi in dirFiles)
                        {
                            try
                            {
                                FileCategory currentCategory =  ReturnFileCategory(tempFi.Name);
                                bool presetAllow = EnabledPresetFilters.Contains(currentCategory);
                                FilterResult currentFR = checkFile(tempFi.FullName);
                                // A file is kept when its preset category is enabled and no
                                // exclude pattern matches, or when a custom include pattern
                                // matches. Because checkContent lets an exclude override an
                                // include, Include already means not excluded. Example: with only
                                // Muzyka enabled, a music file is kept unless excluded, and any
                                // other file only if an include pattern matches it.
                                if (((presetAllow) && (currentFR != FilterResult.Exclude)) || currentFR == FilterResult.Include)
                                {
                                    // The stored category is the preset one, never CustomFilter.
                                    FinalListFileInfo tempClass = new FinalListFileInfo(tempFi.FullName, tempFi.Name, tempFi.Length, currentCategory);
                                    finalFileList_WithCustomFilters.Add(tempClass);
                                }
                            }
                            catch
                            {
                                // gdy cos pojdzie nie tak z kategoria, filtrem itp to ignorujemy taki plik!
                            }
                        }
                    }
                }
                catch
                {
                    // gdy cos pojdzie nie tak - ignorujemy dany katalog
                }
            }

            // Individually chosen files are judged by the same rule, but never against the
            // directory filters.
            foreach (String temppath in files)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(temppath);
                    try
                    {
                        FileCategory currentCategory = ReturnFileCategory(fileInfo.Name);
                        bool presetAllow = EnabledPresetFilters.Contains(currentCategory);
                        FilterResult currentFR = checkFile(fileInfo.FullName);
                        if (((presetAllow) && (currentFR != FilterResult.Exclude)) || currentFR == FilterResult.Include)
                        {
                            FinalListFileInfo tempClass = new FinalListFileInfo(fileInfo.FullName, fileInfo.Name, fileInfo.Length, currentCategory);
                            finalFileList_WithCustomFilters.Add(tempClass);
                        }
                    }
                    catch
                    {
                        // gdy cos pojdzie nie tak z kategoria, filtrem itp to ignorujemy taki plik!
                    }
                }
                catch
                {
                    // gdy cos pojdzie nie tak - ignorujemy dany plik
                }
            }
        }

        private FilterResult checkFile(string fileName)
        {
            return checkContent(0, fileName);
        }

        /// <summary>
        /// Exclude and None both give false, so a directory with no matching include pattern is
        /// dropped.
        /// </summary>
        private bool checkDir(string dirName)
        {
            return checkContent(1, dirName) == FilterResult.Include;
        }

        private FilterResult checkContent(int index, string fileName)
        {
            string tempFileName = fileName;
            // For directories, the preset root is cut off so that patterns match paths relative to
            // it. The root itself becomes the empty string, and the +1 drops the separator after
            // the root. Example: root D:\Root and path D:\Root\Work\Old give Work\Old. Under the
            // Desktop and myDocs presets, every path is expected to lie under that root.
            if (index == 1)
            {
                if (taskPreset == TaskPreset.Desktop)
                {
                    if (tempFileName == desktopPath)
                    {
                        tempFileName = "";
                    }
                    else
                    {
                        tempFileName = tempFileName.Substring(desktopPath.Length + 1);
                        if (tempFileName.Contains("developer"))
                        {
                            System.Console.WriteLine("");
                        }
                    }
                }
                else if (taskPreset == TaskPreset.myDocs)
                {
                    if (tempFileName == myDocsPath)
                    {
                        tempFileName = "";
                    }
                    else
                    {
                        tempFileName = tempFileName.Substring(myDocsPath.Length + 1);
                    }
                }
                else if (taskPreset == TaskPreset.Mixed)
                {
                    // Mixed: paths under the desktop root are cut by that root, and every other
                    // path is assumed to lie under the documents root.
                    if (tempFileName.StartsWith(desktopPath))
                    {
                        if (tempFileName == desktopPath)
                        {
                            tempFileName = "";
                        }
                        else
                        {
                            tempFileName = tempFileName.Substring(desktopPath.Length + 1);
                        }
                    }
                    else if (tempFileName == myDocsPath)
                    {
                        tempFileName = "";
                    }
                    else
                    {
                        tempFileName = tempFileName.Substring(myDocsPath.Length + 1);
                    }
                }
            }

            bool hasIncludeFilter = false;
            if (index == 1)
            {
                foreach (Regex exp in LCustomFilter[index])
                {
                    // A regex may match either the whole relative path or only its last segment,
                    // the part after the last / or \. For the empty root path, LastIndexOfAny
                    // gives -1, so the whole string is used.
                    if (exp.IsMatch(tempFileName) || exp.IsMatch(tempFileName.Substring(tempFileName.LastIndexOfAny(new Char[] { '/', '\\' }) + 1)))
                    {
                        hasIncludeFilter = true;
                    }
                }

                tempFileName = tempFileName.Replace(Path.DirectorySeparatorChar, '\\');   // "\name\" segments on every platform
                // A path cut relative to the preset root gets a leading backslash, so its first
                // segment can match too.
                if (!tempFileName.StartsWith(@"\"))
                {
                    tempFileName = @"\" + tempFileName;
                }
                // Directory excludes come from the raw entry-3 string rather than a regex. Each
                // entry is trimmed of spaces and asterisks, wrapped in backslashes and searched
                // for as a whole path segment. Example: Work\Temp\Old becomes \Work\Temp\Old\ and
                // entry *Temp* becomes \Temp\, so that directory and all below it are excluded.
                // Contains compares ordinally and case-sensitively, unlike the regex checks.
                String[] dirsToExclude = customFiltersTable[3].Split(',');
                foreach (String dir in dirsToExclude)
                {
                    // The trailing backslash lets the last segment match as well; it is appended
                    // only once, on the first entry.
                    if (!tempFileName.EndsWith(@"\"))
                    {
                        tempFileName += @"\";
                    }
                    String tempDir = @"\" + dir.Trim().Trim('*') + @"\";
                    if (tempFileName.Contains(tempDir))
                    {
                        // Returning here makes an exclude win even after an include match.
                        return FilterResult.Exclude;
                    }
                }
            }
            else
            {
                // Files are checked by their full path, so a pattern can match the whole path or
                // just the file name.
                foreach (Regex exp in LCustomFilter[index])
                {
                    if (exp.IsMatch(tempFileName) || exp.IsMatch(tempFileName.Substring(tempFileName.LastIndexOfAny(new Char[] { '/', '\\' }) + 1)))
                    {
                        hasIncludeFilter = true;
                    }
                }

                // Exclude patterns from slot 2 override any include match found above.
                foreach (Regex exp in LCustomFilter[index + 2])
                {
                    if (exp.IsMatch(tempFileName) || exp.IsMatch(tempFileName.Substring(tempFileName.LastIndexOfAny(new Char[] { '/', '\\' }) + 1)))
                    {
                        return FilterResult.Exclude;
                    }
                }
            }

            // None means no pattern matched either way; findallfiles_WithCustomFilter then relies
            // on the preset category alone.
            if (hasIncludeFilter)
            {
                return FilterResult.Include;
            }
            return FilterResult.None;

        }
        #endregion
    }
}
