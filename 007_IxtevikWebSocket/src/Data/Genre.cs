namespace Ixtevik.WebSocket.Data
{
    public class Genre
    {
        /// <summary>
        /// 大分類・中分類 (0xFF:未設定)
        /// </summary>
        public byte level1 { get; set; } = 0xFF;
        public byte level2 { get; set; } = 0xFF;
    }
}
