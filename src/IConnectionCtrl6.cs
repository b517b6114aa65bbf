/*
 * Extends the previous connection-control COM interface with two per-session calls: one returns a
 * session's GUID as text, and one dismisses a connection-strength indicator notification. As in
 * the earlier version, the runtime lays out the vtable only from this declaration. So all
 * inherited methods are repeated first, in their original order, and the two new ones take the
 * final slots. A cast to this type succeeds only on native objects that answer QueryInterface for
 * this Guid.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using MarshalAsAttribute = System.Runtime.InteropServices.MarshalAsAttribute;

namespace Obrotro.CCM.ClientLibrary
{
    [ComImport]
    [Guid("F8ABF367-CE51-450F-8F5C-7F05228A8633")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IConnectionCtrl6 : IConnectionCtrl5, IConnectionCtrl4, IConnectionCtrl3, IConnectionCtrl2, IConnectionCtrl
    {
        /// <summary>
        /// These redeclarations must mirror IConnectionCtrl5 slot for slot; a method added there
        /// must be added here at the same position, ahead of the two new members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetConnectionID(out int pConnectionID);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);
        /// <summary>
        /// hSession is out only: any prior value is ignored, and the native side supplies the
        /// handle of the launched session.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void LaunchPublishedApplication([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pAppName, [In][MarshalAs(UnmanagedType.LPStr)] string pArguments);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetApplicationInfo([In] int hApplication, [Out] IntPtr ppICAApplication);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void TerminateApplication([In] int hApplication);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetSessionAttributes([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSessionAttributes([In] int hSession, out uint pCount, [Out] IntPtr ppAttributes);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void DeleteSessionAttribute([In] int hSession, [In] ref CCM_Name_Value_Pair pAttribute);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSessionInfo([In] int hSession, [Out] IntPtr ppICASession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void DisconnectSession([In] int hSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void LogoffSession([In] int hSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void DisconnectAllSessions();
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void LogoffAllSessions();
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void FullScreenSession([In] int hSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SystrayIconMessage([In] int hApplication, [In] uint message, [In] uint XPos, [In] uint YPos);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSecurityInfo([In] int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void ForeGroundApplication([In] int hApplication);
        /// <summary>
        /// The returned ANSI text is copied into a managed string, and its native buffer is
        /// released by the marshaler with CoTaskMemFree.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetActiveSessionCount(out uint pCount);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SendLaunchRequestToServer([In] int hSession, [In] uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void TerminateRSApplication([In] int Pid);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSessionForRSApplicationPid([In] int Pid, out int phSession);
        /// <summary>
        /// hWindow is a 32-bit uint, so a window handle must be converted to fit 32 bits before it
        /// is passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSessionForRSApplicationWindow([In] uint hWindow, out int phSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SendTrayNotification([In] ushort usDataSizeInBytes, [In] ref byte lpData);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSessionInfo_V2([In] int hSession, [Out] IntPtr ppICASession);
        /// <summary>
        /// Takes the same count plus first-element convention as LaunchApplication, but hSession is
        /// sent in and then overwritten with the value the native side returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void LaunchApplication_v2([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetReconnectSettings([In] int hSession, [Out] IntPtr ppReconnectSettings);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void LaunchApplicationViaConnectionLease([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetConnectionLeaseSessionInfo([In] int hSession, out uint pCount, [Out] IntPtr ppICACLSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void TerminateConnectionLeaseSession([In] int hSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSessionGUID(out uint pCount, [Out] IntPtr ppICASessions);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void LaunchApplicationWithLeaseLaunchFallback([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);
        /// <summary>
        /// This slot follows LaunchApplicationWithLeaseLaunchFallback and is reachable only through
        /// a reference of this type; on objects that implement only the earlier versions, the cast
        /// fails before any call. The GUID comes back as ANSI text whose native buffer is freed by
        /// the marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSessionGUIDById([In] int hSession, [MarshalAs(UnmanagedType.LPStr)] out string ppICASessionGUID);
        /// <summary>
        /// This is the last vtable slot; a later addition must go after it, because placing a
        /// method earlier would move this call onto a different native function.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DismissConnectionStrengthIndicatorNotification([In] int hSession);
    }
}
