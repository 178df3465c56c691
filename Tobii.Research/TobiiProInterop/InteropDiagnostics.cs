/*
 * Sequential native block for a diagnostics package request and result; IncludeImages is an int
 * flag, and Data, Capacity and Size are pointer-width IntPtrs.
 */
using System;
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropDiagnostics {
		internal int ImageCount;
		internal int Frequency;
		internal int IncludeImages;
		internal IntPtr Data;
		internal IntPtr Capacity;
		internal IntPtr Size;
	}
}
