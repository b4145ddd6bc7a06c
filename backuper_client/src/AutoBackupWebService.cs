//------------------------------------------------------------------------------
// Client proxy of the Auto-Backup web service (SOAP 1.1, document/literal, wrapped), written in
// the style of a generated web reference. Namespace "http://main.auto-backup.pl/". The address
// is ServiceUrl, read once from the exe config appSettings key "AutoBackupWebServiceUrl" (tests
// may set it). Here the service is the stand-in of stubs/BackupServer.
//------------------------------------------------------------------------------

namespace backuper_client.pl.auto_backup.main
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "AutoBackupWebServiceSoap", Namespace = "http://main.auto-backup.pl/")]
    public partial class AutoBackupWebService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Serves as each operation's SOAPAction prefix and as its request and response namespace.
        /// The same value appears in the binding attribute and on ServiceMessage, so any change has
        /// to be made in all three places.
        /// </summary>
        private const string NS = "http://main.auto-backup.pl/";

        /// <summary>Service address used by every new proxy; null when the config has no entry.</summary>
        public static string ServiceUrl = System.Configuration.ConfigurationManager.AppSettings["AutoBackupWebServiceUrl"];

        public AutoBackupWebService()
        {
            // The address is copied when the proxy is built, so a later change to ServiceUrl
            // reaches only proxies created after it.
            this.Url = ServiceUrl;
        }

        /// <summary>
        /// Every operation follows one pattern: the SOAPAction is the namespace plus the operation
        /// name, and parameters are wrapped in an element named after the operation. Invoke finds
        /// these settings through the method name passed to it, which must equal the method's own
        /// name.
        /// </summary>
        [SoapDocumentMethod(NS + "expressYourSelfX", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool expressYourSelfX(string opinion, string login, string version, string hash)
        {
            // The array order must follow the method's parameter order, since each value is
            // serialized as the element of the parameter in that position.
            object[] results = this.Invoke("expressYourSelfX", new object[] { opinion, login, version, hash });
            // results[0] holds the deserialized return value; the cast unboxes it, so the declared
            // return type must match the service's.
            return (bool)results[0];
        }

        [SoapDocumentMethod(NS + "updateAP", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int updateAP(string login, string key, string hash)
        {
            object[] results = this.Invoke("updateAP", new object[] { login, key, hash });
            return (int)results[0];
        }

        /// <summary>Returns a LoginResult code (0 Success … 6 BusinessAccountBlocked).</summary>
        [SoapDocumentMethod(NS + "loginCheck", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int loginCheck(string login, string passHash, string version)
        {
            object[] results = this.Invoke("loginCheck", new object[] { login, passHash, version });
            // The integer is passed back as received, with no range check against LoginResult.
            return (int)results[0];
        }

        /// <summary>The '|'-separated line that Limits.updateFromString parses; null if the login fails.</summary>
        [SoapDocumentMethod(NS + "getLimits", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string getLimits(string login, string passHash)
        {
            object[] results = this.Invoke("getLimits", new object[] { login, passHash });
            // A null result is passed through unchanged, so a parser must test for it before
            // splitting on '|'.
            return (string)results[0];
        }

        /// <summary>1 matches (the first call stores the hash), 0 differs, -1 login failed.</summary>
        [SoapDocumentMethod(NS + "checkCipherKey", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int checkCipherKey(string login, string passHash, string keyHash)
        {
            object[] results = this.Invoke("checkCipherKey", new object[] { login, passHash, keyHash });
            return (int)results[0];
        }

        /// <summary>Upload id &gt; 0; -1 login failed; -2 quota exceeded.</summary>
        [SoapDocumentMethod(NS + "uploadBegin", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int uploadBegin(string login, string passHash, string serverPath, long modifiedTicks, long originalSize, long encryptedSize, int copyCount, int archiveDays)
        {
            // An upload runs uploadBegin to get an id, uploadChunk for each piece, then uploadEnd
            // to commit or uploadCancel to drop it. Both sizes and the copyCount and archiveDays
            // values are sent up front, which is how a quota refusal (-2) can come back before any
            // data is sent.
            object[] results = this.Invoke("uploadBegin", new object[] { login, passHash, serverPath, modifiedTicks, originalSize, encryptedSize, copyCount, archiveDays });
            // Only a value above zero is an upload id; -1 and -2 have to be checked before the
            // result is passed to uploadChunk.
            return (int)results[0];
        }

        /// <summary>
        /// The base64Binary type sends the byte array as base64 text, about a third larger on the
        /// wire; offset is where this chunk belongs in the upload.
        /// </summary>
        [SoapDocumentMethod(NS + "uploadChunk", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool uploadChunk(string login, string passHash, int uploadId, long offset, [XmlElement(DataType = "base64Binary")] byte[] data)
        {
            object[] results = this.Invoke("uploadChunk", new object[] { login, passHash, uploadId, offset, data });
            return (bool)results[0];
        }

        /// <summary>&gt; 0 the stored version's id; &lt; 0 failed (-2 quota).</summary>
        [SoapDocumentMethod(NS + "uploadEnd", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int uploadEnd(string login, string passHash, int uploadId)
        {
            // Quota can still fail here with -2 even after uploadBegin accepted the upload.
            object[] results = this.Invoke("uploadEnd", new object[] { login, passHash, uploadId });
            return (int)results[0];
        }

        [SoapDocumentMethod(NS + "uploadCancel", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void uploadCancel(string login, string passHash, int uploadId)
        {
            // Nothing is returned, but any SOAP fault from the service still surfaces as an
            // exception from Invoke.
            this.Invoke("uploadCancel", new object[] { login, passHash, uploadId });
        }

        /// <summary>BinaryFormatter bytes: Dictionary&lt;int,string&gt; folders, then List&lt;DownFileInfo&gt;.</summary>
        [SoapDocumentMethod(NS + "getFileList", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] getFileList(string login, string passHash)
        {
            // The bytes are returned undecoded; the caller deserializes the folder dictionary
            // first and then the file list, in that order.
            object[] results = this.Invoke("getFileList", new object[] { login, passHash });
            return (byte[])results[0];
        }

        /// <summary>Encrypted bytes of a stored version; empty at the end; null if unknown.</summary>
        [SoapDocumentMethod(NS + "download", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] download(string login, string passHash, int fileId, long offset, int count)
        {
            // Asks for count bytes of the version starting at offset. A caller loops, advancing
            // offset by the length received, until an empty array comes back, and treats null as
            // an unknown id. For example, with count 65536 a 150000-byte version is read at 0,
            // 65536 and 131072, then an empty read at 150000 ends the loop.
            object[] results = this.Invoke("download", new object[] { login, passHash, fileId, offset, count });
            return (byte[])results[0];
        }

        /// <summary>Number of versions deleted.</summary>
        [SoapDocumentMethod(NS + "deleteFiles", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int deleteFiles(string login, string passHash, int[] fileIds)
        {
            // All ids go in one request; comparing the returned count with fileIds.Length shows
            // whether every id was removed.
            object[] results = this.Invoke("deleteFiles", new object[] { login, passHash, fileIds });
            return (int)results[0];
        }

        [SoapDocumentMethod(NS + "getMessages", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ServiceMessage[] getMessages(string login, string passHash, int afterGlobalId)
        {
            // afterGlobalId is the last global message id already seen; since global ids count up,
            // passing it asks only for newer ones.
            object[] results = this.Invoke("getMessages", new object[] { login, passHash, afterGlobalId });
            return (ServiceMessage[])results[0];
        }

        /// <summary>"major.minor.build.revision" of the newest client.</summary>
        [SoapDocumentMethod(NS + "getNewestVersion", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string getNewestVersion()
        {
            // An empty argument array, since the operation takes no parameters and needs no login.
            object[] results = this.Invoke("getNewestVersion", new object[0]);
            return (string)results[0];
        }
    }

    /// <summary>A message of the service: global (Id counts up) or private (delivered once).</summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://main.auto-backup.pl/")]
    public partial class ServiceMessage
    {
        /// <summary>
        /// These are public read-write properties because XmlSerializer fills a response object
        /// only through public setters.
        /// </summary>
        public bool Global { get; set; }
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Link { get; set; }
    }
}
