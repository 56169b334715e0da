/*
 * Enumerates dual-mono audio choices, Main, Sub or both, with Unknown as the zero default.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum DualMonoMode
    {
        Unknown,
        Main,
        Sub,
        MainSub,
    }
}
