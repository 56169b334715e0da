/*
 * Marks one chapter by its start position and a skip flag, both set by the constructor.
 */
namespace Ixtevik.WebSocket.Data
{
    public class ChapterInfo
    {
        public uint startPosition { get; set; }
        public bool skip { get; set; }

        public ChapterInfo(uint pos, bool isSkip)
        {
            this.startPosition = pos;
            this.skip = isSkip;
        }
    }
}
