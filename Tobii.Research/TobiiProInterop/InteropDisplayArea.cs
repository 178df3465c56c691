/*
 * Pins each of fourteen floats to an explicit byte offset in 4-byte steps, so the struct is 56
 * bytes: four corners' X, Y and Z triples, with Height at 24 after the bottom corners and Width
 * last at 52. For example, TopLeftZ sits at 9 × 4 = 36. Reordering the fields in source changes
 * nothing, but changing an offset does.
 */
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	[StructLayout(LayoutKind.Explicit)]
	internal struct InteropDisplayArea {
		[FieldOffset(0)]
		internal float BottomLeftX;
		[FieldOffset(4)]
		internal float BottomLeftY;
		[FieldOffset(8)]
		internal float BottomLeftZ;
		[FieldOffset(12)]
		internal float BottomRightX;
		[FieldOffset(16)]
		internal float BottomRightY;
		[FieldOffset(20)]
		internal float BottomRightZ;
		[FieldOffset(24)]
		internal float Height;
		[FieldOffset(28)]
		internal float TopLeftX;
		[FieldOffset(32)]
		internal float TopLeftY;
		[FieldOffset(36)]
		internal float TopLeftZ;
		[FieldOffset(40)]
		internal float TopRightX;
		[FieldOffset(44)]
		internal float TopRightY;
		[FieldOffset(48)]
		internal float TopRightZ;
		[FieldOffset(52)]
		internal float Width;
	}
}
