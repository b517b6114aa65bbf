using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Obrotro.CCM.ClientLibrary
{
  /// <summary>
  /// One sink is advised per handler, and each callback carries the connection handle and the event id.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  internal sealed class IEvents_ConnectionCtrl_SinkHelper : IEvents_ConnectionCtrl
  {
    public IEvents_ConnectionCtrl_OnConnectionCtrlEventEventHandler m_OnConnectionCtrlEventDelegate;
    public int m_dwCookie;

    public void OnConnectionCtrlEvent(int hConnection, CCMClientEventID eventID)
    {
      // If no delegate is set, the callback is dropped.
      if (this.m_OnConnectionCtrlEventDelegate == null)
        return;
      this.m_OnConnectionCtrlEventDelegate(hConnection, eventID);
    }

    internal IEvents_ConnectionCtrl_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnConnectionCtrlEventDelegate = null;
    }
  }
}
