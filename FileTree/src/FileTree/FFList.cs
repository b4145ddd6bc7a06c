using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace FileTree
{
    /// <summary>
    /// Holds the user's picks. dirs_List maps a folder path to whether its subfolders are included,
    /// files_List holds file paths, and parentOfSelectedDirs_List holds ancestors of picked
    /// folders.
    /// </summary>
    public class FFList
    {
        private String sciezka_dopliku_temp = "";
        
        public void wiadomosc(string str) 
        {

            MessageBox.Show(str);

        }
        
        /// <summary>The separators of a path: the backslash, and this system's own.</summary>
        internal static readonly char[] PathSeparators = { '\\', System.IO.Path.DirectorySeparatorChar };

        /// <summary>True for the folder itself and any path inside it, not for a sibling whose name
        /// only starts the same ("C:\ab" is not inside "C:\a").</summary>
        internal static bool JestWFolderze(string path, string folder)
        {
            return path.StartsWith(folder, StringComparison.Ordinal) && (path.Length == folder.Length
                || folder.LastIndexOfAny(PathSeparators) == folder.Length - 1 || Array.IndexOf(PathSeparators, path[folder.Length]) >= 0);
        }

        //Skladowe
        public Dictionary<string, bool> dirs_List = new Dictionary<string,bool>();
        public List<string> parentOfSelectedDirs_List = new List<string>();
        public List<string> files_List = new List<string>();
        //* Lista Plików

        //dodaje plik do listy
        public void ListaPlikow_DodajPlik(string fullfilepath) 
        {
            if (!files_List.Contains(fullfilepath))
            {
                files_List.Add(fullfilepath);
            }
            
        }

        public void UsunZListZawierajaceDysk(string drivePath) { 
            List<string> toRemoveDir = new List<string>();
            List<string> toRemoveFile = new List<string>();
            foreach (String dir in dirs_List.Keys) 
            {
                // Compares the first three characters, as in "C:\", against drivePath. A key
                // shorter than three characters throws ArgumentOutOfRangeException.
                if (dir.Substring(0, 3) == drivePath)
                {
                    toRemoveDir.Add(dir);
                }
            }
            // Removal happens after the loop because a Dictionary cannot be changed while it is
            // being enumerated.
            foreach (String toremove in toRemoveDir)
            {
                dirs_List.Remove(toremove);
            }
            
            foreach (String file in files_List)
            {
                if (file.Substring(0, 3) == drivePath)
                {
                    toRemoveFile.Add(file);
                }
            }
            foreach (String toremove in toRemoveFile)
            {
                files_List.Remove(toremove);
            }


        }

        // Lista Folderow * 
        //dodaje folder do listy
        public void ListaFolderow_DodajFolder(string fullpath, bool include_subfolders)
        {
           bool jest = false;
            foreach(KeyValuePair<string,bool> a in dirs_List)
            {
                // Only an identical path-and-flag entry counts as present; the same path with the
                // other flag falls through to the catch.
                if (a.Key == fullpath && a.Value == include_subfolders)
                {
                    jest = true;
                }
            }
            if (!jest)
            {
                try
                {
                    dirs_List.Add(fullpath, include_subfolders);
                }
                catch 
                {
                    // Add threw on a duplicate key, so the old entry is dropped and replaced,
                    // which switches the subfolder flag.
                    ListaFolderow_KasujFolder(fullpath);
                    dirs_List.Add(fullpath, include_subfolders);
                }
            }
        }
        //dodaje folder do Lista Folderów Nadrzędnych
        public void ListaFolderowNadrzednych_Dodaj(string fullpath)
        {
            try
            {
                // List.Add does not reject duplicates, so the same path can be stored more than
                // once.
                parentOfSelectedDirs_List.Add(fullpath);
            }
            catch { }

        }

        //sprawdza czy jest folder w Lista Folderów Nadrzędnych
        public bool ListaFolderowNadrzednych_SprawdzCzyJest(string fullpath) { 
            foreach (String i in parentOfSelectedDirs_List)
            {
                if (i == fullpath) 
                { 
                    return true; 
                }
            }
             return false;
        }

        //Kasuje folder z Lista Folderów Nadrzędnych
        public void ListaFolderowNadrzednych_Kasuj(string fullpath) { 
        try
            {
                // Remove deletes only the first match, so a duplicated path stays listed.
                parentOfSelectedDirs_List.Remove(fullpath);
            }
        catch
            { }
        }
        

        //sprawdza czy jest folder 
        public bool ListaFolderow_SprawdzCzyJest(string fullpath, Boolean i_s)
        {
            if (dirs_List.ContainsKey(fullpath))
            {
                if (dirs_List[fullpath] == i_s) return true;
                else return false;
            }
            return false;
        }

        public bool ListaFolderow_SprawdzCzyRodzicTrue(string fullpath) {
            // Builds fullpath and each ancestor. For example, "C:\a\b" yields "C:\a\b", "C:\a" and
            // "C:\". The path then counts as covered if any of these was added with subfolders
            // included.
            String[] rozbity = fullpath.Split(PathSeparators);
            String[] rodzice = new string[rozbity.Length];

            rodzice[0] = fullpath;
            String t="";
            for(int i=1;i<rozbity.Length;i++) 
            {
                t = rodzice[i - 1];
                rodzice[i] = t.Substring(0,t.LastIndexOfAny(PathSeparators));

                // Stripping the last separator from "C:\a" leaves "C:", so the backslash is put
                // back to match the stored drive root key.
                if (rodzice[i].Length < 3 && rodzice[i].Contains(":"))  rodzice[i] += '\\';
            }
            
            foreach (String fromtab in rodzice)
            {
                if (ListaFolderow_SprawdzCzyJest(fromtab, true))
                {
                    return true;
                }
            }

            return false;
        }
        
        //kasuje folder
        public void ListaFolderow_KasujFolder(string fullpath) 
        {
            dirs_List.Remove(fullpath);
            
        }

        public void Lista_Folderow_KasujZawierajace(String sciezka) 
        {
            List<string> toRem = new List<string>();
            foreach (KeyValuePair<string,bool> a in dirs_List)
            {
                // The folder and the folders inside it, so "C:\ab" stays when sciezka is "C:\a".
                if (JestWFolderze(a.Key, sciezka))
                {
                    toRem.Add(a.Key);
                }
            }
            foreach (String a in toRem)
            {
                dirs_List.Remove(a);
            }
        }

        //* Lista Plików

        //kasuje plik z listy
        public void ListaPlikow_KasujPlik(string fullfilepath) 
        {
            files_List.Remove(fullfilepath);
        }
        //kasuje pliki w folderze
        public void ListaPlikow_KasujPlikiZawierajace(string sciezka) 
        {
            // Passes the path to the RemoveAll predicate through a field, which makes this
            // non-reentrant.
            sciezka_dopliku_temp=sciezka;
            files_List.RemoveAll(ListaPlikow_KasujPlikiZawierajace_sprawdz);

        }
        //zlicza pliki w folderze
        public int ListaPlikow_ZliczPlikiWFolderze(string sciezka)
        {
            int ilosc = 0;
            foreach (String i in files_List)
            {
                // Counts only files directly in sciezka by comparing the text before the last
                // separator. A path with no separator throws. A drive root "C:\" is compared without
                // its separator, as "C:\f.txt" gives "C:".
                if (i.Remove(i.LastIndexOfAny(PathSeparators)) == sciezka.TrimEnd(PathSeparators))
                {
                    ilosc++;
                }
            }
            return ilosc;
        }

        //pomocnicza metoda usuwająca pliki w folderze
        private bool ListaPlikow_KasujPlikiZawierajace_sprawdz(string str)
        {
            // Files inside the folder at any depth, not those of a sibling whose name starts the same.
            if (JestWFolderze(str, sciezka_dopliku_temp))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //sprawdza czy jest plik - jak nie to false
        public bool ListaPlikow_SprawdzCzyJest(string fullfilepath) {
            if (files_List.Contains(fullfilepath))
            {

                return true;
            }
            else
            {
                return false;
            }
        
        }
       





    }
}
