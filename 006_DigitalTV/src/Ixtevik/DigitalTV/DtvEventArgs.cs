/*
 * Carries one event id and a read-only list of its arguments to notify subscribers. Both are set
 * once by the constructor and only read afterwards, and EventManager.InvokeHandler passes its
 * params array wrapped by Array.AsReadOnly.
 */
using System;

namespace Ixtevik.DigitalTV {
  public sealed class DtvEventArgs : EventArgs {
    public DtvEventArgs(DtvEvent eventId, System.Collections.ObjectModel.ReadOnlyCollection<Object> args) {
      this.m_DtvEvent = eventId;
      this.m_Args = args;
    }

    public DtvEvent DtvEvent {
      get {
        return this.m_DtvEvent;
      }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<Object> Args {
      get {
        return this.m_Args;
      }
    }

    private DtvEvent m_DtvEvent;
    private System.Collections.ObjectModel.ReadOnlyCollection<Object> m_Args;
  }
}
