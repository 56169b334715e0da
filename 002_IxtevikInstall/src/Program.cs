/*
 * Starts the installer menu form on an STA thread with visual styles, and returns at once when
 * Mutex.Create reports false.
 */
using System;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Ixtevik.Tests")]

namespace Ixtevik.Install
{
    static class Program
    {
        /// <summary>
        /// インストールメニューを起動する。起動済みなら何もしない
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!Mutex.Create())
            {
                return;
            }
            Application.EnableVisualStyles();
            Application.Run(new InstallForm());
        }
    }
}
