/*
 * Pairs a thumbnail string with its MediaType, JPEG or PNG.
 */
namespace Ixtevik.WebSocket.Data
{
	public class ThumbnailInfo
	{
		public string thumbnail { get; set; }

		public MediaType EnumMediaType { get; set; }
    }
}
