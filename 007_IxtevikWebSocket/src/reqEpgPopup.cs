/*
 * Reads the EPG popup setting from ISettingControl and returns it wrapped in a ValueResponse<bool>
 * as resEpgPopup; the request's data is not read.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqEpgPopup : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqEpgPopup.exec", Category);

            // Defaults to false, so the reply still carries a boolean when the setting call
            // throws.
            bool epgPopupSetting = false;

            try
            {
                // Exec.
                bool ret = ISettingControl.GetEpgPopupSetting(out epgPopupSetting, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // An exception leaves result_ untouched and only records the text.
                errorText_ = "[EXCEPTION] reqEpgPopup.exec " + e.ToString();
            }

            // Response.
            SendResponse("resEpgPopup", new ValueResponse<bool>(epgPopupSetting));

            return;
        }
    }
}
