/*
 * Keeps two encrypted SQLite databases. The one at Config.Cfg.TaskDBPath maps each file path to
 * its last write time, stored as DateTime.ToBinary. The one at Config.Cfg.TaskFilesDBPath records
 * which paths belong to which task id. Every connection comes from createConnection, so all share
 * one key; the tables are created only through checkTaskDB and checkTaskFilesDB, which otherwise
 * rekey an existing file. The setFile overloads write single rows or batches in one transaction,
 * readFileLastWriteTime and getFilesFromTask read rows back, and synchronize replaces the whole
 * path table. Most failures are swallowed and leave defaults such as an empty list or
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SQLite;
using BackuperCommons;
using System.Windows.Forms;

namespace backuper_client
{
    class TaskFiles
    {
        /// <summary>
        /// Upserts one path's last write time: it counts rows with that path, then inserts when
        /// there are none and updates otherwise. If opening or counting fails, the count stays 0
        /// and the insert is tried anyway. Any error there is swallowed too, so the caller gets no
        /// sign of failure.
        /// </summary>
        public static void setFile(string file_path, DateTime lastWriteTime)
        {
            int dbFileCount = 0;
            SQLiteConnection sqliteConnection = createConnection(Config.Cfg.TaskDBPath);
            try
            {
                sqliteConnection.Open();

                using (SQLiteCommand commandRead = new SQLiteCommand("SELECT count(path) from Files WHERE path=@file_path", sqliteConnection))
                {
                    SQLiteParameter readPath = new SQLiteParameter("@file_path", file_path);
                    commandRead.Parameters.Add(readPath);
                    dbFileCount = Convert.ToInt32(commandRead.ExecuteScalar());
                }
            }
            catch (Exception) { }   //najczesciej wynika z braku pliku - sprawdzamy to za pomoca funkcji checkTaskDB

            if (dbFileCount == 0)
            {
                try
                {
                    using (SQLiteCommand commandInsert =
                    new SQLiteCommand("INSERT INTO FILES(path,lastWriteTime) VALUES(@file_name,@date)", sqliteConnection))
                    {
                        SQLiteParameter pathInsert = new SQLiteParameter("@file_name", file_path);
                        // ToBinary keeps the DateTimeKind along with the ticks, and
                        // readFileLastWriteTime reverses it with FromBinary.
                        SQLiteParameter dateInsert = new SQLiteParameter("@date", lastWriteTime.ToBinary());
                        commandInsert.Parameters.Add(pathInsert);
                        commandInsert.Parameters.Add(dateInsert);
                        commandInsert.ExecuteNonQuery();
                    }
                }
                catch (Exception) { }
            }
            else
            {
                try
                {
                    using (SQLiteCommand commandUpdate =
                    new SQLiteCommand("UPDATE FILES SET lastWriteTime = @date WHERE path = @file_name", sqliteConnection))
                    {
                        SQLiteParameter pathUpdate = new SQLiteParameter("@file_name", file_path);
                        SQLiteParameter dateUpdate = new SQLiteParameter("@date", lastWriteTime.ToBinary());
                        commandUpdate.Parameters.Add(pathUpdate);
                        commandUpdate.Parameters.Add(dateUpdate);
                        commandUpdate.ExecuteNonQuery();
                    }
                }
                catch (Exception) { }
            }
            sqliteConnection.Close();
        }
        /// <summary>
        /// Batch form of the upsert above, run inside one transaction. Passing DateTime.MinValue
        /// deletes every listed path instead of storing it; this is the same value
        /// readFileLastWriteTime returns for a path with no row. If the connection cannot be
        /// opened, nothing is written.
        /// </summary>
        public static void setFile(List<string> files_paths, DateTime lastWriteTime)
        {
            int dbFileCount = 0;
            SQLiteConnection sqliteConnection = createConnection(Config.Cfg.TaskDBPath);
            try
            {
                sqliteConnection.Open();
            }
            catch
            {
                return;
            }
            using (SQLiteTransaction trns = sqliteConnection.BeginTransaction())
            {
                // The same parameter object is added to all four commands, so setting its Value
                // once per path feeds whichever command runs next.
                SQLiteParameter fileParam = new SQLiteParameter("@file_name");

                // One date value is shared by the insert and the update for every path in the
                // list.
                SQLiteParameter dateInsert = new SQLiteParameter("@date", lastWriteTime.ToBinary());

                SQLiteCommand commandCount =
                    new SQLiteCommand("SELECT count(path) from Files WHERE path=@file_name", sqliteConnection);
                commandCount.Parameters.Add(fileParam);

                SQLiteCommand commandInsert =
                    new SQLiteCommand("INSERT INTO FILES(path,lastWriteTime) VALUES(@file_name,@date)", sqliteConnection);
                commandInsert.Parameters.Add(fileParam);
                commandInsert.Parameters.Add(dateInsert);

                SQLiteCommand commandUpdate =
                new SQLiteCommand("UPDATE FILES SET lastWriteTime = @date WHERE path = @file_name", sqliteConnection);
                commandUpdate.Parameters.Add(fileParam);
                commandUpdate.Parameters.Add(dateInsert);

                SQLiteCommand commandDelete =
                new SQLiteCommand("DELETE FROM FILES WHERE path=@file_name", sqliteConnection);
                commandDelete.Parameters.Add(fileParam);

                foreach (var pth in files_paths)
                {
                    fileParam.Value = pth;
                    // The delete branch skips the count entirely. Errors are ignored per path, so
                    // the rest of the batch continues.
                    if (lastWriteTime == DateTime.MinValue)
                    {
                        try
                        {
                            commandDelete.ExecuteNonQuery();
                            continue;
                        }
                        catch
                        {
                            continue;
                        }
                    }

                    try
                    {
                        // If this count throws, dbFileCount keeps the value from the previous
                        // path.
                        dbFileCount = Convert.ToInt32(commandCount.ExecuteScalar());
                    }
                    catch (Exception)
                    {
                    }   //najczesciej wynika z braku pliku - sprawdzamy to za pomoca funkcji checkTaskDB

                    // A path not yet stored is inserted and the loop moves on; otherwise control
                    // falls through to the update.
                    if (dbFileCount == 0)
                    {
                        try
                        {
                            commandInsert.ExecuteNonQuery();
                            continue;
                        }
                        catch (Exception) { continue; }
                    }
                    try
                    {
                        commandUpdate.ExecuteNonQuery();
                    }
                    catch (Exception) { }
                }
                // The commands are disposed before Commit, which keeps every delete, insert and
                // update that succeeded in the loop.
                commandCount.Dispose();
                commandInsert.Dispose();
                commandUpdate.Dispose();
                commandDelete.Dispose();
                trns.Commit();
            }
            sqliteConnection.Close();
        }

        /// <summary>
        /// Adds one path to a task. TaskFiles has a primary key on (path, task_id), so adding the
        /// same pair twice makes the insert fail; that failure, like a failed open, is swallowed.
        /// </summary>
        public static void setFile(string file_path, int task_id)
        {
            SQLiteConnection sqliteConnection = createConnection(Config.Cfg.TaskFilesDBPath);
            try
            {
                sqliteConnection.Open();
            }
            catch (Exception) {  }
            
            try
            {
                using (SQLiteCommand insert = new SQLiteCommand("INSERT INTO TASKFILES(path,task_id) VALUES(@file_name,@id)", sqliteConnection))
                {
                    SQLiteParameter param = new SQLiteParameter("@file_name", file_path);
                    SQLiteParameter idParam = new SQLiteParameter("@id", task_id);
                    insert.Parameters.Add(param);
                    insert.Parameters.Add(idParam);
                    insert.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                //Do the job without a signal
            }
            sqliteConnection.Close();
        }
        /// <summary>
        /// Batch insert in one transaction. Each insert has its own catch, so a duplicate pair or
        /// other failing row is skipped while the others are still committed.
        /// </summary>
        public static void setFile(List<string> files_paths, int task_id)
        {
            SQLiteConnection sqliteConnection = createConnection(Config.Cfg.TaskFilesDBPath);
            try
            {
                sqliteConnection.Open();
            }
            catch (Exception) { return; }
           
            using (SQLiteTransaction trns = sqliteConnection.BeginTransaction())
            {
                SQLiteCommand command = new SQLiteCommand("INSERT INTO TASKFILES(path,task_id) VALUES(@file_name,@id)", sqliteConnection);
                SQLiteParameter pathParam = new SQLiteParameter("@file_name");
                SQLiteParameter idParam = new SQLiteParameter("@id", task_id);
                command.Parameters.Add(pathParam);
                command.Parameters.Add(idParam);
                foreach (var pth in files_paths)
                {
                    pathParam.Value = pth;
                    try{command.ExecuteNonQuery();}
                    catch{}
                }
                command.Dispose();
                trns.Commit();
            }
            sqliteConnection.Close();
        }

        /// <summary>
        /// Removes only the row that matches both the path and the task id, so the same path under
        /// other tasks stays. Failures are swallowed.
        /// </summary>
        public static void deleteFileFromTask(string file_path, int task_id)
        {
            SQLiteConnection sqliteConnection = createConnection(Config.Cfg.TaskFilesDBPath);
            
            try
            {
                sqliteConnection.Open();
                using (SQLiteCommand deleteCmd = new SQLiteCommand("DELETE FROM TASKFILES WHERE path=@file_path AND task_id=@task_id", sqliteConnection))
                {
                    SQLiteParameter pathParam = new SQLiteParameter("@file_path", file_path);
                    SQLiteParameter idParam = new SQLiteParameter("@task_id", task_id);
                    deleteCmd.Parameters.Add(pathParam);
                    deleteCmd.Parameters.Add(idParam);
                    deleteCmd.ExecuteNonQuery();
                }
            }
            catch (Exception) {} 
            sqliteConnection.Close();
        }
        /// <summary>
        /// Deletes many paths of one task in a single transaction. Unlike the batch insert, there
        /// is no per-row catch: if any delete throws, Commit is skipped and disposing the
        /// transaction rolls back the deletes already run. Either all rows go or none do.
        /// </summary>
        public static void deleteFilesFromTask(List<string> files, int task_id)
        {
            SQLiteConnection sqliteConnection = createConnection(Config.Cfg.TaskFilesDBPath);
            try
            {
                sqliteConnection.Open();

                using (SQLiteTransaction trns = sqliteConnection.BeginTransaction())
                {
                    using (SQLiteCommand deleteCmd = new SQLiteCommand("DELETE FROM TASKFILES WHERE path=@path AND task_id=@task_id", sqliteConnection))
                    {
                        SQLiteParameter pathParam = new SQLiteParameter("@path");
                        SQLiteParameter idParam = new SQLiteParameter("@task_id",task_id);
                        deleteCmd.Parameters.Add(pathParam);
                        deleteCmd.Parameters.Add(idParam);
                        foreach (var file in files)
                        {
                            pathParam.Value = file;
                            deleteCmd.ExecuteNonQuery();
                        }
                    }
                    trns.Commit();
                }
            }
            catch (Exception) { }
            sqliteConnection.Close();
        }
        /// <summary>
        /// Returns the paths stored for task_id. If the database cannot be opened or queried, the
        /// result is an empty list; a failure while reading rows keeps the paths already added.
        /// </summary>
        public static List<string> getFilesFromTask(int task_id)
        {
            List<string> files_list = new List<string>();
            SQLiteConnection sqliteConnection = createConnection(Config.Cfg.TaskFilesDBPath);
            try
            {
                sqliteConnection.Open();
                using (SQLiteCommand readCmd = new SQLiteCommand("SELECT path FROM TASKFILES WHERE task_id=@task_id", sqliteConnection))
                {
                    SQLiteParameter taskParam = new SQLiteParameter("@task_id", task_id);
                    readCmd.Parameters.Add(taskParam);
                    using (SQLiteDataReader sqliteDataReader = readCmd.ExecuteReader())
                    {
                        while (sqliteDataReader.Read())
                        {
                            try
                            {
                                files_list.Add(sqliteDataReader[0].ToString());
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception) { } //najczesciej wynika z braku pliku - sprawdzamy to za pomoca funkcji checkTaskDB
            sqliteConnection.Close();
            return files_list;
        }

        /// <summary>
        /// Returns DateTime.MinValue when the database cannot be read or the path has no row. With
        /// no row the scalar is null, so the cast to long throws and the exception is caught.
        /// </summary>
        public static DateTime readFileLastWriteTime(string file_path)
        {
            DateTime last_write = DateTime.MinValue;
            SQLiteConnection sqliteConnection = createConnection(Config.Cfg.TaskDBPath);
            try
            {
                sqliteConnection.Open();
                using (SQLiteCommand readCmd = new SQLiteCommand("SELECT lastWriteTime from Files WHERE path=@file_path", sqliteConnection))
                {
                    SQLiteParameter readParam = new SQLiteParameter("@file_path", file_path);
                    readCmd.Parameters.Add(readParam);
                    try
                    {
                        // The stored value is the long written by ToBinary in setFile or
                        // synchronize.
                        last_write = DateTime.FromBinary((long)readCmd.ExecuteScalar());
                    }
                    catch (Exception) { } //nie istnieje
                }
            }
            catch (Exception) { } //najczesciej wynika z braku pliku - sprawdzamy to za pomoca funkcji checkTaskDB
            sqliteConnection.Close();
            return last_write;
        }

        /// <summary>
        /// Returns 0 when the file was missing and has been created, -1 when creation failed, and 1
        /// when the file already existed. In that last case rekey runs first, and since its
        /// failures are silent, 1 does not prove the file is readable.
        /// </summary>
        public static int checkTaskDB(string dbFilePath)
        {
            if (!File.Exists(dbFilePath))
            {
                if (createTaskDB(dbFilePath))
                {
                    return 0;
                }
                else
                {
                    return (-1);
                }
            }
            else
            {
                rekey(dbFilePath);
                return 1;
            }
        }
        /// <summary>
        /// Same return codes and steps as checkTaskDB, for the database of task paths.
        /// </summary>
        public static int checkTaskFilesDB(string dbFilePath)
        {
            if (!File.Exists(dbFilePath))
            {
                if (createTaskFilesDB(dbFilePath))
                {
                    return 0;
                }
                else
                {
                    return (-1);
                }
            }
            else
            {
                rekey(dbFilePath);
                return 1;
            }
        }

        /// <summary>
        /// Creates the file, encrypts it with Config.Cfg.DBKey through ChangePassword, and adds the
        /// Files table keyed by path. A failure after CreateFile returns false but leaves the file
        /// on disk, so a later checkTaskDB finds it and goes to rekey instead of creating the
        /// table.
        /// </summary>
        private static bool createTaskDB(string dbFilePath)
        {
            try
            {
                SQLiteConnection.CreateFile(dbFilePath);
                SQLiteConnection sqliteConnection = createConnection(dbFilePath);
                try
                {
                    sqliteConnection.Open();
                    sqliteConnection.ChangePassword(Config.Cfg.DBKey);
                    SQLiteCommand sqlite_cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS Files(path TEXT PRIMARY KEY UNIQUE,lastWriteTime INTEGER)", sqliteConnection);
                    sqlite_cmd.ExecuteNonQuery();
                    sqlite_cmd.Dispose();
                    sqliteConnection.Close();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same steps as createTaskDB, but the table's composite primary key on (path, task_id)
        /// lets a path belong to several tasks, though only once to each.
        /// </summary>
        private static bool createTaskFilesDB(string dbFilePath)
        {
            try
            {
                SQLiteConnection.CreateFile(dbFilePath);
                SQLiteConnection sqliteConnection = createConnection(dbFilePath);
                try
                {
                    sqliteConnection.Open();
                    sqliteConnection.ChangePassword(Config.Cfg.DBKey);

                    SQLiteCommand sqlite_cmd =
                        new SQLiteCommand("CREATE TABLE IF NOT EXISTS TaskFiles(path TEXT, task_id INTEGER, PRIMARY KEY(path,task_id))", sqliteConnection);
                    sqlite_cmd.ExecuteNonQuery();
                    sqlite_cmd.Dispose();
                    sqliteConnection.Close();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every connection gets the same key (Config.Cfg.DBKey) before opening; SetPassword has
        /// to come before Open to decrypt an existing file.
        /// </summary>
        private static SQLiteConnection createConnection(string dbFilePath)
        {
            string connection = string.Format("Data Source =" + dbFilePath + "; New=True;Version=3");
            SQLiteConnection sqliteConnection = new SQLiteConnection(connection);
            sqliteConnection.SetPassword(Config.Cfg.DBKey);
            return sqliteConnection;
        }

        /// <summary>
        /// A database made before Config.Cfg.DBKey existed is keyed with the former built-in key;
        /// it gets the database key here, so its rows stay readable.
        /// </summary>
        private static void rekey(string dbFilePath)
        {
            // Only a failing Open or a failing probe read of sqlite_master leads to rekeying. A
            // database that the current key already reads is left unchanged.
            SQLiteConnection sqliteConnection = createConnection(dbFilePath);
            try
            {
                sqliteConnection.Open();
                using (SQLiteCommand check = new SQLiteCommand("SELECT count(*) FROM sqlite_master", sqliteConnection))
                    check.ExecuteScalar();
            }
            catch (Exception)
            {
                sqliteConnection.Close();
                // Closes, switches to the fixed eight-byte key, reopens and re-encrypts with
                // Config.Cfg.DBKey. If that key does not open the file either, the error is
                // swallowed and the file keeps whatever key it had.
                sqliteConnection.SetPassword(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
                try
                {
                    sqliteConnection.Open();
                    sqliteConnection.ChangePassword(Config.Cfg.DBKey);
                }
                catch (Exception) { }
            }
            sqliteConnection.Close();
        }

        /// <summary>
        /// Replaces the whole Files table with files_on_server in one transaction, then compacts
        /// the file. A failing DELETE only shows a message box when Config.Cfg.Debug is set, and
        /// the inserts then go on over the old rows. A failing open or insert is not caught here:
        /// the transaction is disposed without Commit, its changes roll back, finally closes the
        /// connection, and the exception reaches the caller.
        /// </summary>
        public static void synchronize(Dictionary<string,DateTime> files_on_server)
        {
            SQLiteConnection sqliteConnection = createConnection(Config.Cfg.TaskDBPath);
            try
            {
                sqliteConnection.Open();
                using (SQLiteTransaction trns = sqliteConnection.BeginTransaction())
                {
                    //czyszczenie bazy danych
                    try
                    {
                        using (SQLiteCommand del_cmd = new SQLiteCommand("DELETE FROM FILES", sqliteConnection))
                            del_cmd.ExecuteNonQuery();
                    }
                    catch(Exception e)
                    {
                            if (Config.Cfg.Debug)
                            {
                                MessageBox.Show(e.ToString());
                            }
                    }
                
                    using (SQLiteCommand synchronize_cmd = new SQLiteCommand(sqliteConnection))
                    {
                        SQLiteParameter pathParam = new SQLiteParameter("@path");
                        SQLiteParameter dateParam = new SQLiteParameter("@date");

                        synchronize_cmd.CommandText = "INSERT INTO FILES(path,lastWriteTime) VALUES(@path,@date)";
                        synchronize_cmd.Parameters.Add(pathParam);
                        synchronize_cmd.Parameters.Add(dateParam);
                    
                        foreach (KeyValuePair<string, DateTime> pair in files_on_server)
                        {
                            pathParam.Value = pair.Key;
                            // Stored as ToBinary, like the setFile overloads, so
                            // readFileLastWriteTime can decode these rows.
                            dateParam.Value = pair.Value.ToBinary();
                            synchronize_cmd.ExecuteNonQuery();
                        }

                    }
                    trns.Commit();
                }
                //zoptymalizowanie miejsca zajmowanego przez bazę danych
                try
                {
                    // VACUUM runs after the commit and outside the transaction, because SQLite
                    // does not allow VACUUM inside an open transaction. Its failure is ignored.
                    using (SQLiteCommand vacuum = new SQLiteCommand("VACUUM", sqliteConnection))
                        vacuum.ExecuteNonQuery();
                }
                catch(Exception){}
            }
            finally
            {
                sqliteConnection.Close();
            }
        }


    }
}
