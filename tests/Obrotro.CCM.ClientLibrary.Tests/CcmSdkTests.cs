/*
 * Tests CcmSdk against the native CCM server, creating sessions and reports through CcmHost and
 * through Host, whose return values the tests use as session ids. The first class runs every call
 * without initializing and expects each one to trace the not-initialized message and leave its out
 * value at the default. The second class initializes in its constructor and releases in Dispose,
 * so each test starts with one live connection control. It checks channel numbering, per-session
 * settings, profile strings, session identity, message posting, report copying and the error path
 * for a session that was never launched.
 */
using System;
using System.Linq;
using Obrotro.CCM.ClientLibrary.Example;
using Xunit;

namespace Obrotro.CCM.ClientLibrary.Tests
{
    /// <summary>
    /// Never calls Initialize or Release, so it relies on CCM being uninitialized when its test
    /// runs.
    /// </summary>
    public class CcmSdkNotInitializedTests
    {
        [Fact]
        public void EveryCallBeforeInitializeTracesAndReturnsItsDefault()
        {
            // Messages traced inside this block are counted through trace.Count.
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

                // Every out value is its default: 0, false or null, with an empty array rather
                // than null for the reports.
                Assert.Equal(0, connectionId);
                Assert.False(success);
                Assert.Equal(0u, channelNumber);
                Assert.Equal(0, settings);
                Assert.Null(profile);
                Assert.Null(guid);
                Assert.Equal(0, window);
                Assert.Empty(reports);
                // Fourteen calls, including the three Subscribe calls, trace one message each.
                Assert.Equal(14, trace.Count("CCM is not initialized."));
            }
        }
    }

    /// <summary>
    /// The jobs of CcmSdk against the CCM server stand-in; each test starts initialized.
    /// </summary>
    public class CcmSdkTests : IDisposable
    {
        public CcmSdkTests()
        {
            // xUnit constructs a new instance for every test, so each test gets its own Initialize
            // and the matching Release in Dispose.
            CcmSdk.Initialize();
        }

        public void Dispose()
        {
            CcmSdk.Release();
        }

        [Theory]
        [InlineData(nameof(CcmSdk.Initialize))]
        [InlineData(nameof(CcmSdk.InitializeInTask))]
        [InlineData(nameof(CcmSdk.InitializeInNewThread))]
        public void EachInitializeCreatesOneConnectionControlAndASecondCallDoesNothing(string initialize)
        {
            // Undoes the constructor's Initialize so that the call under test is the first one
            // after Release.
            CcmSdk.Release();
            // Maps the theory's method name back to its method; the cast on the last branch gives
            // the conditional expression the Action delegate type.
            Action call = initialize == nameof(CcmSdk.Initialize) ? CcmSdk.Initialize
                : initialize == nameof(CcmSdk.InitializeInTask) ? CcmSdk.InitializeInTask : (Action)CcmSdk.InitializeInNewThread;
            using (var trace = new TraceCapture())
            {
                call();
                CcmSdk.GetConnectionId(out var first);
                // The second call must find the existing connection control, so the id stays the
                // same and the initializing message appears only once.
                call();
                CcmSdk.GetConnectionId(out var second);

                Assert.NotEqual(0, first);
                Assert.Equal(first, second);
                Assert.Equal(1, trace.Count("Initializing CCM client."));
            }
        }

        [Fact]
        public void ReleaseRemovesTheConnectionControlAndALaterInitializeGetsANewOne()
        {
            CcmSdk.GetConnectionId(out var before);
            using (var trace = new TraceCapture())
            {
                // Between this Release and the next Initialize, both calls trace the
                // not-initialized message, which is why two are counted and no Error line appears.
                CcmSdk.Release();
                CcmSdk.GetConnectionId(out var released);
                CcmSdk.GetSessionGUIDById((uint)Host.Launch(), out var guid);
                CcmSdk.Initialize();
                CcmSdk.GetConnectionId(out var after);

                Assert.Equal(0, trace.Count("Error:"));
                Assert.Equal(2, trace.Count("CCM is not initialized."));
                Assert.Equal(0, released);
                Assert.Null(guid);
                // Connection ids grow over time, so the id created after Release is larger than
                // the one from the constructor.
                Assert.True(after > before);
            }
        }

        [Fact]
        public void CreateChannelPipeNumbersChannelsInOrderAndAnEmptyNameFails()
        {
            var session = (uint)Host.Launch();

            CcmSdk.CreateChannelPipe(session, "CTXCAM", @"\\.\pipe\camera", out var camera);
            CcmSdk.CreateChannelPipe(session, "CTXMM", @"\\.\pipe\multimedia", out var multimedia);
            // Creating CTXCAM again still succeeds but does not renumber it: CTXCAM keeps 1 and
            // CTXMM keeps 2.
            CcmSdk.CreateChannelPipe(session, "CTXCAM", @"\\.\pipe\camera2", out var cameraAgain);
            CcmSdk.CreateChannelPipe(session, "", @"\\.\pipe\nameless", out var nameless);
            CcmSdk.GetGlobalChannelNumber(session, "CTXCAM", out var cameraNumber);
            CcmSdk.GetGlobalChannelNumber(session, "CTXMM", out var multimediaNumber);
            CcmSdk.GetGlobalChannelNumber(session, "CTXNONE", out var noneNumber);

            Assert.True(camera && multimedia && cameraAgain);
            Assert.False(nameless);
            Assert.Equal(1u, cameraNumber);
            Assert.Equal(2u, multimediaNumber);
            Assert.Equal(0u, noneNumber);
        }

        [Fact]
        public void SecuritySettingsAreKeptPerSessionAndOption()
        {
            var session = (uint)Host.Launch();
            var other = (uint)Host.Launch();

            // Only audio access on the first session is set, to 3; file access on that session and
            // audio access on the other session both read 0.
            CcmSdk.SetSecuritySettings(session, CCMSecurityOption.CCMSecurityOption_AudioAccess, 3);
            CcmSdk.GetSecuritySettings(session, CCMSecurityOption.CCMSecurityOption_AudioAccess, out var audio);
            CcmSdk.GetSecuritySettings(session, CCMSecurityOption.CCMSecurityOption_FileAccess, out var file);
            CcmSdk.GetSecuritySettings(other, CCMSecurityOption.CCMSecurityOption_AudioAccess, out var otherAudio);

            Assert.Equal(3, audio);
            Assert.Equal(0, file);
            Assert.Equal(0, otherAudio);
        }

        [Fact]
        public void GetIcaProfileStringReturnsTheValuesGivenAtLaunch()
        {
            // Launched through CcmHost directly so that all three profile strings are known.
            var session = (uint)CcmHost.LaunchSession("server-x.example.test", "ConnectionBar=0", "calc.exe");

            CcmSdk.GetIcaProfileString(session, CCMIcaProfileStringOption.ApplicationServersSection_ServerName, out var server);
            CcmSdk.GetIcaProfileString(session, CCMIcaProfileStringOption.ServerSection_ConnectionBar, out var bar);
            CcmSdk.GetIcaProfileString(session, CCMIcaProfileStringOption.ServerSection_InitialProgram, out var program);

            Assert.Equal(new[] { "server-x.example.test", "ConnectionBar=0", "calc.exe" }, new[] { server, bar, program });
        }

        [Fact]
        public void GetSessionGUIDByIdAndGetEngineMainWindowTellSessionsApart()
        {
            var first = (uint)Host.Launch();
            var second = (uint)Host.Launch();

            CcmSdk.GetSessionGUIDById(first, out var firstGuid);
            CcmSdk.GetSessionGUIDById(second, out var secondGuid);
            CcmSdk.GetSessionGUIDById(first, out var firstGuidAgain);
            CcmSdk.GetEngineMainWindow(first, out var firstWindow);
            CcmSdk.GetEngineMainWindow(second, out var secondWindow);

            // The result parses as a GUID, stays the same for one session and differs between
            // sessions.
            Assert.True(Guid.TryParse(firstGuid, out _));
            Assert.Equal(firstGuid, firstGuidAgain);
            Assert.NotEqual(firstGuid, secondGuid);
            Assert.NotEqual(0, firstWindow);
            Assert.NotEqual(firstWindow, secondWindow);
        }

        [Fact]
        public void PostMessageReachesTheSessionWithTheChildOnlyFlagAsAByte()
        {
            var session = Host.Launch();

            // The second message posts false, so the read-back flag goes from 1 to 0 and the count
            // goes to 2.
            CcmSdk.PostMessage((uint)session, 0x0100, 0x41, 0x001E0001, true);
            CcmHost.LastPostedMessage(session, out var message, out var wParam, out var lParam, out var toChildOnly);
            CcmSdk.PostMessage((uint)session, 0x0101, 0x42, 7, false);
            var count = CcmHost.LastPostedMessage(session, out var message2, out _, out _, out var toChildOnly2);

            Assert.Equal(new uint[] { 0x0100, 0x41, 0x001E0001 }, new[] { message, wParam, lParam });
            Assert.Equal(1, toChildOnly);
            Assert.Equal(2, count);
            Assert.Equal(0x0101u, message2);
            Assert.Equal(0, toChildOnly2);
        }

        [Fact]
        public void GetConnectionStrengthReportsCopiesEveryReportOrNone()
        {
            var session = Host.Launch();
            var empty = Host.Launch();
            // Every field holds a non-zero value, so a field lost while copying would break the
            // equality below.
            var report = new CCM_CONNECTION_STRENGTH_METRICS_REPORT
            {
                timePoint = 638000000000000000, score = CCM_ConnectionStrengthScore.Fair, roundTripTime = 250, bandwidth = 10_000_000,
                packetLoss = 12, wifiSignalStrength = -67, diskUtilization = 40, isDisconnected = 1,
            };
            CcmHost.AddConnectionStrengthReport(session, ref report);
            // The test expects this report to come back holding only its score, with every other
            // field zero.
            Host.AddReport(session, CCM_ConnectionStrengthScore.Excellent);

            using (var trace = new TraceCapture())
            {
                CcmSdk.GetConnectionStrengthReports((uint)session, out var reports);
                CcmSdk.GetConnectionStrengthReports((uint)empty, out var none);

                // Struct equality compares field by field, so this checks that both reports come
                // back in order with all their values.
                Assert.Equal(new[] { report, new CCM_CONNECTION_STRENGTH_METRICS_REPORT { score = CCM_ConnectionStrengthScore.Excellent } }, reports);
                Assert.Empty(none);
                // Only the session with no reports traces this message, and it gets an empty
                // array.
                Assert.Equal(1, trace.Count("No reports founds."));
            }
        }

        [Fact]
        public void EveryCallForASessionNeverLaunchedTracesTheErrorAndReturnsItsDefault()
        {
            // Used as a session id the server never issued.
            const uint unknown = 99999;
            using (var trace = new TraceCapture())
            {
                CcmSdk.CreateChannelPipe(unknown, "CTXCAM", "pipe", out var success);
                CcmSdk.GetGlobalChannelNumber(unknown, "CTXCAM", out var channelNumber);
                CcmSdk.SetSecuritySettings(unknown, CCMSecurityOption.CCMSecurityOption_FileAccess, 1);
                CcmSdk.GetSecuritySettings(unknown, CCMSecurityOption.CCMSecurityOption_FileAccess, out var settings);
                CcmSdk.GetIcaProfileString(unknown, CCMIcaProfileStringOption.ServerSection_InitialProgram, out var profile);
                CcmSdk.GetSessionGUIDById(unknown, out var guid);
                CcmSdk.GetEngineMainWindow(unknown, out var window);
                CcmSdk.PostMessage(unknown, 0x10, 1, 2, true);
                CcmSdk.GetConnectionStrengthReports(unknown, out var reports);
                CcmSdk.SnoozeConnectionStrengthIndicatorNotification(unknown, "60");

                Assert.False(success);
                Assert.Equal(0u, channelNumber);
                Assert.Equal(0, settings);
                Assert.Null(profile);
                Assert.Null(guid);
                Assert.Equal(0, window);
                Assert.Empty(reports);
                // Ten calls each trace one Error line, and the out values are the same defaults as
                // before Initialize.
                Assert.Equal(10, trace.Count("Error:"));
            }
        }
    }
}
