/*
 * Produces managed Icon objects from the Windows shell, either for a file name or folder state
 * through SHGetFileInfo, or by index from a system icon file through ExtractIconEx. Every method
 * follows the same pattern: obtain native handles, clone the wanted one into a managed Icon, then
 * release the native handles with User32.DestroyIcon. The icons handed back do not depend on those
 * freed handles, and callers can dispose of them on their own.
 */
namespace IconHelper
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;

    public class IconReader
    {
        public enum FolderType
        {
            Open,
            Closed
        }

        /// <summary>
        /// Large is 0 and Small is 1; GetFileIcon and GetFolderIcon add (uint)Large to the flags,
        /// which adds 0 and so matches SHGFI_LARGEICON.
        /// </summary>
        public enum IconSize
        {
            Large,
            Small
        }

        /// <summary>
        /// Copies up to nIcons handles, starting at iconIndex in libName, into the two arrays; each
        /// returned handle has to be released with DestroyIcon.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "ExtractIconEx")]
        public static extern int ExtractIconEx(string libName, int iconIndex, IntPtr[] largeIcon, IntPtr[] smallIcon, int nIcons);

        public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
        {
            Icon icon;
            try
            {
                Shell32.SHFILEINFO psfi = new Shell32.SHFILEINFO();
                // 0x110 is SHGFI_ICON plus SHGFI_USEFILEATTRIBUTES from Shell32, and the other
                // flags are added to it; a small icon with a link overlay gives 0x110 + 0x8000 + 1
                // = 0x8111.
                uint uFlags = 0x110;
                if (linkOverlay)
                {
                    uFlags += Shell32.SHGFI_LINKOVERLAY;
                }
                if (IconSize.Small == size)
                {
                    uFlags += Shell32.SHGFI_SMALLICON;
                }
                else
                {
                    uFlags += (uint) size;
                }
                // Passing the struct size lets the native call fill psfi, and on return psfi.hIcon
                // holds the icon handle used below.
                Shell32.SHGetFileInfo(name, 0x80, ref psfi, (uint) Marshal.SizeOf(psfi), uFlags);
                // The clone has to be taken first, because the handle from FromHandle is freed on
                // the next line and only the clone is kept.
                icon = (Icon) Icon.FromHandle(psfi.hIcon).Clone();
                User32.DestroyIcon(psfi.hIcon);
            }
            catch (Win32Exception)
            {
                // On failure, ten icons are read from the start of shell32.dll and a clone of the
                // small one at index 4 is returned. All twenty handles are destroyed here.
                int iconCount = 10;
                IntPtr[] largeIcon = new IntPtr[iconCount];
                IntPtr[] smallIcon = new IntPtr[iconCount];
                ExtractIconEx("shell32.dll", 0, largeIcon, smallIcon, iconCount);
                Icon large = Icon.FromHandle(largeIcon[4]);
                icon = (Icon) Icon.FromHandle(smallIcon[4]).Clone();
                for (int i = 0; i < iconCount; i++)
                {
                    User32.DestroyIcon(largeIcon[i]);
                    User32.DestroyIcon(smallIcon[i]);
                }
            }
            return icon;
        }

        public static Icon GetFolderIcon(IconSize size, FolderType folderType)
        {
            // Uses the same base flags as GetFileIcon; a small open folder gives 0x110 + 2 + 1 =
            // 0x113, and a large closed one stays at 0x110.
            uint uFlags = 0x110;
            if (folderType == FolderType.Open)
            {
                uFlags += Shell32.SHGFI_OPENICON;
            }
            if (IconSize.Small == size)
            {
                uFlags += Shell32.SHGFI_SMALLICON;
            }
            else
            {
                uFlags += (uint) size;
            }
            Shell32.SHFILEINFO psfi = new Shell32.SHFILEINFO();
            Shell32.SHGetFileInfo(Environment.CurrentDirectory, 0x10, ref psfi, (uint) Marshal.SizeOf(psfi), uFlags);
            Icon icon = (Icon) Icon.FromHandle(psfi.hIcon).Clone();
            User32.DestroyIcon(psfi.hIcon);
            return icon;
        }

        public static Icon FolderSearchIcon()
        {
            // Asks for a single icon at index 0x2d; both size slots are filled, and both handles
            // are destroyed once the large one has been cloned.
            IntPtr[] largeIcon = new IntPtr[1];
            IntPtr[] smallIcon = new IntPtr[1];
            ExtractIconEx("shell32.dll", 0x2d, largeIcon, smallIcon, 1);
            Icon large = Icon.FromHandle(largeIcon[0]);
            Icon small = Icon.FromHandle(smallIcon[0]);
            Icon icon = (Icon) large.Clone();
            User32.DestroyIcon(largeIcon[0]);
            User32.DestroyIcon(smallIcon[0]);
            return icon;
        }

        public static Icon DateTimeIcon()
        {
            // Follows the same single-icon pattern as FolderSearchIcon, but reads index 0 of
            // timedate.cpl.
            IntPtr[] largeIcon = new IntPtr[1];
            IntPtr[] smallIcon = new IntPtr[1];
            ExtractIconEx("timedate.cpl", 0, largeIcon, smallIcon, 1);
            Icon large = Icon.FromHandle(largeIcon[0]);
            Icon small = Icon.FromHandle(smallIcon[0]);
            Icon icon = (Icon) large.Clone();
            User32.DestroyIcon(largeIcon[0]);
            User32.DestroyIcon(smallIcon[0]);
            return icon;
        }

        public static Icon DesktopIcon()
        {
            // DesktopIcon and DesktopIconLarge read the same index 0x22 and differ only in whether
            // the small or the large clone is returned.
            IntPtr[] largeIcon = new IntPtr[1];
            IntPtr[] smallIcon = new IntPtr[1];
            ExtractIconEx("shell32.dll", 0x22, largeIcon, smallIcon, 1);
            Icon large = Icon.FromHandle(largeIcon[0]);
            Icon small = Icon.FromHandle(smallIcon[0]);
            Icon icon = (Icon) small.Clone();
            User32.DestroyIcon(largeIcon[0]);
            User32.DestroyIcon(smallIcon[0]);
            return icon;
        }

        public static Icon DesktopIconLarge()
        {
            IntPtr[] largeIcon = new IntPtr[1];
            IntPtr[] smallIcon = new IntPtr[1];
            ExtractIconEx("shell32.dll", 0x22, largeIcon, smallIcon, 1);
            Icon large = Icon.FromHandle(largeIcon[0]);
            Icon small = Icon.FromHandle(smallIcon[0]);
            Icon icon = (Icon) large.Clone();
            User32.DestroyIcon(largeIcon[0]);
            User32.DestroyIcon(smallIcon[0]);
            return icon;
        }

        public static Icon MyDocumentsIcon()
        {
            // Reads the same index as MyDocumentsIconLarge, but this one returns the small clone.
            IntPtr[] largeIcon = new IntPtr[1];
            IntPtr[] smallIcon = new IntPtr[1];
            ExtractIconEx("shell32.dll", 0x7e, largeIcon, smallIcon, 1);
            Icon large = Icon.FromHandle(largeIcon[0]);
            Icon small = Icon.FromHandle(smallIcon[0]);
            Icon icon = (Icon) small.Clone();
            User32.DestroyIcon(largeIcon[0]);
            User32.DestroyIcon(smallIcon[0]);
            return icon;
        }

        public static Icon AppSettingsIcon()
        {
            // Returns the large clone of the icon at index 0x45 in shell32.dll.
            IntPtr[] largeIcon = new IntPtr[1];
            IntPtr[] smallIcon = new IntPtr[1];
            ExtractIconEx("shell32.dll", 0x45, largeIcon, smallIcon, 1);
            Icon large = Icon.FromHandle(largeIcon[0]);
            Icon small = Icon.FromHandle(smallIcon[0]);
            Icon icon = (Icon) large.Clone();
            User32.DestroyIcon(largeIcon[0]);
            User32.DestroyIcon(smallIcon[0]);
            return icon;
        }

        public static Icon MyDocumentsIconLarge()
        {
            IntPtr[] largeIcon = new IntPtr[1];
            IntPtr[] smallIcon = new IntPtr[1];
            ExtractIconEx("shell32.dll", 0x7e, largeIcon, smallIcon, 1);
            Icon large = Icon.FromHandle(largeIcon[0]);
            Icon small = Icon.FromHandle(smallIcon[0]);
            Icon icon = (Icon) large.Clone();
            User32.DestroyIcon(largeIcon[0]);
            User32.DestroyIcon(smallIcon[0]);
            return icon;
        }
    }
}
