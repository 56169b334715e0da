/*
 * Deletes one auto-record condition, named by the autoRecordConditionId in the request's Data,
 * through IReservationControl.RemoveAutoRecordCondition. It answers with an empty
 * resRemoveAutoRecordCondition reply.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqRemoveAutoRecordCondition : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqRemoveAutoRecordCondition.exec", Category);

            try
            {
                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // The JSON key autoRecordConditionId is read into removedId. A missing key or a
                // value outside uint range throws, and no removal is attempted.
                uint removedId = System.Convert.ToUInt32(param["autoRecordConditionId"]);

                // Exec.
                bool ret = IReservationControl.RemoveAutoRecordCondition(removedId, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // The reply below is still sent after this, carrying only the recorded error
                // state.
                errorText_ = "[EXCEPTION] reqRemoveAutoRecordCondition.exec " + e.ToString();
            }

            // Response.
            SendResponse("resRemoveAutoRecordCondition", null);

            return;
        }
    }
}
