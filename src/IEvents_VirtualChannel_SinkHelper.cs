using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Obrotro.CCM.ClientLibrary
{
  /// <summary>
  /// One sink is advised per handler, and each callback carries the session handle, the channel
  /// name and the event id.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  internal sealed class IEvents_VirtualChannel_SinkHelper : IEvents_VirtualChannel
  {
    public IEvents_VirtualChannel_OnVirtualChannelEventEventHandler m_OnVirtualChannelEventDelegate;
    public int m_dwCookie;

    public void OnVirtualChannelEvent(int hSession, string pVirtualChannelName, CCMVirtualChannelEventID eventID)
    {
      // If no delegate is set, the callback is dropped.
      if (this.m_OnVirtualChannelEventDelegate == null)
        return;
      this.m_OnVirtualChannelEventDelegate(hSession, pVirtualChannelName, eventID);
    }

    internal IEvents_VirtualChannel_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnVirtualChannelEventDelegate = null;
    }
  }
}
