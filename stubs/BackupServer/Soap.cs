// SOAP 1.1 document/literal wrapped reading and writing for the BackupServer stand-in, in the
// shape SoapHttpClientProtocol expects: <opResponse xmlns=NS><opResult>…</opResult></opResponse>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace BackupServer
{
    static class Soap
    {
        public const string NS = "http://main.auto-backup.pl/";
        const string Env = "http://schemas.xmlsoap.org/soap/envelope/";
        /// <summary>Result of an operation declared void (no Result element).</summary>
        public static readonly object Void = new object();

        public static void Handle(HttpListenerContext ctx, Store store)
        {
            string op = "?";
            byte[] reply;
            int status = 200;
            try
            {
                if (ctx.Request.HttpMethod != "POST")
                {
                    Send(ctx, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("BackupServer stand-in: POST SOAP 1.1 requests here.\n"));
                    return;
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(ctx.Request.InputStream);
                XmlElement body = Child(doc.DocumentElement, "Body");
                XmlElement call = body == null ? null : FirstElement(body);
                if (call == null) throw new ClientFault("no SOAP body");
                op = call.LocalName;
                object result = Dispatch(store, op, new Args(call));
                reply = Envelope(w =>
                {
                    w.WriteStartElement(op + "Response", NS);
                    if (result != Void && result != null)
                    {
                        w.WriteStartElement(op + "Result", NS);
                        WriteValue(w, result);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                });
            }
            catch (Exception e)
            {
                status = 500;
                string code = e is ClientFault || e is XmlException || e is FormatException ? "soap:Client" : "soap:Server";
                Console.Error.WriteLine("BackupServer: {0} failed: {1}", op, e.Message);
                reply = Envelope(w =>
                {
                    w.WriteStartElement("soap", "Fault", Env);
                    w.WriteElementString("faultcode", code);
                    w.WriteElementString("faultstring", op + ": " + e.Message);
                    w.WriteEndElement();
                });
            }
            try { Send(ctx, status, "text/xml; charset=utf-8", reply); }
            catch (Exception e) { Console.Error.WriteLine("BackupServer: reply to {0} lost: {1}", op, e.Message); }
        }

        static object Dispatch(Store s, string op, Args a)
        {
            string login = a.Str("login"), pass = a.Str("passHash");
            switch (op)
            {
                case "expressYourSelfX": return s.Feedback(a.Str("opinion"), login, a.Str("version"), a.Str("hash"));
                case "updateAP": return -1; // licence keys: the stand-in always refuses
                case "loginCheck": return s.LoginCheck(login, pass, a.Str("version"));
                case "getLimits": return s.GetLimits(login, pass);
                case "checkCipherKey": return s.CheckCipherKey(login, pass, a.Str("keyHash"));
                case "uploadBegin":
                    return s.UploadBegin(login, pass, a.Str("serverPath"), a.Long("modifiedTicks"), a.Long("originalSize"),
                                         a.Long("encryptedSize"), (int)a.Long("copyCount"), (int)a.Long("archiveDays"));
                case "uploadChunk": return s.UploadChunk(login, pass, (int)a.Long("uploadId"), a.Long("offset"), a.Bytes("data"));
                case "uploadEnd": return s.UploadEnd(login, pass, (int)a.Long("uploadId"));
                case "uploadCancel": s.UploadCancel(login, pass, (int)a.Long("uploadId")); return Void;
                case "getFileList": return s.GetFileList(login, pass);
                case "download": return s.Download(login, pass, (int)a.Long("fileId"), a.Long("offset"), (int)a.Long("count"));
                case "deleteFiles": return s.DeleteFiles(login, pass, a.Ints("fileIds"));
                case "getMessages": return s.GetMessages(login, pass, (int)a.Long("afterGlobalId"));
                case "getNewestVersion": return s.NewestVersion();
                default: throw new ClientFault("unknown operation " + op);
            }
        }

        static void WriteValue(XmlWriter w, object v)
        {
            if (v is string) w.WriteString((string)v);
            else if (v is bool) w.WriteString(XmlConvert.ToString((bool)v));
            else if (v is int) w.WriteString(XmlConvert.ToString((int)v));
            else if (v is long) w.WriteString(XmlConvert.ToString((long)v));
            else if (v is DateTime) w.WriteString(XmlConvert.ToString((DateTime)v, XmlDateTimeSerializationMode.RoundtripKind));
            else if (v is byte[]) { byte[] b = (byte[])v; w.WriteBase64(b, 0, b.Length); }
            else if (v is List<Msg>)
            {
                foreach (Msg m in (List<Msg>)v)
                {
                    w.WriteStartElement("ServiceMessage", NS);
                    Field(w, "Global", m.Global);
                    Field(w, "Id", m.Id);
                    Field(w, "Date", DateTime.SpecifyKind(m.Date, DateTimeKind.Local));
                    Field(w, "Subject", m.Subject);
                    Field(w, "Text", m.Text);
                    Field(w, "Link", m.Link);
                    w.WriteEndElement();
                }
            }
            else throw new InvalidOperationException("cannot write " + v.GetType());
        }

        static void Field(XmlWriter w, string name, object v)
        {
            if (v == null) return; // null strings are left out (minOccurs=0)
            w.WriteStartElement(name, NS);
            WriteValue(w, v);
            w.WriteEndElement();
        }

        static byte[] Envelope(Action<XmlWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            XmlWriterSettings set = new XmlWriterSettings { Encoding = new UTF8Encoding(false) };
            using (XmlWriter w = XmlWriter.Create(ms, set))
            {
                w.WriteStartDocument();
                w.WriteStartElement("soap", "Envelope", Env);
                w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("soap", "Body", Env);
                body(w);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return ms.ToArray();
        }

        static void Send(HttpListenerContext ctx, int status, string type, byte[] data)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.OutputStream.Close();
        }

        static XmlElement FirstElement(XmlNode n)
        {
            foreach (XmlNode c in n.ChildNodes) if (c is XmlElement) return (XmlElement)c;
            return null;
        }

        static XmlElement Child(XmlNode n, string localName)
        {
            foreach (XmlNode c in n.ChildNodes)
                if (c is XmlElement && c.LocalName == localName) return (XmlElement)c;
            return null;
        }

        /// <summary>The parameters of one call, found by local name whatever their namespace.</summary>
        class Args
        {
            readonly XmlElement call;
            public Args(XmlElement call) { this.call = call; }

            XmlElement Get(string name)
            {
                XmlElement e = Child(call, name);
                if (e == null || e.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") == "true") return null;
                return e;
            }

            public string Str(string name) { XmlElement e = Get(name); return e == null ? null : e.InnerText; }
            public long Long(string name)
            {
                string s = Str(name);
                if (s == null) throw new ClientFault("missing parameter " + name);
                return XmlConvert.ToInt64(s.Trim());
            }
            public byte[] Bytes(string name) { string s = Str(name); return s == null ? null : Convert.FromBase64String(s); }
            public int[] Ints(string name)
            {
                XmlElement e = Get(name);
                List<int> list = new List<int>();
                if (e != null)
                    foreach (XmlNode c in e.ChildNodes)
                        if (c is XmlElement) list.Add(XmlConvert.ToInt32(c.InnerText.Trim()));
                return list.ToArray();
            }
        }
    }

    class ClientFault : Exception
    {
        public ClientFault(string message) : base(message) { }
    }
}
