/*
 * Handles a thumbnail request for one program: reads objectId from the Data object of the parsed
 * JSON, asks IProgramControl for that program and its thumbnail, then sends resGetProgramThumbnail
 * with the program obtained.
 */
using Ixtevik.WebSocket.Data;
using System;
using System.Collections.Generic;


namespace Ixtevik.WebSocket
{
    internal class reqGetProgramThumbnail : RequestMessageTransaction
    {

        protected override void exec(Dictionary<string, Object> jsondata)
        {
            Logger.Debug("[ENT] reqGetProgramThumbnail.exec", Category);

            // Declared outside the try so that the response still goes out, carrying null, if
            // parsing or the lookup throws.
            Program program = null;
            try
            {
                bool result = false;

                var data = (Dictionary<string, Object>)jsondata["Data"];
                UInt32 objectId = Convert.ToUInt32(data["objectId"]);

                result = IProgramControl.GetProgramThumbnail(objectId, out program, out errorText_);
                result_ = result ? Result.success : Result.failure;
            }
            catch (Exception ex)
            {
                errorText_ = "[EXCEPTION] reqGetProgramThumbnail.exec " + ex.ToString();
            }

            SendResponse("resGetProgramThumbnail", program);

        }

    }
}
