using System;
using System.Text.RegularExpressions;

namespace Ixtevik.Install.Common
{
    // Driver version management
    class ProductVersion : IComparable<ProductVersion>
    {
        //
        // Driver version members
        //

        ////////////////////////////////////
        // Driver version
        ////////////////////////////////////
        private uint mejor;
        private uint minor;
        private uint build;
        private uint private_;
        private VersionFormat fmt;

        // Driver version properties
        public uint Mejor
        {
            get { return mejor; }
        }
        public uint Minor
        {
            get { return minor; }
        }
        public uint Build
        {
            get { return build; }
        }
        public uint Private
        {
            get { return private_; }
        }
        //
        // Driver version actions
        //
        public ProductVersion(uint mejor, uint minor, uint build, uint private_,VersionFormat fmt)
        {
            this.mejor = mejor;
            this.minor = minor;
            this.build = build;
            this.private_ = private_;
            this.fmt = fmt;
        }
        public ProductVersion(uint mejor, uint minor, uint build, uint private_ )
        {
            this.mejor = mejor;
            this.minor = minor;
            this.build = build;
            this.private_ = private_;
        }
        /// <summary>
        /// Driver version make to string
        /// </summary>
        /// <returns>driver version string</returns>
        public override string ToString()
        {
            // Initialize string
            string hyouzi = "";

            // Number atray of driver version
            uint[] fnum = { mejor, minor, build, private_ };

            // No version information
            if (fmt == null)
            {
                return hyouzi;
            }

            // Create version string
            for (int cnt = 0; cnt < fmt.EachFmt.Length; cnt++)
            {
                if (fnum.Length >= cnt)
                {
                    if (fmt.EachFmt[cnt] == "*")
                    {
                        hyouzi += fnum[cnt].ToString() + ".";
                    }
                    else
                    {
                        hyouzi += fnum[cnt].ToString(fmt.EachFmt[cnt]) + ".";
                    }
                }
            }
            // Return the last . out
            return hyouzi.Remove(hyouzi.Length - 1, 1);
        }
        /// <summary>
        /// Convert from string to driver version
        /// </summary>
        /// <param name="version">driver version</param>
        /// <returns>result of convert</returns>
        public static ProductVersion ConvertFromString(string version, VersionFormat fmt)
        {
            ProductVersion ret = null;
            try
            {
                if (string.IsNullOrEmpty(version))
                {
                    return null;
                }
                if ((fmt == null) || (fmt.EachFmt.Length < 1) || (fmt.EachFmt.Length > 4))
                {
                    return null;
                }
                // Include operator 
                string statVer = @"[a-zA-Z]";
                // serch opeartor
                Match m = Regex.Match(version, statVer);

                if (m.Success)
                {
                    // havefix to erase
                    version = version.Substring(0, m.Index);
                }
                // Split driver version depending period
                string[] vrnum = version.Split(new char[] { '.' });

                if (vrnum.Length < 1)
                {
                    return null;
                }
                if (fmt.EachFmt.Length > vrnum.Length)
                {
                    return null;
                }
                uint[] num = new uint[4];
                for (int cnt = 0; cnt < fmt.EachFmt.Length; cnt++)
                {
                    // radix
                    int frad = 10;
                    // hexadecimal
                    if (fmt.EachFmt[cnt].StartsWith("x") ||
                        fmt.EachFmt[cnt].StartsWith("X"))
                    {
                        frad = 16;
                    }
                    // Trim empty character
                    num[cnt] = Convert.ToUInt32(vrnum[cnt].Trim(), frad);
                }
                // Set each string
                ret = new ProductVersion(num[0], num[1], num[2], num[3], fmt);
            }
            catch
            {
            }
            return ret;
        }

        //
        // Interface members
        //
        // No version is 1, same version is 0, smaller version is -1
        public int CompareTo(ProductVersion other)
        {
            if (other == null)
            { // No version comparison
                return 1;
            }
            if (this.Mejor > other.Mejor)
            { // Large version than comparison
                return 1;
            }
            if (this.Mejor < other.Mejor)
            { // Size version than comparison
                return -1;
            }
            if (this.Minor > other.Minor)
            { // Large version than comparison
                return 1;
            }
            if (this.Minor < other.Minor)
            { // Size version than comparison
                return -1;
            }
            if (this.Build > other.Build)
            { // Large version than comparison
                return 1;
            }
            if (this.Build < other.Build)
            { // Size version than comparison
                return -1;
            }
            if (this.Private > other.Private)
            { // Large version than comparison
                return 1;
            }
            if (this.Private < other.Private)
            { // Size version than comparison
                return -1;
            }
            return 0;
        }
    }

    //
    // Version:  1)C#independent(Version classs dose not use)
    //           2)Depending board driver
    class VersionFormat
    {
        // Each driver version
        private string[] nums;

        // Construction function
        public VersionFormat(string fmt)
        {
            if (fmt == null)
            {
                throw new ArgumentNullException("fmt");
            }

            // Driver version bij e.g.) "1-2-3-4"
            string[] ary = fmt.Split(new char[] { '-' });
            if (ary.Length < 2)
            {
                // Not find delimiter
                throw new ArgumentException("not found separators");
            }
            this.nums = ary;
        }

        // Construction driver version property
        public string[] EachFmt
        {
            get { return nums; }
        }
    }
}
