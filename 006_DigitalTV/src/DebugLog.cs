/*
 * Writes a debug trace line made of the local time with milliseconds, the caller's file and line,
 * then the message.
 */
using System;
using System.Diagnostics;
using System.Globalization;

internal static class DebugLog {
#region メソッド
  public static void WriteTrace(String str, String file, Int32 line) {
    var time = DateTime.Now;

    Debug.WriteLine(time.ToString("%H:%m:%s.fff ", DateTimeFormatInfo.InvariantInfo) + file + "(" + line + "): " + str);
  }
#endregion
}
