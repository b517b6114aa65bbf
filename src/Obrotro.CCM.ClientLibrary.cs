#pragma warning disable 1591

namespace Obrotro.CCM.ClientLibrary
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Declares the standard COM connection-point enumerator, so the GUID and the method order must
    /// stay as they are. The runtime calls through the vtable by slot position, so reordering or
    /// inserting a member would call the wrong native method.
    /// </summary>
    [ComImport()]
    [Guid("B196B285-BAB4-101A-B69C-00AA00341D07")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumConnectionPoints
    {
        /// <summary>
        /// Fetches at most cConnections points, but ppCP is a single out reference. Callers should
        /// therefore pass 1, and must read pcFetched, because a value of 0 means the enumeration is
        /// exhausted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteNext([In] uint cConnections, [MarshalAs(UnmanagedType.Interface)] out IConnectionPoint ppCP, out uint pcFetched);
        /// <summary>
        /// InternalCall here only marks the method as implemented outside managed code. The real
        /// call goes through the COM vtable of the imported interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skip([In] uint cConnections);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumConnectionPoints ppEnum);
    }

    /// <summary>
    /// Enumerates the sinks attached to one connection point. Like the interface above, its member
    /// order mirrors the native vtable and must not change.
    /// </summary>
    [ComImport()]
    [Guid("B196B287-BAB4-101A-B69C-00AA00341D07")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumConnections
    {
        /// <summary>
        /// rgcd receives a single tagCONNECTDATA, so requesting more than 1 connection per call
        /// would write past this one struct. Check pcFetched before using rgcd.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteNext([In] uint cConnections, out tagCONNECTDATA rgcd, out uint pcFetched);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skip([In] uint cConnections);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();
        /// <summary>
        /// The clone keeps its own position, so Skip or Reset on it does not move this enumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumConnections ppEnum);
    }

    /// <summary>
    /// Sink interface that the native library calls. The attribute order does not matter, but the
    /// GUID must match the one the native source advertises, or Advise will fail to find it.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("2356A355-6B99-4BA0-9CBF-6C13789A9887")]
    [ComImport()]
    internal interface IEvents_Application
    {
        /// <param name="hSession">Session handle</param>
        /// <param name="hApplication">Application handle</param>
        /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMApplicationEventID" /></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnApplicationEvent([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] int hApplication, [In()] [MarshalAs(UnmanagedType.I4)] CCMApplicationEventID eventID);
    }
    /// <summary>
    /// The source interface for the application related events.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IEvents_Application), typeof(IEvents_Application_EventProvider))]
    internal interface IEvents_Application_Event
    {
        /// <summary>
        /// Subscribing attaches a sink through the generated event provider, and unsubscribing
        /// detaches it. A handler that is never removed keeps the native connection alive.
        /// </summary>
        event IEvents_Application_OnApplicationEventEventHandler OnApplicationEvent;
    }
    /// <param name="hSession">Session handle</param>
    /// <param name="hApplication">Application handle</param>
    /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMApplicationEventID" /></param>
    [ComVisible(false)]
    internal delegate void IEvents_Application_OnApplicationEventEventHandler([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] int hApplication, [In()] [MarshalAs(UnmanagedType.I4)] CCMApplicationEventID eventID);


    [ComImport()]
    [Guid("90C733DC-157F-4FFF-A611-60C6ECEC1D59")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEvents_AzureADSSOn
    {
        /// <param name="clSessionID">Id of Connection Lease session.</param>
        /// <param name="hSession">Session handle</param>
        /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMAzureADSSOnEventID" /></param>
        /// <param name="errorCode">Error code value.</param>
        /// <param name="pAzureDeviceID">AzureADDeviceId string</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAzureADSSOnEvent([In()] [MarshalAs(UnmanagedType.I4)] int clSessionID, [In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMAzureADSSOnEventID eventID, [In()] uint errorCode, [In()] [MarshalAs(UnmanagedType.LPStr)] string pAzureDeviceID);
    }
    /// <summary>
    /// The source interface for the Azure AD single sign-on events.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IEvents_AzureADSSOn), typeof(IEvents_AzureADSSOn_EventProvider))]
    internal interface IEvents_AzureADSSOn_Event
    {
        /// <summary>
        /// The handler receives an LPStr device ID, which is marshaled from an ANSI string.
        /// Non-ANSI characters may therefore not arrive intact.
        /// </summary>
        event IEvents_AzureADSSOn_OnAzureADSSOnEventEventHandler OnAzureADSSOnEvent;
    }

    /// <param name="clSessionID">Id of Connection Lease session.</param>
    /// <param name="hSession">Session handle</param>
    /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMAzureADSSOnEventID" /></param>
    /// <param name="errorCode">Error code value.</param>
    /// <param name="pAzureDeviceID">AzureADDeviceId string</param>
    [ComVisible(false)]
    internal delegate void IEvents_AzureADSSOn_OnAzureADSSOnEventEventHandler([In()] [MarshalAs(UnmanagedType.I4)] int clSessionID, [In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMAzureADSSOnEventID eventID, [In()] uint errorCode, [In()] [MarshalAs(UnmanagedType.LPStr)] string pAzureDeviceID);


    /// <summary>
    /// Each handler call carries the connection handle as a 32-bit value, so it is passed by value
    /// and not as a pointer.
    /// </summary>
    [ComImport()]
    [Guid("FEF88E72-BA7D-4F09-8A14-816D8EB39987")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEvents_ConnectionCtrl
    {
        /// <param name="hConnection">Session handle</param>
        /// <param name="eventID">Possible values - <see cref="CCMClientEventID" /></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConnectionCtrlEvent([In()] [MarshalAs(UnmanagedType.I4)] int hConnection, [In()] [MarshalAs(UnmanagedType.I4)] CCMClientEventID eventID);
    }
    /// <summary>
    /// The source interface of ConnectionControl COM object. Clients implement this interface to recieve events from ConnectionControl object
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IEvents_ConnectionCtrl), typeof(IEvents_ConnectionCtrl_EventProvider))]
    internal interface IEvents_ConnectionCtrl_Event
    {
        /// <summary>
        /// Add and remove go through IEvents_ConnectionCtrl_EventProvider. The handler runs on
        /// whatever thread the native source raises the event on.
        /// </summary>
        event IEvents_ConnectionCtrl_OnConnectionCtrlEventEventHandler OnConnectionCtrlEvent;
    }
    /// <param name="hConnection">Session handle</param>
    /// <param name="eventID">Possible values - <see cref="CCMClientEventID" /></param>
    [ComVisible(false)]
    internal delegate void IEvents_ConnectionCtrl_OnConnectionCtrlEventEventHandler([In()] [MarshalAs(UnmanagedType.I4)] int hConnection, [In()] [MarshalAs(UnmanagedType.I4)] CCMClientEventID eventID);


    [ComImport()]
    [Guid("84F40EE3-4EF6-495D-8A26-B4E5DD83E007")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEvents_ConnectionLease
    {
        /// <param name="RDClientHandle">Session handle</param>
        /// <param name="EventSeverity">Severity of the event.</param>
        /// <param name="CorrelationID">Correlation ID of the lease launch.</param>
        /// <param name="Guid">Session GUID.</param>
        /// <param name="WinStationId">WinStation ID.</param>
        /// <param name="ConnectionLeaseStatus">Connection lease status.</param>
        /// <param name="EventID">Event ID that is provided in the event. Possible values - <see cref="CCMConnectionLeaseEventID" /></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConnectionLeaseEvent([In()] [MarshalAs(UnmanagedType.I4)] int RDClientHandle, [In()] [MarshalAs(UnmanagedType.I4)] int EventSeverity, [In()] [MarshalAs(UnmanagedType.LPStr)] string CorrelationID, [In()] [MarshalAs(UnmanagedType.LPStr)] string Guid, [In()] uint WinStationId, [In()] uint ConnectionLeaseStatus, [In()] [MarshalAs(UnmanagedType.I4)] CCMConnectionLeaseEventID EventID);
    }
    /// <summary>
    /// The source interface for events ConnectionLease COM object.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IEvents_ConnectionLease), typeof(IEvents_ConnectionLease_EventProvider))]
    internal interface IEvents_ConnectionLease_Event
    {
        /// <summary>
        /// The delegate type for this event is declared below. Its signature must match the sink
        /// method of IEvents_ConnectionLease.
        /// </summary>
        event IEvents_ConnectionLease_OnConnectionLeaseEventEventHandler OnConnectionLeaseEvent;
    }
    /// <param name="RDClientHandle">Session handle</param>
    /// <param name="EventSeverity">Severity of the event.</param>
    /// <param name="CorrelationID">Correlation ID of the lease launch.</param>
    /// <param name="Guid">Session GUID.</param>
    /// <param name="WinStationId">WinStation ID.</param>
    /// <param name="ConnectionLeaseStatus">Connection lease status.</param>
    /// <param name="EventID">Event ID that is provided in the event. Possible values - <see cref="CCMConnectionLeaseEventID" /></param>
    [ComVisible(false)]
    internal delegate void IEvents_ConnectionLease_OnConnectionLeaseEventEventHandler([In()] [MarshalAs(UnmanagedType.I4)] int RDClientHandle, [In()] [MarshalAs(UnmanagedType.I4)] int EventSeverity, [In()] [MarshalAs(UnmanagedType.LPStr)] string CorrelationID, [In()] [MarshalAs(UnmanagedType.LPStr)] string Guid, [In()] uint WinStationId, [In()] uint ConnectionLeaseStatus, [In()] [MarshalAs(UnmanagedType.I4)] CCMConnectionLeaseEventID EventID);

    [ComImport()]
    [Guid("ABCAD60C-D071-4683-AC98-50AEB736B2A2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEvents_PrivateICO
    {
        /// <param name="hSession">Session Handle</param>
        /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMPrivateICOEventID" /></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPrivateICOEvent([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMPrivateICOEventID eventID);
    }
    /// <summary>
    /// The source interface for private ICA events.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IEvents_PrivateICO), typeof(IEvents_PrivateICO_EventProvider))]
    internal interface IEvents_PrivateICO_Event
    {
        /// <summary>
        /// Raised with only a session handle and an event ID, so no string marshaling happens for
        /// this event.
        /// </summary>
        event IEvents_PrivateICO_OnPrivateICOEventEventHandler OnPrivateICOEvent;
    }
    /// <param name="hSession">Session Handle</param>
    /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMPrivateICOEventID" /></param>
    [ComVisible(false)]
    internal delegate void IEvents_PrivateICO_OnPrivateICOEventEventHandler([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMPrivateICOEventID eventID);


    [ComImport()]
    [Guid("CBBF4AE1-AD1E-44B7-9C82-C04A1EDC5C6A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEvents_SessionError
    {
        /// <param name="hSession">Session handle.</param>
        /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMSessionErrorEventID" /></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSessionErrorEvent([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMSessionErrorEventID eventID);
    }
    /// <summary>
    /// Event wrapper for session error notifications. Its handler delegate and provider type must
    /// match IEvents_SessionError member for member.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IEvents_SessionError), typeof(IEvents_SessionError_EventProvider))]
    internal interface IEvents_SessionError_Event
    {
        event IEvents_SessionError_OnSessionErrorEventEventHandler OnSessionErrorEvent;
    }
    /// <param name="hSession">Session handle.</param>
    /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMSessionErrorEventID" /></param>
    [ComVisible(false)]
    internal delegate void IEvents_SessionError_OnSessionErrorEventEventHandler([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMSessionErrorEventID eventID);


    [ComImport()]
    [Guid("A8424E71-33FB-44E7-BD7F-8A7795AB12FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEvents_SessionSharing
    {
        /// <param name="hSession">Session handle.</param>
        /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMSessionSharingEventID" /></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSessionSharingEvent([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMSessionSharingEventID eventID);
    }
    /// <summary>
    /// The source interface for the session sharing events.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IEvents_SessionSharing), typeof(IEvents_SessionSharing_EventProvider))]
    internal interface IEvents_SessionSharing_Event
    {
        /// <summary>
        /// Event wrapper for session sharing notifications. The provider named in ComEventInterface
        /// performs the Advise and Unadvise calls.
        /// </summary>
        event IEvents_SessionSharing_OnSessionSharingEventEventHandler OnSessionSharingEvent;
    }
    /// <param name="hSession">Session handle.</param>
    /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMSessionSharingEventID" /></param>
    [ComVisible(false)]
    internal delegate void IEvents_SessionSharing_OnSessionSharingEventEventHandler([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMSessionSharingEventID eventID);

    /// <summary>
    /// The sink for session state changes. The eventID is marshaled as I4, so the enum's underlying
    /// values must stay 32-bit and match the native values.
    /// </summary>
    [ComImport()]
    [Guid("CBACA88C-FA22-4B27-9F2A-7A0517227FE3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEvents_SessionState
    {
        /// <param name="hSession">Session handle.</param>
        /// <param name="eventID">Session state event ID.</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSessionStateEvent([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMSessionStateEventID eventID);
    }
    /// <summary>
    /// The source interface for events fired by SessionState COM object
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IEvents_SessionState), typeof(IEvents_SessionState_EventProvider))]
    internal interface IEvents_SessionState_Event
    {
        /// <summary>
        /// Handlers receive the raw session handle. No managed session object is created for them.
        /// </summary>
        event IEvents_SessionState_OnSessionStateEventEventHandler OnSessionStateEvent;
    }
    /// <param name="hSession">Session handle.</param>
    /// <param name="eventID">Session state event ID.</param>
    [ComVisible(false)]
    internal delegate void IEvents_SessionState_OnSessionStateEventEventHandler([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.I4)] CCMSessionStateEventID eventID);


    /// <summary>
    /// pVirtualChannelName arrives as a null-terminated ANSI string and is copied into a managed
    /// string for the call.
    /// </summary>
    [ComImport()]
    [Guid("91602FD4-080E-44E5-BC6C-7AEBB7C36F2D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEvents_VirtualChannel
    {
        /// <param name="hSession">Session handle</param>
        /// <param name="pVirtualChannelName">Name of the Virtual Channel</param>
        /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMVirtualChannelEventID" /></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnVirtualChannelEvent([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, [In()] [MarshalAs(UnmanagedType.I4)] CCMVirtualChannelEventID eventID);
    }
    /// <summary>
    /// The source interface for the virtual channel related events.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IEvents_VirtualChannel), typeof(IEvents_VirtualChannel_EventProvider))]
    internal interface IEvents_VirtualChannel_Event
    {
        /// <summary>
        /// Subscribing here connects to the virtual channel source, and one native Advise is made
        /// for each provider.
        /// </summary>
        event IEvents_VirtualChannel_OnVirtualChannelEventEventHandler OnVirtualChannelEvent;
    }
    /// <param name="hSession">Session handle</param>
    /// <param name="pVirtualChannelName">Name of the Virtual Channel</param>
    /// <param name="eventID">Event ID that is provided in the event. Possible values - <see cref="CCMVirtualChannelEventID" /></param>
    [ComVisible(false)]
    internal delegate void IEvents_VirtualChannel_OnVirtualChannelEventEventHandler([In()] [MarshalAs(UnmanagedType.I4)] int hSession, [In()] [MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, [In()] [MarshalAs(UnmanagedType.I4)] CCMVirtualChannelEventID eventID);


    /// <summary>
    /// Pack=4 keeps the layout of the native CONNECTDATA, an interface pointer followed by a 32-bit
    /// cookie. A change to the packing would misplace dwCookie on 64-bit.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    internal struct tagCONNECTDATA
    {
        
        /// <summary>
        /// This is an IUnknown pointer to the connected sink, marshaled as an object with a
        /// reference taken for the managed side.
        /// </summary>
        [MarshalAs(UnmanagedType.IUnknown)]
        public object pUnk;

        /// <summary>
        /// The cookie returned by Advise, which must be passed back to Unadvise to disconnect this
        /// sink.
        /// </summary>
        public uint dwCookie;
    }
}
