using System;
using System.Runtime.InteropServices;

namespace IconHelper
{
	public class Shell32
	{
		/// <summary>
		/// 0x104 is 260, the native MAX_PATH and fixed buffer length for szDisplayName, which must
		/// match the native struct layout.
		/// </summary>
		public const int MAX_PATH = 0x104;
		public const uint SHGFI_ICON = 0x0000000100;     // get icon
		public const uint SHGFI_DISPLAYNAME = 0x0000000200;     // get display name
		public const uint SHGFI_TYPENAME = 0x0000000400;     // get type name
		public const uint SHGFI_ATTRIBUTES = 0x0000000800;     // get attributes
		public const uint SHGFI_ICONLOCATION = 0x0000001000;     // get icon location
		public const uint SHGFI_EXETYPE = 0x0000002000;     // return exe type
		public const uint SHGFI_SYSICONINDEX = 0x0000004000;     // get system icon index
		public const uint SHGFI_LINKOVERLAY = 0x0000008000;     // put a link overlay on icon
		public const uint SHGFI_SELECTED = 0x0000010000;     // show icon in selected state
		public const uint SHGFI_ATTR_SPECIFIED = 0x0000020000;     // get only specified attributes
		/// <summary>
		/// Large size is the absence of SHGFI_SMALLICON, so this flag is zero.
		/// </summary>
		public const uint SHGFI_LARGEICON = 0x0000000000;     // get large icon
		public const uint SHGFI_SMALLICON = 0x0000000001;     // get small icon
		public const uint SHGFI_OPENICON = 0x0000000002;     // get open icon
		public const uint SHGFI_SHELLICONSIZE = 0x0000000004;     // get shell size icon
		public const uint SHGFI_PIDL = 0x0000000008;     // pszPath is a pidl
		/// <summary>
		/// With this flag, SHGetFileInfo uses dwFileAttributes and does not touch the disk, so the
		/// path need not exist.
		/// </summary>
		public const uint SHGFI_USEFILEATTRIBUTES = 0x0000000010;     // use passed dwFileAttribute
		
		/// <summary>
		/// Field order and the fixed string sizes of 260 and 80 must match the native SHFILEINFO
		/// layout for Marshal.SizeOf and the call to work.
		/// </summary>
		public struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=MAX_PATH)]
			public string szDisplayName;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=80)]
			public string szTypeName;
		};

		[DllImport("Shell32.dll", EntryPoint="SHGetFileInfo")]
		public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
	}
}
