/*
 * Wraps a single AribErrorType value in an object; the constructor sets it.
 */
namespace Ixtevik.WebSocket.Data
{
    public class AribErrorInfo
    {
        public AribErrorType aribErrorType { get; set; }

        public AribErrorInfo(AribErrorType type)
        {
            this.aribErrorType = type;
        }
    }
}
