/*
 * Deletes a batch of reservations. Utility.Convert.ToObjectIds turns the objectIds value in the
 * request's Data into a list of ids, which goes to IReservationControl.RemoveReservations,
 * followed by an empty resRemoveReservations reply.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqRemoveReservations : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqRemoveReservations.exec", Category);

            // Starts empty and is replaced by the converted list; it is not included in the reply.
            List<uint> removedObjectIds = new List<uint>();
            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // An absent objectIds key throws KeyNotFoundException before any removal is
                // attempted.
                removedObjectIds = Utility.Convert.ToObjectIds(param["objectIds"]);

                // Exec.
                ret = IReservationControl.RemoveReservations(removedObjectIds, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // Catches failures from the id conversion and from the removal call alike.
                errorText_ = "[EXCEPTION] reqRemoveReservations.exec " + e.ToString();
            }

            // Response.
            SendResponse("resRemoveReservations", null);

            return;
        }
    }
}
