/*
 * Delegate types that native code calls back through, all with the Cdecl calling convention so the
 * stack is cleaned up the way the native side expects. The stream callbacks share one shape, a
 * data pointer plus the user data.
 */
using System;
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	/// <summary>
	/// Stream callbacks get a pointer to the native struct, valid only during the call, and the
	/// user data given when subscribing.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProGazeDataCallback(IntPtr data, IntPtr userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProEyeOpennessDataCallback(IntPtr data, IntPtr userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProUserPositionGuideCallback(IntPtr data, IntPtr userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProTimeSyncDataCallback(IntPtr data, IntPtr userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProExternalSignalReceivedCallback(IntPtr data, IntPtr userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProEyeImageCallback(IntPtr data, IntPtr userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProEyeImageRawCallback(IntPtr data, IntPtr userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProNotificationCallback(IntPtr data, IntPtr userData);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProEventErrorCallback(IntPtr data, IntPtr userData);

	/// <summary>
	/// The log callback gets its values directly rather than through a struct pointer. It takes no
	/// user data, and its message is marshaled from an ANSI C string.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void TobiiProLogCallback(long systemTimeStamp, LogSource logSource, LogLevel logLevel, [MarshalAs(UnmanagedType.LPStr)] string message);
}
