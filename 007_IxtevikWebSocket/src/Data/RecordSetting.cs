/*
 * Pairs a record quality with a detachable flag.
 */
namespace Ixtevik.WebSocket.Data
{
    public class RecordSetting
    {
        public RecordQuality recordQuality { get; set; }
        public bool detachable { get; set; }
    }
}
