/*
 * Enumerates BML remote-control keys numbered from zero, with Unknown as default; Yellow ends at
 * 24 while Bookmark is pinned apart at 100.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum BmlKey
    {
        Unknown,
        Up,
        Down,
        Left,
        Right,
        Key0,
        Key1,
        Key2,
        Key3,
        Key4,
        Key5,
        Key6,
        Key7,
        Key8,
        Key9,
        Key10,
        Key11,
        Key12,
        Enter,
        Back,
        Data,
        Blue,
        Red,
        Green,
        Yellow,

        Bookmark = 100,
    }
}
