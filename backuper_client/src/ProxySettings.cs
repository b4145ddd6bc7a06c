/*
 * Holds serializable proxy settings in which unset values are null and an unset port is -1. An
 * empty login or password reads back as null. The WebProxy getter returns an assigned proxy, or
 * otherwise builds a new one from the address and port on each read.
 */
using System;
using System.Net;

namespace backuper_client {
    [Serializable()]
    class ProxySettings {
        private String address;
        private int port;
        private string login;
        private string password;

        private WebProxy webProxy;

        public ProxySettings() {
            this.address=null;
            this.port=-1;
            this.login=null;
            this.password=null;
        }

        public String Address {
            get { return address; }
            set { address = value; }
        }

        public int Port {
            get { return port; }
            set { port = value; }
        }

        public string Login {
            get {
                // Only an exact empty string maps to null; a whitespace-only login is returned as
                // it is.
                if (login == string.Empty) { return null; }
                else { return login; }
            }
            set { login = value; }
        }

        public string Password {
            get {
                if (password == string.Empty) { return null; }
                else { return password; }
            }
            set { password = value; }
        }

        /// <summary>
        /// Without an assigned proxy, each read yields a fresh instance, so changes made to one
        /// returned object are not kept.
        /// </summary>
        public WebProxy WebProxy {
            get {
                if (webProxy != null) { return this.webProxy; }
                else { return new WebProxy(address, port); }
            }
            set { webProxy = value; }
        }
    }
}
