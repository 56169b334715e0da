/*
 * Returns the program list for one date segment and broadcast type, optionally narrowed to a
 * single service. Both values are converted through Utility.Convert, and either one is rejected
 * when it comes back as Unknown. Only then is IProgramControl.GetProgramList asked for the data.
 * The list goes back as resGetProgramList, and the total handling time, response included, is
 * logged at Info level.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqGetProgramList : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
            // Timing starts before any parsing, so the logged total covers conversion, the lookup
            // and sending the reply.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            Logger.Debug("[ENT] reqGetProgramList.exec", Category);

            List<Program> programList = new List<Program>();
            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                DateSegment dateSegment = Utility.Convert.ToDateSegment(param["dateSegment"]);
                BroadcastType broadcastType = Utility.Convert.ToBroadcastType(param["broadcastType"]);
                // Used as the service filter when the request has no serviceId key. An explicit
                // serviceId must fit in 0 to 65535 or ToUInt16 throws.
                ushort serviceId = 0xffff;
                if (param.ContainsKey("serviceId") == true)
                {
                    serviceId = System.Convert.ToUInt16(param["serviceId"]);
                }

                // The two checks run in order, so a request with both values Unknown reports only
                // the dateSegment error. Either error skips the lookup.
                if (dateSegment == DateSegment.Unknown)
                {
                    errorText_ = "[ERROR] reqGetProgramList, Invalid dateSegment.";
                }
                else if (broadcastType == BroadcastType.Unknown)
                {
                    errorText_ = "[ERROR] reqGetProgramList, Invalid broadcastType.";
                }
                else
                {
                    // Exec.
                    ret = IProgramControl.GetProgramList(dateSegment, broadcastType, serviceId, out programList, out errorText_);
                    // Reached only when both enumerations parsed to known values.
                    result_ = (ret) ? Result.success : Result.failure;
                }
            }
            catch (Exception e)
            {
                errorText_ = "[EXCEPTION] reqGetProgramList.exec " + e.ToString();
            }

            // Response.
            SendResponse<List<Program>>("resGetProgramList", programList);

            // The stopwatch is read while still running, so the figure includes the SendResponse
            // call above.
            Logger.Info(string.Format("reqGetProgramList, Total time:{0}msec.", sw.ElapsedMilliseconds.ToString()), Category);

            return;
        }
    }
}
