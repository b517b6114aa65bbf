/*
 * Forwards each lease callback to the handler its provider attached, passing every argument
 * straight through. Callbacks that arrive while the delegate is still null, before the handler is
 * stored, are dropped.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Obrotro.CCM.ClientLibrary
{
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  [ClassInterface(ClassInterfaceType.None)]
  internal sealed class IEvents_ConnectionLease_SinkHelper : IEvents_ConnectionLease
  {
    public IEvents_ConnectionLease_OnConnectionLeaseEventEventHandler m_OnConnectionLeaseEventDelegate;
    /// <summary>
    /// Filled from Advise and read back for Unadvise.
    /// </summary>
    public int m_dwCookie;

    public void OnConnectionLeaseEvent(int RDClientHandle, int EventSeverity, string CorrelationID, string Guid, uint WinStationId, uint ConnectionLeaseStatus, CCMConnectionLeaseEventID EventID)
    {
      if (this.m_OnConnectionLeaseEventDelegate == null)
        return;
      this.m_OnConnectionLeaseEventDelegate(RDClientHandle, EventSeverity, CorrelationID, Guid, WinStationId, ConnectionLeaseStatus, EventID);
    }

    internal IEvents_ConnectionLease_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnConnectionLeaseEventDelegate = null;
    }
  }
}
