/*
 * Command control built on BaseControl; an explicit Dispose runs this class's ReleaseResources
 * before BaseControl's own cleanup, while finalization skips ReleaseResources and goes to the
 * base.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Ixtevik.DigitalTV;

// コマンド操作
internal sealed partial class CommandControl
	: BaseControl
	, ICommandControl
{
	bool isExecuting;

	[HandleProcessCorruptedStateExceptions()]
	protected override sealed void Dispose(
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		// deleteを弾くリソースの解放を行う
		if (disposing)
		{
			// The finally makes base.Dispose(true) run even when ReleaseResources throws.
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
