/*
 * Starts at one with Preview, so a default ProgramType value of zero matches no member.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum ProgramType
    {
        Preview = 1,
        ContentPlay,
    }
}
