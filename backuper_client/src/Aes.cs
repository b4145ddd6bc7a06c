/*
 * Decrypts a file with Rijndael in CBC mode into a new in-memory stream, using the caller's key
 * and IV. The file is read one byte at a time and fed through a CryptoStream, which writes the
 * plaintext into the MemoryStream returned through the out parameter.
 */
namespace backuper_client
{
    using System;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Security.Cryptography;

    class Aes
    {
         public static void DecryptFile(string filepath, byte[] Key, byte[] IV, bool addPadding, out MemoryStream decrypted)
         {
            int data;
            using (FileStream infileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
               decrypted = new MemoryStream();
               try
               {
                   RijndaelManaged myRijndael = new RijndaelManaged();
                   // With padding off, the file length must be a whole number of 16-byte blocks
                   // (the default block size), or FlushFinalBlock throws.
                   if (addPadding == true)
                       myRijndael.Padding = PaddingMode.PKCS7;
                   else
                       myRijndael.Padding = PaddingMode.None;

                   myRijndael.Mode = CipherMode.CBC;

                   CryptoStream decStream = new CryptoStream(decrypted, myRijndael.CreateDecryptor(Key, IV), CryptoStreamMode.Write);
                   while ((data = infileStream.ReadByte()) != -1)
                   {
                       decStream.WriteByte(Convert.ToByte(data));
                   }
                   decStream.Flush();
                   // This decrypts the last block and strips PKCS7 padding if it is set. The
                   // stream is left positioned at its end, so a reader must seek back to 0 first.
                   decStream.FlushFinalBlock();
               }

               catch
               {
                   // A wrong key or IV or a damaged file: the caller must not take the partial
                   // stream for the file.
                   throw;
               }
            }
          }
        }
    }
