/*
 * Server-side pipe wrapper. Its constructor allocates a native server object, constructs it and
 * stores it as the base class's manager pointer. Dispose runs the server's own release step before
 * handing over to the base cleanup. Construction has two guards: one around the native constructor
 * and one around the whole sequence.
 */
using Ixtevik.DTV_X.Collaboration;

namespace Ixtevik.DTV_X.Collaboration
{
    public class NamedPipeServerManaged : NamedPipeManagerManaged
    {
        public unsafe NamedPipeServerManaged()
        {
            bool succeeded = false;
            try
            {
                NamedPipeServer* memory = (NamedPipeServer*)Module1.@new(12u);
                bool constructed = false;
                NamedPipeServer* created;
                try
                {
                    if (memory != null)
                    {
                        // If this throws, constructed stays false and the finally deletes the raw
                        // block, so no half-built object is left allocated.
                        created = Module1.NamedPipeServer_ctor(memory);
                        constructed = true;
                    }
                    else
                    {
                        created = null;
                        constructed = true;
                    }
                }
                finally
                {
                    if (constructed == false)
                    {
                        Module1.delete((void*)memory);
                    }
                }
                manager_ = (NamedPipeManager*)created;
                succeeded = true;
            }
            finally
            {
                if (succeeded == false)
                {
                    // This is reached only when something in the try threw. A throwing constructor
                    // hands the caller no object to dispose, so the base cleanup has to run here.
                    base.Dispose(true);
                }
            }
        }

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
