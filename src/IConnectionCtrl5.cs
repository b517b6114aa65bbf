/*
 * Declares a COM interface to an unmanaged connection-control object that launches applications,
 * enumerates and manages sessions, and reads or writes name/value attribute pairs. The interface
 * is IUnknown-based, so the runtime builds its vtable only from the members declared here. Every
 * method inherited from the earlier interfaces is therefore redeclared with new, in the base
 * order. The slot position, not the name, picks which native method runs. Each method returns
 * void, so a failing HRESULT from the native side surfaces as a COMException rather than as a
 * return value.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using MarshalAsAttribute = System.Runtime.InteropServices.MarshalAsAttribute;

namespace Obrotro.CCM.ClientLibrary
{
    /// <summary>
    /// This Guid is the IID that QueryInterface is asked for when a COM object is cast to this
    /// type; if it is changed, the cast fails with InvalidCastException.
    /// </summary>
    [ComImport]
    [Guid("EE057803-4DA1-48C9-B449-1EC3C3580DA2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IConnectionCtrl5 : IConnectionCtrl4, IConnectionCtrl3, IConnectionCtrl2, IConnectionCtrl
    {
        /// <summary>
        /// From here on, declaration order is the vtable order after the three IUnknown slots;
        /// inserting, removing or reordering a method shifts every later slot, and calls then reach
        /// the wrong native function.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetConnectionID(out int pConnectionID);
        /// <summary>
        /// count is the number of contiguous pairs starting at pAttributes, so pass the first array
        /// element by ref; for example, count 3 with ref pairs[0] exposes pairs[0] through
        /// pairs[2].
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);
        /// <summary>
        /// The IntPtr is passed by value, so the native side writes through it: the caller supplies
        /// the address of a pointer-sized location that receives the array pointer, and pCount
        /// receives the element count.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);
        /// <summary>
        /// Both strings are marshaled as null-terminated ANSI strings, so characters outside the
        /// current code page may be replaced.
        /// </summary>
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
        /// <summary>
        /// dataSize is the byte count starting at pSecurityData, which is passed as a ref to the
        /// first byte of the buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void ForeGroundApplication([In] int hApplication);
        /// <summary>
        /// For an LPStr out string, the marshaler copies the returned ANSI text into a managed
        /// string and frees the native buffer with CoTaskMemFree.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetActiveSessionCount(out uint pCount);
        /// <summary>
        /// size gives the byte count starting at pRedirectInfo; pbRedirected comes back as a single
        /// signed byte.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SendLaunchRequestToServer([In] int hSession, [In] uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void TerminateRSApplication([In] int Pid);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSessionForRSApplicationPid([In] int Pid, out int phSession);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSessionForRSApplicationWindow([In] uint hWindow, out int phSession);
        /// <summary>
        /// The length is a ushort, so one call can describe at most 65535 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SendTrayNotification([In] ushort usDataSizeInBytes, [In] ref byte lpData);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSessionInfo_V2([In] int hSession, [Out] IntPtr ppICASession);
        /// <summary>
        /// hSession is [In][Out]: its current value is sent to the native call and is replaced by
        /// the value written back, whereas LaunchApplication's handle is out only.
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
    }
}
