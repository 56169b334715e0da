/*
 * Declares the internal handler signature taking a sender and SendRequestEventArgs.
 */
using Ixtevik.WebSocket.Data;

namespace Ixtevik.WebSocket
{
    internal delegate void SendRequestEventHandler(object sender, SendRequestEventArgs args);
}
