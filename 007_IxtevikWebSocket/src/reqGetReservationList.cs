/*
 * Returns all reservations as resGetReservationList when the request's searchId is zero. Any other
 * searchId gets an error text and an empty list, because only the unfiltered
 * IReservationControl.GetReservationList is called.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqGetReservationList : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqGetReservationList.exec", Category);

            // Initialised empty so that a rejected searchId or an exception still sends an empty
            // list.
            List<Reservation> reservationList = new List<Reservation>();

            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // A missing searchId key throws and lands in the catch. A null value converts to 0
                // and so takes the full-list path.
                uint searchId = System.Convert.ToUInt32(param["searchId"]);

                // Exec.
                if (searchId == 0)
                {
                    ret = IReservationControl.GetReservationList(out reservationList, out errorText_);
                }
                else
                {
                    errorText_ = "[ERROR] reqGetReservationList, Not implement search function.";
                }

                // On the non-zero searchId path ret is still false, so result_ becomes failure.
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                errorText_ = "[EXCEPTION] reqGetReservationList.exec " + e.ToString();
            }

            // Response.
            SendResponse<List<Reservation>>("resGetReservationList", reservationList);

            return;
        }
    }
}
