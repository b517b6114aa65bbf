using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Obrotro.CCM.ClientLibrary
{
  /// <summary>
  /// One sink is advised per handler, and the native error code and message are passed through
  /// unchanged.
  /// </summary>
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  [ClassInterface(ClassInterfaceType.None)]
  internal sealed class IEvents_AzureADSSOn_SinkHelper : IEvents_AzureADSSOn
  {
    public IEvents_AzureADSSOn_OnAzureADSSOnEventEventHandler m_OnAzureADSSOnEventDelegate;
    public int m_dwCookie;

    public void OnAzureADSSOnEvent(int RDClientHandle, int EventSeverity, CCMAzureADSSOnEventID EventID, uint ErrorCode, string Message)
    {
      // If the sink is still advised but no delegate is set, the callback is dropped.
      if (this.m_OnAzureADSSOnEventDelegate == null)
        return;
      this.m_OnAzureADSSOnEventDelegate(RDClientHandle, EventSeverity, EventID, ErrorCode, Message);
    }

    internal IEvents_AzureADSSOn_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnAzureADSSOnEventDelegate = (IEvents_AzureADSSOn_OnAzureADSSOnEventEventHandler) null;
    }
  }
}
