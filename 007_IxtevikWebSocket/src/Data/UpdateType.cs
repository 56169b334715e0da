namespace Ixtevik.WebSocket.Data
{
    public enum UpdateType
    {
        Unknown,
        /// <summary>
        /// 項目追加
        /// </summary>
        Add,
        /// <summary>
        /// 項目更新
        /// </summary>
        Update,
        /// <summary>
        /// 項目削除
        /// </summary>
        Delete,
    }
}
