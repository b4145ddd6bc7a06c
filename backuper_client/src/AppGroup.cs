/*
 * A serializable named group holding the settings of its applications, with the list starting
 * empty.
 */
namespace backuper_client
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    class AppGroup
    {
        public string Name;

        public List<AppSettings> Applications;

        public AppGroup(string name)
        {
            Name = name;

            Applications = new List<AppSettings>();
        }
    }
}
