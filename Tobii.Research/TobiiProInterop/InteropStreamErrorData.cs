/*
 * Sequential layout of a stream error record for marshaling; Message is read as a pointer to an
 * ANSI C string.
 */
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropStreamErrorData {
		internal long SystemTimeStamp;
		internal EventErrorType ErrorType;
		internal EventErrorSource ErrorSource;
		[MarshalAs(UnmanagedType.LPStr)]
		internal string Message;
	}
}
