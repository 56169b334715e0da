/*
 * Reads the installed application and driver versions from a "Version" string value under fixed
 * HKEY_LOCAL_MACHINE keys and parses it with the four-part "*-*-*-*" format.
 */
using Microsoft.Win32;
using Ixtevik.Install.Common;

namespace Ixtevik.Install.Platform
{
    /// <summary>
    /// インストール済みの製品のバージョンをレジストリから取得する
    /// </summary>
    static class VersionChecker
    {
        private static readonly string APP_KEY = @"SOFTWARE\IXTEVIK\StationTV_S";
        private static readonly string DRIVER_KEY = @"SOFTWARE\IXTEVIK\DigitalDriver";
        private static readonly string VERSION_VALUE = "Version";
        private static readonly VersionFormat VERSION_FORMAT = new VersionFormat("*-*-*-*");

        /// <summary>
        /// インストール済みのアプリケーションのバージョン(未インストールならnull)
        /// </summary>
        public static ProductVersion GetAppVersion()
        {
            return GetVersion(APP_KEY);
        }

        /// <summary>
        /// インストール済みのデジタルドライバーのバージョン(未インストールならnull)
        /// </summary>
        public static ProductVersion GetDigitalDriverVersion()
        {
            return GetVersion(DRIVER_KEY);
        }

        private static ProductVersion GetVersion(string keyName)
        {
            // OpenSubKey uses the process's registry view, so a 32-bit installer on 64-bit Windows
            // reads the 32-bit view; a missing key returns null, meaning not installed.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
            {
                if (key == null)
                {
                    return null;
                }
                // A missing value, or one that is not a string, reaches ConvertFromString as null
                // through the as cast.
                return ProductVersion.ConvertFromString(key.GetValue(VERSION_VALUE) as string, VERSION_FORMAT);
            }
        }
    }
}
