/*
 * Removes a program search condition identified by its searchKey through
 * IProgramControl.RemoveSearchCondition. A null or empty key is turned away before the call. Every
 * path ends with an empty resRemoveProgramSearchCondition reply.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqRemoveProgramSearchCondition : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
			Logger.Debug("[ENT] reqRemoveProgramSearchCondition.exec", Category);

            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // A direct cast, so a non-string value throws InvalidCastException. A JSON null
                // yields null and is caught by the check below.
                string searchKey = (string)param["searchKey"];
                if (string.IsNullOrEmpty(searchKey) == true)
                {
                    // RemoveSearchCondition is skipped, and result_ is not assigned on this path.
                    errorText_ = "[ERROR] reqRemoveProgramSearchCondition, Invalid argument: searchKey";
                }
                else
                {
                    // Exec.
                    ret = IProgramControl.RemoveSearchCondition(searchKey, out errorText_);
                    // Reached only with a non-empty key; errorText_ is refilled by the call's out
                    // parameter.
                    result_ = (ret) ? Result.success : Result.failure;
                }
            }
            catch (Exception e)
            {
                errorText_ = "[EXCEPTION] reqRemoveProgramSearchCondition.exec " + e.ToString();
            }

            // Response.
            SendResponse("resRemoveProgramSearchCondition", null);

            return;
        }
    }
}
