using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Ixtevik.Install.Common
{
    // Board attaching check
    class BoardUtility
    {
        //
        // Check whether ajusting installer board type matches attached real board or not
        //
        [DllImport("DTVI2CAccessChecker.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CheckDriverInstallStat(string hwIDStr);
        public static bool IsSettingBoardType(BoardType boardType)
        {
            var HWIDList = BoardHWID.GetHWIDString(boardType);
            int res;
            try
            {
                res = Int32.MaxValue;
                foreach (var hwid in HWIDList)
                {
                    res = CheckDriverInstallStat(hwid);
                    // Abort loop when IDs which has ant problems are detected
                    if (1 == res)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        //
        // Check the attached installed boards
        //
        public static Dictionary<BoardType, BoardStatus> GetRecognizedBoard(
            BoardType[] supportedBoards)
        {
            var dict = new Dictionary<BoardType, BoardStatus>();
            if (supportedBoards == null)
            {
                return dict;
            }
            foreach (var board in supportedBoards)
            {
                var HWIDList = BoardHWID.GetHWIDString(board);
                if ((HWIDList == null) || (HWIDList.Length == 0))
                {
                    continue;
                }
                var outOfid = 0;
                var status = 0;
                foreach (var hwid in HWIDList)
                {
                    try
                    {
                        var res = CheckDriverInstallStat(hwid);

                        // Not check if ID is not correct (-2)
                        if (res != 1)
                        {
                            outOfid++;
                            // Filter not ID result (for if -2 and 1 is mixed)
                            status |= res;
                        }
                    }
                    catch
                    {
                        return dict;
                    }
                }
                // Descriminate out difference of IDs ( No Recognized Board )
                if (outOfid == HWIDList.Length)
                {
                    dict.Add(board, (BoardStatus)status);
                }
            }
            return dict;
        }
        public BoardUtility()
        {
        }
    }
}
