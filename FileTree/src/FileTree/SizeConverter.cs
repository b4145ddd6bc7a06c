namespace FileTree
{
    /// <summary>
    /// Contains static method for converting bytes to string
    /// </summary>
    class SizeConverter
    {

        /// <summary>
        /// Converts size in bytes to string
        /// </summary>
        /// <param name="bytes">size in bytes</param>
        public static string bytesToString(long bytes)
        {
            if (bytes < 1024)
            {
                // Values below 1024, including zero and negatives, are shown as whole bytes.
                return bytes + " B";
            }
            else
            {
                // Integer division drops the remainder, so 1536 bytes becomes 1 KB and is shown as
                // "1.00 KB".
                long kb = bytes / 1024;
                return SizeConverter.kiloBytesToString(kb);
            }
        }

        /// <summary>
        /// Converts size in kilotbytes to string
        /// </summary>
        /// <param name="kiloBytes">size in Kilobytes</param>
        public static string kiloBytesToString(double kiloBytes)
        {
            // Exactly 1024 KB is not greater than 1024, so it shows as "1024.00 KB" rather than "1
            // MB".
            if (kiloBytes > 1024)
            {
                kiloBytes = kiloBytes / 1024d;
                if (kiloBytes > 1024)
                {
                    // Go to gb
                    if (kiloBytes % 1024 > 0)
                    {
                        // Two decimals are used whenever the value is not a whole number of GB;
                        // for example, 1572864 KB becomes 1.50 GB.
                        double GB = kiloBytes / 1024;
                        return GB.ToString("#0.00") + " GB";
                    }
                    else
                    {
                        return ((kiloBytes / 1024)).ToString("#0") + " GB";
                    }
                }
                else
                {

                    // Only whole MB values drop the decimals; for example, 2048 KB gives "2 MB"
                    // and 1536 KB gives "1.50 MB".
                    if ((kiloBytes * 1024) % 1024 > 0)
                    {
                        return (kiloBytes).ToString("#0.00") + " MB";
                    }
                    else
                    {
                        return (kiloBytes).ToString("#0") + " MB";
                    }
                }
            }
            else
            {

                // KB values always show two decimals.
                return kiloBytes.ToString("#0.00") + " KB";
            }
        }


    }
}
