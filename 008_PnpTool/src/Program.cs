/*
 * Command-line entry that runs a native hardware-change scan from DriverInstall.dll when given
 * PnPScan, and reports the outcome only through the process exit code. PargseArgs sets the shared
 * static Mode, which Main then reads, so parsing must come first.
 */
using System;
using System.Runtime.InteropServices;

namespace PnpTool
{
    class Program
    {
        private enum PnpToolMode
        {
            ModeNotDefined = 0,
            Scan
        };

        private enum ProcessExitCode
        {
            Success = 0,
            InvalidArg = -1,
            HardwareSacnFail = -2,
        };


        /// <summary>
        /// Starts as ModeNotDefined; only PargseArgs changes it.
        /// </summary>
        private static PnpToolMode Mode;


        [DllImport("DriverInstall.dll", EntryPoint = "Setup_ScanForHardwareChangesEx")]
        static extern int Setup_ScanForHardwareChangesEx([In] int bWait);


        static void Main(string[] args)
        {
            if (!PargseArgs(args))
            {
                Console.WriteLine("Invalid Arguments");
                ShowUsage();
                Environment.ExitCode = (int)ProcessExitCode.InvalidArg;
                return;
            }

            int nRes = 0;

            if (Mode == PnpToolMode.Scan)
            {
                // 0x01 is passed as bWait; only a return of exactly 0x01 counts as success, and
                // any other value gives exit code -2.
                nRes = Setup_ScanForHardwareChangesEx(0x01);
                Environment.ExitCode = (nRes == 0x01) ? (int)ProcessExitCode.Success : (int)ProcessExitCode.HardwareSacnFail;
            }
            else
            {
                Environment.ExitCode = (int)ProcessExitCode.InvalidArg;
            }
        }


        static bool PargseArgs(string[] args)
        {

            string arg = null;
            for (int i = 0; i < args.Length; i++)
            {
                arg = args[i];

                // Matching is exact and case-sensitive; other arguments are ignored, so "x
                // PnPScan" still selects Scan.
                if (arg.Equals("PnPScan"))
                {
                    Mode = PnpToolMode.Scan;
                }
                 
            }

            // An empty argument list leaves Mode unset, so this returns false.
            return (Mode != PnpToolMode.ModeNotDefined);

        }

        static void ShowUsage()
        {
            Console.WriteLine("PnpTool Arguments");
            Console.WriteLine("\t PnPScan  : Pnp scan");
        }

    }
}
