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
  internal sealed class IEvents_SessionState_SinkHelper : IEvents_SessionState
  {
    public IEvents_SessionState_OnSessionStateEventEventHandler m_OnSessionStateEventDelegate;
    public int m_dwCookie;

    public void OnSessionStateEvent(int hSession, CCMSessionStateEventID eventID)
    {
      // If no delegate is set, the callback is dropped.
      if (this.m_OnSessionStateEventDelegate == null)
        return;
      this.m_OnSessionStateEventDelegate(hSession, eventID);
    }

    internal IEvents_SessionState_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnSessionStateEventDelegate = null;
    }
  }
}
