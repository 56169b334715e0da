/*
 * Internal to the assembly; wraps a byte payload, and the parameterless constructor leaves Data
 * null.
 */
namespace Ixtevik.WebSocket.Data
{
    class SendRequestEventArgs
    {
        public byte[] Data { get; set; }

        public SendRequestEventArgs()
        {
            this.Data = null;
        }

        public SendRequestEventArgs(byte[] data)
        {
            this.Data = data;
        }
    }
}
