/*
 * Creates the driver installer; the board is not consulted, so each call returns a new
 * DigtalDriverInstaller.
 */
using Ixtevik.Install.Common;
using Ixtevik.Install.Install;

namespace Ixtevik.Install
{
    partial class InstallManager
    {
        // ドライバーインストーラ(対応ボードは1種類)
        private DriverInstaller CreateDriverInstaller(BoardType board)
        {
            return new DigtalDriverInstaller();
        }
    }
}
