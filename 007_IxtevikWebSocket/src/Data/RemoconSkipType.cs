namespace Ixtevik.WebSocket.Data
{
    public enum RemoconSkipType
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown,
        /// <summary>
        /// チャプター
        /// </summary>
        Chapter,
        /// <summary>
        /// 時間
        /// </summary>
        Time,
    }
}
