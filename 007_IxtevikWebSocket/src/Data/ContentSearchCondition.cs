/*
 * Extends SearchCondition with content filters for viewed state, protection and recording result.
 * Each filter is an enum whose Unknown member is 0 and All is 1, so a new condition defaults to
 * Unknown.
 */
namespace Ixtevik.WebSocket.Data
{
    public class ContentSearchCondition : SearchCondition
    {
        /// <summary>
        /// Keeps the empty keyword list and the new Genre that the base constructor creates.
        /// </summary>
        public ContentSearchCondition()
        {
        }

        /// <summary>
        /// The base constructor runs first and its keywords and genre are then replaced. The
        /// keywords list is shared with baseCond, not copied. autoRecordConditionId is not copied
        /// and stays 0.
        /// </summary>
        public ContentSearchCondition(SearchCondition baseCond)
        {
            this.key = baseCond.key;
            this.keywords = baseCond.keywords;
            this.broadcastType = baseCond.broadcastType;
            this.channelServiceId = baseCond.channelServiceId;
            this.freeCa = baseCond.freeCa;
            this.timeZone = baseCond.timeZone;
            this.dayOfWeek = baseCond.dayOfWeek;
            this.genre = baseCond.genre;
        }

        public ViewedState viewed { get; set; }
        public ContentProtectState contentProtect { get; set; }
        public RecordResult recResult { get; set; }

        public enum ContentProtectState
        {
            Unknown = 0,
            All = 1,
            Protected = 2,
            NotProtected = 3
        }

        public enum RecordResult
        {
            Unknown = 0,
            All = 1,
            Success = 2,
            Partial = 3,
            Fail = 4
        }

        public enum ViewedState
        {
            Unknown = 0,
            All = 1,
            Unviewed = 2,
            AlreadyView = 3
        }
    }
}
