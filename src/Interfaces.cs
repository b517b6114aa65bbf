/*
 * Declares the managed COM bindings for a native connection-control component, plus the standard
 * COM connection-point pair used to subscribe to its events. Callers get the control through the
 * ConnectionCtrl coclass interface and call the IConnectionCtrl7 members, most of which take an
 * int session or application handle. The session-level interface works per session handle on
 * virtual channels, input state, scaling, windows and engine data. None of the methods sets
 * PreserveSig, so the runtime treats each void method as returning an HRESULT and throws an
 * exception when that HRESULT reports failure. Strings cross as ANSI null-terminated char
 * pointers, and raw buffers cross either as a ref to a first byte or as a bare nint address.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Obrotro.CCM.ClientLibrary ;

/// <summary>
/// Declared as IUnknown-based, so each method takes the next vtable slot after IUnknown, in
/// declaration order. Adding, removing or reordering members shifts every later slot and routes
/// calls to the wrong native function.
/// </summary>
[ComImport]
[Guid("DAE32A9F-DC07-4EE1-8EB1-944E060694F4")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComConversionLoss]
interface IConnectionCtrl_PrivateICO
{
    /// <summary>
    /// pData is passed as the address of a single byte, so the caller passes the first element of a
    /// buffer (ref buffer[0]). dataSize must not exceed the bytes that follow it, since the native
    /// side reads dataSize bytes from that address.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SendChannelData
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName,
        [In] uint dataSize,
        [In] ref byte pData
    );

    /// <summary>
    /// Reports the size of pending data on the named channel, which a caller can use to size the
    /// buffer passed to GetChannelData.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetChannelDataSize
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName,
        out uint pDataSize
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetChannelDataType
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName,
        out uint pDataType
    );

    /// <summary>
    /// pDataSize is in/out: the caller sends the capacity of the block at pData and reads back the
    /// value the callee writes. pData is a bare address passed by value, so the caller must
    /// allocate and later free that memory; [Out] on a value-type nint changes nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetChannelData
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName,
        [In] [Out] ref uint pDataSize,
        [Out] nint pData
    );

    /// <summary>
    /// Returns a count for this session; together with GetChannelName it lets a caller walk the
    /// channels by index from 0 to count minus 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetChannelCount
    (
        [In] int hSession,
        out uint pCount
    );

    /// <summary>
    /// The marshaller builds a managed string from the returned ANSI pointer and frees the native
    /// copy with CoTaskMemFree, so the callee must allocate it with the COM task allocator.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetChannelName
    (
        [In] int hSession,
        [In] uint virtualChannelNumber,
        [MarshalAs(UnmanagedType.LPStr)] out string ppVirtualChannelName
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetChannelNumber
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName,
        out uint pVirtualChannelNumber
    );

    /// <summary>
    /// GetChannelFlags and SetChannelFlags form a read/modify/write pair on the same uint flag
    /// word, identified by channel name.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetChannelFlags
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName,
        out uint pVirtualChannelFlags
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetChannelFlags
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName,
        [In] uint virtualChannelFlags
    );

    /// <summary>
    /// Global counterparts of the per-session channel queries; they still take a session handle but
    /// use their own index and number space.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetGlobalChannelCount
    (
        [In] int hSession,
        out uint pCount
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetGlobalChannelName
    (
        [In] int hSession,
        [In] uint virtualChannelNumber,
        [MarshalAs(UnmanagedType.LPStr)] out string ppVirtualChannelName
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetGlobalChannelNumber
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName,
        out uint pVirtualChannelNumber
    );

    /// <summary>
    /// Returns one of three limits queried separately through separate slots: maximum channel
    /// count, maximum read and maximum write.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetMaxChannelCount
    (
        [In] int hSession,
        out uint pCount
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetMaxChannelRead
    (
        [In] int hSession,
        out uint pCount
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetMaxChannelWrite
    (
        [In] int hSession,
        out uint pCount
    );

    /// <summary>
    /// Takes a session id instead of hSession, and reports an outcome both through the HRESULT and
    /// through pSuccess. A caller must check pSuccess even when no exception is thrown.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void CreateChannelPipe(
        [In] int ccmSessionId,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pPipeName,
        out uint pSuccess
    );

    /// <summary>
    /// The option type picks which setting is read or written; GetSecuritySettings and
    /// SetSecuritySettings exchange that setting as a plain int.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSecuritySettings(
        [In] int ccmSessionId,
        [In] CCMSecurityOption secType,
        out int secSettings
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetSecuritySettings(
        [In] int ccmSessionId,
        [In] CCMSecurityOption secType,
        [In] int secSettings
    );

    /// <summary>
    /// Input state crosses as a single signed byte, not a 4-byte value, and the same holds for the
    /// Set, Mouse and ShowWindow variants below.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void KeyboardGetInputState
    (
        [In] int hSession,
        out sbyte pEnabled
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void KeyboardSetInputState
    (
        [In] int hSession,
        [In] sbyte enabled
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void MouseGetInputState
    (
        [In] int hSession,
        out sbyte pEnabled
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void MouseSetInputState
    (
        [In] int hSession,
        [In] sbyte enabled
    );

    /// <summary>
    /// Only the size comes back through an out parameter. ppData is a bare address, so the caller
    /// must pass the address of a pointer-sized slot that the callee fills.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void HeadlessGetInterface
    (
        [In] int hSession,
        out uint pDataSize,
        [Out] nint ppData
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void HeadlessGetSecurityFlags
    (
        [In] int hSession,
        out uint pSecurityFlags
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void HeadlessSetSecurityFlags
    (
        [In] int hSession,
        [In] uint securityFlags
    );

    /// <summary>
    /// The scale methods take only the handle or plain unsigned sizes and percents, so any limits
    /// on those values rest with the native side.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ScaleEnable
    (
        [In] int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ScaleDisable
    (
        [In] int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ScaleUp
    (
        [In] int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ScaleDown
    (
        [In] int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ScaleSize
    (
        [In] int hSession,
        [In] uint width,
        [In] uint height
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ScalePercent
    (
        [In] int hSession,
        [In] uint percent
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ScaleToFit
    (
        [In] int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ScaleDialog
    (
        [In] int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetEngineMainWindow
    (
        [In] int hSession,
        out int pWindowHandle
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ShowWindow
    (
        [In] int hSession,
        [In] sbyte show
    );

    /// <summary>
    /// All coordinates are uint, so negative positions cannot be expressed through this signature.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetWindowPosition
    (
        [In] int hSession,
        [In] uint XPos,
        [In] uint YPos,
        [In] uint width,
        [In] uint height,
        [In] uint flags
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ResizeApp
    (
        [In] int hSession,
        [In] uint width,
        [In] uint height
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetDesktopInfo(
        [In] int ccmSessionId,
        out uint pulWidth,
        out uint pulHeight,
        out uint pulColorDepth
    );

    /// <summary>
    /// pMode is read as dataSize bytes starting at the referenced byte. singleMonitor is a one-byte
    /// flag.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetResolution(
        [In] int ccmSessionId,
        [In] sbyte singleMonitor,
        [In] uint dataSize,
        [In] ref byte pMode
    );

    /// <summary>
    /// wParam and lParam are fixed at 32 bits here, whatever the process bitness.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void PostMessage(
        [In] int hSession,
        [In] uint message,
        [In] uint wParam,
        [In] uint lParam,
        [In] sbyte bToChildOnly
    );

    /// <summary>
    /// dataType picks what is read. The callee writes up to dataSize bytes into the caller's
    /// buffer, which starts at pData and must hold at least that many.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetEngineData(
        [In] int hSession,
        [In] uint dataType,
        [In] uint dataSize,
        [In] [Out] ref byte pData
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetEngineData(
        [In] int hSession,
        [In] uint dataType,
        [In] uint dataSize,
        [In] ref byte pData
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetPlugInWindow(
        [In] int hSession,
        [In] uint newPlugIn
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ReleaseEngineEvents(
        [In] int hSession
    );
}

// Extends IConnectionCtrl6 and adds its own slots after those of the base interface. The same
// vtable-order rule as above applies: members must stay in the order shown.
[ComImport]
#pragma warning disable CS8981
[ComConversionLoss]
[Guid("A9C9BAB6-B5E7-406B-A7C6-00426BEDBD48")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
interface IConnectionCtrl7 : IConnectionCtrl6
#pragma warning restore CS8981
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetConnectionID
    (
        out int pConnectionID
    );

    /// <summary>
    /// Attributes are name/value pairs holding ANSI string pointers with byte lengths. count tells
    /// the callee how many pairs it is given.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetConnectionCtrlAttributes
    (
        [In] uint count,
        [In] ref CCM_Name_Value_Pair pAttributes
    );

    /// <summary>
    /// Count comes back through an out parameter, while the pairs are written through the bare
    /// address ppAttributes, which the caller must point at a pointer-sized slot.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetConnectionCtrlAttributes(
        out uint pCount,
        [Out] nint ppAttributes
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void DeleteConnectionCtrlAttribute
    (
        [In] ref CCM_Name_Value_Pair pAttribute
    );

    /// <summary>
    /// Returns the new session handle through hSession. The _v2 and lease variants below instead
    /// take hSession by ref, so the caller's value is sent in as well as read back.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void LaunchApplication
    (
        [In] uint count,
        [In] ref CCM_Name_Value_Pair pParams,
        out int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void LaunchPublishedApplication
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pAppName,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pArguments
    );

    /// <summary>
    /// Like the other Enumerate methods, this returns its count through an out parameter and its
    /// data through a caller-supplied address.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void EnumerateApplications
    (
        out uint pCount,
        [Out] nint ppApplications
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetApplicationInfo
    (
        [In] int hApplication,
        [Out] nint ppICAApplication
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void TerminateApplication
    (
        [In] int hApplication
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetSessionAttributes
    (
        [In] int hSession,
        [In] uint count,
        [In] ref CCM_Name_Value_Pair pAttributes
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSessionAttributes
    (
        [In] int hSession,
        out uint pCount,
        [Out] nint ppAttributes
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void DeleteSessionAttribute
    (
        [In] int hSession,
        [In] ref CCM_Name_Value_Pair pAttribute
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void EnumerateSessions
    (
        out uint pCount,
        [Out] nint ppICASessions
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSessionInfo
    (
        [In] int hSession,
        [Out] nint ppICASession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void DisconnectSession
    (
        [In] int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void LogoffSession
    (
        [In] int hSession
    );

    /// <summary>
    /// Acts on every session at once and takes no handle, unlike DisconnectSession and
    /// LogoffSession.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void DisconnectAllSessions();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void LogoffAllSessions();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void FullScreenSession
    (
        [In] int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SystrayIconMessage
    (
        [In] int hApplication,
        [In] uint message,
        [In] uint XPos,
        [In] uint YPos
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSecurityInfo
    (
        [In] int hSession,
        out uint pDataSize,
        [Out] nint ppSecurityData
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetSecurityInfo
    (
        [In] int hSession,
        [In] uint dataSize,
        [In] ref byte pSecurityData
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ForeGroundApplication
    (
        [In] int hApplication
    );

    /// <summary>
    /// The returned ANSI string is converted and its native copy freed by the marshaller, as in
    /// GetChannelName.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetErrorMessageStringForCode
    (
        [In] int hSession,
        [In] uint errorCode,
        [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetActiveSessionCount
    (
        out uint pCount
    );

    /// <summary>
    /// pRedirectInfo is read as size bytes starting at the referenced sbyte. pbRedirected returns a
    /// one-byte flag.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SendLaunchRequestToServer
    (
        [In] int hSession,
        [In] uint size,
        [In] ref sbyte pRedirectInfo,
        out sbyte pbRedirected
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void EnumerateRSApplications
    (
        out uint pCount,
        [Out] nint ppRSApplications
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void TerminateRSApplication
    (
        [In] int Pid
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSessionForRSApplicationPid
    (
        [In] int Pid,
        out int phSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSessionForRSApplicationWindow
    (
        [In] uint hWindow,
        out int phSession
    );

    /// <summary>
    /// The size is a ushort, so a single notification can carry at most 65,535 bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SendTrayNotification
    (
        [In] ushort usDataSizeInBytes,
        [In] ref byte lpData
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSessionInfo_V2
    (
        [In] int hSession,
        [Out] nint ppICASession
    );

    /// <summary>
    /// hSession is in/out, so the caller must initialise it before the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void LaunchApplication_v2
    (
        [In] uint count,
        [In] ref CCM_Name_Value_Pair pParams,
        [In] [Out] ref int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetReconnectSettings
    (
        [In] int hSession,
        [Out] nint ppReconnectSettings
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void LaunchApplicationViaConnectionLease
    (
        [In] uint count,
        [In] ref CCM_Name_Value_Pair pParams,
        [In] [Out] ref int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetConnectionLeaseSessionInfo
    (
        [In] int hSession,
        out uint pCount,
        [Out] nint ppICACLSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void TerminateConnectionLeaseSession
    (
        [In] int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSessionGUID
    (
        out uint pCount,
        [Out] nint ppICASessions
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void LaunchApplicationWithLeaseLaunchFallback
    (
        [In] uint count,
        [In] ref CCM_Name_Value_Pair pParams,
        [In] [Out] ref int hSession
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSessionGUIDById
    (
        [In] int hSession,
        [MarshalAs(UnmanagedType.LPStr)] out string ppICASessionGUID
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void DismissConnectionStrengthIndicatorNotification
    (
        [In] int hSession
    );

    /// <summary>
    /// pData is converted to ANSI before the call, so dataSize should match the byte count of that
    /// encoding. For non-ASCII text this can differ from the string's Length.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SendSimpleNotification
    (
        [In] int hSession,
        [In] uint dataSize,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pData
    );

    /// <summary>
    /// Takes a session id and an option that selects which profile string is returned. The
    /// marshaller converts the result and frees its native copy.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetIcaProfileString(
        [In] int ccmSessionId,
        [In] CCMIcaProfileStringOption option,
        [MarshalAs(UnmanagedType.LPStr)] out string ppString
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SnoozeConnectionStrengthIndicatorNotification
    (
        [In] int hSession,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pSnoozeValue
    );

    /// <summary>
    /// Returns a count through an out parameter and the reports through the bare address ppData,
    /// which the caller supplies.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetConnectionStrengthReports(
        [In] int ccmSessionId,
        out uint pCount,
        [Out] nint ppData
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetAOLogServerData
    (
        [In] int hSession,
        [Out] nint ppAOLogServerData
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void InSessionReconnectNotifyError
    (
        [In] int hSession,
        [MarshalAs(UnmanagedType.LPStr)] string pData
    );

    /// <summary>
    /// Takes an existing session handle plus parameter pairs, in the same count-and-first-element
    /// form as LaunchApplication.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ReconnectApplication
    (
        [In] int hSession,
        [In] uint count,
        [In] ref CCM_Name_Value_Pair pParams
    );
}

// The coclass interface of ConnectionCtrlClass: it shares the GUID of its default interface
// IConnectionCtrl7 and adds no slots of its own.
[ComImport]
[Guid("A9C9BAB6-B5E7-406B-A7C6-00426BEDBD48")]
[CoClass(typeof(ConnectionCtrlClass))]
interface ConnectionCtrl : IConnectionCtrl7
{
}

// COM specific
[ComImport]
[Guid("B196B286-BAB4-101A-B69C-00AA00341D07")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
interface IConnectionPoint
{
    /// <summary>
    /// Returns the IID of the outgoing interface this point serves, which is the IID passed to
    /// FindConnectionPoint.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetConnectionInterface
    (
        out Guid pIID
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetConnectionPointContainer
    (
        [MarshalAs(UnmanagedType.Interface)] out IConnectionPointContainer ppCPC
    );

    /// <summary>
    /// pUnkSink is marshalled as IUnknown, so the sink object must implement the event interface
    /// for the source to call it. The returned cookie is the only way to later detach it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Advise
    (
        [In] [MarshalAs(UnmanagedType.IUnknown)] object pUnkSink,
        out int pdwCookie
    );

    /// <summary>
    /// dwCookie must be the value Advise returned for this same connection point. Until Unadvise
    /// runs, the source keeps a reference to the sink.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Unadvise
    (
        [In] int dwCookie
    );

    [MethodImpl(MethodImplOptions.InternalCall)]
    void EnumConnections(
        [MarshalAs(UnmanagedType.Interface)] out IEnumConnections ppEnum
    );
}

[ComImport]
[Guid("B196B284-BAB4-101A-B69C-00AA00341D07")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
interface IConnectionPointContainer
{
    /// <summary>
    /// Lists all connection points the source object supports, as an alternative to looking one up
    /// by IID.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void EnumConnectionPoints
    (
        [MarshalAs(UnmanagedType.Interface)] out IEnumConnectionPoints ppEnum
    );

    /// <summary>
    /// Usual order of use: cast the source object to this interface, find the point for the event
    /// IID, call Advise with a sink, and call Unadvise with the cookie when done.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void FindConnectionPoint
    (
        [In] ref Guid riid,
        [MarshalAs(UnmanagedType.Interface)] out IConnectionPoint ppCP
    );
}
