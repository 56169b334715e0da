/*
 * Base for the pipe wrappers. It holds the native manager pointer, which subclasses fill in, and
 * forwards Close to native code. It also publishes pipe option constants as static fields, which
 * the static constructor sets once. Dispose(true) calls ReleaseManager, and the public Dispose
 * then suppresses finalization.
 */
using System;
using Ixtevik.DTV_X.Collaboration;

namespace Ixtevik.DTV_X.Collaboration
{
	public partial class NamedPipeManagerManaged : IDisposable
	{
		protected unsafe NamedPipeManager* manager_;
		public static uint PipeAccessInbound;
		public static uint PipeAccessOutbound;
		public static uint PipeAccessDuplex;
		public static uint FileFlagWriteThrough;
		public static uint FileFlagOverlapped;
		public static uint WriteDac;
		public static uint WriteOwner;
		public static uint AccessSystemSecurity;
		public static uint PipeTypeByte;
		public static uint PipeTypeMessage;
		public static uint PipeReadmodeByte;
		public static uint PipeReadmodeMessage;
		public static uint PipeWait;
		public static uint PipeNowait;
		public static uint PipeUnlimitedInstances;
		public static uint NmpwaitUseDefaultWait;
		public unsafe NamedPipeManagerManaged()
		{
			manager_ = null;
		}
		public unsafe uint Close()
		{
            return Module1.NamedPipeManager_Close(manager_);
		}

		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
                ReleaseManager();
			}
		}
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		static NamedPipeManagerManaged()
		{
			NmpwaitUseDefaultWait = 0u;
			PipeUnlimitedInstances = 255u;
			PipeNowait = 1u;
			PipeWait = 0u;
			PipeReadmodeMessage = 2u;
			PipeReadmodeByte = 0u;
			PipeTypeMessage = 4u;
			PipeTypeByte = 0u;
			AccessSystemSecurity = 16777216u;
			WriteOwner = 524288u;
			WriteDac = 262144u;
			FileFlagOverlapped = 1073741824u;
			// 2147483648 is 2^31, the top bit, which fits in a uint but not in an int.
			FileFlagWriteThrough = 2147483648u;
			// PipeAccessDuplex, 3, equals PipeAccessInbound (1) OR PipeAccessOutbound (2).
			PipeAccessDuplex = 3u;
			PipeAccessOutbound = 2u;
			PipeAccessInbound = 1u;
		}
	}
}
