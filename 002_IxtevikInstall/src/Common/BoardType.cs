/*
 * Names the boards the installer supports and the two driver states a connected board can report,
 * and maps each board to the USB hardware ID strings used to recognize it.
 */
namespace Ixtevik.Install.Common
{
    /// <summary>
    /// インストーラが取り扱うボードの種類
    /// </summary>
    enum BoardType
    {
        PIX_DT300,
        PIX_DT300N,
        XIT_STK100,
        XIT_STK110,
        XIT_STK110_LM
    }

    /// <summary>
    /// 接続されたボードのドライバー状態(CheckDriverInstallStatの結果)
    /// </summary>
    enum BoardStatus
    {
        // ドライバーがインストールされている
        Installed = 0,
        // ドライバーがインストールされていないデバイスがある
        NotInstalled = 2
    }

    /// <summary>
    /// ボードのハードウェアID
    /// </summary>
    static class BoardHWID
    {
        // Placeholder hardware ids: one per board type
        public static string[] GetHWIDString(BoardType boardType)
        {
            // Each call builds a new one-element array, so callers may keep or change the result
            // without affecting later lookups.
            switch (boardType)
            {
                case BoardType.PIX_DT300:
                    return new string[] { @"USB\VID_0F00&PID_0300" };
                case BoardType.PIX_DT300N:
                    return new string[] { @"USB\VID_0F00&PID_0301" };
                case BoardType.XIT_STK100:
                    return new string[] { @"USB\VID_0F00&PID_0100" };
                case BoardType.XIT_STK110:
                    return new string[] { @"USB\VID_0F00&PID_0110" };
                case BoardType.XIT_STK110_LM:
                    return new string[] { @"USB\VID_0F00&PID_0111" };
                // A value outside the five named boards, such as an integer cast to BoardType,
                // gets an empty array instead of an exception.
                default:
                    return new string[0];
            }
        }
    }
}
