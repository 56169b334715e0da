/*
 * Writes each trace line to DebugLog. When the environment variable DTV_TRACE is exactly "1", it
 * also writes "[category] message" to standard error. The variable is read once, when the class
 * initializes.
 */
using System;

namespace Ixtevik.DtvTrace
{
    // トレース出力先（DTV_TRACE=1 で標準エラーへ）
    internal static class TraceOutput
    {
        public static readonly bool Enabled = Environment.GetEnvironmentVariable("DTV_TRACE") == "1";

        public static void Write(string message, string category)
        {
            if (Enabled)
            {
                Console.Error.WriteLine("[" + category + "] " + message);
            }
            DebugLog.WriteTrace(message, category, 0);
        }
    }
}
