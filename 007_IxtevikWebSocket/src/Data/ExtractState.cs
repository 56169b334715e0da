namespace Ixtevik.WebSocket.Data
{
    /// <summary>
    /// 抽出状態
    /// </summary>
    public enum ExtractState
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown,
        /// <summary>
        /// 未実行
        /// </summary>
        NotExtracted,
        /// <summary>
        /// 実行中
        /// </summary>
        Extracting,
        /// <summary>
        /// 実行確定
        /// </summary>
        Extracted,
        /// <summary>
        /// 実行失敗
        /// </summary>
        ExtractFailed,
        /// <summary>
        /// 実行不可
        /// </summary>
        CanNotExtract,

    }
}
