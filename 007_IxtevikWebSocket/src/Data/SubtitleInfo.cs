/*
 * Describes one subtitle by language tag and code, with a select flag that the constructor leaves
 * false.
 */
namespace Ixtevik.WebSocket.Data
{
    public class SubtitleInfo
    {
        public LanguageTag languageTag { get; set; }
        public LanguageCode languageCode { get; set; }
        public bool select { get; set; }

        public SubtitleInfo(LanguageTag tag, LanguageCode language)
        {
            this.languageTag = tag;
            this.languageCode = language;
        }
    }
}
