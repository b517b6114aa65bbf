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
  internal sealed class IEvents_SessionSharing_SinkHelper : IEvents_SessionSharing
  {
    public IEvents_SessionSharing_OnSessionSharingEventEventHandler m_OnSessionSharingEventDelegate;
    public int m_dwCookie;

    public void OnSessionSharingEvent(int hSession, CCMSessionSharingEventID eventID)
    {
      // If no delegate is set, the callback is dropped.
      if (this.m_OnSessionSharingEventDelegate == null)
        return;
      this.m_OnSessionSharingEventDelegate(hSession, eventID);
    }

    internal IEvents_SessionSharing_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnSessionSharingEventDelegate = null;
    }
  }
}
