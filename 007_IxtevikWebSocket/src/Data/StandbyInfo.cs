/*
 * Groups a service with its program type, event name and raw logo bytes.
 */
namespace Ixtevik.WebSocket.Data
{
    public class StandbyInfo
    {
        public Service serviceInfo { get; set; }
        public uint programType { get; set; }
        public string eventName { get; set; }
        public byte[] serviceLogo { get; set; }
    }
}
