using System;
using System.Windows.Forms;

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
