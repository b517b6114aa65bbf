/*
 * Declares the next COM interface in the same family, also reached through IUnknown. It repeats
 * every method of IConnectionCtrl3 in the same order and adds one final slot for session
 * identifiers. Calls go through the vtable, so this redeclared list fixes the slot layout that the
 * native object must match, and new hides the inherited declarations. A caller gets this interface
 * by casting a COM object, which issues QueryInterface for this Guid and fails if the object does
 * not implement it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Obrotro.CCM.ClientLibrary;

/// <summary>
/// Listing all three bases lets a reference of this type convert to any of them. The base list does
/// not shape the vtable, which comes only from the members written here. A failing HRESULT from any
/// method is raised as an exception.
/// </summary>
[ComImport]
[Guid("D208EC23-A881-4D8A-B5DF-1692947334E2")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComConversionLoss]
internal interface IConnectionCtrl4 : IConnectionCtrl3, IConnectionCtrl2, IConnectionCtrl
{
    /// <summary>
    /// The slots from here through TerminateConnectionLeaseSession mirror IConnectionCtrl3 one for
    /// one. Editing one list without the other shifts the later slots, and calls would then land on
    /// a different native method.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetConnectionID(out int pConnectionID);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void SetConnectionCtrlAttributes(uint count, [In] ref CCM_Name_Value_Pair pAttributes);


    /// <summary>
    /// The output address is a raw IntPtr, so the caller reads the result with Marshal methods, and
    /// pCount comes back alongside it.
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


    /// <summary>
    /// pRedirectInfo is the address of one sbyte, with its size given separately.
    /// </summary>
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


    /// <summary>
    /// hSession is ref here, so it needs a value before the call and is read back afterwards.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    new void LaunchApplication_v2(uint count, [In] ref CCM_Name_Value_Pair pParams, ref int hSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetReconnectSettings(int hSession, [Out] IntPtr ppReconnectSettings);


    /// <summary>
    /// This is also ref, unlike the out handle of LaunchApplication.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    new void LaunchApplicationViaConnectionLease(uint count, [In] ref CCM_Name_Value_Pair pParams, ref int hSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void GetConnectionLeaseSessionInfo(int hSession, out uint pCount, [Out] IntPtr ppICACLSession);


    [MethodImpl(MethodImplOptions.InternalCall)]
    new void TerminateConnectionLeaseSession(int hSession);


    /// <summary>
    /// This is the only slot beyond IConnectionCtrl3. It follows the same shape as
    /// EnumerateSessions, a count output plus a raw IntPtr address.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSessionGUID(out uint pCount, [Out] IntPtr ppICASessions);
}
