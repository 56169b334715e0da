/*
 * Converts the segment field of the request's Data object to a segment select type, passes it to
 * IDtvControl.SetSegmentSelectType and answers with resSetSegmentSelectType.
 */
using Ixtevik.WebSocket.Data;
using System;
using System.Collections.Generic;

namespace Ixtevik.WebSocket
{
    class reqSetSegmentSelectType : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
            Logger.Debug("[ENT] reqSetSegmentSelectType.exec", Category);
            try
            {
                var data = (Dictionary<string, object>)jsondata["Data"];
                var segment = Utility.Convert.ToSegmentSelectType(data["segment"]);
                var result = IDtvControl.SetSegmentSelectType(segment, out errorText_);
                // A false return maps to failure, and errorText_ has already been assigned through
                // the out parameter.
                result_ = result ? Result.success : Result.failure;
            }
            catch (Exception ex)
            {
                errorText_ = "[EXCEPTION] reqSetSegmentSelectType.exec " + ex.ToString();
            }
            // Also reached after an exception, so a reply is always sent.
            SendResponse("resSetSegmentSelectType", null);
        }
    }
}
