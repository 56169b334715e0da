/*
 * Stores a new EPG magnification ratio, taken from the request's Data, through
 * ISettingControl.SetEpgMagnificationRatio and replies with an empty resSetEpgMagnificationRatio.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqSetEpgMagnificationRatio : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqSetEpgMagnificationRatio.exec", Category);

            try
            {
                // Parameter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // The ratio must fit in a byte. Values such as 300 or -1 throw OverflowException,
                // and SetEpgMagnificationRatio is never called. A fractional value such as 2.5
                // rounds to 2.
                byte ratio = System.Convert.ToByte(param["ratio"]);

                // Exec.
                bool ret = ISettingControl.SetEpgMagnificationRatio(ratio, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // The empty reply is still sent after an exception.
                errorText_ = "[EXCEPTION] reqSetEpgMagnificationRatio.exec " + e.ToString();
            }

            // Response.
            SendResponse("resSetEpgMagnificationRatio", null);

            return;
        }
    }
}
