/*
 * Wraps an error message string, which the constructor sets.
 */
namespace Ixtevik.WebSocket.Data
{
    public class ResErrorInfo
    {
        public string errorInfo { get; set; }

        public ResErrorInfo(string message)
        {
            this.errorInfo = message;
        }
    }
}
