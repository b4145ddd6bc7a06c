using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace backuper_client
{
	/// <summary>
	/// zasadnicza klasa loggera - odpowiada za opisywanie wszystkich dostepnych informacji zwiazanych z wykonaniem danego zadania 
	/// </summary>
	class Log
	{
		public List<string> LimitExceeded
		{
			get { return limitExceeded; }
			set { limitExceeded = value; }
		}

	/// <summary>
	/// zadanie
	/// </summary>
	private Task task;
private List<string> noUpdate, updated, accesFailed,limitExceeded;
		//saved from uploaded + updated
		private long uppedBytes;
		private long exceededBytes;

		/// <summary>
		/// Collects the results of one run of the task, starting from empty lists and zero byte
		/// counts.
		/// </summary>
		public Log(Task task)
		{
			this.task=task;
			noUpdate = new List<string>();
			updated = new List<string>();
			accesFailed = new List<string>();
			limitExceeded=new List<string>();
			uppedBytes = 0;
			exceededBytes = 0;
		}
		/// <summary>
		/// dodaje wpis dotyczacy pliku o konkretnej nazwie i stanie.Fukcja wywoływana w trakcie scaneru plików. Stan okreslony wczesniej przez pliki, a nie scanner
		/// </summary>
		/// <param name="state"></param>
		public void logFile(string file, FileState state, long uppedBytes)
		{
			// A state outside these four is not recorded.
			switch (state)
			{
				case FileState.NoUpdateNeeded:
					noUpdate.Add(file);
					break;
				case FileState.Updated:
					updated.Add(file);
					// Only Updated files count towards uppedBytes, which the summary reports as
					// uploaded. They are also reported to the settings with the task's FirstRun
					// flag.
					Config.Cfg.Settings.fileUploaded(uppedBytes, task.FirstRun);
					this.uppedBytes += uppedBytes;
					break;
				case FileState.AccessFailed:
                    accesFailed.Add(file);
					break;
				case FileState.LimitExceeded:
					limitExceeded.Add(file);
					// Bytes of files refused for the limit go to exceededBytes, never to
					// uppedBytes.
					this.exceededBytes += uppedBytes;
					break;
			}
			
		}


		/// <summary>
		/// Appends one line per file to the task's short log, creating the logs folder and the file
		/// when they are missing. A failure reason comes from the resource named "UFR" followed by
		/// the enum name.
		/// </summary>
		public void writeShortLog(UpFile file)
		{
			if (!Directory.Exists(Config.Cfg.AppDataDir + "logs\\"))
			{
				Directory.CreateDirectory(Config.Cfg.AppDataDir + "logs\\");
			}
			string path = Config.Cfg.AppDataDir + "logs\\" + task.ShortLogName;

			string log = System.DateTime.Now + " " + file.FullName;
			if (file.UploadFailedReason != UploadFailedReason.EveryThingOK)
			{
				log += " (" + Config.Cfg.RM.GetString("UFR" + file.UploadFailedReason) + ")";
			}
			//eg: 2008-08-31 10:51:49 C:\i come from haunted mansion.txt

			FileStream logFile;
			StreamWriter writer;

			if (!System.IO.File.Exists(path))
			{
				logFile = new FileStream(path, FileMode.Create);
				writer = new StreamWriter(logFile);
				writer.WriteLine(log);
				writer.Flush();
				writer.Close();
				logFile.Close();
			}
			else
			{
				FileStream tryOpen = new FileStream(path, FileMode.Append);
				StreamWriter sw = new StreamWriter(tryOpen);
				sw.WriteLine(log);
				sw.Flush();
				sw.Close();
				tryOpen.Close();
			}
		}
/// <summary>
/// The cancelled and connection-lost summaries pass a run time of 0, so they never get a speed
/// line.
/// </summary>
public void writeCancelled()
{
	StringBuilder sb = new StringBuilder();
	sb.Append("---------------------------------------------------------------\n");
	sb.Append(System.DateTime.Now);
	sb.Append(Config.Cfg.RM.GetString("LogTaskCancelled")+"\n");
	writeRest(sb, 0);
}
public void writeConnLost()
{
	StringBuilder sb = new StringBuilder();
	sb.Append("---------------------------------------------------------------\n");
	sb.Append(System.DateTime.Now);
	sb.Append(Config.Cfg.RM.GetString("LogConnLost")+"\n");
	writeRest(sb, 0);
}
		public void writeLog( long runTime)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("---------------------------------------------------------------\n");
			sb.Append(System.DateTime.Now);
			sb.Append(Config.Cfg.RM.GetString("LogTaskCompleted")+"\n");
			writeRest(sb, runTime);
		}
		private void writeRest(StringBuilder sb, long runTime)
		{
			// runTime is in milliseconds and a tick is 100 ns, hence ×10000: 90000 ms gives 1 min
			// 30 s.
			TimeSpan ts = new TimeSpan(runTime*10000 );

			sb.Append(Config.Cfg.RM.GetString("LogTaskSize"));
			sb.Append(task.SizeStr);
			sb.Append(Config.Cfg.RM.GetString("LogUploaded"));
			sb.Append(SizeConverter.bytesToString(uppedBytes));
			// Without bytes or time no speed line is written, which also keeps runTime from being
			// a zero divisor.
			if (uppedBytes != 0&&runTime!=0)
			{
				// Bytes per millisecond ×1000 gives bytes per second, and /1024 gives KB/s:
				// 2,048,000 bytes in 1000 ms gives 2000.00.
				double kbs = (uppedBytes * 1000/ runTime);
				kbs = kbs / 1024;
				sb.Append("\n"+String.Format(Config.Cfg.RM.GetString("LogTaskStats"),(int)ts.TotalMinutes,ts.Seconds,kbs.ToString("#0.00")));				
			}
			sb.Append("\n"+Config.Cfg.RM.GetString("LogFilesNoUpdate"));
			sb.Append(" ");
			sb.Append(noUpdate.Count);
			sb.Append("\n"+Config.Cfg.RM.GetString("LogFilesUpdated"));
			sb.Append(" ");
			sb.Append(updated.Count);
			// The skipped count is the access failures; files over the limit are not counted here.
			sb.Append("\n" + Config.Cfg.RM.GetString("LogFilesSkipped"));
			sb.Append(" ");
			sb.Append(accesFailed.Count);
			sb.Append("\n---------------------------------------------------------------\n\n");
			saveLog(sb.ToString());

		}
		/// <summary>
		/// Puts the summary at the top of the task's log, then copies the previous log (moved to
		/// LogName_tmp) after it, up to Settings.LogSize KB. The newest run therefore comes first
		/// and the oldest lines fall off.
		/// </summary>
		private void saveLog(string val)
		{
			//zakladam, ze task wykonany
			//obsluga logu....


			// tworzymy log, po nim i przed nim "oddech", zeby sie nie zlewal tekst;p
			bool renamed = false; //flaga, czy mozna zapisac stary log
			if (!Directory.Exists(Config.Cfg.AppDataDir + "logs\\"))
			{

				try
				{
					Directory.CreateDirectory(Config.Cfg.AppDataDir + "logs\\");
				}
				catch
				{
					return;//wychodzimy i z tego, bo nei dało się utworzyć katalogu
				}
			}
			//jesli istnieje $LogName_tmp usuwamy
			if (System.IO.File.Exists(Config.Cfg.AppDataDir + "logs\\" + task.LogName + "_tmp"))
			{
				// File.Move fails when the target exists, so a _tmp left by an earlier run is
				// removed first.
				System.IO.File.Delete(Config.Cfg.AppDataDir + "logs\\" + task.LogName + "_tmp");
			}
			//jesli istnieje $LogName to zmianiamy nazwe na $LogName_tmp
			if (System.IO.File.Exists(Config.Cfg.AppDataDir + "logs\\" + task.LogName))
			{
				try
				{
					// If the move fails the log stays in place, and the summary is appended at its
					// end instead.
					System.IO.File.Move(Config.Cfg.AppDataDir + "logs\\" + task.LogName, Config.Cfg.AppDataDir + "logs\\" + task.LogName + "_tmp");
					renamed = true;//jesli alles poszlo dobrze, to bedzie mozna zapisac stary log
				}
				catch (Exception e)
				{
					ErrorLog.minorError("error zapisywania loga: "+e.Message);
				}
			}
			//zapisujemy log
			try
			{				
				using (StreamWriter newLog = new StreamWriter(new FileStream(Config.Cfg.AppDataDir + "logs\\" + task.LogName, FileMode.Append, FileAccess.Write, FileShare.None)))
				{

					newLog.Write(val);
					newLog.Flush();
					//kopiujemy $LogName_tmp jako $LogName, idąc po folderze, az wypełnimy zadany limit (np. 512kb)
					//ale tylko jesli udalo sie zmiana nazwy
					if (renamed)
					{
						using (StreamReader tmpLog = new StreamReader(new FileStream(Config.Cfg.AppDataDir + "logs\\" + task.LogName + "_tmp", FileMode.Open, FileAccess.Read, FileShare.None)))
						{
							// The limit is checked before each line, so the file may pass
							// LogSize*1024 bytes (524,288 for 512) by one line.
							while (!tmpLog.EndOfStream && newLog.BaseStream.Position < Config.Cfg.Settings.LogSize * 1024)
							{
								String line = tmpLog.ReadLine();
								newLog.WriteLine(line);
								// Flushing each line keeps BaseStream.Position in step with what
								// was written, so the limit check sees it.
								newLog.Flush();

							}
						}
					}
					
				}
			}
			catch (Exception e)
			{
				ErrorLog.minorError("log error: >> " + e.Message + " ----  " + e.StackTrace);
			}
		}



		public long ExceededBytes
        {
            get { return exceededBytes; }
            set { exceededBytes = value; }
        }

	}
}
