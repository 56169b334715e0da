/*
 * Creates a new timer reservation from the request's target id, quality, detachable flag, start
 * date, duration and repeat settings. The Reservation is built with recordType Timer and no
 * objectId. IReservationControl.SetReservation assigns the id through its out parameter, and that
 * id is returned as the resSetTimerReservation payload.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqSetTimerReservation : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqSetTimerReservation.exec", Category);

            // Stays 0 when parsing fails or SetReservation throws before assigning it, so the
            // client then receives 0 as the id.
            uint objectId = 0;
            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                uint recordTargetId = System.Convert.ToUInt32(param["recordTargetId"]);
                RecordQuality recordQuality = Utility.Convert.ToRecordQuality(param["recordQuality"]);
                bool detachable = System.Convert.ToBoolean(param["detachable"]);
                // ToUInt64 rejects negative values with OverflowException. A fractional value is
                // rounded to the nearest whole number, with halves to even, so 7.5 becomes 8.
                ulong startDate = System.Convert.ToUInt64(param["startDate"]);
                ulong duration = System.Convert.ToUInt64(param["duration"]);
                RepeatParameter repeatParam = Utility.Convert.ToRepeatParameter(param);
                // startDate and duration are narrowed from ulong to long for the Reservation
                // fields. objectId is left unset because SetReservation produces it.
                Reservation reservationInfo = new Reservation { recordType = RecordType.Timer, recordTargetId = recordTargetId,
                                                                startDate = (long)startDate, duration = (long)duration, repeatParam = repeatParam,
                                                                recordQuality = recordQuality, detachable = detachable, };

                // Exec.
                ret = IReservationControl.SetReservation(reservationInfo, out objectId, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // Covers missing keys, bad types and overflow from the conversions as well as
                // exceptions from SetReservation.
                errorText_ = "[EXCEPTION] reqSetTimerReservation.exec " + e.ToString();
            }

            // Response.
            SendResponse("resSetTimerReservation", objectId);

            return;
        }
    }
}
