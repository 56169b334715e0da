/*
 * Describes one recording reservation: its state, record type and target, service and program,
 * repeat settings, quality, optional start and duration, and a detachable flag. duplication is a
 * nullable bool, so it has three states: true, false, or null when it carries no value.
 */
using System;

namespace Ixtevik.WebSocket.Data
{
    public class Reservation
    {
        public uint objectId { get; set; }
        public uint autoRecordConditionId { get; set; }
        public ReservationState reservationState { get; set; }
        public RecordType recordType { get; set; }
        public uint recordTargetId { get; set; }
        public Service serviceInfo { get; set; }
        public Program programInfo { get; set; }
        public RepeatParameter repeatParam { get; set; }
        public RecordQuality recordQuality { get; set; }
        public Nullable<Int64> startDate { get; set; }
        public Nullable<Int64> duration { get; set; }
        public bool? duplication { get; set; }
        public bool detachable { get; set; }
    }
}
