/*
 * Base class for one request handler. Execute stores the control facade and the session id, then
 * calls the subclass's exec, which reads the request data and calls the I*Control interfaces. The
 * subclass sets result_ and errorText_ before it calls SendResponse. SendResponse packs them with
 * the response name and data into a Name/Result/ErrorText/Data object, serializes it as UTF-8 JSON
 * and raises SendRequest. The control accessors read IDtvControl, so they can be used only once
 * Execute has set it.
 */
using System.Collections.Generic;
using System.Text;

using Newtonsoft.Json;
using Ixtevik.WebSocket.Data;

namespace Ixtevik.WebSocket
{
    /// <summary>
    /// 要求(reqXxx)ひとつを処理し、応答(resXxx)を SendRequest で渡す
    /// </summary>
    abstract class RequestMessageTransaction
    {
        public event SendRequestEventHandler SendRequest;

        protected string errorText_ = string.Empty;
        protected Result result_ = Result.failure;
        protected string sessionId_ = string.Empty;

        protected string Category { get { return this.GetType().Name; } }

        protected IDtvControl IDtvControl { get; private set; }
        protected IProgramControl IProgramControl { get { return IDtvControl.IProgramControl; } }
        protected IReservationControl IReservationControl { get { return IDtvControl.IReservationControl; } }
        protected IContentManageControl IContentManageControl { get { return IDtvControl.IContentManageControl; } }
        protected ISettingControl ISettingControl { get { return IDtvControl.ISettingControl; } }

        public void Execute(IDtvControl control, string sessionId, Dictionary<string, object> jsondata)
        {
            this.IDtvControl = control;
            this.sessionId_ = sessionId;
            exec(jsondata);
        }

        protected abstract void exec(Dictionary<string, object> jsondata);

        protected void SendResponse(string name, object data)
        {
            SendResponse<object>(name, data);
        }

        protected void SendResponse<T>(string name, T data)
        {
            // Only result_ equal to success is reported as "success"; every other value is
            // reported as "failure". Because result_ starts as failure, a handler that never sets
            // it answers failure.
            var response = new Dictionary<string, object>
            {
                { "Name", name },
                { "Result", (result_ == Result.success) ? nameof(Result.success) : nameof(Result.failure) },
                { "ErrorText", errorText_ },
                { "Data", data },
            };
            Logger.Debug(string.Format("{0}, result:{1}, error:{2}", name, response["Result"], errorText_), Category);
            // With no subscriber to SendRequest, the response is built but goes nowhere.
            SendRequest?.Invoke(this, new SendRequestEventArgs(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response))));
        }
    }
}
