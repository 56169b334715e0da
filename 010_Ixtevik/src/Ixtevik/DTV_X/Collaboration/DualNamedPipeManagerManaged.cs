/*
 * Base for the dual pipe wrappers. It holds a native manager pointer, which starts null, and a
 * read callback delegate. It follows the dispose pattern, so an explicit Dispose calls
 * ReleaseManager and then suppresses finalization.
 */
using System;
using Ixtevik.DTV_X.Collaboration;


namespace Ixtevik.DTV_X.Collaboration
{
	public delegate void ReadCallback(ref IntPtr data, ref uint length, int targetID, ref IntPtr param);

	public partial class DualNamedPipeManagerManaged : IDisposable
	{
		protected unsafe DualNamedPipeManager* manager_;
		protected ReadCallback readCallback_;
		public unsafe DualNamedPipeManagerManaged()
		{
			manager_ = null;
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
	}
}
