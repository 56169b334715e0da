/*
 * Answers whether program thumbnail retrieval is enabled: reads the flag through ISettingControl
 * and sends resProgramThumbnail with it wrapped in a ValueResponse<bool>.
 */
using Ixtevik.WebSocket.Data;
using System;
using System.Collections.Generic;

namespace Ixtevik.WebSocket
{
    internal class reqProgramThumbnail : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, Object> jsondata)
        {
            Logger.Debug("[ENT] reqProgramThumbnail.exec", Category);

            // Starts false, so the response reports disabled if the settings call throws.
            bool isGetEnable = false;
            try
            {
                var result = ISettingControl.GetProgramThumbnailEnable(out isGetEnable, out errorText_);
                result_ = result ? Result.success : Result.failure;
            }
            catch (Exception ex)
            {
                errorText_ = "[EXCEPTION] reqProgramThumbnail.exec " + ex.ToString();
            }

            SendResponse("resProgramThumbnail", new ValueResponse<bool>(isGetEnable));
        }
    }
}
