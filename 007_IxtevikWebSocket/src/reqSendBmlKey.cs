/*
 * Forwards a key code and pressed flag from the request's Data object to IDtvControl.SetBmlKey and
 * answers with resSendBmlKey.
 */
using Ixtevik.WebSocket.Data;
using System;
using System.Collections.Generic;

namespace Ixtevik.WebSocket
{
    class reqSendBmlKey : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
            Logger.Debug("[ENT] reqSendBmlKey.exec", Category);
            try
            {
                var data = (Dictionary<string, object>)jsondata["Data"];
                var keyCode = Utility.Convert.ToBmlKey(data["keyCode"]);
                var pressed = System.Convert.ToBoolean(data["pressed"]);
                var result = IDtvControl.SetBmlKey(keyCode, pressed, out errorText_);
                result_ = result ? Result.success : Result.failure;
            }
            catch (Exception ex)
            {
                // Missing fields and failed casts or conversions land here; only the error text is
                // set, not result_.
                errorText_ = "[EXCEPTION] reqSendBmlKey.exec " + ex.ToString();
            }
            // Runs after the catch, so every request gets a reply.
            SendResponse("resSendBmlKey", null);
        }
    }
}
