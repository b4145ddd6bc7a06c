using System;
using System.ComponentModel;
using System.Diagnostics;

namespace backuper_client
{
    /// <summary>
    /// Opens a web page in the user's browser. Process.Start(url) does that on Windows; Mono 6.8
    /// on Linux throws Win32Exception ("Cannot find the specified file") for a URL instead of
    /// handing it to xdg-open, so xdg-open is then started directly.
    /// </summary>
    static class WebPage
    {
        public static void open(string url)
        {
            // No page configured (the URL keys are missing from the exe config): nothing to open.
            if (string.IsNullOrEmpty(url))
                return;
            try
            {
                Process.Start(url);
            }
            catch (Win32Exception)
            {
                ProcessStartInfo psi = new ProcessStartInfo("xdg-open", "\"" + url + "\"");
                psi.UseShellExecute = false;
                Process.Start(psi);
            }
        }
    }
}
