/*
 * Describes one audio component by its tag, its list of language codes and whether it is selected.
 */
using System.Collections.Generic;

namespace Ixtevik.WebSocket.Data
{
    public class AudioInfo
    {
        public byte componentTag { get; set; }
        public List<LanguageCode> languageCode { get; set; }
        public bool select { get; set; }
        public DualMonoMode dualMono { get; set; }

        public AudioInfo(byte tag, List<LanguageCode> list, bool selected)
        {
            this.componentTag = tag;
            this.languageCode = list;
            this.select = selected;
            // Dual-mono mode is not a constructor argument, so every new AudioInfo starts as
            // Unknown until it is set later.
            this.dualMono = DualMonoMode.Unknown;
        }
    }
}
