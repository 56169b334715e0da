namespace Ixtevik.WebSocket.Data
{
        /// <summary>
        /// サムネールタイプ
        /// </summary>
	public enum MediaType
    {

        /// <summary>
        /// JPEG形式のサムネイル
        /// </summary>
        Jpeg = 0,

        /// <summary>
        /// PNG形式のサムネイル
        /// </summary>
        Png = 1,
    }
}
