/*
 * Declares reservation management: listing, reading, adding, changing and removing reservations,
 * plus auto-record conditions identified by uint ids, and three change events. The query and
 * update methods return bool with an errorInfo out string; OnReservationUpdate returns nothing and
 * takes the update kind with the affected reservation ids.
 */
using Ixtevik.WebSocket.Data;
using System.Collections.Generic;

namespace Ixtevik.WebSocket
{
    public interface IReservationControl
    {
        event DtvEventHandler ReservationUpdate;
        event DtvEventHandler SearchConditionUpdate;
        event DtvEventHandler AutoRecordConditionUpdate;

        bool GetReservationList(out List<Reservation> list, out string errorInfo);
        bool GetReservationInfo(uint reservationId, out Reservation reservation, out string errorInfo);
        bool SetReservation(Reservation reservation, out uint reservationId, out string errorInfo);
        bool ChangeReservation(Reservation reservation, bool isSwitchAutoRecordToProgram, out string errorInfo);
        bool RemoveReservations(List<uint> reservationIds, out string errorInfo);

        bool GetAutoRecordConditions(out List<AutoRecordCondition> conditions, out string errorInfo);
        bool SetAutoRecordCondition(string searchKey, out uint autoRecordConditionId, out string errorInfo);
        bool RemoveAutoRecordCondition(uint autoRecordConditionId, out string errorInfo);

        void OnReservationUpdate(UpdateType type, List<uint> reservationIds);
    }
}
