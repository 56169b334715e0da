namespace Ixtevik.WebSocket.Data
{
    /// <summary>
    /// セグメント
    /// </summary>
    public enum SegmentSelectType
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown,
        /// <summary>
        /// 自動
        /// </summary>
        Auto,
        /// <summary>
        /// 全セグ
        /// </summary>
        FullSegment,
        /// <summary>
        /// ワンセグ
        /// </summary>
        OneSegment,
    }
}
