/*
 * Tests event delivery from the native CCM server to managed handlers. CcmSdkEventTests subscribes
 * through CcmSdk after Initialize, drives the server through CcmHost and Host, and checks that
 * handlers receive exactly the events raised before Release. EventProviderTests builds each event
 * provider directly on a new CCMCtrlClass and runs it through the shared Check routine. Check adds
 * two handlers, removes one and disposes the provider between three raises of the same event.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Obrotro.CCM.ClientLibrary.Example;
using Xunit;

namespace Obrotro.CCM.ClientLibrary.Tests
{
    /// <summary>
    /// The event subscriptions of CcmSdk against the CCM server stand-in.
    /// </summary>
    public class CcmSdkEventTests : IDisposable
    {
        /// <summary>
        /// Each test starts initialized; Dispose calls Release even when the test has already
        /// released.
        /// </summary>
        public CcmSdkEventTests()
        {
            CcmSdk.Initialize();
        }

        public void Dispose()
        {
            CcmSdk.Release();
        }

        [Fact]
        public void SessionStateHandlerGetsTheHostsEventsUntilRelease()
        {
            var received = new List<string>();
            CcmSdk.SubscribeToSessionStateEvents((session, eventID) => received.Add($"{session} {eventID}"));

            // Launching after subscribing makes the handler see this session's Created event
            // first.
            var launched = Host.Launch();
            CcmHost.RaiseSessionState(launched, CCMSessionStateEventID.CCMSessionStateEvent_Connected);
            // After Release, the Terminated event reaches no handler, so only two entries are
            // recorded.
            CcmSdk.Release();
            CcmHost.RaiseSessionState(launched, CCMSessionStateEventID.CCMSessionStateEvent_Terminated);

            Assert.Equal(new[] { $"{launched} CCMSessionStateEvent_Created", $"{launched} CCMSessionStateEvent_Connected" }, received);
        }

        [Fact]
        public void MetricsHandlerGetsTheSessionsReportsUntilRelease()
        {
            var received = new List<string>();
            CcmSdk.SubscribeToCsiMetricsEvents((int session, ref CCM_CONNECTION_STRENGTH_METRICS metrics) =>
            {
                // metrics.reports points at a native array of numberOfReports structs; this reads
                // the last one by stepping the pointer by count minus one struct sizes. With three
                // reports of size s, it reads at reports + 2s.
                var last = Marshal.PtrToStructure<CCM_CONNECTION_STRENGTH_METRICS_REPORT>(
                    metrics.reports + (int)(metrics.numberOfReports - 1) * Marshal.SizeOf<CCM_CONNECTION_STRENGTH_METRICS_REPORT>());
                received.Add($"{session} {metrics.remoteHostName} {metrics.numberOfReports} {metrics.mostFrequentStatus} {last.roundTripTime}");
            });
            var launched = Host.Launch("metrics.example.test");

            Host.AddReport(launched, CCM_ConnectionStrengthScore.Good, roundTripTime: 30);
            Host.AddReport(launched, CCM_ConnectionStrengthScore.Poor, roundTripTime: 400);
            Host.AddReport(launched, CCM_ConnectionStrengthScore.Poor, roundTripTime: 500);
            // Queried before Release so the server name can be compared with the remoteHostName in
            // each metrics event.
            CcmSdk.GetIcaProfileString((uint)launched, CCMIcaProfileStringOption.ApplicationServersSection_ServerName, out var server);
            CcmSdk.Release();
            // This report comes after Release, so the list keeps only the three earlier entries.
            Host.AddReport(launched, CCM_ConnectionStrengthScore.Good);

            // The expected values show Good after the first report and Poor after the second and
            // third, and the round trip is always that of the newest report.
            Assert.Equal(new[]
            {
                $"{launched} metrics.example.test 1 CCM_CSI_MOST_FREQUENT_STATUS_GOOD 30",
                $"{launched} metrics.example.test 2 CCM_CSI_MOST_FREQUENT_STATUS_POOR 400",
                $"{launched} metrics.example.test 3 CCM_CSI_MOST_FREQUENT_STATUS_POOR 500",
            }, received);
            Assert.Equal("metrics.example.test", server);
        }

        [Fact]
        public void NotificationHandlerGetsScoreChangesUntilRelease()
        {
            var received = new List<string>();
            CcmSdk.SubscribeToCsiNotificationEvents((int session, ref CCM_CONNECTION_STRENGTH_NOTIFICATION notification) =>
                received.Add($"{session} {notification.oldScore} {notification.newScore} {notification.contributingMetric}"));
            var launched = Host.Launch();

            // The change from Excellent to Fair is the only notification. The first report, with
            // no earlier score, raises none; the second Fair repeats the score; and Poor arrives
            // after Release.
            Host.AddReport(launched, CCM_ConnectionStrengthScore.Excellent);
            Host.AddReport(launched, CCM_ConnectionStrengthScore.Fair, CCM_ConnectionStrengthMetric.CONNECTION_STRENGTH_INDICATOR_METRIC_BANDWIDTH);
            Host.AddReport(launched, CCM_ConnectionStrengthScore.Fair, CCM_ConnectionStrengthMetric.CONNECTION_STRENGTH_INDICATOR_METRIC_BANDWIDTH);
            CcmSdk.Release();
            Host.AddReport(launched, CCM_ConnectionStrengthScore.Poor);

            // contributingMetric prints as the number 4, which is the BANDWIDTH flag passed with
            // the Fair report.
            Assert.Equal(new[] { $"{launched} Excellent Fair 4" }, received);
        }

        [Fact]
        public void SnoozingStopsNotificationsButNotMetrics()
        {
            var metrics = new List<sbyte>();
            var notifications = 0;
            // areNotificationsSnoozed is a signed byte, 0 or 1.
            CcmSdk.SubscribeToCsiMetricsEvents((int session, ref CCM_CONNECTION_STRENGTH_METRICS m) => metrics.Add(m.areNotificationsSnoozed));
            CcmSdk.SubscribeToCsiNotificationEvents((int session, ref CCM_CONNECTION_STRENGTH_NOTIFICATION n) => notifications++);
            var launched = Host.Launch();

            Host.AddReport(launched, CCM_ConnectionStrengthScore.Good);
            Host.AddReport(launched, CCM_ConnectionStrengthScore.Poor);
            // Only the report after this call carries the snoozed flag. The change from Good to
            // Poor before it is the one notification counted, and the change from Poor to Good
            // after it is not delivered.
            CcmSdk.SnoozeConnectionStrengthIndicatorNotification((uint)launched, "3600");
            Host.AddReport(launched, CCM_ConnectionStrengthScore.Good);

            Assert.Equal(new sbyte[] { 0, 0, 1 }, metrics);
            Assert.Equal(1, notifications);
        }
    }

    /// <summary>
    /// The event provider of every source interface that CCMCtrlClass lists, each created on a
    /// CCMCtrlClass as CcmSdk creates its own.
    /// </summary>
    public class EventProviderTests
    {
        /// <summary>
        /// Names one case per event source; each string must match a case in the switch below,
        /// because an unmatched one runs with no assertion.
        /// </summary>
        public static readonly TheoryData<string> Sources = new TheoryData<string>
        {
            "ConnectionLease", "ConnectionCtrl", "SessionState", "SessionSharing", "SessionError", "Application",
            "VirtualChannel", "PrivateICO", "AzureADSSOn", "CCMEvents.Metrics", "CCMEvents.Notification",
        };

        [Theory]
        [MemberData(nameof(Sources))]
        public void AddedHandlersGetTheEventRemovedOnesDoNotAndDisposeUnadvisesAll(string source)
        {
            // Each case builds its provider on this new control rather than on anything CcmSdk
            // holds.
            var control = new CCMCtrlClass();
            var session = Host.Launch("provider.example.test");
            switch (source)
            {
                // Each case passes Check five things: a provider, a factory that makes a handler
                // writing its arguments into the given list, add and remove delegates for the
                // event, a raise action, and the expected line.
                case "ConnectionLease":
                    Check(new IEvents_ConnectionLease_EventProvider(control),
                        r => new IEvents_ConnectionLease_OnConnectionLeaseEventEventHandler((a, b, c, d, e, f, g) => r.Add($"{a} {b} {c} {d} {e} {f} {g}")), (p, h) => p.OnConnectionLeaseEvent += h, (p, h) => p.OnConnectionLeaseEvent -= h,
                        () => CcmHost.RaiseConnectionLeaseEvent(session, 2, "correlation", "guid", 7, 3, CCMConnectionLeaseEventID.CCMConnectionLeaseEvent_VSR_DENY),
                        $"{session} 2 correlation guid 7 3 CCMConnectionLeaseEvent_VSR_DENY");
                    break;
                case "ConnectionCtrl":
                    // RaiseConnectionCtrlEvent takes a connection number, here 5, so the expected
                    // text contains no session id.
                    Check(new IEvents_ConnectionCtrl_EventProvider(control),
                        r => new IEvents_ConnectionCtrl_OnConnectionCtrlEventEventHandler((a, b) => r.Add($"{a} {b}")), (p, h) => p.OnConnectionCtrlEvent += h, (p, h) => p.OnConnectionCtrlEvent -= h,
                        () => CcmHost.RaiseConnectionCtrlEvent(5, CCMClientEventID.CCMClientEvent_Disconnect), "5 CCMClientEvent_Disconnect");
                    break;
                case "SessionState":
                    Check(new IEvents_SessionState_EventProvider(control),
                        r => new IEvents_SessionState_OnSessionStateEventEventHandler((a, b) => r.Add($"{a} {b}")), (p, h) => p.OnSessionStateEvent += h, (p, h) => p.OnSessionStateEvent -= h,
                        () => CcmHost.RaiseSessionState(session, CCMSessionStateEventID.CCMSessionStateEvent_LogOn), $"{session} CCMSessionStateEvent_LogOn");
                    break;
                case "SessionSharing":
                    Check(new IEvents_SessionSharing_EventProvider(control),
                        r => new IEvents_SessionSharing_OnSessionSharingEventEventHandler((a, b) => r.Add($"{a} {b}")), (p, h) => p.OnSessionSharingEvent += h, (p, h) => p.OnSessionSharingEvent -= h,
                        () => CcmHost.RaiseSessionSharingEvent(session, CCMSessionSharingEventID.CCMSessionSharingEvent_Success), $"{session} CCMSessionSharingEvent_Success");
                    break;
                case "SessionError":
                    Check(new IEvents_SessionError_EventProvider(control),
                        r => new IEvents_SessionError_OnSessionErrorEventEventHandler((a, b) => r.Add($"{a} {b}")), (p, h) => p.OnSessionErrorEvent += h, (p, h) => p.OnSessionErrorEvent -= h,
                        () => CcmHost.RaiseSessionErrorEvent(session, CCMSessionErrorEventID.CCMSessionErrorEvent_Error), $"{session} CCMSessionErrorEvent_Error");
                    break;
                case "Application":
                    Check(new IEvents_Application_EventProvider(control),
                        r => new IEvents_Application_OnApplicationEventEventHandler((a, b, c) => r.Add($"{a} {b} {c}")), (p, h) => p.OnApplicationEvent += h, (p, h) => p.OnApplicationEvent -= h,
                        () => CcmHost.RaiseApplicationEvent(session, 12, CCMApplicationEventID.CCMApplicationEvent_TitleChanged), $"{session} 12 CCMApplicationEvent_TitleChanged");
                    break;
                case "VirtualChannel":
                    Check(new IEvents_VirtualChannel_EventProvider(control),
                        r => new IEvents_VirtualChannel_OnVirtualChannelEventEventHandler((a, b, c) => r.Add($"{a} {b} {c}")), (p, h) => p.OnVirtualChannelEvent += h, (p, h) => p.OnVirtualChannelEvent -= h,
                        () => CcmHost.RaiseVirtualChannelEvent(session, "CTXCAM", CCMVirtualChannelEventID.CCMVirtualChannelEvent_DataReceived), $"{session} CTXCAM CCMVirtualChannelEvent_DataReceived");
                    break;
                case "PrivateICO":
                    Check(new IEvents_PrivateICO_EventProvider(control),
                        r => new IEvents_PrivateICO_OnPrivateICOEventEventHandler((a, b) => r.Add($"{a} {b}")), (p, h) => p.OnPrivateICOEvent += h, (p, h) => p.OnPrivateICOEvent -= h,
                        () => CcmHost.RaisePrivateIcoEvent(session, CCMPrivateICOEventID.CCMPrivateICOEvent_TabKey), $"{session} CCMPrivateICOEvent_TabKey");
                    break;
                case "AzureADSSOn":
                    Check(new IEvents_AzureADSSOn_EventProvider(control),
                        r => new IEvents_AzureADSSOn_OnAzureADSSOnEventEventHandler((a, b, c, d, e) => r.Add($"{a} {b} {c} {d} {e}")), (p, h) => p.OnAzureADSSOnEvent += h, (p, h) => p.OnAzureADSSOnEvent -= h,
                        () => CcmHost.RaiseAzureADSSOnEvent(4, session, CCMAzureADSSOnEventID.CCMAzureADEvent_DeviceId, 0x80004005, "device-1"), $"4 {session} CCMAzureADEvent_DeviceId 2147500037 device-1");
                    break;
                case "CCMEvents.Metrics":
                    Check(new ICCMEvents_EventProvider(control),
                        r => new ICCMEvents_OnConnectionStrengthMetricsEventEventHandler((int a, ref CCM_CONNECTION_STRENGTH_METRICS b) => r.Add($"{a} {b.remoteHostName}")),
                        (p, h) => p.OnConnectionStrengthMetricsEvent += h, (p, h) => p.OnConnectionStrengthMetricsEvent -= h,
                        () => Host.AddReport(session, CCM_ConnectionStrengthScore.Good), $"{session} provider.example.test");
                    break;
                case "CCMEvents.Notification":
                    // A Good report is added before Check so that the first report inside Check is
                    // a score change; without it the first raise would produce no notification.
                    var score = CCM_ConnectionStrengthScore.Good;
                    Host.AddReport(session, score);
                    Check(new ICCMEvents_EventProvider(control),
                        r => new ICCMEvents_OnConnectionStrengthNotificationEventEventHandler((int a, ref CCM_CONNECTION_STRENGTH_NOTIFICATION b) => r.Add($"{a} {b.newScore - b.oldScore}")),
                        (p, h) => p.OnConnectionStrengthNotificationEvent += h, (p, h) => p.OnConnectionStrengthNotificationEvent -= h,
                        () => Host.AddReport(session, score = 5 - score), $"{session} -1", $"{session} 1");
                    break;
            }
        }

        /// <summary>
        /// Two handlers are added and the event raised; one is removed and it is raised again; the
        /// provider is disposed and it is raised once more.
        /// </summary>
        private static void Check<TProvider, THandler>(TProvider provider, Func<List<string>, THandler> handler,
            Action<TProvider, THandler> add, Action<TProvider, THandler> remove, Action raise, string expected, string expectedNext = null)
            where TProvider : IDisposable
        {
            var first = new List<string>();
            var second = new List<string>();
            // The first handler is kept in a variable so that the same delegate instance can be
            // removed later.
            THandler firstHandler = handler(first);
            add(provider, firstHandler);
            // The second handler is never removed, so only Dispose can stop it, and it must see
            // exactly two raises.
            add(provider, handler(second));

            raise();
            remove(provider, firstHandler);
            raise();
            // After Dispose, the third raise must reach neither handler, so each list keeps only
            // its earlier entries.
            provider.Dispose();
            raise();

            Assert.Equal(new[] { expected }, first);
            // expectedNext lets an event whose second raise gives different arguments, such as the
            // notification's alternating score change, state both lines; otherwise the second line
            // equals the first.
            Assert.Equal(new[] { expected, expectedNext ?? expected }, second);
        }
    }
}
