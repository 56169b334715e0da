/*
 * Carries an update type plus the list of reservation ids it affects; the list is stored as given,
 * not copied.
 */
using System.Collections.Generic;

namespace Ixtevik.WebSocket.Data
{
    public class ReservationUpdateInfo : UpdateInfo
    {
        public List<uint> objectIds { get; set; }

        public ReservationUpdateInfo(UpdateType type, List<uint> reservationIds)
            : base(type)
        {
            this.objectIds = reservationIds;
        }
    }
}
