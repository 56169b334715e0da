/*
 * Declares the contract for the cognitive model. It is set up with a service address and client
 * id, answers asynchronous per-service lookups for a chosen broadcast kind, and takes
 * Boolean-returning notifications for reservation changes and for starting and stopping live or
 * stream-based file playback. Each notification carries a CommonEventData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Ixtevik.CognitiveModel.Interface
{
    public interface IPixCognitive
    {
        void Initialize(
            string serviceAddress,
            string clientId);

        Ixtevik.Common.IPixLogger LoggerHandle { get; set; }

        /// <summary>
        /// The result is keyed by UInt16 service id, the same element type as serviceIds.
        /// </summary>
        Task<Dictionary<UInt16, UInt32>> GetPreviewPoint(
             Broadcasting type,
             List<UInt16> serviceIds);

        Task<Dictionary<UInt16, String>> GetThumbnailUri(
            Broadcasting type,
            List<UInt16> serviceIds);

        Boolean ReservationEvent(
            Type.UpdateType type,
            CommonEventData commonEventData,
            Reservation reservation);

        Boolean ReservationCustom(
            Type.UpdateType type,
            CommonEventData commonEventData,
            Reservation reservation);

        /// <summary>
        /// Unlike the event and custom variants, a deletion takes no UpdateType.
        /// </summary>
        Boolean ReservationDeleted(
            CommonEventData commonEventData,
            Reservation reservation);

        Boolean LivePlay(
            CommonEventData commonEventData,
            Status status,
            ContentData content);

        Boolean LiveStop(
            CommonEventData commonEventData);

        Boolean FilePlay(
            CommonEventData commonEventData,
            Stream stream,
            ContentData content);

        Boolean FileStop(
            CommonEventData commonEventData);
    }
}
