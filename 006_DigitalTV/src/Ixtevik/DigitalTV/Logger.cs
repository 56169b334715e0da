/*
 * Routes the DigitalTV layer's log lines to TraceOutput.Write. PutLog and Write behave
 * identically, and Initialize does nothing.
 */
namespace Ixtevik.DigitalTV
{
    internal static class Logger
    {
        public static void Initialize()
        {
        }

        public static void PutLog(string message, string category)
        {
            Ixtevik.DtvTrace.TraceOutput.Write(message, category);
        }

        public static void Write(string message, string category)
        {
            Ixtevik.DtvTrace.TraceOutput.Write(message, category);
        }
    }
}
