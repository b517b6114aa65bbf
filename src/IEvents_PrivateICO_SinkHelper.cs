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
  internal sealed class IEvents_PrivateICO_SinkHelper : IEvents_PrivateICO
  {
    public IEvents_PrivateICO_OnPrivateICOEventEventHandler m_OnPrivateICOEventDelegate;
    public int m_dwCookie;

    public void OnPrivateICOEvent(int hSession, CCMPrivateICOEventID eventID)
    {
      // If no delegate is set, the callback is dropped.
      if (this.m_OnPrivateICOEventDelegate == null)
        return;
      this.m_OnPrivateICOEventDelegate(hSession, eventID);
    }

    internal IEvents_PrivateICO_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnPrivateICOEventDelegate = null;
    }
  }
}
