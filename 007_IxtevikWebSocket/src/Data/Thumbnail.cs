/*
 * Pairs an object id with its thumbnail bytes.
 */
namespace Ixtevik.WebSocket.Data
{
    public class Thumbnail
    {
        public uint objectId { get; set; }
        public byte[] thumbnail { get; set; }
    }
}
