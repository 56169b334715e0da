/*
 * Fetches the details of one program, identified by the objectId in the request's Data, from
 * IProgramControl.GetProgramInfo and returns them as resProgramInfo.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqProgramInfo : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqProgramInfo.exec", Category);

            // Left null if parsing or the lookup throws, in which case the reply carries a null
            // program.
            Program programInfo = null;
            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // Must be a non-negative number within uint range; otherwise the conversion throws
                // and the lookup is skipped.
                uint objectId = System.Convert.ToUInt32(param["objectId"]);

                // Exec.
                ret = IProgramControl.GetProgramInfo(objectId, out programInfo, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                errorText_ = "[EXCEPTION] reqProgramInfo.exec " + e.ToString();
            }

            // Response.
            SendResponse("resProgramInfo", programInfo);

            return;
        }
    }
}
