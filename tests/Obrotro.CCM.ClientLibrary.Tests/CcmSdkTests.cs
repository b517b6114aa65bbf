using System.Collections.Generic;
using System.Diagnostics;
using Xunit;

namespace Obrotro.CCM.ClientLibrary.Tests
{
    // CcmSdk holds process-wide state, so its tests share one collection and never run in parallel.
    [Collection("CcmSdk")]
    public class CcmSdkNotInitializedTests
    {
        [Fact]
        public void EveryCallBeforeInitializeTracesAndReturnsItsDefault()
        {
            using (var trace = new TraceCapture())
            {
                CcmSdk.GetConnectionId(out var connectionId);
                CcmSdk.CreateChannelPipe(1, "CTXCAM", "pipe", out var success);
                CcmSdk.GetGlobalChannelNumber(1, "CTXCAM", out var channelNumber);
                CcmSdk.SetSecuritySettings(1, CCMSecurityOption.CCMSecurityOption_FileAccess, 1);
                CcmSdk.GetSecuritySettings(1, CCMSecurityOption.CCMSecurityOption_FileAccess, out var settings);
                CcmSdk.GetIcaProfileString(1, CCMIcaProfileStringOption.ServerSection_InitialProgram, out var profile);
                CcmSdk.GetSessionGUIDById(1, out var guid);
                CcmSdk.GetEngineMainWindow(1, out var window);
                CcmSdk.PostMessage(1, 0x10, 1, 2, true);
                CcmSdk.GetConnectionStrengthReports(1, out var reports);
                CcmSdk.SnoozeConnectionStrengthIndicatorNotification(1, "60");
                CcmSdk.SubscribeToSessionStateEvents((h, e) => { });
                CcmSdk.SubscribeToCsiMetricsEvents((int h, ref CCM_CONNECTION_STRENGTH_METRICS m) => { });
                CcmSdk.SubscribeToCsiNotificationEvents((int h, ref CCM_CONNECTION_STRENGTH_NOTIFICATION n) => { });

                Assert.Equal(0, connectionId);
                Assert.False(success);
                Assert.Equal(0u, channelNumber);
                Assert.Equal(0, settings);
                Assert.Null(profile);
                Assert.Null(guid);
                Assert.Equal(0, window);
                Assert.Empty(reports);
                Assert.Equal(14, trace.Count("CCM is not initialized."));
            }
        }
    }

    // Collects what the library traces through System.Diagnostics.Trace.
    internal sealed class TraceCapture : TraceListener
    {
        private readonly List<string> _lines = new List<string>();

        public TraceCapture()
        {
            Trace.Listeners.Add(this);
        }

        public override void Write(string message) { }

        public override void WriteLine(string message)
        {
            lock (_lines)
            {
                _lines.Add(message);
            }
        }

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
}
