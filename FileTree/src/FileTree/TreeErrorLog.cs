/*
 * Keeps a plain text log in an Auto-Backup folder under the roaming application data folder.
 * Building an instance calls StartLog, which creates the folder if needed, shortens an oversized
 * log to its newest part and appends a timestamped header line. WriteToLog then appends one line
 * per message. Every file error is caught and dropped, so logging never throws to the caller.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace FileTree
{
    class TreeErrorLog
    {
        private static string filePath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Auto-Backup\TreeLog.txt";
        private Boolean debug = true;
        /// <summary>
        /// Static initializers run in textual order, so filePath must stay declared above this
        /// line; the result is everything before the last backslash, which is the Auto-Backup
        /// folder.
        /// </summary>
        private static string fileDirPath = filePath.Substring(0,filePath.LastIndexOf('\\'));
        /// <summary>
        /// Both the size that triggers trimming and the number of bytes kept afterwards.
        /// </summary>
        private long maxLenght = 1048576; // testar med 1024*1024

		public TreeErrorLog()
		{
			if (debug) StartLog();
        }

        public static string FileName { get { return filePath; } }

        private void StartLog()
        {
            if(debug){
            try
            {
                if (!System.IO.Directory.Exists(fileDirPath))
                {
                    System.IO.Directory.CreateDirectory(fileDirPath);
                }
                else
                {
                    
                    // check length
                    if (System.IO.File.Exists(filePath))
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(filePath);
                        // The length is only checked when the folder already existed, since a
                        // newly created folder holds no log.
                        if (fi.Length > maxLenght) 
                        {
                            try
                            {
                                System.IO.FileStream fsr = new System.IO.FileStream(filePath, System.IO.FileMode.Open
                                    , System.IO.FileAccess.Read, System.IO.FileShare.Read);
                                
                                byte[] newData = new byte[fsr.Length];
                                fsr.Read(newData, 0, checked((int) fsr.Length));
                                fsr.Close();
                                System.IO.File.Delete(filePath);
                                System.IO.FileStream fsw = new System.IO.FileStream(filePath, System.IO.FileMode.Create
                                    , System.IO.FileAccess.Write, System.IO.FileShare.None);
                                // Keeps only the newest maxLenght bytes. For example, a
                                // 1,500,000-byte file is written from offset 451,424 for 1,048,576
                                // bytes.
                                fsw.Write(newData, newData.Length - (int) maxLenght, (int) maxLenght);
                                fsw.Flush();
                                fsw.Close();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                }
                // A header with the full UTC date and time marks each new instance.
                System.IO.StreamWriter SW = new System.IO.StreamWriter(filePath, true, Encoding.UTF8);
                SW.WriteLine("========== " + DateTime.UtcNow.ToString() + " ==========>");
                SW.Close();

            }
            catch
            {
            }
            }
        }
        public void WriteToLog(string msg)
        {
            if (debug)
            {
                try
                {
                    System.IO.StreamWriter SW = new System.IO.StreamWriter(filePath, true, Encoding.UTF8);
                    // Entries carry only the UTC time of day, so their date comes from the nearest
                    // header above them.
                    SW.WriteLine(DateTime.UtcNow.TimeOfDay + " : " + msg);
                    SW.Close();
                }
                catch
                {
                }
            }
        }
    }
}
