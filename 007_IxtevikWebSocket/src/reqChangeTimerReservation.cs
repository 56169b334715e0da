/*
 * Changes an existing timer-type reservation identified by objectId. It rebuilds the reservation
 * from the request's target, start date, duration, repeat settings, quality and detachable flag.
 * The Reservation goes to IReservationControl.ChangeReservation with the switch flag fixed at
 * false, and an empty resChangeTimerReservation reply follows whatever the outcome.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqChangeTimerReservation : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqChangeTimerReservation.exec", Category);

            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                uint objectId = System.Convert.ToUInt32(param["objectId"]);
                // Unlike the program variant, a timer change also sends the record target, so this
                // key must be present or the conversion throws.
                uint recordTargetId = System.Convert.ToUInt32(param["recordTargetId"]);
                RecordQuality recordQuality = Utility.Convert.ToRecordQuality(param["recordQuality"]);
                bool detachable = System.Convert.ToBoolean(param["detachable"]);
                // ToUInt64 rejects negative values with OverflowException. A fractional JSON
                // number is rounded to the nearest whole number, with halves going to the even
                // neighbour, so 2.5 becomes 2.
                ulong startDate = System.Convert.ToUInt64(param["startDate"]);
                ulong duration = System.Convert.ToUInt64(param["duration"]);
                RepeatParameter repeatParam = Utility.Convert.ToRepeatParameter(param);
                // startDate and duration are narrowed from ulong to long to fit the Reservation
                // fields. No switchProgram value is read for timers; the call below passes false.
                Reservation reservationInfo = new Reservation { objectId = objectId, recordType = RecordType.Timer, recordTargetId = recordTargetId,
                                                                startDate = (long)startDate, duration = (long)duration, repeatParam = repeatParam,
                                                                recordQuality = recordQuality, detachable = detachable, };

                // Exec.
                ret = IReservationControl.ChangeReservation(reservationInfo, false, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // Catches missing keys, wrong types and numeric overflow from the conversions
                // above, as well as exceptions from ChangeReservation.
                errorText_ = "[EXCEPTION] reqChangeTimerReservation.exec " + e.ToString();
            }

            // Response.
            SendResponse("resChangeTimerReservation", null);

            return;
        }
    }
}
