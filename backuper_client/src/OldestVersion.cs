/*
 * Holds a minimum four-part version and checks dotted version strings against it, comparing fields
 * from most to least significant. Either constructor sets all four numbers and the text form.
 */
using System;

namespace backuper_client {
    class OldestVersion {       
        public OldestVersion(string version) {
            // The trimmed text is what gets stored; parsing needs at least four dot-separated
            // integer parts, and any extra parts are ignored.
            version = version.Trim();
            VersionStr = version;            
            String[] version_parts = version.Split('.');
            Major = System.Convert.ToInt32(version_parts[0]);
            Minor = System.Convert.ToInt32(version_parts[1]);
            Build = System.Convert.ToInt32(version_parts[2]);
            Revision = System.Convert.ToInt32(version_parts[3]);
        }
        public OldestVersion(int major, int minor, int build, int revision) {
            Major = major;
            Minor = minor;
            Build = build;
            Revision = revision;
            VersionStr = "" + major + "." + minor + "." + build + "." + revision;
        }
        /// <summary>
        /// Returns true if "version" is equal or greater than this
        /// </summary>
        public bool isAllowed(string version) {
            version = version.Trim();
            String[] version_parts = version.Split('.');
            int major = System.Convert.ToInt32(version_parts[0]);
            int minor = System.Convert.ToInt32(version_parts[1]);
            int build = System.Convert.ToInt32(version_parts[2]);
            int revision = System.Convert.ToInt32(version_parts[3]);
            if (major != Major) {
                return major > Major;
            }
            if (minor != Minor) {
                return minor > Minor;
            }
            if (build != Build) {
                return build > Build;
            }
            // Reached only when the three higher fields match, so an equal revision is allowed.
            if (revision < Revision) {
                return false;
            }
            return true;
        }
        public string VersionStr { get; set; }

        public int Revision { get; set; }
        public int Build { get; set; }
        public int Minor { get; set; }
        public int Major { get; set; }
    }
}
