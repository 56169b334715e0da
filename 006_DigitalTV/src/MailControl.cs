/*
 * Control for program announcement mail. It holds a mailList keyed by UInt32 and a MaxMailCount
 * constant, and it is created from an unmanaged ArthurControl pointer that goes to BaseControl.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Ixtevik.DigitalTV;

// 番組予告メール操作
internal sealed partial class MailControl
	: BaseControl
	, IMailControl
{
	Dictionary<System.UInt32, MailInfo> mailList;
	const int MaxMailCount = 30;

	/// <summary>
	/// The constructor does nothing itself; the pointer goes straight to BaseControl.
	/// </summary>
	public unsafe MailControl(ArthurControl* arthurControl)
		: base(arthurControl)
	{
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
