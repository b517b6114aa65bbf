/*
 * Declares P/Invoke bindings into the native CCM server library that let a host program launch
 * sessions, add connection strength reports, read back posted messages and raise each kind of
 * event the server sends to clients. The example program and the tests call these to create the
 * input that CcmSdk and the event providers then observe. Every method is a bare export binding
 * with no managed logic, so argument order and types must match the native exports exactly.
 */
using System.Runtime.InteropServices;

namespace Obrotro.CCM.ClientLibrary.Example
{
    /// <summary>
    /// The host's side of the CCM server stand-in (stubs/ccm, loaded as libole32.so): what the
    /// program that hosts the remote sessions does. The library itself never calls these.
    /// </summary>
    internal static class CcmHost
    {
        /// <summary>
        /// Every binding resolves through this one library name, so changing it redirects all of
        /// them at once.
        /// </summary>
        private const string Server = "ole32.dll";

        /// <summary>
        /// Returns the new session's id, which the other calls take as their session argument; the
        /// three strings are what GetIcaProfileString later returns for that session.
        /// </summary>
        [DllImport(Server, EntryPoint = "CcmHost_LaunchSession")]
        public static extern int LaunchSession(string serverName, string connectionBar, string initialProgram);

        /// <summary>
        /// The report is passed by reference, so the managed struct layout must match the native
        /// one; the tests show each added report raises the metrics event and, when the score
        /// changes, the notification event.
        /// </summary>
        [DllImport(Server, EntryPoint = "CcmHost_AddConnectionStrengthReport")]
        public static extern void AddConnectionStrengthReport(int session, ref CCM_CONNECTION_STRENGTH_METRICS_REPORT report);

        /// <summary>
        /// Returns how many messages the session has received so far and writes out the last one;
        /// toChildOnly arrives as a signed byte, 1 for true and 0 for false in the tests.
        /// </summary>
        [DllImport(Server, EntryPoint = "CcmHost_LastPostedMessage")]
        public static extern int LastPostedMessage(int session, out uint message, out uint wParam, out uint lParam, out sbyte toChildOnly);

        [DllImport(Server, EntryPoint = "CcmHost_RaiseSessionState")]
        public static extern void RaiseSessionState(int session, CCMSessionStateEventID eventID);

        [DllImport(Server, EntryPoint = "CcmHost_RaiseConnectionCtrlEvent")]
        public static extern void RaiseConnectionCtrlEvent(int connection, CCMClientEventID eventID);

        /// <summary>
        /// Takes a session id, unlike RaiseConnectionCtrlEvent above, which takes a connection
        /// number.
        /// </summary>
        [DllImport(Server, EntryPoint = "CcmHost_RaiseConnectionLeaseEvent")]
        public static extern void RaiseConnectionLeaseEvent(int session, int severity, string correlationID, string guid, uint winStationId, uint status, CCMConnectionLeaseEventID eventID);

        [DllImport(Server, EntryPoint = "CcmHost_RaiseSessionSharingEvent")]
        public static extern void RaiseSessionSharingEvent(int session, CCMSessionSharingEventID eventID);

        [DllImport(Server, EntryPoint = "CcmHost_RaiseSessionErrorEvent")]
        public static extern void RaiseSessionErrorEvent(int session, CCMSessionErrorEventID eventID);

        [DllImport(Server, EntryPoint = "CcmHost_RaiseApplicationEvent")]
        public static extern void RaiseApplicationEvent(int session, int application, CCMApplicationEventID eventID);

        [DllImport(Server, EntryPoint = "CcmHost_RaiseVirtualChannelEvent")]
        public static extern void RaiseVirtualChannelEvent(int session, string channelName, CCMVirtualChannelEventID eventID);

        [DllImport(Server, EntryPoint = "CcmHost_RaisePrivateIcoEvent")]
        public static extern void RaisePrivateIcoEvent(int session, CCMPrivateICOEventID eventID);

        /// <summary>
        /// The first argument is a client-session id kept apart from the session id; the tests pass
        /// it straight through to the handler before the session id.
        /// </summary>
        [DllImport(Server, EntryPoint = "CcmHost_RaiseAzureADSSOnEvent")]
        public static extern void RaiseAzureADSSOnEvent(int clSessionID, int session, CCMAzureADSSOnEventID eventID, uint errorCode, string deviceID);
    }
}
