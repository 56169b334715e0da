/*
 * Fetches one reservation, identified by the objectId in the request's Data, from
 * IReservationControl.GetReservationInfo and returns it as resReservationInfo.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqReservationInfo : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqReservationInfo.exec", Category);

            // Left null if parsing or the lookup throws, so the reply then carries a null
            // reservation.
            Reservation reservationInfo = null;
            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // Must be a non-negative number within uint range; otherwise the conversion throws
                // and the lookup is skipped.
                uint objectId = System.Convert.ToUInt32(param["objectId"]);

                // Exec.
                ret = IReservationControl.GetReservationInfo(objectId, out reservationInfo, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // An exception only records the text; the reply below still goes out.
                errorText_ = "[EXCEPTION] reqReservationInfo.exec " + e.ToString();
            }

            // Response.
            SendResponse("resReservationInfo", reservationInfo);

            return;
        }
    }
}
