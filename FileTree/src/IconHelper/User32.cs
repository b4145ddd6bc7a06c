/*
 * Declares the native DestroyIcon call that IconReader uses to free icon handles.
 */
namespace IconHelper
{
    using System;
    using System.Runtime.InteropServices;

    public class User32
    {
        [DllImport("User32.dll", EntryPoint="DestroyIcon")]
        public static extern int DestroyIcon(IntPtr hIcon);
    }
}
