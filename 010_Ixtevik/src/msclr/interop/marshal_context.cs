/*
 * Owns a list of objects to clean up. When disposed, it calls Dispose on each entry that
 * implements IDisposable, in list order, and skips the other entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.InteropServices;

namespace msclr.interop
{
   internal class marshal_context : IDisposable
   {
      /// <summary>
      /// readonly fixes the list reference, though entries can still be added or removed.
      /// </summary>
      internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();
      public class ScopeMarker
      {
         public ScopeMarker()
         {
         }
      }
      public marshal_context()
      {
      }

      void CleanUp()
      {
         foreach (var item in _clean_up_list)
         {
            IDisposable disposable = item as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
         }
      }
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
             CleanUp();
         }
      }
      public void Dispose()
      {
            Dispose(true);
            GC.SuppressFinalize(this);
      }
   }
}
