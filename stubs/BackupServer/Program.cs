// BackupServer: a STAND-IN for the Auto-Backup backup web service (SOAP namespace
// http://main.auto-backup.pl/), which is outside code that can't be had. It does the real work
// (stores uploads, counts quota, prunes versions, lists, downloads, deletes) in a data folder.
//
// Start:  mono BackupServer.exe [--port N] [--data DIR]      (defaults: 8731, ./backupserver-data)
// It listens on http://127.0.0.1:N/ (any path) and answers SOAP 1.1 document/literal wrapped POSTs
// (operation = the body's first element); errors come back as SOAP faults. Once ready it prints
// "BackupServer listening on http://127.0.0.1:N/".
//
// Data folder (plain files; edit them while the server runs, they are read on every call):
//   DIR/accounts.txt   one account a line, fields separated by spaces, '#' starts a comment line:
//                        login password quotaBytes [activated|notactivated|banned|blocked]
//                                                  [forbidsearch] [forbidversions] [valid=yyyy-MM-dd]
//                      quotaBytes -1 = no limit. Default: activated. Every account is unpaid (Free).
//                      The password is plain text; clients send its MD5 (lowercase hex of the ASCII bytes).
//                      Example:  alice secret 104857600 activated
//                      loginCheck answers 4 for notactivated, 5 for banned, 6 for blocked.
//                      A missing file is created with one account "demo demo 1073741824".
//   DIR/messages.txt   one message a line, fields separated by TABs, '#' starts a comment line:
//                        TARGET<TAB>SUBJECT<TAB>TEXT[<TAB>LINK[<TAB>yyyy-MM-dd HH:mm]]
//                      TARGET "*" = global message, otherwise the login of a private one. The
//                      message id is its line number (1-based), so only append. "\n" in TEXT is a
//                      line break. Private messages are delivered once; globals while id > the
//                      client's afterGlobalId. Without a date the file's write time is used.
//   DIR/newest-version.txt   newest client version for getNewestVersion (default 1.0.0.0).
//   DIR/minimum-version.txt  optional: loginCheck answers 3 (VersionTooOld) below it.
//   DIR/feedback.txt   expressYourSelfX appends "time<TAB>login<TAB>version<TAB>hash<TAB>opinion".
//   DIR/next-id.txt    last id handed out (upload ids = stored version ids).
//   DIR/users/u_<login>/index.txt   stored versions, TAB-separated:
//                        id added-ticks modified-ticks original-size stored-size server-path
//   DIR/users/u_<login>/files/<id>.bin        the stored (encrypted) bytes of a version
//   DIR/users/u_<login>/pending/<id>.txt/.part  uploads in progress (meta line + bytes so far)
//   DIR/users/u_<login>/keyhash.txt          the cipher-key hash stored by the first checkCipherKey
//   DIR/users/u_<login>/delivered.txt        ids of private messages already delivered
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace BackupServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 8731;
            string data = "backupserver-data";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: mono BackupServer.exe [--port N] [--data DIR]");
                    return 2;
                }
            }

            Store store = new Store(Path.GetFullPath(data));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("BackupServer listening on http://127.0.0.1:{0}/ data {1}", port, Path.GetFullPath(data));
            Console.Out.Flush();
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Soap.Handle(ctx, store));
            }
        }
    }
}
