/*
 * Runs a stored program search, selected by its searchKey, through
 * IProgramControl.SearchProgramList and returns the matching programs as resSearchProgramList. A
 * null or empty key skips the search and returns an empty list. The handling time from entry until
 * after the reply is measured and logged at Debug level, together with the session id and the
 * number of programs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;
using System.Diagnostics;

namespace Ixtevik.WebSocket
{
    class reqSearchProgramList : RequestMessageTransaction
    {
        protected override void exec(Dictionary<string, object> jsondata)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            Logger.Debug("[ENT] reqSearchProgramList.exec, sessionId:" + sessionId_, Category);

            // Starts empty, so the reply and the logged count have a list to use when the key is
            // rejected or parsing throws.
            List<Program> programList = new List<Program>();
            try
            {
                bool ret = false;

                // Paramter check.
                Dictionary<string, object> param = (Dictionary<string, object>)jsondata["Data"];
                // A direct cast, so a non-string value throws InvalidCastException, while a JSON
                // null passes to the check below.
                string searchKey = (string)param["searchKey"];
                if (string.IsNullOrEmpty(searchKey) == true)
                {
                    errorText_ = "[ERROR] reqSearchProgramList, Invalid argument: searchKey";
                }
                else
                {
                    // Exec.
                    ret = IProgramControl.SearchProgramList(searchKey, out programList, out errorText_);
                    // Reached only with a non-empty key; an empty key leaves result_ unassigned.
                    result_ = (ret) ? Result.success : Result.failure;
                }
            }
            catch (Exception e)
            {
                errorText_ = "[EXCEPTION] reqSearchProgramList.exec " + e.ToString();
            }

            // Response.
            SendResponse<List<Program>>("resSearchProgramList", programList);

            // Stopped after SendResponse, so the logged time covers parsing, searching and
            // sending.
            sw.Stop();

            // The count is read from programList after the call, so it reflects what was actually
            // sent.
            Logger.Debug(string.Format("[計測] reqSearchProgramList.exec, sessionId:{0}, count:{1}, time:{2}msec",
                                       sessionId_, programList.Count, sw.ElapsedMilliseconds), Category);

            return;
        }
    }
}
