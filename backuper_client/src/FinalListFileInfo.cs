/*
 * Holds one scanned file's full path, bare name, size in bytes and category, each behind a plain
 * get/set property.
 */
namespace backuper_client
{
    class FinalListFileInfo
    {
        string path;
        string fileName;
        long size;
        TaskWizardHelper.FileCategory category;

        /// <summary>
        /// In the fast pass TaskWizardHelper creates entries with Pozostale as a placeholder and
        /// overwrites Category once the name has been matched. The custom pass creates them with
        /// their final category.
        /// </summary>
        public FinalListFileInfo(string Path, string FileName, long Size, TaskWizardHelper.FileCategory Category)
        {
            path = Path;
            fileName = FileName;
            size = Size;
            category = Category;
        }

        public string Path
        {
            get 
            { 
                return path; 
            }
            set 
            { 
                path = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public long Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        public TaskWizardHelper.FileCategory Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }
    }
}
