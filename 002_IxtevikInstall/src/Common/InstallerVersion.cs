/*
 * Holds an installer's version, iss and guid strings, set once through the three-argument
 * constructor and exposed only through read-only properties.
 */
using System;

namespace Ixtevik.Install.Common
{
    class InstallerVersion
    {
        private string version;
        private string iss;
        private string guid;

        public string Version
        {
            get { return version; }
        }

        public string Iss
        {
            get { return iss; }
        }

        public string Guid
        {
            get { return guid; }
        }
        /// <summary>
        /// Leaves all three fields null, so every property returns null.
        /// </summary>
        public InstallerVersion() { }
        public InstallerVersion(string version, string iss, string guid)
        {
            this.version = version;
            this.iss = iss;
            this.guid = guid;
        }
    }
}
