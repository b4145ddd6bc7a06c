namespace backuper_client
{
    using System;
    using System.Collections.Generic;

    partial class Settings
    {
        /// <summary>
        /// Gets or sets the cipher key as a string.
        /// </summary>
        public string StringCipherKey
        {
            get
            {
                return stringCipherKey;
            }
            set
            {
                stringCipherKey = value;

                System.Text.ASCIIEncoding D = new System.Text.ASCIIEncoding();
                if (serializeCipherKey)
                {
                    AESkey = D.GetBytes(StringCipherKey);
                }
                else
                {
                    AESkeyNS = D.GetBytes(StringCipherKey);
                }

            }
        }

        /// <summary>
        /// Gets or sets the cipher key.
        /// </summary>
        /// <value>
        /// The cipher key.
        /// </value>
        public byte[] CipherKey
        {
            get
            {
                return serializeCipherKey ? AESkey : AESkeyNS;
            }

            set
            {
                if (serializeCipherKey)
                {
                    AESkey = value;
                }
                else
                {
                    AESkeyNS = value;
                    AESkey = new byte[16];
                }
            }
        }

        /// <summary>
        /// Gets or sets the shared IV.
        /// </summary>
        /// <value>
        /// The shared IV.
        /// </value>
        public byte[] IV
        {
            get
            {
                return IVk;
            }
            set
            {
                IVk = value;
            }
        }
    }
}
