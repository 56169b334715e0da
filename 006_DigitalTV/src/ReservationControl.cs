/*
 * Reservation control: the short SetReservation and GetDuplicatedReservation overloads pass false
 * as the second argument of their two-argument forms. Dispose releases this class's resources
 * before BaseControl's own cleanup.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Ixtevik.DigitalTV;

// 番組予約操作
internal sealed partial class ReservationControl
	: BaseControl
	, IReservationControl
{
	bool isInitialized;
	bool isUpdating;

	public UInt32 SetReservation(Ixtevik.DigitalTV.ReservationInfo reservation)
	{
		return SetReservation(reservation, false);
	}

	/// <summary>
	/// There are two duplicate checks, one taking a full ReservationInfo and one taking a stored
	/// reservation's id.
	/// </summary>
	public UInt32[] GetDuplicatedReservation(Ixtevik.DigitalTV.ReservationInfo reservation)
	{
		return GetDuplicatedReservation(reservation, false);
	}

	public UInt32[] GetDuplicatedReservation(UInt32 reservationId)
	{
		return GetDuplicatedReservation(reservationId, false);
	}

	[HandleProcessCorruptedStateExceptions()]
	protected override sealed void Dispose(
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		// deleteを弾くリソースの解放を行う
		if (disposing)
		{
			// The finally runs base.Dispose(true) even when ReleaseResources throws.
			try
			{
				this.ReleaseResources();
			}
			finally
			{
				base.Dispose(true);
			}
		}
		else
		{
			// deleteを食らうリソースの解放を行う
			base.Dispose(false);
		}
	}
}
