/*
 * Starts the install menu: enables visual styles, then runs InstallForm's message loop until it
 * closes; internals are opened to Ixtevik.Tests.
 */
using System;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Ixtevik.Tests")]

namespace Ixtevik.Install
{
    static class Program
    {
        /// <summary>
        /// インストールメニューを起動する
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new InstallForm());
        }
    }
}
