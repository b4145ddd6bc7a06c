using System;
using System.Drawing;
using SHFILEINFO = IconHelper.Shell32.SHFILEINFO;


namespace FileTree
{
    /// <summary>
    /// Helper that reads the icon associated with a file.
    /// </summary>
    public class NewIconHelper
    {
        Icon Ico;
        IntPtr hImgSmall;

        /// <summary>
        /// Returns the icon the shell associates with the file; the other fields of this class are
        /// not read by this method.
        /// </summary>
        public Icon GetFileIcon(string filePath)
        {
           return Icon.ExtractAssociatedIcon(filePath);
        }

        private SHFILEINFO shinfo;
    }
    
}
