/*
 * Parses the command line into a product and a visibility flag, then passes both to
 * DigtalDriverInstaller and uses its result as the process exit code. ParseArgument must run first
 * because it fills the static fields that Main reads. If parsing fails, usage text is printed and
 * the installer is never created.
 */
using System;
using Ixtevik.Install.Install;

namespace DriverInstallTool
{
    class Program
    {
        enum ProcessExitCode
        {
            InvalidArg = -1,
            InstallDriverFail = -2
        }

        private const string ProductNameArg = "/pn";
        private const string ProductNameArg_Altair = "Altair";
        private const string ProductNameArg_Magellan = "Magellan";

        private const string DPInst_Visible_Arg = "/visible";

        /// <summary>
        /// Set only by the /visible switch. In the installer it chooses between a visible setup
        /// with an unbounded wait and a silent setup with a timed wait.
        /// </summary>
        static private bool DPInst_Visible = false;

        static DigtalDriverInstaller.ProductName InstallProductName = DigtalDriverInstaller.ProductName.Unknown;

        static void Main(string[] args)
        {
            // Check argument
            if (!ParseArgument(args))
            {
                Console.WriteLine("InvalidArguments");
                ShowUsage();
                Environment.ExitCode = (int)ProcessExitCode.InvalidArg;
                return;
            }

            // Install driver
            DigtalDriverInstaller installer = new DigtalDriverInstaller();
            installer.TargetProduct = InstallProductName;
            // Whatever Install returns becomes the process exit code. That can be -1 from the
            // installer's own checks or the setup tool's exit code.
            Environment.ExitCode = installer.Install(DPInst_Visible);
         }

        /// <summary>
        /// Matching is exact and case-sensitive, unrecognised arguments are skipped, and a later
        /// /pn overrides an earlier one. Example: "/pn Magellan /visible" gives Magellan with
        /// visible set, while "/pn Altair /pn Foo" ends as Unknown and returns false.
        /// </summary>
        private static bool ParseArgument(string[] args)
        {
            string nextArg = null;
            
            //Check Product Name
            for (int i = 0; i < args.Length; ++i)
            {
                nextArg = args[i];
                if (nextArg.Equals(ProductNameArg))
                {
                    // /pn as the last argument has no value after it, so parsing fails at once.
                    if (i + 1 >= args.Length)
                    {
                        return false;
                    }
                    nextArg = args[++i];
                    if (nextArg.Equals(ProductNameArg_Altair))
                    {
                        InstallProductName = DigtalDriverInstaller.ProductName.Altair;
                    }
                    else if (nextArg.Equals(ProductNameArg_Magellan))
                    {
                        InstallProductName = DigtalDriverInstaller.ProductName.Magellan;
                    }
                    else
                    {
                        InstallProductName = DigtalDriverInstaller.ProductName.Unknown;
                    }
                }
                else if (nextArg.Equals(DPInst_Visible_Arg))
                {
                    DPInst_Visible = true;
                }
            }

            return InstallProductName != DigtalDriverInstaller.ProductName.Unknown;
        }

        private static void ShowUsage()
        {
            Console.WriteLine("DrivreInstallTool Arguments");
            Console.WriteLine("\t /pn  : Product Name (ex. Altair/Magellan)");
        }
    }
}
