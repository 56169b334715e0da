/*
 * Holds one interval's start position plus its enabled and chapter flags; none of them are
 * validated.
 */
namespace Ixtevik.IntervalList
{
    // 再生区間（開始位置、有効、チャプター）
    public sealed class IntervalItem
    {
        public uint StartPosition { get; set; }
        public bool Enabled { get; set; }
        public bool Chapter { get; set; }
    }
}
