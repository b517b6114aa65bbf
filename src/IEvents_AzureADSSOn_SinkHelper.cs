using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Obrotro.CCM.ClientLibrary
{
  /// <summary>
  /// One sink is advised per handler, and the native error code and device ID are passed through
  /// unchanged.
  /// </summary>
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  [ClassInterface(ClassInterfaceType.None)]
  internal sealed class IEvents_AzureADSSOn_SinkHelper : IEvents_AzureADSSOn
  {
    public IEvents_AzureADSSOn_OnAzureADSSOnEventEventHandler m_OnAzureADSSOnEventDelegate;
    public int m_dwCookie;

    public void OnAzureADSSOnEvent(int clSessionID, int hSession, CCMAzureADSSOnEventID eventID, uint errorCode, string pAzureDeviceID)
    {
      // If the sink is still advised but no delegate is set, the callback is dropped.
      if (this.m_OnAzureADSSOnEventDelegate == null)
        return;
      this.m_OnAzureADSSOnEventDelegate(clSessionID, hSession, eventID, errorCode, pAzureDeviceID);
    }

    internal IEvents_AzureADSSOn_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnAzureADSSOnEventDelegate = null;
    }
  }
}
