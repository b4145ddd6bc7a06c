using System;
using System.IO;

namespace backuper_client
{
    /// <summary>
    /// Appends the program's own errors, one line each with the time, to error.log in the
    /// application data folder. Never throws.
    /// </summary>
    static class ErrorLog
    {
        private const string FileName = "error.log";
        private static readonly object sync = new object();

        public static void minorError(string msg)
        {
            write(msg);
        }

        public static void errorCaught(Exception ex)
        {
            write(ex == null ? "(null exception)" : ex.ToString());
        }

        private static void write(string msg)
        {
            try
            {
                string dir;
                try
                {
                    dir = Config.Cfg.AppDataDir;
                }
                catch
                {
                    dir = Path.GetTempPath();
                }
                lock (sync)
                {
                    File.AppendAllText(Path.Combine(dir, FileName),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg + Environment.NewLine);
                }
            }
            catch
            {
                // the error log must never fail its caller
            }
        }
    }
}
