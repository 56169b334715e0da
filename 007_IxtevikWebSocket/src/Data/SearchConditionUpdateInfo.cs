/*
 * Carries an update type plus the kind of search condition and its key, so a receiver can find
 * which condition the update concerns.
 */
namespace Ixtevik.WebSocket.Data
{
    public class SearchConditionUpdateInfo : UpdateInfo
    {
        public SearchConditionType conditionType { get; set; }
        public string key { get; set; }

        public SearchConditionUpdateInfo(UpdateType type, SearchConditionType condType, string searchKey)
            : base(type)
        {
            this.conditionType = condType;
            this.key = searchKey;
        }
    }
}
