namespace Ixtevik.WebSocket.Data
{
    /// <summary>
    /// 番組・検索条件のジャンル (このライブラリの中では中身を参照しない)
    /// </summary>
    public class Genre
    {
    }
}
