namespace Ixtevik.WebSocket
{
    internal static class Logger
    {
        private static Ixtevik.Common.IPixLogger logger_;
        public static void Initialize(Ixtevik.Common.IPixLogger logger)
        {
            Ixtevik.WebSocket.Logger.logger_ = logger;
        }
        public static void Debug(string message, string category)
        {
            if (Ixtevik.WebSocket.Logger.logger_ != null)
            {
                Ixtevik.WebSocket.Logger.logger_.Debug(message, category);
            }
        }
        public static void Info(string message, string category)
        {
            if (Ixtevik.WebSocket.Logger.logger_ != null)
            {
                Ixtevik.WebSocket.Logger.logger_.Info(message, category);
            }
        }
        public static void Error(string message, string category)
        {
            if (Ixtevik.WebSocket.Logger.logger_ != null)
            {
                Ixtevik.WebSocket.Logger.logger_.Error(message, category);
            }
        }
        public static void Warn(string message, string category)
        {
            if (Ixtevik.WebSocket.Logger.logger_ != null)
            {
                Ixtevik.WebSocket.Logger.logger_.Warn(message, category);
            }
        }
        public static void Fatal(string message, string category)
        {
            if (Ixtevik.WebSocket.Logger.logger_ != null)
            {
                Ixtevik.WebSocket.Logger.logger_.Fatal(message, category);
            }
        }
    }
}
