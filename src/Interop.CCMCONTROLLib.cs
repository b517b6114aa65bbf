/*
 * Declares the COM contracts through which managed code reaches a native control object. ICCMCtrl
 * and its extension ICCMCtrl2 create, remove and enumerate connection controls, and they read, set
 * and delete name/value attribute pairs, either on the control itself or on one connection.
 * ICCMEvents, with the event interface and delegates beside it, turns connection-strength
 * callbacks into .NET events. IClassFactory is the standard COM factory contract behind the
 * factory coclass. Every interface is IUnknown-based, so each call is bound to a vtable slot by
 * declaration order, not by name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Obrotro.CCM.ClientLibrary
{
    /// <summary>
    /// Each method fills the vtable slot matching its position after the three IUnknown slots, so
    /// inserting, removing or reordering members sends every later call to the wrong native
    /// function. The Set, Get and Delete attribute methods come in two scopes: the control itself,
    /// and a connection picked by its integer handle.
    /// </summary>
    [ComImport]
    [Guid("5F6A8DB8-51DF-413D-946C-F424A3168C35")]
    [ComConversionLoss]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICCMCtrl
    {
        /// <summary>
        /// The name is marshaled as a null-terminated ANSI string, so characters outside the
        /// current code page may not survive the call; the new connection control returns as an
        /// interface pointer wrapped by the runtime.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateConnectionCtrl([In][MarshalAs(UnmanagedType.LPStr)] string pConnectionName, [MarshalAs(UnmanagedType.Interface)] out IConnectionCtrl pIConnectionCtrl);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveConnectionCtrl([In][MarshalAs(UnmanagedType.Interface)] IConnectionCtrl pIConnectionCtrl);

        /// <summary>
        /// The pair goes by reference, so the native side gets the address of that one struct;
        /// count is the only thing telling it how many entries to read from there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCCMCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

        /// <summary>
        /// ppAttributes is an IntPtr passed by value, and [Out] cannot copy a new value back
        /// through it. Results therefore reach the caller only when it passes the address of
        /// pointer-sized storage for the native side to fill, with pCount giving the number of
        /// entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCCMCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteCCMCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

        /// <summary>
        /// hConnection selects the connection; the count-plus-reference convention is the same as
        /// in SetCCMCtrlAttributes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetConnectionCtrlAttributes([In] int hConnection, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConnectionCtrlAttributes([In] int hConnection, out uint pCount, [Out] IntPtr ppAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteConnectionCtrlAttribute([In] int hConnection, [In] ref CCM_Name_Value_Pair pAttribute);

        /// <summary>
        /// Uses the same by-value output pointer pattern as GetCCMCtrlAttributes, with pCount
        /// holding the number of connections written.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnumerateConnectionCtrls(out uint pCount, [Out] IntPtr ppConnections);
    }

    /// <summary>
    /// COM interop does not lay out inherited members, so this interface repeats all nine ICCMCtrl
    /// methods in their base order. That keeps them in slots 3 to 11 and puts the two new methods
    /// in slots 12 and 13.
    /// </summary>
    [ComImport]
    [Guid("9C25DF55-32BE-46E6-A0BE-844F4C937651")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICCMCtrl2 : ICCMCtrl
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateConnectionCtrl([In][MarshalAs(UnmanagedType.LPStr)] string pConnectionName, [MarshalAs(UnmanagedType.Interface)] out IConnectionCtrl pIConnectionCtrl);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveConnectionCtrl([In][MarshalAs(UnmanagedType.Interface)] IConnectionCtrl pIConnectionCtrl);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCCMCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCCMCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteCCMCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetConnectionCtrlAttributes([In] int hConnection, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConnectionCtrlAttributes([In] int hConnection, out uint pCount, [Out] IntPtr ppAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteConnectionCtrlAttribute([In] int hConnection, [In] ref CCM_Name_Value_Pair pAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnumerateConnectionCtrls(out uint pCount, [Out] IntPtr ppConnections);

        /// <summary>
        /// Unlike CreateConnectionCtrl, this returns the connection control typed as the
        /// ConnectionCtrl coclass interface rather than IConnectionCtrl.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateConnectionCtrl2([In][MarshalAs(UnmanagedType.LPStr)] string pConnectionName, [MarshalAs(UnmanagedType.Interface)] out ConnectionCtrl pIConnectionCtrl2);

        /// <summary>
        /// Takes the same ConnectionCtrl type that CreateConnectionCtrl2 hands out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveConnectionCtrl2([In][MarshalAs(UnmanagedType.Interface)] ConnectionCtrl pIConnectionCtrl2);
    }

    /// <summary>
    /// The coclass interface of CCMCtrlClass: it shares the GUID of its default interface ICCMCtrl2
    /// and adds no slots of its own.
    /// </summary>
    [ComImport]
    [Guid("9C25DF55-32BE-46E6-A0BE-844F4C937651")]
    [CoClass(typeof(CCMCtrlClass))]
    internal interface CCMCtrl : ICCMCtrl2
    {
    }

    /// <summary>
    /// The native side calls these two methods on a sink; hSession names the session the data
    /// belongs to, and each struct arrives by reference.
    /// </summary>
    [ComImport]
    [Guid("8788A9F7-3DA4-48FF-B2AB-0D89C98C474F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICCMEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConnectionStrengthMetricsEvent([In] int hSession, [In] ref CCM_CONNECTION_STRENGTH_METRICS metrics);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConnectionStrengthNotificationEvent([In] int hSession, [In] ref CCM_CONNECTION_STRENGTH_NOTIFICATION notification);
    }

    /// <summary>
    /// ComEventInterface ties this interface to the ICCMEvents source interface and to
    /// ICCMEvents_EventProvider, which the runtime uses to attach and detach handlers when code
    /// subscribes on the wrapper.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(ICCMEvents), typeof(ICCMEvents_EventProvider))]
    [ComVisible(false)]
    internal interface ICCMEvents_Event
    {
        event ICCMEvents_OnConnectionStrengthMetricsEventEventHandler OnConnectionStrengthMetricsEvent;

        event ICCMEvents_OnConnectionStrengthNotificationEventEventHandler OnConnectionStrengthNotificationEvent;
    }

    /// <summary>
    /// Mirrors ICCMEvents.OnConnectionStrengthMetricsEvent, so a handler gets the same session
    /// handle and struct reference as the native sink.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ICCMEvents_OnConnectionStrengthMetricsEventEventHandler([In] int hSession, [In] ref CCM_CONNECTION_STRENGTH_METRICS metrics);

    /// <summary>
    /// Mirrors ICCMEvents.OnConnectionStrengthNotificationEvent in the same way.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ICCMEvents_OnConnectionStrengthNotificationEventEventHandler([In] int hSession, [In] ref CCM_CONNECTION_STRENGTH_NOTIFICATION notification);

    /// <summary>
    /// The GUID is the well-known IID of the standard COM IClassFactory, whose two slots after
    /// IUnknown create an object and lock the server; the Remote-named methods bind to those slots
    /// by position.
    /// </summary>
    [ComImport]
    [Guid("00000001-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IClassFactory
    {
        /// <summary>
        /// pUnkOuter is null unless aggregating; riid names the requested interface, and the new
        /// object returns as IUnknown for the caller to cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteCreateInstance([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, [In] ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);

        /// <summary>
        /// fLock is a Win32 BOOL: nonzero raises the server lock count and zero lowers it, so each
        /// lock needs a matching unlock.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteLockServer([In] int fLock);
    }

    /// <summary>
    /// The coclass interface of CCMCtrlFactoryClass, with the GUID of its default interface
    /// IClassFactory.
    /// </summary>
    [ComImport]
    [Guid("00000001-0000-0000-C000-000000000046")]
    [CoClass(typeof(CCMCtrlFactoryClass))]
    internal interface CCMCtrlFactory : IClassFactory
    {
    }
}
