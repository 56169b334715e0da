/*
 * Enumerates error kinds covering signal, service, channel, antenna, communication and BML
 * failures; Unknown is zero and thus the default value.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum AribErrorType
    {
        Unknown,
        NonBroadcastChannel,
        SignalLowLevel,
        SignalZeroLevel,
        ServiceSuspend,
        InvalidChannel,
        AntennaShort,
        NonsupportChannel,
        CommunicationFail,
        BmlNotExist,
        BmlNotSupport,
        BmlFail,
        LowerLayerSwitched,
    }
}
