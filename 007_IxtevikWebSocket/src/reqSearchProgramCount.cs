/*
 * Counts the programs matching a search condition, built from the request's Data by
 * Utility.Convert.ToSearchCondition, using IProgramControl.SearchProgramListCount. The number is
 * returned in a ValueResponse<uint> as resSearchProgramCount.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqSearchProgramCount : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
            // The entry log line names the session this request arrived on.
            Logger.Debug("[ENT] reqSearchProgramCount.exec, sessionId:" + sessionId_, Category);

            // Zero is sent back when the condition cannot be built or the count call throws.
            uint count = 0;

            try
            {
                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // The same converter builds the condition for reqRegistProgramSearchCondition, so
                // both accept the same Data layout.
                SearchCondition condition = Utility.Convert.ToSearchCondition(param);

                // Exec.
                bool ret = IProgramControl.SearchProgramListCount(condition, out count, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                errorText_ = "[EXCEPTION] reqSearchProgramCount.exec " + e.ToString();
            }

            // Response.
            SendResponse("resSearchProgramCount", new ValueResponse<uint>(count));

            return;
        }
    }
}
