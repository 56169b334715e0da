/*
 * Returns the registered program search conditions from IProgramControl.GetSearchConditions as
 * resProgramSearchConditions; the request data is ignored.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqProgramSearchConditions : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqProgramSearchConditions.exec", Category);

            // Initialised to an empty list, so the reply has a list even when the call throws
            // before assigning it.
            List<SearchCondition> searchConditions = new List<SearchCondition>();

            try
            {
                // Exec.
                bool ret = IProgramControl.GetSearchConditions(out searchConditions, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // Only errorText_ is filled here; result_ keeps whatever value it had before exec
                // ran.
                errorText_ = "[EXCEPTION] reqProgramSearchConditions.exec " + e.ToString();
            }

            // Response.
            SendResponse("resProgramSearchConditions", searchConditions);

            return;
        }
    }
}
