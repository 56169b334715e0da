/*
 * Identifies one broadcast service by service id, original network id, digital number, optional
 * branch number and name, with nullable visible and previewing flags where null carries no value.
 */
using System;

namespace Ixtevik.WebSocket.Data
{
    public class Service
    {
        public uint objectId { get; set; }
        public Nullable<bool> visible { get; set; }
        public Nullable<bool> previewing { get; set; }
        public uint broadcastType { get; set; }
        public UInt16 serviceId { get; set; }
        public UInt16 originalNetworkId { get; set; }
        public uint digitalNumber { get; set; }
        public Nullable<uint> branchNumber { get; set; }
        public string serviceName { get; set; }
        public uint previewPoint { get; set; }
    }
}
