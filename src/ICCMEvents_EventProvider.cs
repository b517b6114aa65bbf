/*
 * Bridges a COM source object's connection point to two .NET events, metrics and notification.
 * Every handler added gets its own sink, which is advised on one shared connection point and keeps
 * its cookie. Removing a handler unadvises its sink, and removing the last one releases the
 * connection point, so the next add looks it up again. Add, remove and teardown all lock on the
 * provider instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
using System.Threading;

namespace Obrotro.CCM.ClientLibrary
{
  internal sealed class ICCMEvents_EventProvider : ICCMEvents_Event, IDisposable
  {
    /// <summary>
    /// Held weakly so the provider does not keep the source object alive; Init reads its Target.
    /// </summary>
    private WeakReference m_wkConnectionPointContainer;
    private ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// Null means nothing is advised: add then calls Init, and Finalize returns early.
    /// </summary>
    private IConnectionPoint m_ConnectionPoint;

    private void Init()
    {
      // The GUID is the source interface id passed to FindConnectionPoint; Init also starts a
      // fresh sink list.
      Guid riid = new Guid("{8788a9f7-3da4-48ff-b2ab-0d89c98c474f}");
      ((IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out this.m_ConnectionPoint);
      this.m_aEventSinkHelpers = new ArrayList();
    }

    public event ICCMEvents_OnConnectionStrengthMetricsEventEventHandler OnConnectionStrengthMetricsEvent
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          ICCMEvents_SinkHelper iccmEventsSinkHelper = new ICCMEvents_SinkHelper();
          // Advise runs before the delegate is stored, so a callback arriving in between reaches a
          // sink whose delegate is null and is dropped by the sink's null check.
          this.m_ConnectionPoint.Advise(iccmEventsSinkHelper, out int pdwCookie);
          iccmEventsSinkHelper.m_dwCookie = pdwCookie;
          iccmEventsSinkHelper.m_OnConnectionStrengthMetricsEventDelegate = value;
          this.m_aEventSinkHelpers.Add(iccmEventsSinkHelper);
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit(this);
        }
      }
      remove
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_aEventSinkHelpers == null)
            return;
          int count = this.m_aEventSinkHelpers.Count;
          int index = 0;
          if (0 >= count)
            return;
          do
          {
            ICCMEvents_SinkHelper aEventSinkHelper = (ICCMEvents_SinkHelper) this.m_aEventSinkHelpers[index];
            // Only sinks with a metrics delegate are compared, so sinks made for notification
            // handlers are skipped. Delegate.Equals matches on target and method, and if the same
            // handler was added twice only the first match is removed.
            if (aEventSinkHelper.m_OnConnectionStrengthMetricsEventDelegate != null && aEventSinkHelper.m_OnConnectionStrengthMetricsEventDelegate.Equals(value))
            {
              this.m_aEventSinkHelpers.RemoveAt(index);
              this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
              // count was read before RemoveAt, so this holds only when the removed sink was the
              // last one. With three sinks and a match at index 1, two remain and the connection
              // point stays; with one sink, it is released and both fields are reset.
              if (count <= 1)
              {
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
                break;
              }
              break;
            }
            ++index;
          }
          while (index < count);
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit(this);
        }
      }
    }

    public event ICCMEvents_OnConnectionStrengthNotificationEventEventHandler OnConnectionStrengthNotificationEvent
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          ICCMEvents_SinkHelper iccmEventsSinkHelper = new ICCMEvents_SinkHelper();
          this.m_ConnectionPoint.Advise(iccmEventsSinkHelper, out int pdwCookie);
          iccmEventsSinkHelper.m_dwCookie = pdwCookie;
          iccmEventsSinkHelper.m_OnConnectionStrengthNotificationEventDelegate = value;
          this.m_aEventSinkHelpers.Add(iccmEventsSinkHelper);
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit(this);
        }
      }
      remove
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_aEventSinkHelpers == null)
            return;
          int count = this.m_aEventSinkHelpers.Count;
          int index = 0;
          if (0 >= count)
            return;
          do
          {
            ICCMEvents_SinkHelper aEventSinkHelper = (ICCMEvents_SinkHelper) this.m_aEventSinkHelpers[index];
            if (aEventSinkHelper.m_OnConnectionStrengthNotificationEventDelegate != null && aEventSinkHelper.m_OnConnectionStrengthNotificationEventDelegate.Equals(value))
            {
              this.m_aEventSinkHelpers.RemoveAt(index);
              this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
              if (count <= 1)
              {
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
                break;
              }
              break;
            }
            ++index;
          }
          while (index < count);
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit(this);
        }
      }
    }

    public ICCMEvents_EventProvider(object connectionPointContainer)
    {
      // Casting here means an argument without IConnectionPointContainer fails at construction
      // rather than at the first add.
      this.m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer) connectionPointContainer, false);
    }

    public void Finalize()
    {
      bool lockTaken = false;
      try
      {
        Monitor.Enter(this, ref lockTaken);
        if (this.m_ConnectionPoint == null)
          return;
        int count = this.m_aEventSinkHelpers.Count;
        int index = 0;
        if (0 < count)
        {
          do
          {
            ICCMEvents_SinkHelper aEventSinkHelper = (ICCMEvents_SinkHelper) this.m_aEventSinkHelpers[index];
            // Each remaining sink is unadvised by its own cookie before the shared connection
            // point is released.
            this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
            ++index;
          }
          while (index < count);
        }
        // Exceptions from Unadvise or this release are caught and discarded, so teardown returns
        // normally and the lock is still exited.
        Marshal.ReleaseComObject(this.m_ConnectionPoint);
      }
      catch (Exception)
      {
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(this);
      }
    }

    public void Dispose()
    {
      // Runs the same teardown, then tells the GC that finalization of this object is suppressed.
      this.Finalize();
      GC.SuppressFinalize(this);
    }
  }
}
