/*
 * Pairs an automatic-recording condition id with the search condition key it refers to; the
 * constructor sets both.
 */
namespace Ixtevik.WebSocket.Data
{
    public class AutoRecordCondition
    {
        public uint autoRecordConditionId { get; set; }
        public string searchConditionKey { get; set; }

        public AutoRecordCondition(uint conditionId, string key)
        {
            this.autoRecordConditionId = conditionId;
            this.searchConditionKey = key;
        }
    }
}
