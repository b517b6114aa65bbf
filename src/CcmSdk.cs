/*
 * Wraps one process-wide COM control object, and a connection control object created from it,
 * behind static calls for session queries, channel setup, security settings, message posting,
 * connection strength reports and event subscriptions. Initialize must succeed before any other
 * call does work; until then each wrapper traces an error and returns default out values. Release
 * tears down the event providers and both objects and clears the ready flag, so Initialize can run
 * again. COM errors are caught, traced and turned into default results rather than rethrown.
 * Several calls run their work on a thread pool task and block until it finishes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Tracing = Obrotro.Diagnostics.Tracing;

namespace Obrotro.CCM.ClientLibrary
{
    internal static class CcmSdk
    {
        /// <summary>
        /// Both Initialize and Release take this lock, so creating and tearing down the shared
        /// objects never overlap.
        /// </summary>
        private static object s_initLock = new object();
        /// <summary>
        /// Root COM object; the connection control and both event providers are created from it,
        /// and Release drops it.
        /// </summary>
        private static CCMCtrlClass s_control;
        /// <summary>
        /// Created from s_control in Initialize; every session-level wrapper calls through it and
        /// checks it for null before use.
        /// </summary>
        private static ConnectionCtrlClass s_connectionCtrl;
        /// <summary>
        /// Shared by the metrics and notification subscriptions and created lazily by whichever of
        /// them runs first.
        /// </summary>
        private static ICCMEvents_EventProvider s_eventsProvider_CCMEvents;
        private static IEvents_SessionState_EventProvider s_eventsProvider_SessionState;
        /// <summary>
        /// Set only after both objects exist; the wrappers read it without the lock as a quick
        /// readiness test.
        /// </summary>
        private static bool s_initialized;

        /// <summary>
        /// Uses double-checked locking: the first test skips the lock once ready, and the second,
        /// inside the lock, stops two racing callers from both creating objects.
        /// </summary>
        public static void Initialize()
        {
            if (s_initialized)
            {
                return;
            }

            lock (s_initLock)
            {
                if (s_initialized)
                {
                    return;
                }

                try
                {
                    Tracing.TraceModule<MyTraceModuleInstaller>.MultiTraceInfo($"Initializing CCM client.");
                    
                    // COM objects created below are tied to this thread's apartment, so it is
                    // traced; InitializeInTask and InitializeInNewThread run this method on
                    // another thread, which changes what is traced here.
                    var apartmentState = Thread.CurrentThread.GetApartmentState();
                    Tracing.TraceModule<MyTraceModuleInstaller>.TraceInformation("Current thread apartment state: {0}", apartmentState);

                    s_control = new CCMCtrlClass();
                    // The connection control comes back as an out value and is cast to the
                    // concrete class; a failed cast lands in the catch like any COM error.
                    s_control.CreateConnectionCtrl2("Managed Code", out var connectionCtrl);
                    s_connectionCtrl = (ConnectionCtrlClass)connectionCtrl;

                    // Reached only if both objects were created; if anything above threw, the flag
                    // stays false and the next call tries again, though s_control may already hold
                    // the object made before the failure.
                    s_initialized = true;
                }
                catch (Exception ex)
                {
                    Tracing.TraceModule<MyTraceModuleInstaller>.MultiTraceError($"Failed to initialize CCM client: {ex.Message}");
                }

                // Traced after success and after a caught failure alike, so this message alone
                // does not show that initialization worked.
                Tracing.TraceModule<MyTraceModuleInstaller>.MultiTraceInfo($"CCM finished initialization.");
            }
        }

        public static void InitializeInTask()
        {
            Tracing.TraceModule<MyTraceModuleInstaller>.TraceInformation($"Creating task to initialize CCM.");

            // Runs Initialize on a thread pool thread and blocks the caller until it ends;
            // Initialize traces and swallows object creation errors itself.
            Task.Run(Initialize).Wait();

            Tracing.TraceModule<MyTraceModuleInstaller>.TraceInformation($"Task to initialize CCM completed.");
        }

        public static void InitializeInNewThread()
        {
            Tracing.TraceModule<MyTraceModuleInstaller>.TraceInformation($"Creating thread to initialize CCM.");

            // Same as InitializeInTask but on a new dedicated thread, joined before returning, so
            // the caller still sees a finished initialization attempt.
            var thread = new Thread(Initialize);
            thread.Start();
            thread.Join();

            Tracing.TraceModule<MyTraceModuleInstaller>.TraceInformation($"Thread to initialize CCM completed.");
        }

        public static void Release()
        {
            Tracing.TraceModule<MyTraceModuleInstaller>.TraceInformation($"Creating task to release CCM.");

            // Teardown runs on a thread pool task that the caller waits on, the same kind of
            // thread InitializeInTask uses.
            Task.Run(() =>
            {
                // Quick exit without the lock when nothing was created; rechecked under the lock
                // in case another Release got there first.
                if (!s_initialized)
                {
                    return;
                }

                lock (s_initLock)
                {
                    if (!s_initialized)
                    {
                        return;
                    }

                    Tracing.TraceModule<MyTraceModuleInstaller>.TraceInformation($"Releasing CCM objects.");

                    // Providers are disposed and nulled so that a subscription after
                    // re-initialization builds fresh ones against the new s_control.
                    if (s_eventsProvider_SessionState != null)
                    {
                        s_eventsProvider_SessionState.Dispose();
                        s_eventsProvider_SessionState = null;
                    }

                    if (s_eventsProvider_CCMEvents != null)
                    {
                        s_eventsProvider_CCMEvents.Dispose();
                        s_eventsProvider_CCMEvents = null;
                    }

                    if (s_connectionCtrl != null)
                    {
                        try
                        {
                            // A failure to remove the connection is only traced; the fields below
                            // are still cleared, so teardown still finishes.
                            s_control?.RemoveConnectionCtrl2(s_connectionCtrl);
                        }
                        catch (Exception ex)
                        {
                            Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
                        }
                    }

                    s_connectionCtrl = null;

                    s_control = null;

                    // Wrappers reading without the lock can still see the flag true after the
                    // fields are nulled, which is why each also checks its object for null.
                    s_initialized = false;

                    Tracing.TraceModule<MyTraceModuleInstaller>.MultiTraceInfo($"Finished releasing CCM objects.");
                }
            }).Wait();

            Tracing.TraceModule<MyTraceModuleInstaller>.TraceInformation($"Task to release CCM completed.");
        }

        /// <summary>
        /// pConnectionId is preset to 0, so every early return leaves a defined value.
        /// </summary>
        public static void GetConnectionId(out int pConnectionId)
        {
            pConnectionId = 0;

            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_connectionCtrl == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                return;
            }

            try
            {
                s_connectionCtrl.GetConnectionID(out pConnectionId);
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// success is true only when the call returns a nonzero virtual channel number; a zero
        /// number, an early return or an exception leaves it false.
        /// </summary>
        public static void CreateChannelPipe(uint ccmSessionId, string virtualChannelName, string pipeName, out bool success)
        {
            success = false;

            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_connectionCtrl == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                return;
            }

            try
            {
                // The uint session id is cast to int; in an unchecked context ids above
                // int.MaxValue wrap, so 4294967295 is passed as -1. Every session wrapper below
                // uses the same cast.
                s_connectionCtrl.CreateChannelPipe((int)ccmSessionId, virtualChannelName, pipeName, out uint virtualChannelNumber);

                if (virtualChannelNumber != 0)
                {
                    success = true;
                }
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// virtualChannelNumber stays 0 when not initialized or without a connection control;
        /// otherwise it comes straight from the connection control.
        /// </summary>
        public static void GetGlobalChannelNumber(uint ccmSessionId, string virtualChannelName, out uint virtualChannelNumber)
        {
            virtualChannelNumber = 0;

            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_connectionCtrl == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                return;
            }

            try
            {
                s_connectionCtrl.GetGlobalChannelNumber((int)ccmSessionId, virtualChannelName, out virtualChannelNumber);
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// secSettings starts at 0, so an early return and a real zero setting look the same to the
        /// caller; only the trace tells them apart.
        /// </summary>
        public static void GetSecuritySettings(uint ccmSessionId, CCMSecurityOption secType, out int secSettings)
        {
            secSettings = 0;

            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_connectionCtrl == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                return;
            }

            try
            {
                s_connectionCtrl.GetSecuritySettings((int)ccmSessionId, secType, out secSettings);
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Reports nothing back to the caller; an early return or a failed call shows only in the
        /// trace.
        /// </summary>
        public static void SetSecuritySettings(uint ccmSessionId, CCMSecurityOption secType, int secSettings)
        {
            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_connectionCtrl == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                return;
            }

            try
            {
                s_connectionCtrl.SetSecuritySettings((int)ccmSessionId, secType, secSettings);
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// result is null unless the call returns a non-null string.
        /// </summary>
        public static void GetIcaProfileString(uint ccmSessionId, CCMIcaProfileStringOption option, out string result)
        {
            result = null;

            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_connectionCtrl == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                return;
            }

            try
            {
                s_connectionCtrl.GetIcaProfileString((int)ccmSessionId, option, out var str);
                if (str != null)
                {
                    result = str;
                }
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
                result = null;
            }
        }

        /// <summary>
        /// sessionGuid is null on every early return; on success it holds whatever string the
        /// connection control writes.
        /// </summary>
        public static void GetSessionGUIDById(uint ccmSessionId, out string sessionGuid)
        {
            sessionGuid = null;

            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_connectionCtrl == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                return;
            }

            try
            {
                s_connectionCtrl.GetSessionGUIDById((int)ccmSessionId, out sessionGuid);
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// engineMainWindow is an int; 0 is also what every early return leaves.
        /// </summary>
        public static void GetEngineMainWindow(uint ccmSessionId, out int engineMainWindow)
        {
            engineMainWindow = 0;

            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_connectionCtrl == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                return;
            }

            try
            {
                s_connectionCtrl.GetEngineMainWindow((int)ccmSessionId, out engineMainWindow);
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Runs the call on a thread pool task and blocks until it ends, so the COM call is made
        /// from a thread pool thread rather than the caller's.
        /// </summary>
        public static void PostMessage(uint ccmSessionId, uint message, uint wParam, uint lParam, bool toChildOnly)
        {
            Task.Run(() =>
            {
                if (!s_initialized)
                {
                    Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                    return;
                }

                if (s_connectionCtrl == null)
                {
                    Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                    return;
                }

                try
                {
                    // toChildOnly is passed as a signed byte flag: true becomes 1, false becomes
                    // 0.
                    s_connectionCtrl.PostMessage((int)ccmSessionId, message, wParam, lParam, toChildOnly ? (sbyte)1 : (sbyte)0);
                }
                catch (Exception ex)
                {
                    Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
                }
            }).Wait();
        }

        /// <summary>
        /// Returns an empty array, never null, when not ready, when there are no reports or when
        /// anything fails.
        /// </summary>
        public static unsafe void GetConnectionStrengthReports(uint ccmSessionId, out CCM_CONNECTION_STRENGTH_METRICS_REPORT[] reports)
        {
            reports = Array.Empty<CCM_CONNECTION_STRENGTH_METRICS_REPORT>();

            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_connectionCtrl == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                return;
            }

            // Allocates one pointer-sized slot for the connection control to fill with the address
            // of its report block; finally frees the slot on every path.
            IntPtr pReports = Marshal.AllocHGlobal(IntPtr.Size);
            try
            {
                s_connectionCtrl.GetConnectionStrengthReports((int)ccmSessionId, out var numReports, pReports);
                
                // A zero count returns the empty array set at the top, without reading the report
                // block address.
                if (numReports == 0 || pReports == IntPtr.Zero)
                {
                    Tracing.TraceModule<MyTraceModuleInstaller>.TraceInformation($"No reports founds.");
                    return;
                }

                // A negative count would make this allocation throw, which the catch turns into an
                // empty result.
                reports = new CCM_CONNECTION_STRENGTH_METRICS_REPORT[numReports];

                var reportSize = Marshal.SizeOf<CCM_CONNECTION_STRENGTH_METRICS_REPORT>();
                // Reads the block address out of the slot; the reports lie back to back from
                // there.
                var firstItem = *(IntPtr*)pReports.ToPointer();

                for (var i = 0; i < numReports; i++)
                {
                    // Each report sits reportSize bytes after the previous one; with a 24-byte
                    // size, report 2 starts at firstItem plus 48.
                    IntPtr eachItem = IntPtr.Add(firstItem, reportSize * i);
                    reports[i] = Marshal.PtrToStructure<CCM_CONNECTION_STRENGTH_METRICS_REPORT>(eachItem);
                }

                // The block is freed with the COM task allocator only after every report has been
                // copied into managed structs.
                Marshal.FreeCoTaskMem(firstItem);
            }
            catch (Exception ex)
            {
                reports = Array.Empty<CCM_CONNECTION_STRENGTH_METRICS_REPORT>();
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
            finally
            {
                // Frees only the pointer slot; the report block itself was freed above.
                Marshal.FreeHGlobal(pReports);
            }
        }

        public static void SnoozeConnectionStrengthIndicatorNotification(uint ccmSessionId, string pSnoozeValue)
        {
            // Same pattern as PostMessage: the call runs on a thread pool task that the caller
            // waits on.
            Task.Run(() =>
            {
                if (!s_initialized)
                {
                    Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                    return;
                }

                if (s_connectionCtrl == null)
                {
                    Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get connection control object.");
                    return;
                }

                try
                {
                    s_connectionCtrl.SnoozeConnectionStrengthIndicatorNotification((int)ccmSessionId, pSnoozeValue);
                }
                catch (Exception ex)
                {
                    Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
                }
            }).Wait();
        }

        /// <summary>
        /// Event providers are built on s_control rather than the connection control, so this
        /// checks that object instead.
        /// </summary>
        public static void SubscribeToSessionStateEvents(IEvents_SessionState_OnSessionStateEventEventHandler handler)
        {
            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_control == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get control object.");
                return;
            }

            try
            {
                // The provider is created on the first subscription and reused for later ones
                // until Release disposes it.
                if (s_eventsProvider_SessionState == null)
                {
                    s_eventsProvider_SessionState = new IEvents_SessionState_EventProvider(s_control);
                }

                s_eventsProvider_SessionState.OnSessionStateEvent += handler;
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }

        public static void SubscribeToCsiMetricsEvents(ICCMEvents_OnConnectionStrengthMetricsEventEventHandler handler)
        {
            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_control == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get control object.");
                return;
            }

            try
            {
                // This provider is shared with SubscribeToCsiNotificationEvents, so whichever runs
                // first creates it and the other attaches to it.
                if (s_eventsProvider_CCMEvents == null)
                {
                    s_eventsProvider_CCMEvents = new ICCMEvents_EventProvider(s_control);
                }

                s_eventsProvider_CCMEvents.OnConnectionStrengthMetricsEvent += handler;
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Mirrors SubscribeToCsiMetricsEvents on the same provider but attaches to the
        /// notification event.
        /// </summary>
        public static void SubscribeToCsiNotificationEvents(ICCMEvents_OnConnectionStrengthNotificationEventEventHandler handler)
        {
            if (!s_initialized)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"CCM is not initialized.");
                return;
            }

            if (s_control == null)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError($"Failed to get control object.");
                return;
            }

            try
            {
                if (s_eventsProvider_CCMEvents == null)
                {
                    s_eventsProvider_CCMEvents = new ICCMEvents_EventProvider(s_control);
                }

                s_eventsProvider_CCMEvents.OnConnectionStrengthNotificationEvent += handler;
            }
            catch (Exception ex)
            {
                Tracing.TraceModule<MyTraceModuleInstaller>.TraceError("Error: {0}", ex.Message);
            }
        }
    }
}
