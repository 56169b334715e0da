/*
 * Adds an AutoRecordCondition to the update type held by UpdateInfo, so one object carries both
 * what changed and how.
 */
namespace Ixtevik.WebSocket.Data
{
    public class AutoRecordConditionUpdateInfo : UpdateInfo
    {
        public AutoRecordCondition condition { get; set; }

        public AutoRecordConditionUpdateInfo(UpdateType type, AutoRecordCondition autoRecCondition): base(type)
        {
            this.condition = autoRecCondition;
        }
    }
}
