namespace backuper_client
{
    using System;
    using System.Net;

    [Serializable]
    class ProxySettings
    {
        string address;

        int port;

        string login;

        string password;

        WebProxy webProxy;

        public ProxySettings()
        {
            this.address = null;
            this.port = -1;

            this.login = null;
            this.password = null;
        }

        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }
        public int Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }
        public string Login
        {
            get
            {
                if (login == string.Empty)
                {
                    return null;
                }
                else
                {
                    return login;
                }
            }
            set
            {
                login = value;
            }
        }
        public string Password
        {
            get
            {
                if (password == string.Empty)
                {
                    return null;
                }
                else
                {
                    return password;
                }
            }
            set
            {
                password = value;
            }
        }


        public WebProxy WebProxy
        {
            get
            {
                if (webProxy != null) return webProxy;

                return new WebProxy(address, port);
            }
            set
            {
                webProxy = value;
            }
        }
    }
}
