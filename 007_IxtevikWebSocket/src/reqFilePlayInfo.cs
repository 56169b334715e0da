/*
 * Looks up file playback information for the objectId in the request's Data and returns it as
 * resFilePlayInfo, with IDtvControl.GetFilePlayInfo filling the FilePlayInfo.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqFilePlayInfo : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqFilePlayInfo.exec", Category);

            // Stays null if the Data object or objectId cannot be read, so the reply then carries
            // a null payload.
            FilePlayInfo playInfo = null;
            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // A value such as 12.0 converts to 12, while -1 throws OverflowException and skips
                // the lookup.
                uint objectId = System.Convert.ToUInt32(param["objectId"]);

                // Exec.
                ret = IDtvControl.GetFilePlayInfo(objectId, out playInfo, out errorText_);
                result_ = (ret) ? Result.success : Result.failure;
            }
            catch (Exception e)
            {
                errorText_ = "[EXCEPTION] reqFilePlayInfo.exec " + e.ToString();
            }

            // Response.
            SendResponse("resFilePlayInfo", playInfo);

            return;
        }
    }
}
