namespace Ixtevik.WebSocket.Data
{
    /// <summary>
    /// チャプター編集状態
    /// </summary>
    public enum ChapterEditState
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown,
        /// <summary>
        /// 未実行
        /// </summary>
        NotEdited,
        /// <summary>
        /// 実行中
        /// </summary>
        Editing,
        /// <summary>
        /// 実行確定
        /// </summary>
        Edited,
        /// <summary>
        /// 実行失敗
        /// </summary>
        EditFailed,
        /// <summary>
        /// 実行不可
        /// </summary>
        CanNotEdit,
    }
}
