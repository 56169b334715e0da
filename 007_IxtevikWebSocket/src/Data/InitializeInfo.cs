/*
 * Collects NotSupportedItem values; the constructor creates an empty list, so callers can add to
 * it without a null check.
 */
using System.Collections.Generic;

namespace Ixtevik.WebSocket.Data
{
    public class InitializeInfo
    {
        public InitializeInfo()
        {
            this.notSupportedItem = new List<NotSupportedItem>();
        }

        public List<NotSupportedItem> notSupportedItem { get; set; }
    }
}
