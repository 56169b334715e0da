/*
 * Picks the driver installer for a board; every board type gets a DigtalDriverInstaller built for
 * that board.
 */
using Ixtevik.Install.Common;
using Ixtevik.Install.Install;

namespace Ixtevik.Install
{
    partial class InstallManager
    {
        // ボードの種類ごとのドライバーインストーラ
        private DriverInstaller CreateDriverInstaller(BoardType board)
        {
            return new DigtalDriverInstaller(board);
        }
    }
}
