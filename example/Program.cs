/*
 * Walks through one run of the client library against the native CCM server. Host-side calls
 * through CcmHost create sessions, change their state and push connection strength reports, while
 * CcmSdk calls query and configure those sessions and the subscribed handlers print what the
 * server sends back. The order matters: GetConnectionId runs before InitializeInTask and again
 * after Release to show the not-initialized path. Handlers are subscribed before the third session
 * launches, so its Created event is printed. The final launch after Release shows that no handler
 * runs any more.
 */
using System;
using System.Diagnostics;

namespace Obrotro.CCM.ClientLibrary.Example
{
    /// <summary>
    /// Does the host's part in the CCM server stand-in (launching sessions, changing their state,
    /// adding connection strength reports), then uses the library as its callers do, through
    /// CcmSdk, and prints what each call returns and what its event handlers receive.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // CcmSdk reports failures such as the not-initialized case through Trace, so without a
            // console listener those messages would not appear.
            Trace.Listeners.Add(new ConsoleTraceListener());

            // These two sessions exist before anything subscribes, so their Created events are
            // never printed.
            int first = CcmHost.LaunchSession("server-a.example.test", "ConnectionBar=1", "notepad.exe");
            int second = CcmHost.LaunchSession("server-b.example.test", "ConnectionBar=0", "calc.exe");
            Console.WriteLine($"Host launched sessions {first} and {second}.");

            // Runs before any Initialize, so it only traces that CCM is not initialized and leaves
            // connectionId at 0.
            CcmSdk.GetConnectionId(out var connectionId);
            Console.WriteLine($"GetConnectionId before Initialize: {connectionId}");

            CcmSdk.InitializeInTask();
            CcmSdk.GetConnectionId(out connectionId);
            Console.WriteLine($"GetConnectionId: {connectionId}");

            CcmSdk.SubscribeToSessionStateEvents((session, eventID) => Console.WriteLine($"  Session state event: session {session}, {eventID}"));
            CcmSdk.SubscribeToCsiMetricsEvents((int session, ref CCM_CONNECTION_STRENGTH_METRICS metrics) =>
                Console.WriteLine($"  Metrics event: session {session}, host {metrics.remoteHostName}, {metrics.numberOfReports} reports, most frequent {metrics.mostFrequentStatus}, snoozed {metrics.areNotificationsSnoozed}"));
            CcmSdk.SubscribeToCsiNotificationEvents((int session, ref CCM_CONNECTION_STRENGTH_NOTIFICATION notification) =>
                Console.WriteLine($"  Notification event: session {session}, {notification.oldScore} -> {notification.newScore}, contributing metrics {notification.contributingMetric}"));

            Console.WriteLine("Host launches a third session and connects the first:");
            // Launched after the subscriptions, so the session state handler prints this session's
            // Created event, followed by the Connected event for the first session.
            int third = CcmHost.LaunchSession("server-c.example.test", "ConnectionBar=1", "mspaint.exe");
            CcmHost.RaiseSessionState(first, CCMSessionStateEventID.CCMSessionStateEvent_Connected);

            CcmSdk.CreateChannelPipe((uint)first, "CTXCAM", @"\\.\pipe\camera", out var created);
            CcmSdk.CreateChannelPipe((uint)first, "CTXMM", @"\\.\pipe\multimedia", out var createdToo);
            // An empty channel name makes CreateChannelPipe report false, as the tests also check.
            CcmSdk.CreateChannelPipe((uint)first, "", @"\\.\pipe\nameless", out var createdNameless);
            Console.WriteLine($"CreateChannelPipe: CTXCAM {created}, CTXMM {createdToo}, empty channel name {createdNameless}");
            // Channel numbers follow creation order within a session: CTXCAM gets 1, CTXMM gets 2,
            // and a name that was never created gives 0.
            CcmSdk.GetGlobalChannelNumber((uint)first, "CTXCAM", out var camera);
            CcmSdk.GetGlobalChannelNumber((uint)first, "CTXMM", out var multimedia);
            CcmSdk.GetGlobalChannelNumber((uint)first, "CTXNONE", out var none);
            Console.WriteLine($"GetGlobalChannelNumber: CTXCAM {camera}, CTXMM {multimedia}, never created {none}");

            // Settings are kept per session and per option, so audio access, which is never set,
            // still reads 0.
            CcmSdk.SetSecuritySettings((uint)first, CCMSecurityOption.CCMSecurityOption_FileAccess, 3);
            CcmSdk.GetSecuritySettings((uint)first, CCMSecurityOption.CCMSecurityOption_FileAccess, out var fileAccess);
            CcmSdk.GetSecuritySettings((uint)first, CCMSecurityOption.CCMSecurityOption_AudioAccess, out var audioAccess);
            Console.WriteLine($"GetSecuritySettings after setting file access to 3: file access {fileAccess}, audio access {audioAccess}");

            // Iterates every defined option, so a new enum member is queried here with no other
            // change.
            foreach (CCMIcaProfileStringOption option in Enum.GetValues(typeof(CCMIcaProfileStringOption)))
            {
                CcmSdk.GetIcaProfileString((uint)second, option, out var value);
                Console.WriteLine($"GetIcaProfileString session {second} {option}: {value}");
            }

            foreach (var session in new[] { first, second, third })
            {
                CcmSdk.GetSessionGUIDById((uint)session, out var guid);
                CcmSdk.GetEngineMainWindow((uint)session, out var window);
                Console.WriteLine($"Session {session}: GetSessionGUIDById {guid}, GetEngineMainWindow 0x{window:X}");
            }

            // The three numbers are passed through unchanged, and the true flag reaches the server
            // as 1.
            CcmSdk.PostMessage((uint)first, 0x0100, 0x41, 0x001E0001, true);
            // Reads back on the server side what PostMessage delivered, so the printed values
            // should equal the ones just posted.
            var posted = CcmHost.LastPostedMessage(first, out var message, out var wParam, out var lParam, out var toChildOnly);
            Console.WriteLine($"PostMessage: the stand-in holds {posted} message(s), the last 0x{message:X4} wParam 0x{wParam:X} lParam 0x{lParam:X} toChildOnly {toChildOnly}");

            Console.WriteLine("Host adds connection strength reports (Good, Poor):");
            // Each added report raises the metrics event; the second one, Poor after Good, also
            // raises a notification carrying the old and new scores.
            AddReport(first, CCM_ConnectionStrengthScore.Good, 0);
            AddReport(first, CCM_ConnectionStrengthScore.Poor, CCM_ConnectionStrengthMetric.CONNECTION_STRENGTH_INDICATOR_METRIC_ROUND_TRIP_TIME | CCM_ConnectionStrengthMetric.CONNECTION_STRENGTH_INDICATOR_METRIC_PACKET_LOSS);
            CcmSdk.GetConnectionStrengthReports((uint)first, out var reports);
            Console.Write($"GetConnectionStrengthReports: {reports.Length} report(s):");
            foreach (var report in reports)
            {
                Console.Write($" {report.score} (round trip {report.roundTripTime} ms)");
            }
            Console.WriteLine();

            // After snoozing, the next metrics event shows the snoozed flag as 1, and no
            // notification is printed for the change from Poor to Good.
            CcmSdk.SnoozeConnectionStrengthIndicatorNotification((uint)first, "3600");
            Console.WriteLine("After SnoozeConnectionStrengthIndicatorNotification, host adds a Good report:");
            AddReport(first, CCM_ConnectionStrengthScore.Good, 0);

            // Release drops the connection control, so GetConnectionId returns 0 again and the
            // handlers stop receiving events.
            CcmSdk.Release();
            CcmSdk.GetConnectionId(out connectionId);
            Console.WriteLine($"GetConnectionId after Release: {connectionId}");
            Console.WriteLine("Host launches a fourth session after Release (no handler runs):");
            CcmHost.LaunchSession("server-d.example.test", "ConnectionBar=1", "write.exe");
        }

        /// <summary>
        /// Builds one report stamped with the current UTC ticks and a round trip of 400 ms for Poor
        /// or 40 ms for any other score; every other field stays zero.
        /// </summary>
        private static void AddReport(int session, CCM_ConnectionStrengthScore score, CCM_ConnectionStrengthMetric metrics)
        {
            var report = new CCM_CONNECTION_STRENGTH_METRICS_REPORT
            {
                timePoint = DateTime.UtcNow.Ticks,
                score = score,
                metricsContributingToScore = metrics,
                roundTripTime = (ulong)(score == CCM_ConnectionStrengthScore.Poor ? 400 : 40),
            };
            CcmHost.AddConnectionStrengthReport(session, ref report);
        }
    }
}
