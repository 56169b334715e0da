/*
 * Gives the rest of the library one shared logging entry point that forwards each call to an
 * IPixLogger held in a static field. Initialize sets that logger. Until it is called, or if it is
 * given null, every level method silently drops its message.
 */
namespace Ixtevik.WebSocket
{
    internal static class Logger
    {
        /// <summary>
        /// Shared by every caller in the process; stays null until Initialize assigns it.
        /// </summary>
        private static Ixtevik.Common.IPixLogger logger_;
        /// <summary>
        /// A later call replaces the earlier logger for all subsequent messages.
        /// </summary>
        public static void Initialize(Ixtevik.Common.IPixLogger logger)
        {
            logger_ = logger;
        }
        public static void Debug(string message, string category)
        {
            if (logger_ != null)
            {
                logger_.Debug(message, category);
            }
        }
        public static void Info(string message, string category)
        {
            if (logger_ != null)
            {
                logger_.Info(message, category);
            }
        }
        public static void Error(string message, string category)
        {
            if (logger_ != null)
            {
                logger_.Error(message, category);
            }
        }
        public static void Warn(string message, string category)
        {
            if (logger_ != null)
            {
                logger_.Warn(message, category);
            }
        }
        public static void Fatal(string message, string category)
        {
            if (logger_ != null)
            {
                logger_.Fatal(message, category);
            }
        }
    }
}
