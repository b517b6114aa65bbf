/*
 * Declares the managed side of a native connection-management COM component: a creatable control
 * class whose calls the runtime forwards to the COM object, its class factory, the events it
 * raises through connection points, and the enums and sequential structs that carry event IDs,
 * session details and connection-strength data across that boundary. A caller creates
 * CCMCtrlClass, creates or enumerates connection controls through it, reads and writes attributes
 * as arrays of name/value pairs, and subscribes to its events, whose payloads arrive as the
 * structs below. Nothing here translates values, so enum numbers, field order and packing must
 * match the native definitions exactly. A trace module pair at the top sets up logging.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Obrotro.Diagnostics.Tracing;

namespace Obrotro.CCM.ClientLibrary
{
    /// <summary>
    /// The attribute carries the module's trace name and two GUIDs; the installer class adds no
    /// behaviour of its own, so all registration comes from the attribute and the
    /// TraceModuleInstaller base.
    /// </summary>
    [TraceModule("IcaClient_CCM_ClientLibrary",
                 "F82FB2C2-BC46-4B6C-8969-807DD6C23E48",
                 "8C2663EA-314A-48DC-A092-A0DFADBE7E92")]
    internal sealed class MyTraceModuleInstaller : TraceModuleInstaller
    {
        public MyTraceModuleInstaller()
        {
        }
    }

    /// <summary>
    /// Binds logging to the registration described by MyTraceModuleInstaller through the generic
    /// argument, so trace output goes under that module's name and GUIDs.
    /// </summary>
    internal sealed class Log : TraceModule<MyTraceModuleInstaller>
    {
        public Log() { }
    }

    /// <summary>
    /// Because the class is ComImport with a Guid, constructing it with new asks COM to create the
    /// object with that CLSID, and the runtime supplies every extern member. ComSourceInterfaces
    /// lists the event source interfaces as one string, separated by null characters and ended by
    /// two. ClassInterface None exposes only the listed interfaces.
    /// </summary>
    [ComImport, Guid("A87FE8ED-0B20-4D00-B497-D1B54F176231"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Obrotro.CCM.ClientLibrary.IEvents_ConnectionLease\0Obrotro.CCM.ClientLibrary.IEvents_ConnectionCtrl\0Obrotro.CCM.ClientLibrary.IEvents_SessionState\0Obrotro.CCM.ClientLibrary.IEvents_SessionSharing\0Obrotro.CCM.ClientLibrary.IEvents_SessionError\0Obrotro.CCM.ClientLibrary.IEvents_Application\0Obrotro.CCM.ClientLibrary.IEvents_VirtualChannel\0Obrotro.CCM.ClientLibrary.IEvents_PrivateICO\0Obrotro.CCM.ClientLibrary.IEvents_AzureADSSOn\0Obrotro.CCM.ClientLibrary.ICCMEvents\0\0"), ClassInterface(ClassInterfaceType.None)]
    internal class CCMCtrlClass : ICCMCtrl2, ICCMCtrl, CCMCtrl, IEvents_ConnectionLease_Event, IConnectionPointContainer, IEvents_ConnectionCtrl_Event, IEvents_SessionState_Event, IEvents_SessionSharing_Event, IEvents_SessionError_Event, IEvents_Application_Event, IEvents_VirtualChannel_Event, IEvents_PrivateICO_Event, IEvents_AzureADSSOn_Event, ICCMEvents_Event
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CreateConnectionCtrl([In, MarshalAs(UnmanagedType.LPStr)] string pConnectionName, [MarshalAs(UnmanagedType.Interface)] out IConnectionCtrl pIConnectionCtrl);
        /// <summary>
        /// Takes back a control obtained from CreateConnectionCtrl; controls from
        /// CreateConnectionCtrl2 have their own removal call below, so keep each pair matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveConnectionCtrl([In, MarshalAs(UnmanagedType.Interface)] IConnectionCtrl pIConnectionCtrl);
        /// <summary>
        /// The ref passes the address of the first pair, and the native side reads count
        /// consecutive pairs from it, so pass the first element of an array holding at least count
        /// entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetCCMCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);
        /// <summary>
        /// ppAttributes goes in by value, so the native side writes through the address the caller
        /// supplies; pass the address of a pointer-sized slot, then read pCount pairs from the
        /// pointer stored there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetCCMCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteCCMCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);
        /// <summary>
        /// Same contract as SetCCMCtrlAttributes, scoped to the connection identified by
        /// hConnection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetConnectionCtrlAttributes([In] int hConnection, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetConnectionCtrlAttributes([In] int hConnection, out uint pCount, [Out] IntPtr ppAttributes);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteConnectionCtrlAttribute([In] int hConnection, [In] ref CCM_Name_Value_Pair pAttribute);
        /// <summary>
        /// Like GetCCMCtrlAttributes, this fills a caller-supplied slot and reports the entry count
        /// through pCount.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EnumerateConnectionCtrls(out uint pCount, [Out] IntPtr ppConnections);
        /// <summary>
        /// Returns a ConnectionCtrl, not an IConnectionCtrl; release it with RemoveConnectionCtrl2,
        /// not RemoveConnectionCtrl.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CreateConnectionCtrl2([In, MarshalAs(UnmanagedType.LPStr)] string pConnectionName, [MarshalAs(UnmanagedType.Interface)] out ConnectionCtrl pIConnectionCtrl2);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveConnectionCtrl2([In, MarshalAs(UnmanagedType.Interface)] ConnectionCtrl pIConnectionCtrl2);
        /// <summary>
        /// Comes from IConnectionPointContainer and lists one connection point per source interface
        /// named in ComSourceInterfaces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EnumConnectionPoints([MarshalAs(UnmanagedType.Interface)] out IEnumConnectionPoints ppEnum);
        /// <summary>
        /// riid is the IID of one event interface; the returned point is where a sink for that
        /// interface is advised and unadvised.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindConnectionPoint([In] ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out IConnectionPoint ppCP);

        // Events
        public virtual extern event IEvents_ConnectionLease_OnConnectionLeaseEventEventHandler OnConnectionLeaseEvent;

        /// <summary>
        /// Each event below maps onto one source interface from ComSourceInterfaces; adding the
        /// first handler connects a sink on that connection point, and removing the last handler
        /// disconnects it.
        /// </summary>
        public virtual extern event IEvents_ConnectionCtrl_OnConnectionCtrlEventEventHandler OnConnectionCtrlEvent;

        public virtual extern event IEvents_SessionState_OnSessionStateEventEventHandler OnSessionStateEvent;

        public virtual extern event IEvents_SessionSharing_OnSessionSharingEventEventHandler OnSessionSharingEvent;

        public virtual extern event IEvents_SessionError_OnSessionErrorEventEventHandler OnSessionErrorEvent;

        public virtual extern event IEvents_Application_OnApplicationEventEventHandler OnApplicationEvent;

        public virtual extern event IEvents_VirtualChannel_OnVirtualChannelEventEventHandler OnVirtualChannelEvent;

        public virtual extern event IEvents_PrivateICO_OnPrivateICOEventEventHandler OnPrivateICOEvent;

        public virtual extern event IEvents_AzureADSSOn_OnAzureADSSOnEventEventHandler OnAzureADSSOnEvent;

        /// <summary>
        /// This and the next event share the ICCMEvents source, unlike the other events, which each
        /// have an interface of their own; payloads match CCM_CONNECTION_STRENGTH_METRICS and
        /// CCM_CONNECTION_STRENGTH_NOTIFICATION.
        /// </summary>
        public virtual extern event ICCMEvents_OnConnectionStrengthMetricsEventEventHandler OnConnectionStrengthMetricsEvent;

        public virtual extern event ICCMEvents_OnConnectionStrengthNotificationEventEventHandler OnConnectionStrengthNotificationEvent;
    }

    /// <summary>
    /// Values run in sequence from 0 (NoSelection) to 5 (FlashAccess) and are not powers of two, so
    /// exactly one option is chosen per value; combining them with | would yield another member's
    /// number.
    /// </summary>
    internal enum CCMSecurityOption
    {
        CCMSecurityOption_NoSelection,
        CCMSecurityOption_FileAccess,
        CCMSecurityOption_AudioAccess,
        CCMSecurityOption_PDAAccess,
        CCMSecurityOption_TWNAccess,
        CCMSecurityOption_FlashAccess
    }

    /// <summary>
    /// Creating this ComImport class gives the component's class factory; its methods are the
    /// remotable forms of IClassFactory.
    /// </summary>
    [ComImport, Guid("D085A4AB-CAB1-4729-9DF8-FCEEDDBD19E4"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    internal class CCMCtrlFactoryClass : IClassFactory, CCMCtrlFactory
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoteCreateInstance([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, [In] ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);
        /// <summary>
        /// Standard COM LockServer: nonzero adds a lock that keeps the server loaded and zero
        /// releases one, so every lock needs a matching unlock.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoteLockServer([In] int fLock);

    }

    /// <summary>
    /// Modes 0 to 6 are consecutive; FirstType and LastType alias the ends so a value can be
    /// range-checked with FirstType &lt;= v &amp;&amp; v &lt;= LastType, for example 7 fails and 3
    /// passes.
    /// </summary>
    enum CCM_LaunchMode
    {
        CCM_IcaLaunch = 0x00000000,
        CCM_ICALaunchWithNgsAfterClxmtp = 0x00000001,
        CCM_ICALaunchWithConnectorAfterClxmtp = 0x00000002,
        CCM_ICALaunchWithVdaAfterClxmtp = 0x00000003,
        CCM_ClxmtpWithNgs = 0x00000004,
        CCM_ClxmtpWithConnector = 0x00000005,
        CCM_ClxmtpWithVda = 0x00000006,

        // boundary must always be updated it launch modes changed
        LaunchMode_FirstType = CCM_IcaLaunch,
        /// <summary>
        /// Adding a mode above 6 without moving LastType makes the new mode fail that range check.
        /// </summary>
        LaunchMode_LastType = CCM_ClxmtpWithVda
    }

    /// <summary>
    /// After Invalid = -1 the members count up from 0: LeaseLaunchFailed is 0, VSR_ALLOW is 2,
    /// Cancel is 8 and EngineLaunch is 11; inserting or reordering a member shifts every later
    /// value away from the native numbering.
    /// </summary>
    enum CCMConnectionLeaseEventID
    {
        CCMConnectionLeaseEvent_Invalid = -1,

        //
        // Engine failed to return connection lease, LaunchEx returned failed
        //
        CCMConnectionLeaseEvent_LeaseLaunchFailed,

        //
        // Missing required parameters for Server
        //
        CCMConnectionLeaseEvent_LeaseLaunch_MissingParameter,

        //
        //  VSR returned allow
        //
        CCMConnectionLeaseEvent_VSR_ALLOW,

        //
        //  VSR returned allow target
        //
        CCMConnectionLeaseEvent_VSR_ALLOWTARGET,

        //
        // VSR returned deny
        //
        CCMConnectionLeaseEvent_VSR_DENY,

        //
        // VSR returned soft deny
        //
        CCMConnectionLeaseEvent_VSR_SOFTDENY,

        //
        //  VSR returned redirect target
        //
        CCMConnectionLeaseEvent_VSR_REDIRECTTARGET,

        //
        // VSR returned retry required
        //
        CCMConnectionLeaseEvent_VSR_RETRYREQUIRED,

        //
        // VSR cancelled
        //
        CCMConnectionLeaseEvent_Cancel,

        //
        // VSR Launched
        //
        CCMConnectionLeaseEvent_TelemetryLaunch_Succeeded,

        //
        // VSR launch failed
        //
        CCMConnectionLeaseEvent_TelemetryLaunch_Failed,

        //
        // Event triggered and propagated by EventLogFetchNFilterHelper for ICA Engine
        //
        CCMConnectionLeaseEvent_EngineLaunch
    }

    /// <summary>
    /// No Invalid member here, so the default value 0 already means EngineHandleAvailable.
    /// </summary>
    internal enum CCMPrivateICOEventID
    {
        CCMPrivateICOEvent_EngineHandleAvailable,

        CCMPrivateICOEvent_TabKey,

        CCMPrivateICOEvent_RedrawControlWindow
    }

    /// <summary>
    /// Sequential layout packed at 4 mirrors the native struct field for field; each LPStr field is
    /// a pointer to an ANSI string, so the struct holds pointers, not text. The CLSessionInfo
    /// struct is embedded inline, not by pointer, so its three 4-byte fields sit between
    /// CertificateBuffer and TelemetryData, and changing CCM_ICACLSession moves those later fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct CCM_ICASession_V2
    {
        public int SessionID;
        public int ConnectionID;
        [MarshalAs(UnmanagedType.LPStr)]
        public string FriendlyName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string NonSeamlessAppTitle;
        /// <summary>
        /// Flags such as IsFullScreen, Ssl and the *Enabled fields are uints, not bools, so test
        /// them against zero rather than against 1.
        /// </summary>
        public uint IsFullScreen;
        public uint Ssl;
        [MarshalAs(UnmanagedType.LPStr)]
        public string EncryptionLevel;
        [MarshalAs(UnmanagedType.LPStr)]
        public string EngineVersion;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ServerName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string UserName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string DomainName;
        /// <summary>
        /// The frame and byte counters are 32-bit unsigned and wrap at uint.MaxValue; differencing
        /// two readings with unchecked subtraction still gives the right delta across one wrap.
        /// </summary>
        public uint RxFrameCount;
        public uint TxFrameCount;
        public uint RxByteCount;
        public uint TxByteCount;
        public uint RxFrameErrorCount;
        public uint TxFrameErrorCount;
        public uint SeamlessMode;
        public uint ZlMode;
        public uint CGP;
        public uint SpeedBrowseEnabled;
        public uint LastLatency;
        public uint AverageLatency;
        public uint RoundTripDeviation;
        public uint HRes;
        public uint VRes;
        public uint ColorDepth;
        public uint AudioEnabled;
        public uint PdaEnabled;
        public uint TwnEnabled;
        public uint PnpEnabled;
        public uint NewUrlRedirectionEnabled;
        [MarshalAs(UnmanagedType.LPStr)]
        public string CCKComplianceMode;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ConnectionInfoProtocolVersion;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ConnectionInfoCipherSuite;
        /// <summary>
        /// PeerCertificateCount is separate from the two path strings below, so a count above zero
        /// does not by itself mean both paths are set.
        /// </summary>
        public uint PeerCertificateCount;
        [MarshalAs(UnmanagedType.LPStr)]
        public string Certificate0TempPath;
        [MarshalAs(UnmanagedType.LPStr)]
        public string CertificateTempPath;
        public uint CertificateBuffer;
        public CCM_ICACLSession CLSessionInfo;
        [MarshalAs(UnmanagedType.LPStr)]
        public string TelemetryData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string Gateway;
    };

    /// <summary>
    /// Invalid is -1 and the rest count from 0: Created 0, Connected 7, Terminated 11,
    /// CGPDisconnect 19, VisuallyReady 29, AOLogServerDataReady 34; appending keeps existing
    /// numbers, inserting shifts them.
    /// </summary>
    enum CCMSessionStateEventID
    {
        CCMSessionStateEvent_Invalid = -1,
        CCMSessionStateEvent_Created,
        CCMSessionStateEvent_ConnectFailed,
        CCMSessionStateEvent_InvalidLicense,
        CCMSessionStateEvent_RefusedByEarlyAuthentication,
        CCMSessionStateEvent_UserCancelled,
        CCMSessionStateEvent_ResolvingApp,
        CCMSessionStateEvent_Connecting,
        CCMSessionStateEvent_Connected,
        CCMSessionStateEvent_LogOn,
        CCMSessionStateEvent_LogOnFailed,
        CCMSessionStateEvent_Initialized,
        CCMSessionStateEvent_Terminated,
        CCMSessionStateEvent_FullScreen,
        CCMSessionStateEvent_SeamlessMode,
        CCMSessionStateEvent_Hidden,
        CCMSessionStateEvent_Displayed,
        CCMSessionStateEvent_CGPWarn,
        CCMSessionStateEvent_CGPUnwarn,
        CCMSessionStateEvent_CGPDisconnectWarn,
        CCMSessionStateEvent_CGPDisconnect,
        CCMSessionStateEvent_CGPReconnect,
        CCMSessionStateEvent_ACRReconnecting,
        CCMSessionStateEvent_ACRReconnected,
        CCMSessionStateEvent_ACRReconnectFailed,
        CCMSessionStateEvent_PublishedAppLaunched,
        CCMSessionStateEvent_PublishedAppLaunchFailed,
        CCMSessionStateEvent_SecurityPolicyChanged,
        CCMSessionStateEvent_NewDesktopInfo,
        CCMSessionStateEvent_AppProtectionRequired,
        CCMSessionStateEvent_VisuallyReady,
        CCMSessionStateEvent_TerminateRequestedByVDA,
        CCMSessionStateEvent_TerminateRequestedByBroker,
        CCMSessionStateEvent_SessionFinalTerminate,
        CCMSessionStateEvent_BeginSessionReconnect,
        CCMSessionStateEvent_AOLogServerDataReady
    }

    /// <summary>
    /// Only Success (0) is a real event here; -1 marks no event.
    /// </summary>
    enum CCMSessionSharingEventID
    {
        CCMSessionSharingEvent_Invalid = -1,
        CCMSessionSharingEvent_Success
    }

    /// <summary>
    /// Error (0) is the only real event; details travel in the event payload, not in this value.
    /// </summary>
    enum CCMSessionErrorEventID
    {
        CCMSessionErrorEvent_Invalid = -1,
        CCMSessionErrorEvent_Error
    }
    /// <summary>
    /// Packed at 4 the fields take 22 bytes (two ints, two shorts, five ushorts), and the struct is
    /// padded to 24 so Marshal.SizeOf returns 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct CCM_WF_RECONNECT_SETTING_DATA 
    {
        /// <summary>
        /// The cgp fields are signed while the ACR fields are unsigned; keep each type, since
        /// changing a width moves every following field.
        /// </summary>
        public int cgp_ttl;
        public int cgp_warntime;
        public short cgpSessionReliabilityVersion;
        public short cgpSessionReliabilityUIFlags;
        public ushort cgpSessionReliabilityUIDimmingPercentage;
        public ushort usAcrTimeout;
        public ushort usACRUIFlags;
        public ushort usACRUIDimmingPercentage;
        public ushort usACREstimatedTCPTimeout;
    }

    /// <summary>
    /// Invalid is -1, then Launch 0, Terminate 1, TitleChanged 2, IconChanged 3.
    /// </summary>
    enum CCMApplicationEventID
    {
        CCMApplicationEvent_Invalid = -1,
        CCMApplicationEvent_Launch,
        CCMApplicationEvent_Terminate,
        CCMApplicationEvent_TitleChanged,
        CCMApplicationEvent_IconChanged
    }

    /// <summary>
    /// Identifies a process by ProcessID together with the session it runs in; FriendlyName is
    /// marshalled as an ANSI string pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct CCM_RSApplication
    {
        public int ProcessID;
        public int SessionID;
        [MarshalAs(UnmanagedType.LPStr)]
        public string FriendlyName;
    }

    /// <summary>
    /// ComConversionLoss marks that IconData could not be described exactly, so it is kept as a raw
    /// IntPtr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4), ComConversionLoss]
    struct CCM_ICAApplication
    {
        public int ApplicationID;
        public int SessionID;
        [MarshalAs(UnmanagedType.LPStr)]
        public string FriendlyName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string Title;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ClassName;
        /// <summary>
        /// IconSize gives the byte length of the block at IconData; copy that many bytes, for
        /// example with Marshal.Copy, before the native side frees it.
        /// </summary>
        public uint IconSize;
        [ComConversionLoss]
        public IntPtr IconData;
        public uint hIcon;
    };

    /// <summary>
    /// Values start at 1, so a zeroed struct holds 0, which matches no member; DISCONNECTED (5) and
    /// NO_DATA (6) are states rather than quality levels.
    /// </summary>
    enum CCM_CSI_MOST_FREQUENT_STATUS
    {
        CCM_CSI_MOST_FREQUENT_STATUS_POOR = 1,
        CCM_CSI_MOST_FREQUENT_STATUS_FAIR = 2,
        CCM_CSI_MOST_FREQUENT_STATUS_GOOD = 3,
        CCM_CSI_MOST_FREQUENT_STATUS_EXCELLENT = 4,
        CCM_CSI_MOST_FREQUENT_STATUS_DISCONNECTED = 5,
        CCM_CSI_MOST_FREQUENT_STATUS_NO_DATA = 6
    }

    /// <summary>
    /// Scores rise with quality from Poor 1 to Excellent 4; comparisons such as score &gt;= Good
    /// work, and 0 is not a member.
    /// </summary>
    enum CCM_ConnectionStrengthScore
    {
        Poor = 1,
        Fair = 2,
        Good = 3,
        Excellent = 4
    }

    /// <summary>
    /// Each metric is a distinct power of two so several combine in one value; without a Flags
    /// attribute, ToString on a combination prints the number, for example 3, instead of member
    /// names.
    /// </summary>
    enum CCM_ConnectionStrengthMetric
    {
        CONNECTION_STRENGTH_INDICATOR_METRIC_ROUND_TRIP_TIME = 0x01,
        CONNECTION_STRENGTH_INDICATOR_METRIC_PACKET_LOSS = 0x02,
        CONNECTION_STRENGTH_INDICATOR_METRIC_BANDWIDTH = 0x04,
        CONNECTION_STRENGTH_INDICATOR_METRIC_WIFI_SIGNAL_STRENGTH = 0x08,
        CONNECTION_STRENGTH_INDICATOR_METRIC_CPU_UTILIZATION = 0x10,
        CONNECTION_STRENGTH_INDICATOR_METRIC_MEMORY_UTILIZATION = 0x20,
        CONNECTION_STRENGTH_INDICATOR_METRIC_DISK_UTILIZATION = 0x40,
    }

    /// <summary>
    /// Packing at 8 pads the layout: timePoint at 0, sessionSizeInPixels 8, the three 4-byte fields
    /// 16 to 27, padding, roundTripTime 32, roundTripTimeScore 40, bandwidth 48, bandwidthScore 56,
    /// packetLoss 60, packetLossScore 64, wifiSignalStrength 68, wifiSignalStrengthScore 72, the
    /// four 1-byte fields 76 to 79, giving 80 bytes. Every field is blittable, so report i of an
    /// array starts at reports + i * 80.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    struct CCM_CONNECTION_STRENGTH_METRICS_REPORT
    {
        public Int64 timePoint;
        // What session resolution the protocol engine was measuring at at the time this report was generated
        public UInt64 sessionSizeInPixels;
        // The indicator that the protocol engine determined based on session resolution and roundTripTime/bandwidth/packetLoss
        public CCM_ConnectionStrengthScore score;
        // The metric that the protocol engine considered while calculating connection indicator (score field) (bitmask)
        // For example, ROUND_TRIP_TIME (1) and PACKET_LOSS (2) would have a value of 3
        public CCM_ConnectionStrengthMetric  metricsContributingToCalculation;
        // The metrics that the protocol engine considered individually while calculating connection indicator (score field) (bitmask)
        // For example, ROUND_TRIP_TIME (1) and PACKET_LOSS (2) would have a value of 3
        public CCM_ConnectionStrengthMetric   metricsContributingToScore;
        // Telemetry as displayed in the user interface, for certain ones the actual value has to be computed
        public UInt64 roundTripTime;
        /// <summary>
        /// Each per-metric score follows its raw value and uses the same 1 to 4 scale as score.
        /// </summary>
        public CCM_ConnectionStrengthScore roundTripTimeScore;
        public UInt64 bandwidth;
        public CCM_ConnectionStrengthScore bandwidthScore;
        // Packet loss between 0-100
        public byte packetLoss;
        public CCM_ConnectionStrengthScore packetLossScore;
        // WiFi signal strength between (-100)-0
        public sbyte wifiSignalStrength;
        public CCM_ConnectionStrengthScore wifiSignalStrengthScore;
        // Resource Utilization 0-100
        public byte cpuUtilization;
        public byte memoryUtilization;
        public byte diskUtilization;
        // nonZero if currently disconnected from server (last data point should have connection back up though)
        public sbyte isDisconnected;
    };

    /// <summary>
    /// Packed at 4, holding seven ANSI string pointers followed by summary fields and a pointer to
    /// the report array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4), ComConversionLoss]
    struct CCM_CONNECTION_STRENGTH_METRICS
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string clientVersion;
        [MarshalAs(UnmanagedType.LPStr)]
        public string remoteHostName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string remoteOs;
        [MarshalAs(UnmanagedType.LPStr)]
        public string remoteHostVersion;
        [MarshalAs(UnmanagedType.LPStr)]
        public string transportProtocol;
        [MarshalAs(UnmanagedType.LPStr)]
        public string gatewayName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string clientIP;
        /// <summary>
        /// Held as a plain uint, not as CCM_ConnectionStrengthMetric, so testing a bit needs a
        /// cast.
        /// </summary>
        public uint metricsThatShouldBeDisplayed; // bitmask
        public CCM_CSI_MOST_FREQUENT_STATUS mostFrequentStatus;
        /// <summary>
        /// numberOfReports gives the entry count of the array at reports; zero means there are no
        /// entries to read, and each entry is one CCM_CONNECTION_STRENGTH_METRICS_REPORT.
        /// </summary>
        public uint numberOfReports;
        [ComConversionLoss]
        public IntPtr reports;
        /// <summary>
        /// Treated as a flag: nonzero means snoozed.
        /// </summary>
        public sbyte areNotificationsSnoozed;
    };

    /// <summary>
    /// Packed at 4, this is three 4-byte fields, 12 bytes, read straight from the event payload.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct CCM_CONNECTION_STRENGTH_NOTIFICATION
    {
        // On this notification event, what was the previous score, and what is the new score?
        public CCM_ConnectionStrengthScore oldScore;
        public CCM_ConnectionStrengthScore newScore;

        // The metrics that the protocol engine considered while calculating the connection indicator which caused it to not be excellent.  (bitmask)
        // For example, ROUND_TRIP_TIME (1) and PACKET_LOSS (2) would have a value of 3
        // NOTE that if connection indicator was excellent (old score of excellent and new score of excellent), this value will be set to 0.
        // Otherwise at least one bit will be set
        public uint contributingMetric;
    };

    /// <summary>
    /// VDA is pinned at 0 and the others follow as 1 and 2; the value travels inside
    /// CCM_ICACLSession.
    /// </summary>
    enum CCM_CLXMTPHostType
    {
        CLXMTPHostType_VDA = 0,
        CLXMTPHostType_Gateway,
        CLXMTPHostType_Connector
    }

    /// <summary>
    /// Wraps one ANSI string pointer so the GUID text can cross the boundary as a struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct CCM_ICASession_GUID
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string SessionGUID;
    };

    /// <summary>
    /// Three 4-byte fields with no padding, 12 bytes, embedded by value in CCM_ICASession_V2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct CCM_ICACLSession
    {
       public int clSessionID;
       public CCM_CLXMTPHostType CLXMTPHostType;
       /// <summary>
       /// LaunchMode uses CCM_LaunchMode, so values outside the FirstType to LastType range are not
       /// valid modes.
       /// </summary>
       public CCM_LaunchMode LaunchMode;
    };

    /// <summary>
    /// Selects which profile string is meant: 0, 1 or 2 in declaration order; there is no invalid
    /// member.
    /// </summary>
    enum CCMIcaProfileStringOption
    {
        ApplicationServersSection_ServerName,
        ServerSection_ConnectionBar,
        ServerSection_InitialProgram
    };
    /// <summary>
    /// Its single member is 0, so a default value already means DataReceived.
    /// </summary>
    enum CCMVirtualChannelEventID
    {
        CCMVirtualChannelEvent_DataReceived   
    };

    /// <summary>
    /// Invalid is -1, Connect 0, Disconnect 1.
    /// </summary>
    enum CCMClientEventID
    {
        CCMClientEvent_Invalid = -1,
        CCMClientEvent_Connect,
        CCMClientEvent_Disconnect
    }

    /// <summary>
    /// Invalid is -1; the rest follow from 0, so LaunchSuccess is 0, ReadyForAADSSOnInfo 2, Error 5
    /// and DeviceId 6.
    /// </summary>
    enum CCMAzureADSSOnEventID
    {
        CCMAzureADEvent_Invalid = -1,

        // Launch success
        CCMAzureADEvent_LaunchSuccess,

        // Launch failed
        CCMAzureADEvent_LaunchFailed,

        // ICA Engine is ready and session is good enough for AADSSOn information to be passed.
        CCMAzureADEvent_ReadyForAADSSOnInfo,

        // AADSSOn supported by client.
        CCMAzureADEvent_HostSSOnSupported,

        // AADSSOn unsupported by client.
        CCMAzureADEvent_HostSSOnUnsupported,

        // Error
        CCMAzureADEvent_Error,

        // DeviceId
        CCMAzureADEvent_DeviceId
    }
    /// <summary>
    /// All four fields are ANSI string pointers with no count or length; the struct becomes
    /// available once the session state event AOLogServerDataReady (34) is raised.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct CCM_AOLogServerData
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string                AOLogServerUrl;
        [MarshalAs(UnmanagedType.LPStr)]
        public string                AOLogServerStaTicket;
        [MarshalAs(UnmanagedType.LPStr)]
        public string                AOLogServerGatewayUrl;
        [MarshalAs(UnmanagedType.LPStr)]
        public string                transactionId;
    }
}
