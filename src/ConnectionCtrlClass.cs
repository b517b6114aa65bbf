/*
 * Exposes a native COM object as a managed class, identified by the CLSID in the Guid attribute.
 * Every method is an extern InternalCall stub, so the runtime forwards each call to that object
 * and no managed code runs in between. Most calls take a session or application handle from an
 * earlier call, for example the hSession written by LaunchApplication. Results come back only
 * through out and ref parameters or through memory addressed by IntPtr arguments. Because no
 * method uses PreserveSig, a failing HRESULT from the native side is raised as an exception, and
 * out values should not be trusted after one.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Obrotro.CCM.ClientLibrary
{
	/// <summary>
	/// Calling new on this class asks COM to create the object whose CLSID is the Guid below. The
	/// class is internal, so only this assembly can construct it. ClassInterfaceType.None means no
	/// generated class interface is exposed, so COM callers reach the object only through the
	/// listed interfaces. Casting an instance to any of those interfaces queries the same
	/// underlying object.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("BDEE5C39-0A61-464D-BF64-AA16275BF1C4")]
	[ComConversionLoss]
	internal class ConnectionCtrlClass : ConnectionCtrl, IConnectionCtrl2, IConnectionCtrl, IConnectionCtrl3, IConnectionCtrl4, IConnectionCtrl5, IConnectionCtrl6, IConnectionCtrl7, IConnectionCtrl_PrivateICO
	{
		/// <summary>
		/// The connection identifier is written into pConnectionID. Read it only after the call
		/// returns normally, because a failing HRESULT turns into an exception before the caller
		/// can use the value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetConnectionID(out int pConnectionID);

		/// <summary>
		/// The attribute list is passed as a pointer to one CCM_Name_Value_Pair plus a count of
		/// pairs. To send three pairs, pass count 3 and ref pairs[0]; the native side then depends
		/// on the pairs sitting next to each other from that address. Passing ref on an empty array
		/// throws IndexOutOfRangeException before the call is made.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		/// <summary>
		/// ppAttributes is an IntPtr passed by value, so the managed variable is never changed by
		/// the call. Results arrive only through the memory it points to, and the caller must pass
		/// the address of a pointer-sized slot. pCount reports how many entries to read from there.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

		/// <summary>
		/// Takes a single pair by reference with no count, unlike the Set method above. Only the
		/// pair the ref points to is described to the callee.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

		/// <summary>
		/// Uses the same count-plus-first-pair convention as SetConnectionCtrlAttributes. The int
		/// written to hSession has the same type and name as the session argument of most later
		/// members, such as GetSessionInfo, DisconnectSession and the Scale calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);

		/// <summary>
		/// Both strings are marshalled as LPStr. Each is copied into a null-terminated ANSI buffer
		/// that lasts only for the call, so characters outside the current ANSI code page can
		/// change on the way. A null string is passed as a null pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void LaunchPublishedApplication([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pAppName, [In][MarshalAs(UnmanagedType.LPStr)] string pArguments);

		/// <summary>
		/// Follows the count-plus-pointer pattern of GetConnectionCtrlAttributes. pCount gives the
		/// number of application entries behind the address that ppApplications points to.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);

		/// <summary>
		/// Keyed by hApplication rather than hSession. The structure written through
		/// ppICAApplication is not declared in this class, so callers must already know its layout
		/// before reading it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetApplicationInfo([In] int hApplication, [Out] IntPtr ppICAApplication);

		/// <summary>
		/// Takes only the application handle and returns nothing, so success is signalled only by
		/// the absence of an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void TerminateApplication([In] int hApplication);

		/// <summary>
		/// Same count-plus-first-pair convention as SetConnectionCtrlAttributes, but scoped to the
		/// session named by hSession.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetSessionAttributes([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		/// <summary>
		/// Session-scoped counterpart of GetConnectionCtrlAttributes. The count comes back through
		/// pCount, and the data comes back through the memory that ppAttributes addresses.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSessionAttributes([In] int hSession, out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void DeleteSessionAttribute([In] int hSession, [In] ref CCM_Name_Value_Pair pAttribute);

		/// <summary>
		/// pCount reports how many session entries sit behind the address that ppICASessions points
		/// to. A count of zero leaves nothing there to read.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);

		/// <summary>
		/// Same shape as GetApplicationInfo, keyed by a session handle instead of an application
		/// handle.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSessionInfo([In] int hSession, [Out] IntPtr ppICASession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void DisconnectSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void LogoffSession([In] int hSession);

		/// <summary>
		/// DisconnectAllSessions and LogoffAllSessions take no handle. They cannot be limited to
		/// one hSession and act through this connection object as a whole.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void DisconnectAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void LogoffAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void FullScreenSession([In] int hSession);

		/// <summary>
		/// The message and the two coordinates are passed unchanged as 32-bit unsigned values.
		/// Negative screen positions therefore have to be cast to uint by the caller, and they
		/// arrive as large values such as 4294967295 for -1.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SystrayIconMessage([In] int hApplication, [In] uint message, [In] uint XPos, [In] uint YPos);

		/// <summary>
		/// Returns a byte size in pDataSize, and the data itself comes back through the memory that
		/// ppSecurityData points to.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSecurityInfo([In] int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);

		/// <summary>
		/// pSecurityData is a ref byte, and byte is blittable, so ref buffer[0] hands the native
		/// side the address of the array element for the duration of the call. dataSize must not
		/// exceed the number of bytes from that element to the end of the array.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ForeGroundApplication([In] int hApplication);

		/// <summary>
		/// The out string is marshalled from an ANSI char pointer. The marshaller builds the
		/// managed string and frees the native buffer with CoTaskMemFree, so the caller owns no
		/// native memory afterwards. A null pointer from the callee yields a null string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);

		/// <summary>
		/// Writes only a count. No handles are returned, so the number cannot be used to look up
		/// sessions by itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetActiveSessionCount(out uint pCount);

		/// <summary>
		/// The redirect data goes in as a ref to the first signed byte of a buffer of size bytes.
		/// pbRedirected comes back as one signed byte rather than a managed bool, so no bool
		/// conversion is applied and callers compare it with zero themselves.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SendLaunchRequestToServer([In] int hSession, [In] uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);

		/// <summary>
		/// The usual count-plus-pointer pattern applies. The entries are later addressed by process
		/// id, as TerminateRSApplication and GetSessionForRSApplicationPid show, rather than by
		/// application handle.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);

		/// <summary>
		/// Takes an int Pid rather than an hApplication handle, so it is keyed differently from
		/// TerminateApplication.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void TerminateRSApplication([In] int Pid);

		/// <summary>
		/// Maps a process id to the session handle written into phSession, which can then be passed
		/// to the session-keyed methods.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSessionForRSApplicationPid([In] int Pid, out int phSession);

		/// <summary>
		/// The window is given as a 32-bit unsigned value rather than an IntPtr, so the caller must
		/// narrow any window handle it holds to uint before the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSessionForRSApplicationWindow([In] uint hWindow, out int phSession);

		/// <summary>
		/// The length is a ushort, which caps the buffer at 65535 bytes. An unchecked cast from a
		/// larger int wraps around: 70000 becomes 70000 - 65536 = 4464, so only 4464 bytes would be
		/// described to the callee.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SendTrayNotification([In] ushort usDataSizeInBytes, [In] ref byte lpData);

		/// <summary>
		/// Starts the block of IConnectionCtrl3_ members, which repeat the unprefixed signatures
		/// from GetConnectionID to SendTrayNotification in the same order. Any change to a
		/// parameter list above has to be mirrored here and in each later prefixed block.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetConnectionID(out int pConnectionID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

		/// <summary>
		/// Same out hSession contract as the unprefixed LaunchApplication. The handle it returns is
		/// interchangeable with those used by the other members only as far as the native object
		/// allows.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_LaunchPublishedApplication([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pAppName, [In][MarshalAs(UnmanagedType.LPStr)] string pArguments);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetApplicationInfo([In] int hApplication, [Out] IntPtr ppICAApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_TerminateApplication([In] int hApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_SetSessionAttributes([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetSessionAttributes([In] int hSession, out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_DeleteSessionAttribute([In] int hSession, [In] ref CCM_Name_Value_Pair pAttribute);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetSessionInfo([In] int hSession, [Out] IntPtr ppICASession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_DisconnectSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_LogoffSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_DisconnectAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_LogoffAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_FullScreenSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_SystrayIconMessage([In] int hApplication, [In] uint message, [In] uint XPos, [In] uint YPos);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetSecurityInfo([In] int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_ForeGroundApplication([In] int hApplication);

		/// <summary>
		/// Same marshalling as GetErrorMessageStringForCode: the ANSI result is converted to a
		/// managed string, and its native buffer is released by the marshaller.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetActiveSessionCount(out uint pCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_SendLaunchRequestToServer([In] int hSession, [In] uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_TerminateRSApplication([In] int Pid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetSessionForRSApplicationPid([In] int Pid, out int phSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_GetSessionForRSApplicationWindow([In] uint hWindow, out int phSession);

		/// <summary>
		/// Same ushort length limit as SendTrayNotification, with the same wrap-around on an
		/// unchecked cast from a larger value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl3_SendTrayNotification([In] ushort usDataSizeInBytes, [In] ref byte lpData);

		/// <summary>
		/// Has the same parameter shape as GetSessionInfo. Only the memory behind ppICASession
		/// tells the two apart, and its layout is not declared in this class.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSessionInfo_V2([In] int hSession, [Out] IntPtr ppICASession);

		/// <summary>
		/// Unlike LaunchApplication, hSession is [In][Out] ref. The caller's current value is sent
		/// to the native side, so it must be initialised first, and it may be replaced with a
		/// different handle when the call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void LaunchApplication_v2([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		/// <summary>
		/// Writes reconnect settings through the pointer it is given, with no accompanying count.
		/// The amount of data is fixed by a structure whose layout is not declared here.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetReconnectSettings([In] int hSession, [Out] IntPtr ppReconnectSettings);

		/// <summary>
		/// Shares the in/out hSession contract of LaunchApplication_v2. A caller that reuses a
		/// variable should expect its value to change after the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void LaunchApplicationViaConnectionLease([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		/// <summary>
		/// Combines a session key with the count-plus-pointer result pattern. pCount says how many
		/// entries were written behind ppICACLSession for that one session.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetConnectionLeaseSessionInfo([In] int hSession, out uint pCount, [Out] IntPtr ppICACLSession);

		/// <summary>
		/// Takes only a session handle, with the same handle type as DisconnectSession and
		/// LogoffSession.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void TerminateConnectionLeaseSession([In] int hSession);

		/// <summary>
		/// Starts the IConnectionCtrl4_ block. It repeats the whole IConnectionCtrl3_ list, then
		/// the members added just above, from GetSessionInfo_V2 to TerminateConnectionLeaseSession.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetConnectionID(out int pConnectionID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_LaunchPublishedApplication([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pAppName, [In][MarshalAs(UnmanagedType.LPStr)] string pArguments);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetApplicationInfo([In] int hApplication, [Out] IntPtr ppICAApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_TerminateApplication([In] int hApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_SetSessionAttributes([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetSessionAttributes([In] int hSession, out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_DeleteSessionAttribute([In] int hSession, [In] ref CCM_Name_Value_Pair pAttribute);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetSessionInfo([In] int hSession, [Out] IntPtr ppICASession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_DisconnectSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_LogoffSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_DisconnectAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_LogoffAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_FullScreenSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_SystrayIconMessage([In] int hApplication, [In] uint message, [In] uint XPos, [In] uint YPos);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetSecurityInfo([In] int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_ForeGroundApplication([In] int hApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetActiveSessionCount(out uint pCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_SendLaunchRequestToServer([In] int hSession, [In] uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_TerminateRSApplication([In] int Pid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetSessionForRSApplicationPid([In] int Pid, out int phSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetSessionForRSApplicationWindow([In] uint hWindow, out int phSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_SendTrayNotification([In] ushort usDataSizeInBytes, [In] ref byte lpData);

		/// <summary>
		/// From here this block carries the prefixed copies of the members added after the
		/// IConnectionCtrl3_ block, in the same order.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetSessionInfo_V2([In] int hSession, [Out] IntPtr ppICASession);

		/// <summary>
		/// The prefixed copy keeps [In][Out] on hSession. Dropping either attribute would change
		/// which direction the value is copied.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_LaunchApplication_v2([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetReconnectSettings([In] int hSession, [Out] IntPtr ppReconnectSettings);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_LaunchApplicationViaConnectionLease([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_GetConnectionLeaseSessionInfo([In] int hSession, out uint pCount, [Out] IntPtr ppICACLSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl4_TerminateConnectionLeaseSession([In] int hSession);

		/// <summary>
		/// Despite having no session argument, it returns a count plus a pointer like
		/// EnumerateSessions does. The entries behind ppICASessions are read the same way.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSessionGUID(out uint pCount, [Out] IntPtr ppICASessions);

		/// <summary>
		/// Starts the IConnectionCtrl5_ block. It repeats everything in the IConnectionCtrl4_
		/// block, then GetSessionGUID.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetConnectionID(out int pConnectionID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_LaunchPublishedApplication([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pAppName, [In][MarshalAs(UnmanagedType.LPStr)] string pArguments);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetApplicationInfo([In] int hApplication, [Out] IntPtr ppICAApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_TerminateApplication([In] int hApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_SetSessionAttributes([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetSessionAttributes([In] int hSession, out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_DeleteSessionAttribute([In] int hSession, [In] ref CCM_Name_Value_Pair pAttribute);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetSessionInfo([In] int hSession, [Out] IntPtr ppICASession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_DisconnectSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_LogoffSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_DisconnectAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_LogoffAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_FullScreenSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_SystrayIconMessage([In] int hApplication, [In] uint message, [In] uint XPos, [In] uint YPos);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetSecurityInfo([In] int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_ForeGroundApplication([In] int hApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetActiveSessionCount(out uint pCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_SendLaunchRequestToServer([In] int hSession, [In] uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_TerminateRSApplication([In] int Pid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetSessionForRSApplicationPid([In] int Pid, out int phSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetSessionForRSApplicationWindow([In] uint hWindow, out int phSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_SendTrayNotification([In] ushort usDataSizeInBytes, [In] ref byte lpData);

		/// <summary>
		/// The V2 session query and the lease methods below are repeated with the IConnectionCtrl5_
		/// prefix. Their parameter directions are unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetSessionInfo_V2([In] int hSession, [Out] IntPtr ppICASession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_LaunchApplication_v2([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetReconnectSettings([In] int hSession, [Out] IntPtr ppReconnectSettings);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_LaunchApplicationViaConnectionLease([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetConnectionLeaseSessionInfo([In] int hSession, out uint pCount, [Out] IntPtr ppICACLSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_TerminateConnectionLeaseSession([In] int hSession);

		/// <summary>
		/// The prefixed copy of GetSessionGUID, with the same count-plus-pointer output.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl5_GetSessionGUID(out uint pCount, [Out] IntPtr ppICASessions);

		/// <summary>
		/// Uses the same in/out hSession contract as LaunchApplication_v2, so the caller's handle
		/// value is both sent in and possibly overwritten.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void LaunchApplicationWithLeaseLaunchFallback([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		/// <summary>
		/// Starts the IConnectionCtrl6_ block. It repeats the IConnectionCtrl5_ list, then
		/// LaunchApplicationWithLeaseLaunchFallback.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetConnectionID(out int pConnectionID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_LaunchPublishedApplication([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pAppName, [In][MarshalAs(UnmanagedType.LPStr)] string pArguments);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetApplicationInfo([In] int hApplication, [Out] IntPtr ppICAApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_TerminateApplication([In] int hApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_SetSessionAttributes([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetSessionAttributes([In] int hSession, out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_DeleteSessionAttribute([In] int hSession, [In] ref CCM_Name_Value_Pair pAttribute);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetSessionInfo([In] int hSession, [Out] IntPtr ppICASession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_DisconnectSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_LogoffSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_DisconnectAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_LogoffAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_FullScreenSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_SystrayIconMessage([In] int hApplication, [In] uint message, [In] uint XPos, [In] uint YPos);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetSecurityInfo([In] int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_ForeGroundApplication([In] int hApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetActiveSessionCount(out uint pCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_SendLaunchRequestToServer([In] int hSession, [In] uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_TerminateRSApplication([In] int Pid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetSessionForRSApplicationPid([In] int Pid, out int phSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetSessionForRSApplicationWindow([In] uint hWindow, out int phSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_SendTrayNotification([In] ushort usDataSizeInBytes, [In] ref byte lpData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetSessionInfo_V2([In] int hSession, [Out] IntPtr ppICASession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_LaunchApplication_v2([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetReconnectSettings([In] int hSession, [Out] IntPtr ppReconnectSettings);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_LaunchApplicationViaConnectionLease([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetConnectionLeaseSessionInfo([In] int hSession, out uint pCount, [Out] IntPtr ppICACLSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_TerminateConnectionLeaseSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_GetSessionGUID(out uint pCount, [Out] IntPtr ppICASessions);

		/// <summary>
		/// The prefixed copy of LaunchApplicationWithLeaseLaunchFallback keeps the in/out hSession
		/// direction.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl6_LaunchApplicationWithLeaseLaunchFallback([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		/// <summary>
		/// Returns one ANSI string for one session handle, where GetSessionGUID returns a counted
		/// list. The out string is converted and its native buffer freed by the marshaller.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSessionGUIDById([In] int hSession, [MarshalAs(UnmanagedType.LPStr)] out string ppICASessionGUID);

		/// <summary>
		/// Takes only a session handle and returns nothing. It is paired with
		/// SnoozeConnectionStrengthIndicatorNotification further down, which also needs a snooze
		/// value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void DismissConnectionStrengthIndicatorNotification([In] int hSession);

		/// <summary>
		/// Starts the IConnectionCtrl7_ block. It repeats the IConnectionCtrl6_ list, then
		/// GetSessionGUIDById and DismissConnectionStrengthIndicatorNotification.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetConnectionID(out int pConnectionID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_SetConnectionCtrlAttributes([In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetConnectionCtrlAttributes(out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_DeleteConnectionCtrlAttribute([In] ref CCM_Name_Value_Pair pAttribute);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_LaunchApplication([In] uint count, [In] ref CCM_Name_Value_Pair pParams, out int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_LaunchPublishedApplication([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pAppName, [In][MarshalAs(UnmanagedType.LPStr)] string pArguments);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_EnumerateApplications(out uint pCount, [Out] IntPtr ppApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetApplicationInfo([In] int hApplication, [Out] IntPtr ppICAApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_TerminateApplication([In] int hApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_SetSessionAttributes([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetSessionAttributes([In] int hSession, out uint pCount, [Out] IntPtr ppAttributes);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_DeleteSessionAttribute([In] int hSession, [In] ref CCM_Name_Value_Pair pAttribute);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_EnumerateSessions(out uint pCount, [Out] IntPtr ppICASessions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetSessionInfo([In] int hSession, [Out] IntPtr ppICASession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_DisconnectSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_LogoffSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_DisconnectAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_LogoffAllSessions();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_FullScreenSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_SystrayIconMessage([In] int hApplication, [In] uint message, [In] uint XPos, [In] uint YPos);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetSecurityInfo([In] int hSession, out uint pDataSize, [Out] IntPtr ppSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_SetSecurityInfo([In] int hSession, [In] uint dataSize, [In] ref byte pSecurityData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_ForeGroundApplication([In] int hApplication);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetErrorMessageStringForCode([In] int hSession, [In] uint errorCode, [MarshalAs(UnmanagedType.LPStr)] out string ppErrorString);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetActiveSessionCount(out uint pCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_SendLaunchRequestToServer([In] int hSession, [In] uint size, [In] ref sbyte pRedirectInfo, out sbyte pbRedirected);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_EnumerateRSApplications(out uint pCount, [Out] IntPtr ppRSApplications);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_TerminateRSApplication([In] int Pid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetSessionForRSApplicationPid([In] int Pid, out int phSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetSessionForRSApplicationWindow([In] uint hWindow, out int phSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_SendTrayNotification([In] ushort usDataSizeInBytes, [In] ref byte lpData);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetSessionInfo_V2([In] int hSession, [Out] IntPtr ppICASession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_LaunchApplication_v2([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetReconnectSettings([In] int hSession, [Out] IntPtr ppReconnectSettings);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_LaunchApplicationViaConnectionLease([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetConnectionLeaseSessionInfo([In] int hSession, out uint pCount, [Out] IntPtr ppICACLSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_TerminateConnectionLeaseSession([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetSessionGUID(out uint pCount, [Out] IntPtr ppICASessions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_LaunchApplicationWithLeaseLaunchFallback([In] uint count, [In] ref CCM_Name_Value_Pair pParams, [In][Out] ref int hSession);

		/// <summary>
		/// The prefixed copy of GetSessionGUIDById, with the same out string marshalling.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_GetSessionGUIDById([In] int hSession, [MarshalAs(UnmanagedType.LPStr)] out string ppICASessionGUID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void IConnectionCtrl7_DismissConnectionStrengthIndicatorNotification([In] int hSession);

		/// <summary>
		/// dataSize is passed separately and is not derived from pData by the marshaller. pData
		/// reaches the callee as a null-terminated ANSI copy, so the caller must compute the size
		/// in the units the native side expects.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SendSimpleNotification([In] int hSession, [In] uint dataSize, [In][MarshalAs(UnmanagedType.LPStr)] string pData);

		/// <summary>
		/// Keyed by an int named ccmSessionId rather than hSession. The CCMIcaProfileStringOption
		/// value is passed as its underlying integer, and the result comes back as a marshalled
		/// ANSI string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetIcaProfileString([In] int ccmSessionId, [In] CCMIcaProfileStringOption option, [MarshalAs(UnmanagedType.LPStr)] out string ppString);

		/// <summary>
		/// The snooze value is handed over as ANSI text with no parsing or validation on the
		/// managed side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SnoozeConnectionStrengthIndicatorNotification([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pSnoozeValue);

		/// <summary>
		/// Uses the same count-plus-pointer output as the enumeration methods, keyed by
		/// ccmSessionId.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetConnectionStrengthReports([In] int ccmSessionId, out uint pCount, [Out] IntPtr ppData);

		/// <summary>
		/// Only a pointer is supplied, with no count or size. The callee writes a fixed structure
		/// whose layout is not declared here.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetAOLogServerData([In] int hSession, [Out] IntPtr ppAOLogServerData);

		/// <summary>
		/// pData has no [In] attribute, but a by-value string is marshalled in only by default. The
		/// string is therefore sent as ANSI and never copied back.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void InSessionReconnectNotifyError([In] int hSession, [MarshalAs(UnmanagedType.LPStr)] string pData);

		/// <summary>
		/// Combines a session handle with the count-plus-first-pair convention used by the launch
		/// methods. The session handle is passed in only and is not returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ReconnectApplication([In] int hSession, [In] uint count, [In] ref CCM_Name_Value_Pair pParams);

		/// <summary>
		/// The channel is named by an ANSI string. The payload is dataSize bytes starting at the
		/// ref byte, which for ref buffer[0] is the array's own memory for the duration of the
		/// call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SendChannelData([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, [In] uint dataSize, [In] ref byte pData);

		/// <summary>
		/// Returns a size for the named channel. A caller can use it to choose the buffer length
		/// passed to GetChannelData.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetChannelDataSize([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, out uint pDataSize);

		/// <summary>
		/// Returns a 32-bit type value for the named channel. Its meaning is not defined in this
		/// class.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetChannelDataType([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, out uint pDataType);

		/// <summary>
		/// pDataSize is [In][Out]. The caller's buffer length goes in and the callee's value comes
		/// back, so read it after the call. For a 256-byte buffer, pass 256 and the address of that
		/// buffer as pData; pData is by value, so only the buffer contents change.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetChannelData([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, [In][Out] ref uint pDataSize, [Out] IntPtr pData);

		/// <summary>
		/// Returns a channel count for the session, which bounds the numbers a caller would pass to
		/// GetChannelName.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetChannelCount([In] int hSession, out uint pCount);

		/// <summary>
		/// GetChannelName and GetChannelNumber take opposite inputs: a number in and a name out
		/// here, a name in and a number out below.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetChannelName([In] int hSession, [In] uint virtualChannelNumber, [MarshalAs(UnmanagedType.LPStr)] out string ppVirtualChannelName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetChannelNumber([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, out uint pVirtualChannelNumber);

		/// <summary>
		/// GetChannelFlags and SetChannelFlags exchange the flags as a raw uint. Any combining of
		/// bits is left to the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetChannelFlags([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, out uint pVirtualChannelFlags);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetChannelFlags([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, [In] uint virtualChannelFlags);

		/// <summary>
		/// The Global variants mirror GetChannelCount, GetChannelName and GetChannelNumber with the
		/// same parameter shapes, as a separate set of calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetGlobalChannelCount([In] int hSession, out uint pCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetGlobalChannelName([In] int hSession, [In] uint virtualChannelNumber, [MarshalAs(UnmanagedType.LPStr)] out string ppVirtualChannelName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetGlobalChannelNumber([In] int hSession, [In][MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, out uint pVirtualChannelNumber);

		/// <summary>
		/// GetMaxChannelCount, GetMaxChannelRead and GetMaxChannelWrite each write a single uint
		/// for the session and take no channel name.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetMaxChannelCount([In] int hSession, out uint pCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetMaxChannelRead([In] int hSession, out uint pCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetMaxChannelWrite([In] int hSession, out uint pCount);

		/// <summary>
		/// Reports its result in pSuccess as well as through the HRESULT. A caller has to check
		/// both: no exception, and the value written to pSuccess.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void CreateChannelPipe([In] int ccmSessionId, [In][MarshalAs(UnmanagedType.LPStr)] string pVirtualChannelName, [In][MarshalAs(UnmanagedType.LPStr)] string pPipeName, out uint pSuccess);

		/// <summary>
		/// The CCMSecurityOption enum is passed as its underlying integer. The setting comes back
		/// as a signed int, while the headless flags below use uint.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSecuritySettings([In] int ccmSessionId, [In] CCMSecurityOption secType, out int secSettings);

		/// <summary>
		/// Write counterpart of GetSecuritySettings, using the same ccmSessionId and option pair as
		/// the key.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetSecuritySettings([In] int ccmSessionId, [In] CCMSecurityOption secType, [In] int secSettings);

		/// <summary>
		/// The input state is exchanged as one signed byte rather than a bool. The same applies to
		/// KeyboardSetInputState and the two Mouse methods.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void KeyboardGetInputState([In] int hSession, out sbyte pEnabled);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void KeyboardSetInputState([In] int hSession, [In] sbyte enabled);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void MouseGetInputState([In] int hSession, out sbyte pEnabled);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void MouseSetInputState([In] int hSession, [In] sbyte enabled);

		/// <summary>
		/// Returns a byte count plus data written through the pointer it is given, matching
		/// GetSecurityInfo's shape.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void HeadlessGetInterface([In] int hSession, out uint pDataSize, [Out] IntPtr ppData);

		/// <summary>
		/// HeadlessGetSecurityFlags and HeadlessSetSecurityFlags exchange the flags as a raw uint
		/// keyed by session.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void HeadlessGetSecurityFlags([In] int hSession, out uint pSecurityFlags);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void HeadlessSetSecurityFlags([In] int hSession, [In] uint securityFlags);

		/// <summary>
		/// ScaleEnable, ScaleDisable, ScaleUp, ScaleDown, ScaleToFit and ScaleDialog take only the
		/// session handle. ScaleSize and ScalePercent also take explicit values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ScaleEnable([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ScaleDisable([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ScaleUp([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ScaleDown([In] int hSession);

		/// <summary>
		/// Width and height are unsigned 32-bit values. A negative int cast to uint arrives as a
		/// very large size, for example -1 as 4294967295.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ScaleSize([In] int hSession, [In] uint width, [In] uint height);

		/// <summary>
		/// The percentage is passed unchanged as a uint, with no range check on the managed side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ScalePercent([In] int hSession, [In] uint percent);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ScaleToFit([In] int hSession);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ScaleDialog([In] int hSession);

		/// <summary>
		/// The window handle is returned as a 32-bit int, not an IntPtr. Converting it back with
		/// new IntPtr(value) sign-extends negative values on 64-bit processes.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetEngineMainWindow([In] int hSession, out int pWindowHandle);

		/// <summary>
		/// The show value is a single signed byte. No bool marshalling is involved.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ShowWindow([In] int hSession, [In] sbyte show);

		/// <summary>
		/// Position, size and flags all travel as uint, so negative coordinates must be cast by the
		/// caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetWindowPosition([In] int hSession, [In] uint XPos, [In] uint YPos, [In] uint width, [In] uint height, [In] uint flags);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ResizeApp([In] int hSession, [In] uint width, [In] uint height);

		/// <summary>
		/// Three separate out values are written in one call: width, height and colour depth.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetDesktopInfo([In] int ccmSessionId, out uint pulWidth, out uint pulHeight, out uint pulColorDepth);

		/// <summary>
		/// singleMonitor is one signed byte. The mode data is dataSize bytes starting at the ref
		/// byte, and ref buffer[0] on an empty array throws before the call is made.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetResolution([In] int ccmSessionId, [In] sbyte singleMonitor, [In] uint dataSize, [In] ref byte pMode);

		/// <summary>
		/// wParam and lParam are fixed at 32 bits. bToChildOnly is a single signed byte.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void PostMessage([In] int hSession, [In] uint message, [In] uint wParam, [In] uint lParam, [In] sbyte bToChildOnly);

		/// <summary>
		/// pData is [In][Out] ref byte. With ref buffer[0] on a byte array, the callee reads and
		/// may write up to dataSize bytes of the array in place, so the array must hold at least
		/// dataSize bytes from that element.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetEngineData([In] int hSession, [In] uint dataType, [In] uint dataSize, [In][Out] ref byte pData);

		/// <summary>
		/// Input-only counterpart of GetEngineData, with the same dataType, dataSize and first-byte
		/// convention.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetEngineData([In] int hSession, [In] uint dataType, [In] uint dataSize, [In] ref byte pData);

		/// <summary>
		/// The new value is passed as a raw uint. Its meaning is not defined in this class.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetPlugInWindow([In] int hSession, [In] uint newPlugIn);

		/// <summary>
		/// Takes only a session handle and returns nothing, so completion is signalled only by the
		/// absence of an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ReleaseEngineEvents([In] int hSession);
	}
}
