using System;

namespace backuper_client
{
	/// <summary>
	/// zaasadnicza klasa pliku używana przez Scanner i Task - zawiera wszystkie informacje o pliku
	/// </summary>
	[Serializable]
	class UpFile
	{
		/// <summary>
		/// sciezka na chomikuj.pl w systemie zgodnym unixem
		/// </summary>
		private string abbrPath;
		/// <summary>
		/// sciezka systemowa
		/// </summary>
		private string fullName;
		/// <summary>
		/// filename
		/// </summary>
		private string name;
		private string taskDir;
		/// <summary>
		/// file datetime
		/// </summary>
		private DateTime lastWritten;

		
		private DateTime firstSendError;


		/// <summary>
		/// counter of upload attempts
		/// </summary>
		[NonSerialized]
		private int uploadFailedCounter;

		/// <summary>
		/// Field initializers do not run on deserialization, so both non-serialized fields come
		/// back as their type defaults.
		/// </summary>
		[NonSerialized]
		private UploadFailedReason uploadFailedReason = UploadFailedReason.EveryThingOK;
		

		public UpFile(String fullName,String taskDir)
			{
				// Both dates start at DateTime.MinValue. Unlike the failure counter,
				// firstSendError is serialized.
				firstSendError= new DateTime();
				lastWritten = new DateTime();
				this.fullName = fullName;
				this.taskDir = taskDir;
				// Keeps the text after the last backslash, e.g. "C:\a\b.txt" gives "b.txt". With
				// no backslash, LastIndexOf gives -1, so the whole string is kept.
				name = fullName.Substring(fullName.LastIndexOf("\\")+1);
				abbrPath = fullName;
			}
		
		/// <summary>
		/// counter of upload attempts
		/// </summary>
		public int UploadFailedCounter
		{
			get { return uploadFailedCounter; }
			set { uploadFailedCounter = value; }
		}
		
			
			public String AbbrPath
			{
				get { return abbrPath; }
				set { abbrPath = value; }
			}

			public String FullName
			{
				get { return fullName; }
				set { fullName = value; }
			}

			public String Name
			{
				get { return name; }
				set { name = value; }
			}
			public String TaskDir
			{
				get { return taskDir; }
				set { taskDir = value; }
			}

			public DateTime LastWritten
			{
				get { return lastWritten; }
				set { lastWritten = value; }
			}
			public UploadFailedReason UploadFailedReason
			{
				get { return uploadFailedReason; }
				set { uploadFailedReason = value; }
			}
			public DateTime FirstSendError
			{
				get { return firstSendError; }
				set { firstSendError = value; }
			}
			
	}
}
