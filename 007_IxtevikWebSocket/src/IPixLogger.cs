namespace Ixtevik.Common
{
    // The logger that the caller hands in (007's Logger, 005's LoggerHandle).
    public interface IPixLogger
    {
        void Debug(string message, string category);
        void Info(string message, string category);
        void Error(string message, string category);
        void Warn(string message, string category);
        void Fatal(string message, string category);
    }
}
