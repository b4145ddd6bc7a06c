/*
 * Hashes a string with MD5 and returns the digest as 32 lowercase hex characters.
 */
namespace AutoBackupUnInstallQuestion
{
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    class Md5
    {
        public static string count(string s)
        {
            StringBuilder sb = new StringBuilder(32);

            using (System.Security.Cryptography.MD5 md5Hash = MD5.Create())
            {
                // ASCII encoding turns each non-ASCII character into '?', so "é" and "?" hash
                // alike.
                byte[] data = md5Hash.ComputeHash(ASCIIEncoding.ASCII.GetBytes(s));
                foreach (byte b in data)
                {
                    sb.AppendFormat("{0:x2}", b);
                }
            }
            return sb.ToString();
        }
    }
}
