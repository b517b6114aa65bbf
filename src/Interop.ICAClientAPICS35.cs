/*
 * Declares the COM contract for one connection control, as returned by the control object's
 * CreateConnectionCtrl, together with its extended form. Through it, callers read and change
 * attributes of the connection and of single sessions. They launch applications and published
 * applications, list, inspect and end applications and sessions, pass opaque security data, and
 * turn error codes into text. IConnectionCtrl2 adds methods that work from a process id or window,
 * a redirect request and tray notifications. Sessions and applications are named by integer
 * handles from the native side, such as the hSession that LaunchApplication returns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Obrotro.CCM.ClientLibrary
{
    /// <summary>
    /// Twenty-five methods follow IUnknown, in slots 3 to 27 in declaration order; moving any of
    /// them sends calls to the wrong native function.
    /// </summary>
    [ComImport]
    [Guid("239D08F9-0EC1-43F1-96D9-D11C3FB10A8E")]
    [ComConversionLoss]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IConnectionCtrl
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConnectionID(out int pConnectionID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

        /// <summary>
        /// count sizes the parameter pairs reached through the single struct reference. The session
        /// handle comes back in hSession, the kind of value the session-scoped methods below take.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);

        /// <summary>
        /// Both strings are marshaled as ANSI, and hSession picks an existing session, such as one
        /// returned by LaunchApplication.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void LaunchPublishedApplication([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pAppName, [In][MarshalAs(UnmanagedType.LPStr)] string pArguments);

        /// <summary>
        /// Uses the by-value IntPtr output pattern: the caller passes the address of pointer
        /// storage that the native side writes, then reads pCount entries from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);

        /// <summary>
        /// No count comes back here; the caller's storage gets the information for the single
        /// hApplication.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetApplicationInfo([In] int hApplication, [Out] IntPtr ppICAApplication);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void TerminateApplication([In] int hApplication);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSessionAttributes([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSessionAttributes([In] int hSession, out uint pCount, [Out] IntPtr ppAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteSessionAttribute([In] int hSession, [In] ref CCM_Name_Value_Pair pAttribute);

        /// <summary>
        /// Follows the same output pattern as EnumerateApplications, returning session entries with
        /// pCount giving their number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSessionInfo([In] int hSession, [Out] IntPtr ppICASession);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisconnectSession([In] int hSession);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void LogoffSession([In] int hSession);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisconnectAllSessions();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void LogoffAllSessions();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void FullScreenSession([In] int hSession);

        /// <summary>
        /// XPos and YPos are unsigned, so a negative screen coordinate has to be cast first; an
        /// unchecked cast keeps its bit pattern, so -10 passes as 4294967286.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SystrayIconMessage([In] int hApplication, [In] uint message, [In] uint XPos, [In] uint YPos);

        /// <summary>
        /// pDataSize gives the byte length of the data whose pointer is written through
        /// ppSecurityData; reading past that many bytes leaves the buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSecurityInfo([In] int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);

        /// <summary>
        /// Passing ref buffer[0] hands over the address of the array's first byte. dataSize is the
        /// only length the callee receives, so it must not exceed buffer.Length.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ForeGroundApplication([In] int hApplication);

        /// <summary>
        /// The marshaler converts the returned ANSI pointer into a string and frees the native
        /// buffer with CoTaskMemFree, so the native side must have allocated it with the COM task
        /// allocator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetActiveSessionCount(out uint pCount);
    }

    /// <summary>
    /// Repeats all 25 IConnectionCtrl methods in their base order so that its six additions land in
    /// slots 28 to 33. A base member added without being repeated here would shift those slots.
    /// </summary>
    [ComImport]
    [Guid("010A6A8D-FABF-4183-B6B5-381543AE77D5")]
    [ComConversionLoss]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IConnectionCtrl2 : IConnectionCtrl
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConnectionID(out int pConnectionID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void LaunchPublishedApplication([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pAppName, [In][MarshalAs(UnmanagedType.LPStr)] string pArguments);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetApplicationInfo([In] int hApplication, [Out] IntPtr ppICAApplication);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void TerminateApplication([In] int hApplication);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSessionAttributes([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSessionAttributes([In] int hSession, out uint pCount, [Out] IntPtr ppAttributes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteSessionAttribute([In] int hSession, [In] ref CCM_Name_Value_Pair pAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSessionInfo([In] int hSession, [Out] IntPtr ppICASession);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisconnectSession([In] int hSession);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void LogoffSession([In] int hSession);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisconnectAllSessions();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void LogoffAllSessions();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void FullScreenSession([In] int hSession);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SystrayIconMessage([In] int hApplication, [In] uint message, [In] uint XPos, [In] uint YPos);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSecurityInfo([In] int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ForeGroundApplication([In] int hApplication);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetActiveSessionCount(out uint pCount);

        /// <summary>
        /// The redirect data goes as the address of its first signed byte, with size as its length;
        /// pbRedirected receives a single byte written by the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SendLaunchRequestToServer([In] int hSession, [In] uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);

        /// <summary>
        /// Unlike TerminateApplication, this targets a process id rather than an application
        /// handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TerminateRSApplication([In] int Pid);

        /// <summary>
        /// Maps a process id to a session handle, which the session-scoped methods can then use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSessionForRSApplicationPid([In] int Pid, out int phSession);

        /// <summary>
        /// hWindow is a 32-bit uint, so an IntPtr window handle has to be narrowed before the call;
        /// the session handle returns in phSession.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSessionForRSApplicationWindow([In] uint hWindow, out int phSession);

        /// <summary>
        /// The size is a ushort, which caps one notification at 65,535 bytes; lpData passes the
        /// address of the first byte, as in SetSecurityInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SendTrayNotification([In] ushort usDataSizeInBytes, [In] ref byte lpData);
    }
}
