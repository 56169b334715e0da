/*
 * Declares program-guide queries: current, recording and per-day program lists, program details
 * and thumbnails, searches, saved search conditions, services and logos. Every member except
 * GetCurrentPrograms reports its outcome as a bool plus an errorInfo out string, so callers check
 * the flag before using the out values. GetCurrentPrograms instead returns its list directly and
 * has no error channel.
 */
using Ixtevik.WebSocket.Data;
using System.Collections.Generic;
using System.IO;

namespace Ixtevik.WebSocket
{
    public interface IProgramControl
    {
        /// <summary>
        /// A class implementing both this and IReservationControl with one public
        /// SearchConditionUpdate event satisfies both interfaces.
        /// </summary>
        event DtvEventHandler SearchConditionUpdate;

        List<Program> GetCurrentPrograms(BroadcastType type, bool includeAll = false);
        bool GetRecordingPrograms(BroadcastType type, out List<Program> programs, out string errorInfo);
        bool GetProgramList(DateSegment segment, BroadcastType type, ushort serviceId, out List<Program> list, out string errorInfo);
        bool GetProgramInfo(uint programId, out Program program, out string errorInfo);
        bool SearchProgramList(string searchKey, out List<Program> list, out string errorInfo);
        bool GetProgramThumbnail(uint programId, out Program program, out string errorInfo);
        bool SearchProgramListCount(SearchCondition condition, out uint count, out string errorInfo);

        bool GetSearchConditions(out List<SearchCondition> list, out string errorInfo);
        bool SetSearchCondition(SearchCondition condition, out UpdateInfo info, out string errorInfo);
        bool RemoveSearchCondition(string key, out string errorInfo);

        bool GetServiceList(BroadcastType type, bool withPreviewPoint, out List<Service> serviceList, out string errorInfo);
        bool GetServiceLogo(LogoType logoType, BroadcastType bcType, ushort serviceId, out Stream stream, out string errorInfo);
    }
}
