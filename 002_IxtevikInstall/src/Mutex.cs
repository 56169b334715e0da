/*
 * Creates a machine-wide named mutex so that only one instance of the install menu runs: Create
 * returns true only when this call made the mutex, and false when it already existed or creation
 * failed.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixtevik.Install
{
    class Mutex
    {
        //Win32API
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        //Win32APIの戻り値
        const int ERROR_ALREADY_EXISTS = 183;

        //ミューテックス名
        private static readonly string MUTEX_STRING = "Global\\InstallMenuMutex";

        /// <summary>
        /// Mutex作成
        /// </summary>
        /// <returns>true:作成成功、false:作成失敗</returns>
        public static bool Create()
        {
            IntPtr lpMutexAttributes = new IntPtr(0);
            IntPtr hMutex = new IntPtr(0);

            //Win32API呼び出し
            hMutex = CreateMutex(lpMutexAttributes, true, MUTEX_STRING);

            if (hMutex != IntPtr.Zero)
            {
                // A non-zero handle also comes back when the mutex already exists, so the last
                // Win32 error, kept because of SetLastError, tells the two cases apart.
                int err = Marshal.GetLastWin32Error();
                if (err == ERROR_ALREADY_EXISTS)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
