/*
 * Answers a request for the stored auto-record conditions. It fetches them from
 * IReservationControl and sends them back as resAutoRecordConditions, with the outcome kept in
 * result_ and errorText_.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqAutoRecordConditions : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqAutoRecordConditions.exec", Category);

            // Starts as an empty list, so the reply still carries a list if the call throws before
            // assigning it.
            List<AutoRecordCondition> autoRecords = new List<AutoRecordCondition>();

            try
            {
                bool ret = IReservationControl.GetAutoRecordConditions(out autoRecords, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // An exception only fills errorText_. result_ is not set here, and the reply below
                // is still sent.
                errorText_ = "[EXCEPTION] reqAutoRecordConditions.exec " + e.ToString();
            }

            // Response.
            SendResponse<List<AutoRecordCondition>>("resAutoRecordConditions", autoRecords);

            return;
        }
    }
}
