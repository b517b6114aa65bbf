/*
 * Sink advised once per handler added to the provider. It forwards the session handle, application
 * handle and event id unchanged, and drops the callback while its delegate is still null, which
 * covers calls arriving between Advise and the delegate being stored.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Obrotro.CCM.ClientLibrary
{
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  internal sealed class IEvents_Application_SinkHelper : IEvents_Application
  {
    public IEvents_Application_OnApplicationEventEventHandler m_OnApplicationEventDelegate;
    public int m_dwCookie;

    public void OnApplicationEvent(int hSession, int hApplication, CCMApplicationEventID eventID)
    {
      if (this.m_OnApplicationEventDelegate == null)
        return;
      this.m_OnApplicationEventDelegate(hSession, hApplication, eventID);
    }

    internal IEvents_Application_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnApplicationEventDelegate = null;
    }
  }
}
