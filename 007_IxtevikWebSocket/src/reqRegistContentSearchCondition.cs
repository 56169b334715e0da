/*
 * Registers a content search condition. Utility.Convert.ToContentSearchCondition builds it from
 * the whole Data object, and IContentManageControl.SetSearchCondition stores it. The UpdateInfo
 * that call returns is sent back as resRegistContentSearchCondition.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqRegistContentSearchCondition : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqRegistContentSearchCondition.exec", Category);

            // Stays null when conversion or registration throws, so the client then receives a
            // null update.
            UpdateInfo updateInfo = null;

            try
            {
                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // Receives the entire Data dictionary rather than one key, so the fields it needs
                // are read inside the converter.
                ContentSearchCondition condition = Utility.Convert.ToContentSearchCondition(param);

                // Exec.
                bool ret = IContentManageControl.SetSearchCondition(condition, out updateInfo, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // Exceptions from the converter and from SetSearchCondition both end here.
                errorText_ = "[EXCEPTION] reqRegistContentSearchCondition.exec " + e.ToString();
            }

            // Response.
            SendResponse("resRegistContentSearchCondition", updateInfo);

            return;
        }
    }
}
