/*
 * Server-side subclass of DualNamedPipeManagerManaged that runs its own release step in the
 * dispose chain ahead of the base class's cleanup.
 */
using Ixtevik.DTV_X.Collaboration;

namespace Ixtevik.DTV_X.Collaboration
{
    public class DualNamedPipeServerManaged : DualNamedPipeManagerManaged
    {
        void ReleaseServer()
        {
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseServer();
                }
                finally
                {
                    // This sits in finally so the base release still runs if ReleaseServer throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
