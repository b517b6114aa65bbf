/*
 * Declares a COM interface, reached through IUnknown, that managed code uses to control a
 * connection, launch applications and manage sessions in an unmanaged component. Each call goes
 * through the native object's vtable, so the order of the declarations here is the slot order and
 * must match the native definition exactly. Inherited methods are redeclared with new so their
 * slots come first in this interface's layout, and the three connection-lease methods are added at
 * the end.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Obrotro.CCM.ClientLibrary;

/// <summary>
/// The Guid is the interface ID sent in QueryInterface when a COM object is cast to this type.
/// Because the methods return void and lack PreserveSig, a failing HRESULT from the native side is
/// raised as an exception rather than returned. ComConversionLoss marks that some type library
/// detail could not be carried into these managed signatures, and several pointer outputs appear as
/// raw IntPtr as a result.
/// </summary>
[ComImport]
[Guid("93DC5239-6A8F-4854-8435-C57C2F5D2F18")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComConversionLoss]
internal interface IConnectionCtrl3 : IConnectionCtrl2, IConnectionCtrl
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetConnectionID(out int pConnectionID);


    /// <summary>
    /// Pairs go in as a single ref struct, with the element count passed beside it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    new void SetConnectionCtrlAttributes(uint count, [In] ref CCM_Name_Value_Pair pAttributes);


    /// <summary>
    /// The result address is a raw IntPtr, so nothing is marshaled back automatically; the caller
    /// reads it with Marshal methods, using pCount.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void LaunchApplication(uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void LaunchPublishedApplication(int hSession, [In] [MarshalAs(UnmanagedType.LPStr)] string pAppName,
        [In] [MarshalAs(UnmanagedType.LPStr)] string pArguments);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetApplicationInfo(int hApplication, [Out] IntPtr ppICAApplication);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void TerminateApplication(int hApplication);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void SetSessionAttributes(int hSession, uint count, [In] ref CCM_Name_Value_Pair pAttributes);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetSessionAttributes(int hSession, out uint pCount, [Out] IntPtr ppAttributes);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void DeleteSessionAttribute(int hSession, [In] ref CCM_Name_Value_Pair pAttribute);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetSessionInfo(int hSession, [Out] IntPtr ppICASession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void DisconnectSession(int hSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void LogoffSession(int hSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void DisconnectAllSessions();


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void LogoffAllSessions();


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void FullScreenSession(int hSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void SystrayIconMessage(int hApplication, uint message, uint XPos, uint YPos);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetSecurityInfo(int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void SetSecurityInfo(int hSession, uint dataSize, [In] ref byte pSecurityData);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void ForeGroundApplication(int hApplication);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetErrorMessageStringForCode(int hSession, uint errorCode,
        [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetActiveSessionCount(out uint pCount);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void SendLaunchRequestToServer(int hSession, uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void TerminateRSApplication(int Pid);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetSessionForRSApplicationPid(int Pid, out int phSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetSessionForRSApplicationWindow(uint hWindow, out int phSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void SendTrayNotification(ushort usDataSizeInBytes, [In] ref byte lpData);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetSessionInfo_V2(int hSession, [Out] IntPtr ppICASession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void LaunchApplication_v2(uint count, [In] ref CCM_Name_Value_Pair pParams, ref int hSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetReconnectSettings(int hSession, [Out] IntPtr ppReconnectSettings);


    /// <summary>
    /// This is the first of the slots added by this interface; any new method must be appended
    /// after the last slot, because inserting one would shift every later slot.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void LaunchApplicationViaConnectionLease(uint count, [In] ref CCM_Name_Value_Pair pParams, ref int hSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetConnectionLeaseSessionInfo(int hSession, out uint pCount, [Out] IntPtr ppICACLSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    void TerminateConnectionLeaseSession(int hSession);
}
