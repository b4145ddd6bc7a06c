using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;

namespace FileRestoreTree.IconHelper {
    /// <summary>
    /// Used to access system folder and file icons.
    /// </summary>
    /// <remarks>
    /// This class provides access to the icons associated with folders and files.
    /// </remarks>
    public class IconReader {




        /// <summary>
        /// Fills the arrays with up to nIcons large and small icon handles starting at iconIndex,
        /// and returns how many it extracted.
        /// </summary>
        [DllImport("Shell32.dll")]
        public static extern int ExtractIconEx(string libName, int iconIndex, IntPtr[] largeIcon, IntPtr[] smallIcon, int nIcons);

        /// <summary>
        /// Options to specify the size of icons to return.
        /// </summary>
        public enum IconSize {
            /// <summary>
            /// Specify large icon - 32 pixels by 32 pixels.
            /// </summary>
            Large = 0,
            /// <summary>
            /// Specify small icon - 16 pixels by 16 pixels.
            /// </summary>
            Small = 1
        }

        /// <summary>
        /// Options to specify whether folder icons should be
        /// open or closed.
        /// </summary>
        public enum FolderType {
            /// <summary>
            /// Specify open folder.
            /// </summary>
            Open = 0,
            /// <summary>
            /// Specify closed folder.
            /// </summary>
            Closed = 1
        }

        /// <summary>
        /// Returns an icon for a given file - indicated by the name parameter.
        /// </summary>
        /// <param name="name">Pathname for file.</param>
        /// <param name="size">Large or small</param>
        /// <param name="linkOverlay">Whether to include the link icon</param>
        /// <returns>System.Drawing.Icon</returns>
        public static Icon GetFileIcon(string name, IconSize size,
        bool linkOverlay) {
            Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
            // With SHGFI_USEFILEATTRIBUTES the file need not exist. The icon is chosen from the
            // name and the attributes passed, so a bare name such as "a.txt" works.
            uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

            // The flags are distinct bits, so += gives the same result as |.
            if (linkOverlay)
                flags += Shell32.SHGFI_LINKOVERLAY;

            /* Check the size specified for return. */
            if (IconSize.Small == size)
                flags += Shell32.SHGFI_SMALLICON;
            else
                flags += Shell32.SHGFI_LARGEICON;

            Shell32.SHGetFileInfo(name,
                Shell32.FILE_ATTRIBUTE_NORMAL,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
                flags);

            // Copy (clone) the returned icon to a new object, thus allowing us clean-up properly
            Icon icon = (Icon)Icon.FromHandle(shfi.hIcon).Clone();
            User32.DestroyIcon(shfi.hIcon);		// Cleanup
            return icon;
        }
        /// <summary>
        /// Used to access system folder icons.
        /// </summary>
        /// <param name="size">Specify large or small icons.</param>
        /// <param name="folderType">Specify open or closed FolderType.</param>
        /// <returns>System.Drawing.Icon</returns>
        public static Icon GetFolderIcon(IconSize size, FolderType folderType) {
            uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

            if (FolderType.Open == folderType)
                flags += Shell32.SHGFI_OPENICON;

            if (IconSize.Small == size)
                flags += Shell32.SHGFI_SMALLICON;
            else
                flags += Shell32.SHGFI_LARGEICON;
            // Get the folder icon
            Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
            // With SHGFI_USEFILEATTRIBUTES and FILE_ATTRIBUTE_DIRECTORY, the shell returns its
            // generic folder icon. The current directory serves only as a directory name.
            Shell32.SHGetFileInfo(Directory.GetCurrentDirectory(),
                Shell32.FILE_ATTRIBUTE_DIRECTORY,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
                flags);
            Icon icon_raw;
            try {
                icon_raw = (Icon)Icon.FromHandle(shfi.hIcon).Clone();
            }
            catch {
                // SystemIcons.Error is a shared instance; callers must not dispose it.
                return SystemIcons.Error;
            }
            Icon icon = (Icon)icon_raw.Clone();
            icon_raw.Dispose();
            User32.DestroyIcon(shfi.hIcon);		// Cleanup
            return icon;
        }
        /// <summary>
        /// Extracts one large and one small icon from shell32.dll at a fixed index and returns a
        /// clone of the small one; both native handles are destroyed.
        /// </summary>
        public static Icon DesktopIcon() {
            int numberIcons = 1;
            IntPtr[] iconsSmall = new IntPtr[numberIcons];
            IntPtr[] iconsLarge = new IntPtr[numberIcons];

            ExtractIconEx("shell32.dll", 34, iconsLarge, iconsSmall, numberIcons);

            Icon myIconLarge = Icon.FromHandle(iconsLarge[0]);
            Icon myIconSmall = (Icon)Icon.FromHandle(iconsSmall[0]).Clone();
            User32.DestroyIcon(iconsLarge[0]);
            User32.DestroyIcon(iconsSmall[0]);
            return myIconSmall;
        }
        /// <summary>
        /// Same as DesktopIcon, for a different shell32.dll index.
        /// </summary>
        public static Icon MyDocumentsIcon() {
            int numberIcons = 1;
            IntPtr[] iconsSmall = new IntPtr[numberIcons];
            IntPtr[] iconsLarge = new IntPtr[numberIcons];

            ExtractIconEx("shell32.dll", 126, iconsLarge, iconsSmall, numberIcons);

            Icon myIconLarge = Icon.FromHandle(iconsLarge[0]);
            Icon myIconSmall = (Icon)Icon.FromHandle(iconsSmall[0]).Clone();
            User32.DestroyIcon(iconsLarge[0]);
            User32.DestroyIcon(iconsSmall[0]);
            return myIconSmall;
        }
        /// <summary>
        /// Same as DesktopIcon, for a different shell32.dll index.
        /// </summary>
        public static Icon SearchIcon() {
            int numberIcons = 1;
            IntPtr[] iconsSmall = new IntPtr[numberIcons];
            IntPtr[] iconsLarge = new IntPtr[numberIcons];

            ExtractIconEx("shell32.dll", 22, iconsLarge, iconsSmall, numberIcons);

            Icon myIconLarge = Icon.FromHandle(iconsLarge[0]);
            Icon myIconSmall = (Icon)Icon.FromHandle(iconsSmall[0]).Clone();
            User32.DestroyIcon(iconsLarge[0]);
            User32.DestroyIcon(iconsSmall[0]);
            return myIconSmall;
        }
    }

    public class User32 {
        /// <summary>
        /// Returns nonzero on success.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int DestroyIcon(IntPtr hIcon);
    }

}
