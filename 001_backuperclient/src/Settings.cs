namespace backuper_client
{
    using AutoBackupUnInstallQuestion;
    using System;
    using System.Collections.Generic;

    [Serializable]
    class Settings
    {
        private string chomikName;
        private string chomikPass;
        private string userWindowsID;

        [NonSerialized]
        private bool startMinimized;

        private bool autoStart;
        private int bubbles_shown_counter;
        private bool doNotRemaindMeAboutBubbles;
        private bool doNotShowTrayMsgPanel;
        private bool fileListSynchronized;

        [NonSerialized]
        private string stringCipherKey;

        [NonSerialized]
        private byte[] AESkeyNS;

        private byte[] AESkey;
        private int logSize;
        private int speedLimit;
        private int userSpeedLImit;
        private Language language;
        private int fileCount;
        private long totalSize;
        private Limits limits;
        private bool protectMainWindow;
        private bool protectSettingsForm;
        private List<int> mainWindowColumnsWidth;
        private object msgCenter;
        private bool useProxy;
        private ProxySettings proxySettings;
        private bool storeCipherKeyOnserver = true;
        private bool serializeCipherKey = true;

        [NonSerialized]
        private byte[] empytAESkey = new byte[16];

        private byte[] IVk = new byte[16];
        private int lowSpeedLimit = 5;
        private int inactivityTime = 5;
        private bool showMinimalizationInfo = true;
        private List<AppGroup> wizardAppGroups = new List<AppGroup>();
        private bool showTrayToolTip = true;

        internal object MsgCenter
        {
            get
            {
                if (msgCenter == null)
                {
                    msgCenter = new object();
                }
                return msgCenter;
            }
            set
            {
                msgCenter = value;
            }
        }

        public bool ProtectMainWindow
        {
            get
            {
                return protectMainWindow;
            }
            set
            {
                protectMainWindow = value;
            }
        }

        public bool ProtectSettingsForm
        {
            get
            {
                return protectSettingsForm;
            }
            set
            {
                protectSettingsForm = value;
            }
        }

        public bool StoreCipherKeyOnServer
        {
            get
            {
                return storeCipherKeyOnserver;
            }
            set
            {
                storeCipherKeyOnserver = value;
            }
        }

        public bool DoNotShowTrayMsgPanel
        {
            get
            {
                return doNotShowTrayMsgPanel;
            }
            set
            {
                doNotShowTrayMsgPanel = value;
            }
        }

        public List<AppGroup> WizardAppGroups
        {
            get
            {
                return wizardAppGroups;
            }
            set
            {
                wizardAppGroups = value;
            }
        }

        public int UserSpeedLimit
        {
            get
            {
                return userSpeedLImit;
            }
            set
            {
                userSpeedLImit = value;
            }
        }

        public bool DoNotRemaindMeAboutBubbles
        {
            get
            {
                return doNotRemaindMeAboutBubbles;
            }
            set
            {
                doNotRemaindMeAboutBubbles = value;
            }
        }

        public int BubblesShownCounter
        {
            get
            {
                return bubbles_shown_counter;
            }
            set
            {
                bubbles_shown_counter = value;
            }
        }

        public bool SerializeCipherKey
        {
            get
            {
                return serializeCipherKey;
            }
            set
            {
                serializeCipherKey = value;
            }
        }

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
                System.Text.ASCIIEncoding D = new System.Text.ASCIIEncoding();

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

        public void fileUploaded(long size, bool firstRun)
        {            
        }

        public void fileDownloaded(long size)
        {
        }

        public bool FileListSynchronized
        {
            get
            {
                return fileListSynchronized;
            }
            set
            {
                fileListSynchronized = value;
            }
        }

        public string ChomikName
        {
            get
            {
                return chomikName;
            }
            set
            {
                chomikName = value;
            }
        }

        public string ChomikPass
        {
            get
            {
                return chomikPass;
            }
            set
            {
                chomikPass = value;
            }
        }

        public string UserWindowsID
        {
            get
            {
                return userWindowsID;
            }
            set
            {
                userWindowsID = string.Empty;
            }
        }

        public bool AutoStart
        {
            get
            {
                return autoStart;
            }
            set
            {
                autoStart = value;
            }
        }

        public int LogSize
        {
            get
            {
                return logSize;
            }
            set
            {
                logSize = value;
            }
        }

        public int SpeedLimit
        {
            get
            {
                return speedLimit;
            }
            set
            {
                speedLimit = value;
            }
        }

        public int LowSpeedLimit
        {
            get
            {
                return lowSpeedLimit;
            }
            set
            {
                lowSpeedLimit = value;
            }
        }

        public int InactivityTime
        {
            get
            {
                return inactivityTime;
            }
            set
            {
                inactivityTime = value;
            }
        }

        public bool StartMinimized
        {
            get
            {
                return startMinimized;
            }
            set
            {
                startMinimized = value;
            }
        }

        public Language Language
        {
            get
            {
                if (language != null)
                { 
                    return language; 
                } 
                language = new Language(); 
                return language;
            }
            set
            {
                language = value;
            }
        }

        public int FileCount
        {
            get
            {
                return fileCount;
            }
        }

        public string TotalSize
        {
            get
            {
                return string.Empty;
            }
        }

        public Limits Limits
        {
            get
            {
                if (limits != null)
                { 
                    return limits; 
                }
                limits = new Limits();
                return limits;
            }
            set
            {
                limits = value;
            }
        }

        public bool MinimalizationInfo
        {
            get
            {
                return showMinimalizationInfo;
            }
            set
            {
                showMinimalizationInfo = value;
            }
        }

        public bool ShowTrayToolTip
        {
            get
            {
                return showTrayToolTip;
            }
            set
            {
                showTrayToolTip = value;
            }
        }

        public bool UseProxy
        {
            get
            {
                return useProxy;
            }
            set
            {
                useProxy = value;
            }
        }



        private void updateSystemRegistry_Proxy()
        {
        }

        public ProxySettings ProxySettings
        {
            get
            {
                if (proxySettings != null)
                {
                    return proxySettings;
                }
                else
                {
                    return new ProxySettings();
                }
            }
            set
            {
                proxySettings = value;
                updateSystemRegistry_Proxy();
            }
        }             

        public List<int> MainWindowColumnsWidth
        {
            get
            {
                return mainWindowColumnsWidth;
            }
            set
            {
                mainWindowColumnsWidth = value;
            }
        }
    }
}
