using System;
using System.Linq;
using System.Runtime.InteropServices;
using SHFILEINFO = IconHelper.Shell32.SHFILEINFO;


namespace FileTree
{
    /// <summary>
    /// Imports libary from win32 api
    /// </summary>
    class Win32
    {
        /// <summary>
        /// Gets the icon handle
        /// </summary>
        public const uint SHGFI_ICON = 0x000000100;     // get icon

        /// <summary>
        /// Gets a large icon of size 32
        /// </summary>
        public const uint SHGFI_LARGEICON = 0x000000000;    // get large icon

        /// <summary>
        /// Gets a small icon of size 16
        /// </summary>
        public const uint SHGFI_SMALLICON = 0x000000001;    // get small icon


        /// <summary>
        /// Gets the handler of SHFILEINFO.
        /// </summary>
        /// <param name="pszPath">path to file</param>
        /// <param name="dwFileAttributes">the file attribug we want, one of: FILE_ATTRIBUTE_NORMAL or FILE_ATTRIBUTE_DIRECTORY </param>
        /// <param name="psfi"> return param, structure SHFILEINFO  </param>
        /// <param name="cbSizeFileInfo">bytes in size of SHFileInfo-structure</param>
        /// <param name="uFlags">indicator to what kind of icon we want, one or more of: SHGFI_LARGEICON(32x32) or SHGFI_SMALLICON(16x16) and SHGFI_ICON(handler)</param>
        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
        


    }
}
