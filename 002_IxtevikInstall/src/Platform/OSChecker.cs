/*
 * Answers two questions about the environment from the runtime's reported OS version and process
 * bitness: whether the process runs under WoW64, and whether this is Windows NT 6.2 or later.
 */
using System;

namespace Ixtevik.Install.Platform
{
    /// <summary>
    /// 実行環境のOSを判定する
    /// </summary>
    static class OSChecker
    {
        /// <summary>
        /// 64bit OS上の32bitプロセスとして動作しているか
        /// </summary>
        public static bool IsWoW64()
        {
            return Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
        }

        /// <summary>
        /// Windows 8(6.2)以降か
        /// </summary>
        public static bool IsMoreWindows8()
        {
            OperatingSystem os = Environment.OSVersion;
            // Version compares component by component, so 6.1 gives false and 6.2 or 10.0 give
            // true.
            return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 2);
        }
    }
}
