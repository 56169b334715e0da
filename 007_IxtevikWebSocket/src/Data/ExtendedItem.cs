/*
 * Pairs an item name with its extended text; both start null.
 */
namespace Ixtevik.WebSocket.Data
{
    public class ExtendedItem
    {
        public string itemName { get; set; }
        public string extendedText { get; set; }
    }
}
