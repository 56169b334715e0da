/*
 * Fetches the EPG magnification ratio from ISettingControl and sends it back as a
 * ValueResponse<byte> named resGetEpgMagnificationRatio; no request parameters are used.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqGetEpgMagnificationRatio : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqGetEpgMagnificationRatio.exec", Category);

            // Zero is what the client receives if the setting call throws before assigning the
            // ratio.
            byte ratio = 0;

            try
            {
                // Exec.
                bool ret = ISettingControl.GetEpgMagnificationRatio(out ratio, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                errorText_ = "[EXCEPTION] reqGetEpgMagnificationRatio.exec " + e.ToString();
            }

            // Response.
            SendResponse("resGetEpgMagnificationRatio", new ValueResponse<byte>(ratio));

            return;
        }
    }
}
