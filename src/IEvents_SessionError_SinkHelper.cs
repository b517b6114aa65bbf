using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Obrotro.CCM.ClientLibrary
{
  /// <summary>
  /// One sink is advised per handler, and each callback carries the session handle and the event id.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  internal sealed class IEvents_SessionError_SinkHelper : IEvents_SessionError
  {
    public IEvents_SessionError_OnSessionErrorEventEventHandler m_OnSessionErrorEventDelegate;
    public int m_dwCookie;

    public void OnSessionErrorEvent(int hSession, CCMSessionErrorEventID eventID)
    {
      // If no delegate is set, the callback is dropped.
      if (this.m_OnSessionErrorEventDelegate == null)
        return;
      this.m_OnSessionErrorEventDelegate(hSession, eventID);
    }

    internal IEvents_SessionError_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnSessionErrorEventDelegate = null;
    }
  }
}
