/*
 * Changes an existing program-type reservation. The fields come from the request's Data object,
 * are built into a Reservation with recordType Program, and go to
 * IReservationControl.ChangeReservation together with the switchProgram flag. The
 * resChangeProgramReservation reply carries no payload, so the outcome travels only through
 * result_ and errorText_.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqChangeProgramReservation : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqChangeProgramReservation.exec", Category);

            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // A missing key throws KeyNotFoundException, and a negative or too-large number
                // throws OverflowException. Both land in the catch, so ChangeReservation is never
                // called.
                uint objectId = System.Convert.ToUInt32(param["objectId"]);
                RecordQuality recordQuality = Utility.Convert.ToRecordQuality(param["recordQuality"]);
                bool detachable = System.Convert.ToBoolean(param["detachable"]);
                bool switchProgram = System.Convert.ToBoolean(param["switchProgram"]);
                RepeatParameter repeatParam = Utility.Convert.ToRepeatParameter(param);
                // Only the fields read above are set by this initializer; startDate, duration and
                // recordTargetId are not assigned for a program reservation.
                Reservation reservationInfo = new Reservation { objectId = objectId, recordType = RecordType.Program,
                                                                recordQuality = recordQuality, detachable = detachable, repeatParam = repeatParam,};

                // Exec.
                ret = IReservationControl.ChangeReservation(reservationInfo, switchProgram, out errorText_);
                // result_ mirrors the boolean from ChangeReservation, which also fills errorText_
                // through its out parameter.
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // Covers conversion failures as well as exceptions thrown by ChangeReservation.
                errorText_ = "[EXCEPTION] reqChangeProgramReservation.exec " + e.ToString();
            }

            // Response.
            SendResponse("resChangeProgramReservation", null);

            return;
        }
    }
}
