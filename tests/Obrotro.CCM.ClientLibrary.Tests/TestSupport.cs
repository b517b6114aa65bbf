/*
 * Test helpers that record the library's trace output and drive the host in a few calls. The
 * listener joins the global trace listeners when it is created and leaves them when disposed, so a
 * test holds it for as long as it wants to capture. Other helpers open a session and add
 * connection-strength reports to it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Obrotro.CCM.ClientLibrary.Example;
using Xunit;

// CcmSdk holds process-wide state, and the server stand-in raises events to every sink: no test runs
// in parallel with another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obrotro.CCM.ClientLibrary.Tests
{
    /// <summary>
    /// Collects what the library traces through System.Diagnostics.Trace.
    /// </summary>
    internal sealed class TraceCapture : TraceListener
    {
        private readonly List<string> _lines = new List<string>();

        public TraceCapture()
        {
            Trace.Listeners.Add(this);
        }

        /// <summary>
        /// Partial writes are dropped, so only whole lines are kept.
        /// </summary>
        public override void Write(string message) { }

        public override void WriteLine(string message)
        {
            // Trace may be written from other threads while a test reads the list.
            lock (_lines)
            {
                _lines.Add(message);
            }
        }

        /// <summary>
        /// Counts captured lines that contain the text anywhere; for example, the lines "a x" and
        /// "x b" give 2 for "x".
        /// </summary>
        public int Count(string text)
        {
            lock (_lines)
            {
                return _lines.FindAll(l => l.Contains(text)).Count;
            }
        }

        protected override void Dispose(bool disposing)
        {
            Trace.Listeners.Remove(this);
            base.Dispose(disposing);
        }
    }

    internal static class Host
    {
        public static int Launch(string server = "server.example.test") => CcmHost.LaunchSession(server, "ConnectionBar=1", "notepad.exe");

        /// <summary>
        /// Metrics default to no flags and round-trip time to zero, so a caller can pass just a
        /// score.
        /// </summary>
        public static void AddReport(int session, CCM_ConnectionStrengthScore score, CCM_ConnectionStrengthMetric metrics = 0, ulong roundTripTime = 0)
        {
            var report = new CCM_CONNECTION_STRENGTH_METRICS_REPORT { score = score, metricsContributingToScore = metrics, roundTripTime = roundTripTime };
            CcmHost.AddConnectionStrengthReport(session, ref report);
        }
    }
}
