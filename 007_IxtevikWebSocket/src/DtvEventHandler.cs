namespace Ixtevik.WebSocket
{
    /// <summary>
    /// I*Control のイベント (eventData: 通知の内容、例 ReservationUpdateInfo)
    /// </summary>
    public delegate void DtvEventHandler(object sender, object eventData);
}
