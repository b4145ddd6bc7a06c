/*
 * Declares the user32 SendMessage imports and the TVITEM structure the three-state tree uses to
 * send messages to its native tree-view control.
 */
using System;
using System.Runtime.InteropServices;

namespace TreeViewThreeState {
    /// <summary>
    /// The user32 calls the three-state tree sends; its constants stay in the tree classes.
    /// </summary>
    internal static class NativeMethods {
        /// <summary>
        /// Field order and types mirror the native tree-view item structure, because the control
        /// reads it field by field when it is passed by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct TVITEM {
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
