/*
 * Base that holds the update type; the subclasses add what the update concerns.
 */
namespace Ixtevik.WebSocket.Data
{
    public class UpdateInfo
    {
        public UpdateType updateType { get; set; }

        public UpdateInfo(UpdateType type)
        {
            this.updateType = type;
        }
    }
}
