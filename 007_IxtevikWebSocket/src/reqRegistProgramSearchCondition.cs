/*
 * Registers a program search condition. Utility.Convert.ToSearchCondition builds it from the whole
 * Data object, and IProgramControl.SetSearchCondition stores it. The UpdateInfo that call returns
 * is sent back as resRegistProgramSearchCondition.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqRegistProgramSearchCondition : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqRegistProgramSearchCondition.exec", Category);

            // Stays null when conversion or registration throws, so the client then receives a
            // null update.
            UpdateInfo updateInfo = null;

            try
            {
                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // Takes the whole Data dictionary, the same conversion reqSearchProgramCount uses
                // to build its condition.
                SearchCondition condition = Utility.Convert.ToSearchCondition(param);

                // Exec.
                bool ret = IProgramControl.SetSearchCondition(condition, out updateInfo, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // Exceptions from the converter and from SetSearchCondition both end here.
                errorText_ = "[EXCEPTION] reqRegistProgramSearchCondition.exec " + e.ToString();
            }

            // Response.
            SendResponse("resRegistProgramSearchCondition", updateInfo);

            return;
        }
    }
}
