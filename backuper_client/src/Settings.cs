/*
 * Holds the client's persisted settings, credentials and usage counters as one serializable object
 * that other code reaches through Config.Cfg.Settings. Fields marked NonSerialized are left out of
 * the saved state. Several getters create their object when the field is null, so callers never
 * get a null message center, language or limits. Writes that must persist go through
 * Config.Cfg.saveSettings, which runs after every uploaded file and whenever a stored password is
 * cleared. Proxy changes are also mirrored into the current user's registry.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;

namespace backuper_client
{
	/// <summary>
	/// Zawiera ustawienia programu i loginy itp
	/// </summary>
	[Serializable]
	partial class Settings
	{
		private string chomikName, chomikPass, userWindowsID;
		/// <summary>
		/// Excluded from serialization, so this flag is not persisted with the rest of the
		/// settings.
		/// </summary>
		[NonSerialized] private bool startMinimized;
		/// <summary>
		/// Default=true
		/// </summary>
		private bool autoStart;
		/// <summary>
		/// licznik wyświetlonych bubble messegae
		/// </summary>
		int bubbles_shown_counter;
		/// <summary>
		/// do not reamind me about bubble message for new hints AKA do not bubble
		/// </summary>
		bool doNotRemaindMeAboutBubbles;
		bool doNotShowTrayMsgPanel;

		private bool fileListSynchronized;
		/// <summary>
		/// zawiera aktualne haslo szyfrujące AES dla danego contextu (komputer + zalogowany uzytkownik Windows) - nie jest serializowane
		/// </summary>
		[NonSerialized]
		private string stringCipherKey;
		/// <summary>
		/// zawiera aktualne haslo szyfrujące AES dla danego contektu (komputer + zalogowany uzytkownik Windows) - nie jest serializowane
		/// </summary>
		[NonSerialized]
		private byte[] AESkeyNS;
		/// <summary>
		/// zawiera aktualne haslo szyfrujące AES - jest serializowane - czyli system nie wyłoczony, uzytkownik ten sam, komputer ten sam.
		/// </summary>
		private byte[] AESkey;
		[NonSerialized]
		private byte[] empytAESkey = new byte[16];
		private byte[] IVk = new byte[16];
		/// <summary>
		/// Size cap in kilobytes; Log multiplies it by 1024 when deciding how much of the previous
		/// log to copy, so the default of 1024 allows about 1,048,576 bytes.
		/// </summary>
		private int logSize;
		private int speedLimit, lowSpeedLimit, userSpeedLImit;
		/// <summary>
		/// The constructor sets serializeCipherKey back to false, so for a new object only
		/// storeCipherKeyOnserver keeps its initializer value of true.
		/// </summary>
		private bool storeCipherKeyOnserver = true, serializeCipherKey = true;
		private int inactivityTime;
		private bool showMinimalizationInfo = true;
		private List<AppGroup> wizardAppGroups;
		private Language language;
		private int fileCount;
		private long totalSize;
		private Limits limits;
		private bool protectMainWindow;
		private bool protectSettingsForm;
		/// <summary>
		/// kolumny okna głównego - szerokośc własciwa dla użytkownika
		/// </summary>
		private List<int> mainWindowColumnsWidth;
	
		/// <summary>
		/// computer message center
		/// </summary>
		SMessageCenter msgCenter;
		bool showTrayToolTip = true;
		
		private bool useProxy;
	
		private ProxySettings proxySettings;


		public Settings()
		{

			protectMainWindow = false;
			protectSettingsForm = false;
			stringCipherKey = String.Empty;
			bubbles_shown_counter = 0;
			msgCenter = new SMessageCenter();
			AESkey = new byte[16];
			AESkeyNS = new byte[16];
			serializeCipherKey = false;
			storeCipherKeyOnserver = true;
			wizardAppGroups = new List<AppGroup>();
			chomikName = String.Empty;
			chomikPass = String.Empty;
			// Records which Windows user created the settings; ChomikPass compares against this on
			// every read.
			userWindowsID = GatherUserInfo.getWindowsCurrentUserID();
			autoStart = true;
			logSize = 1024;//kb
			speedLimit = 0;
			userSpeedLImit = 5;
			lowSpeedLimit = 5;
			inactivityTime = 5;

			fileCount = 0;
			totalSize = 0;
			limits = new Limits();
			mainWindowColumnsWidth = new List<int>();


			// Picks Polish when the UI culture's parent is the neutral "pl" culture (for example
			// from pl-PL), and English otherwise; language is still null at this point, so each
			// branch constructs a new Language.
			if(System.Threading.Thread.CurrentThread.CurrentUICulture.Parent.Name=="pl") 
			{
				if (language != null)
				{
					language.setCurrentLanguage(LanguageString.Polish);
				} 
				else 
				{
					language = new Language();
					language.setCurrentLanguage(LanguageString.Polish);
				}
			}
			else 
			{
				if (language != null)
				{
					language.setCurrentLanguage(LanguageString.English);
				}
				else
				{
					language = new Language();
					language.setCurrentLanguage(LanguageString.English);
				}
			}
		}
		/// <summary>
		/// Recreates the message center on demand when the field is null.
		/// </summary>
		internal SMessageCenter MsgCenter{
			get{if(msgCenter==null){msgCenter = new SMessageCenter();}return msgCenter;}
			set{msgCenter=value;}
		}
		public bool ProtectMainWindow
		{
			get { return protectMainWindow; }
			set { protectMainWindow = value; }
		}
		public bool ProtectSettingsForm
		{
			get { return protectSettingsForm; }
			set { protectSettingsForm = value; }
		}
		/// <summary>
		/// should be stored on server
		/// </summary>
		public bool StoreCipherKeyOnServer
		{
			get { return storeCipherKeyOnserver; }
			set { storeCipherKeyOnserver = value; }
		}
		public bool DoNotShowTrayMsgPanel
		{
			get { return doNotShowTrayMsgPanel; }
			set { doNotShowTrayMsgPanel = value; }
		}
		public List<AppGroup> WizardAppGroups
		{
			get { return wizardAppGroups; }
			set { wizardAppGroups = value; }
		}
		
		public int UserSpeedLimit
		{
			get{return userSpeedLImit;}
			set{userSpeedLImit=value;}
		}

		/// <summary>
		/// bubble
		/// </summary>
		public bool DoNotRemaindMeAboutBubbles
		{
			get { return doNotRemaindMeAboutBubbles; }
			set { doNotRemaindMeAboutBubbles = value; }
		}
		/// <summary>
		/// bubble
		/// </summary>
		public int BubblesShownCounter
		{
			get { return bubbles_shown_counter; }
			set { bubbles_shown_counter = value; }
		}
		public bool SerializeCipherKey
		{
			get { return serializeCipherKey; }
			set { serializeCipherKey = value; }
		}


		/// <summary>
		/// Called by Log.logFile for each updated file. It bumps the file count and byte total, and
		/// passes the size and first-run flag on to Limits. It then saves all settings, so every
		/// upload causes one save.
		/// </summary>
		public void fileUploaded(long size, bool firstRun)
		{
			fileCount += 1;
			totalSize += size;
			limits.fileUploaded(size,firstRun);
			Config.Cfg.saveSettings();
		}

		public void fileDownloaded(long size)
		{
		}

		public bool FileListSynchronized
		{
			get { return fileListSynchronized; }
			set { fileListSynchronized = value; }
		}

		public string ChomikName
		{
			get { return chomikName; }
			set { chomikName = value; }
		}

		public String ChomikPass
		{
			// If the current Windows user differs from the one recorded at the last set, this
			// clears the stored password and saves. A password is therefore returned only to the
			// user who entered it.
			get
			{
				
				if (GatherUserInfo.getWindowsCurrentUserID() != userWindowsID)
				{
                    
					chomikPass = String.Empty;
					Config.Cfg.saveSettings();
				}
				return chomikPass;

			}
			// Setting a password also re-binds it to the current Windows user ID.
			set { userWindowsID=GatherUserInfo.getWindowsCurrentUserID();
			chomikPass = value; }
		}

		public string UserWindowsID
		{
			get { return userWindowsID; }
			// Ignores the assigned value and always stores the current Windows user ID.
			set { userWindowsID = GatherUserInfo.getWindowsCurrentUserID(); }
		}


		public bool AutoStart
		{
			get { return autoStart; }
			set { autoStart = value;}
		}

		public int LogSize
		{
			get { return logSize; }
			set { logSize = value; }
		}

		public int SpeedLimit
		{
			get { return speedLimit; }
			set { speedLimit = value; }
		}


		public int LowSpeedLimit
		{
			get { return lowSpeedLimit; }
			set { lowSpeedLimit = value; }
		}

		public int InactivityTime
		{
			get { return inactivityTime; }
			set { inactivityTime = value; }
		}

		public bool StartMinimized
		{
			get { return startMinimized; }
			set { startMinimized = value; }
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
			set{language = value;}
		}

		public int FileCount
		{
			get { return fileCount; }
		}

		/// <summary>
		/// Returns the byte total formatted by SizeConverter, not the raw number.
		/// </summary>
		public String TotalSize
		{
			get { return SizeConverter.bytesToString(totalSize); }
		}

		public Limits Limits
		{
			get {
				if (limits != null)
				{
					return limits;
				}
				limits = new Limits();
				return limits; 				
			}
			set { limits = value; }
		}
		public bool MinimalizationInfo
		{
			get { return showMinimalizationInfo; }
			set { showMinimalizationInfo = value; }
		}
		public bool ShowTrayToolTip
		{
			get { return showTrayToolTip; }
			set { showTrayToolTip = value; }
		}
		public bool UseProxy
		{
			get { return useProxy; }
			// Each assignment immediately rewrites the proxy values in the registry.
			set { useProxy = value; updateSystemRegistry_Proxy(); }
		}
		
		/// <summary>
		/// Stores UseProxy as a string and writes the address and port only when proxy settings
		/// exist. Any exception, such as missing registry rights, is swallowed, so the registry can
		/// lag behind these fields.
		/// </summary>
		private void updateSystemRegistry_Proxy()
		{
			try
			{
				using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(Config.AppRegKey))
				{
					//must be saved as string
					regKey.SetValue("UseProxy", useProxy.ToString());
					if (proxySettings != null)
					{
						regKey.SetValue("ProxyUrl", proxySettings.Address.ToString());
						regKey.SetValue("ProxyPort", proxySettings.Port.ToString());
					}
					regKey.Flush();
				}
			}
			catch
			{
				//not enough priviledges - ignore
			}
		}
		
		public ProxySettings ProxySettings
		{
			get {
				if (proxySettings!= null)
				{
					return proxySettings;
				}
				// Returns a fresh ProxySettings without keeping it, so changes made to that
				// instance are not stored and the field stays null until assigned.
				return new ProxySettings();
			}
			set { proxySettings = value; updateSystemRegistry_Proxy(); }
		}
		public List<int> MainWindowColumnsWidth
		{
			get { return mainWindowColumnsWidth; }
			set { mainWindowColumnsWidth = value; }
		}
		
	}
}
