/*
 * Receives the source object's callbacks for one advised subscription and forwards them to the
 * delegate the provider stored. Each add creates a new sink with only one of the two delegates
 * set, so the other callback is ignored.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Obrotro.CCM.ClientLibrary
{
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  [ClassInterface(ClassInterfaceType.None)]
  internal sealed class ICCMEvents_SinkHelper : ICCMEvents
  {
    public ICCMEvents_OnConnectionStrengthMetricsEventEventHandler m_OnConnectionStrengthMetricsEventDelegate;
    public ICCMEvents_OnConnectionStrengthNotificationEventEventHandler m_OnConnectionStrengthNotificationEventDelegate;
    /// <summary>
    /// Cookie returned by Advise, kept so remove and teardown can Unadvise exactly this sink.
    /// </summary>
    public int m_dwCookie;

    public void OnConnectionStrengthMetricsEvent(int hSession, ref CCM_CONNECTION_STRENGTH_METRICS metrics)
    {
      // Null until the provider stores the handler after Advise, and always null for sinks made
      // for the other event.
      if (this.m_OnConnectionStrengthMetricsEventDelegate == null)
        return;
      this.m_OnConnectionStrengthMetricsEventDelegate(hSession, ref metrics);
    }

    public void OnConnectionStrengthNotificationEvent(int hSession, ref CCM_CONNECTION_STRENGTH_NOTIFICATION notification)
    {
      if (this.m_OnConnectionStrengthNotificationEventDelegate == null)
        return;
      this.m_OnConnectionStrengthNotificationEventDelegate(hSession, ref notification);
    }

    internal ICCMEvents_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnConnectionStrengthMetricsEventDelegate = null;
      this.m_OnConnectionStrengthNotificationEventDelegate = null;
    }
  }
}
