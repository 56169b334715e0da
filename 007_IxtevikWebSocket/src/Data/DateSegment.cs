/*
 * Selects a day offset from zero to seven; the default value is CurrentDay, with Unknown pinned at
 * 255.
 */
namespace Ixtevik.WebSocket.Data
{
    public enum DateSegment
    {
        CurrentDay = 0,
        NextDay,
        TwoDaysLater,
        ThreeDaysLater,
        FourDaysLater,
        FiveDaysLater,
        SixDaysLater,
        SevenDaysLater,
        Unknown = 255,
    }
}
