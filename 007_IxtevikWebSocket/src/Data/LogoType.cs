/*
 * Enumerates logo sizes and formats numbered zero to five, with Unknown pinned at 255.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum LogoType
    {
        SDNormalSmall,
        SDWideSmall,
        HDSmall,
        SDNormalLarge,
        SDWideLarge,
        HDLarge,
        Unknown = 255,
    }
}
