/*
 * Exposes OnPrivateICOEvent from the source object's connection point as a .NET event. Subscribing
 * fetches the connection point lazily, advises a fresh sink and records it. Unsubscribing
 * unadvises the first matching sink and releases the connection point along with the last one.
 * Dispose unadvises all remaining sinks and releases it too, with every step under a lock on this
 * instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
using System.Threading;

namespace Obrotro.CCM.ClientLibrary
{
  internal sealed class IEvents_PrivateICO_EventProvider : IEvents_PrivateICO_Event, IDisposable
  {
    /// <summary>
    /// Does not root the container; if the container has been collected before Init runs, Target
    /// returns null.
    /// </summary>
    private WeakReference m_wkConnectionPointContainer;
    private ArrayList m_aEventSinkHelpers;
    private IConnectionPoint m_ConnectionPoint;

    private void Init()
    {
      // Reached from add only while no connection point is held, so each lookup starts a new empty
      // sink list.
      Guid riid = new Guid("{abcad60c-d071-4683-ac98-50aeb736b2a2}");
      ((IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out this.m_ConnectionPoint);
      this.m_aEventSinkHelpers = new ArrayList();
    }

    public event IEvents_PrivateICO_OnPrivateICOEventEventHandler OnPrivateICOEvent
    {
      add
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(this, ref lockTaken);
          if (this.m_ConnectionPoint == null)
            this.Init();
          IEvents_PrivateICO_SinkHelper privateIcoSinkHelper = new IEvents_PrivateICO_SinkHelper();
          // The returned cookie is the only handle later used to Unadvise this sink.
          this.m_ConnectionPoint.Advise(privateIcoSinkHelper, out int pdwCookie);
          privateIcoSinkHelper.m_dwCookie = pdwCookie;
          privateIcoSinkHelper.m_OnPrivateICOEventDelegate = value;
          this.m_aEventSinkHelpers.Add(privateIcoSinkHelper);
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
          // Returns early on an empty list; otherwise the loop scans at most count sinks.
          if (0 >= count)
            return;
          do
          {
            IEvents_PrivateICO_SinkHelper aEventSinkHelper = (IEvents_PrivateICO_SinkHelper) this.m_aEventSinkHelpers[index];
            // Compares against the stored handler with Delegate.Equals; sinks that do not match or
            // have a null delegate are passed over.
            if (aEventSinkHelper.m_OnPrivateICOEventDelegate != null && aEventSinkHelper.m_OnPrivateICOEventDelegate.Equals(value))
            {
              this.m_aEventSinkHelpers.RemoveAt(index);
              this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
              // count is the size before removal. With four sinks, one removal leaves three and
              // keeps the connection point; with one sink, the connection point is released.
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

    public IEvents_PrivateICO_EventProvider(object connectionPointContainer)
    {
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
        // The list exists whenever the connection point does, because Init and remove set and
        // clear them together.
        int count = this.m_aEventSinkHelpers.Count;
        int index = 0;
        if (0 < count)
        {
          do
          {
            IEvents_PrivateICO_SinkHelper aEventSinkHelper = (IEvents_PrivateICO_SinkHelper) this.m_aEventSinkHelpers[index];
            this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
            ++index;
          }
          while (index < count);
        }
        // Any failure here or in Unadvise lands in the empty catch, and finally still exits the
        // lock.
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
      // Reuses the teardown path and then suppresses finalization for this object.
      this.Finalize();
      GC.SuppressFinalize(this);
    }
  }
}
