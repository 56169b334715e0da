/*
 * Enumerates language codes from Unknown at zero through Foreign at ten.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum LanguageCode
    {
        Unknown,
        Japanese,
        English,
        German,
        French,
        Italian,
        Russian,
        Chinese,
        Korean,
        Spanish,
        Foreign,
    }
}
