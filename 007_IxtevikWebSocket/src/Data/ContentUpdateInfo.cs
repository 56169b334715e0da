/*
 * Carries an update type plus the objectId of the single content it concerns.
 */
namespace Ixtevik.WebSocket.Data
{
    public class ContentUpdateInfo : UpdateInfo
    {
        public uint objectId { get; set; }
        
        public ContentUpdateInfo(UpdateType type, uint id)
            :base(type)
        {
            this.objectId = id;
        }
    }
}
