namespace Ixtevik.WebSocket.Data
{
    internal enum Result
    {
        success,
        failure,
        // Names the handlers use; the wire keeps "success" / "failure".
        Success = success, OK = success,
        Failed = failure, NG = failure,
    }
}
