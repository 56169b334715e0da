/*
 * Starts playback of a stored file. The request's Data supplies the objectId, a playmode converted
 * by Utility.Convert.ToPlayMode and a resume flag, which are handed to IDtvControl.StartFilePlay.
 * An empty resPlayMediaContent reply is sent whether playback started, failed or threw.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqPlayMediaContent : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqPlayMediaContent.exec", Category);

            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                uint objectId = System.Convert.ToUInt32(param["objectId"]);
                PlayMode playmode = Utility.Convert.ToPlayMode(param["playmode"]);
                // ToBoolean accepts a JSON boolean, a number (true when non-zero) or the strings
                // true/false in any case. Other strings throw FormatException, and playback is
                // skipped.
                bool resume = System.Convert.ToBoolean(param["resume"]);

                // Exec.
                ret = IDtvControl.StartFilePlay(objectId, playmode, resume, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                // Any conversion or playback exception ends here; the reply below still goes out.
                errorText_ = "[EXCEPTION] reqPlayMediaContent.exec " + e.ToString();
            }

            // Response.
            SendResponse("resPlayMediaContent", null);

            return;
        }
    }
}
