/*
 * Holds the tree-view message numbers and masks, the two SendMessage overloads and the TVITEM
 * structure. The three-state tree uses them to attach a state image list and to set the state
 * image of each item.
 */
using System;
using System.Runtime.InteropServices;

namespace TreeViewThreeState
{
    /// <summary>
    /// The user32 tree-view messages and constants the three-state tree sends.
    /// </summary>
    internal static class NativeMethods
    {
        public const int TVM_SETIMAGELIST = 0x1109;
        public const int TVSIL_STATE = 2;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        /// <summary>
        /// Marks the bits of TVITEM.state that hold the state image index; putting it in stateMask
        /// limits a TVM_SETITEM change to those bits.
        /// </summary>
        public const int TVIS_STATEIMAGEMASK = 0xF000;
        public const int TVM_SETITEM = 0x110D;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref TVITEM lParam);
    }
}
