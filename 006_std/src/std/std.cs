/*
 * Native struct layouts whose assignment and destruction go through Module1 helpers: the 28-byte
 * value block uses cvd to assign and cve to destroy, and the ref block assigns through cvg. The
 * node ref assigns through PassThroughNodeRef, which returns the destination untouched, and the
 * empty class assigns nothing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using ResourceManagement;
using Redland;

namespace std
{
	[UnsafeValueType]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	internal struct NativeValueBlock
	{
		[SpecialName]
		public unsafe static void AssignFrom(NativeValueBlock* pmnh, NativeValueBlock* _Right)
		{
			Module1.cvd(pmnh, _Right);
		}

		/// <summary>
		/// Destruction is left entirely to Module1.cve, which receives the block's address.
		/// </summary>
		[SpecialName]
		public unsafe static void Destroy(NativeValueBlock* pmnh)
		{
			Module1.cve(pmnh);
		}
	}

	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct NativeNodeRef
	{
		[SpecialName]
		public unsafe static void AssignFrom(NativeNodeRef* pmnh, NativeNodeRef* _Right)
		{
			Module1.PassThroughNodeRef(pmnh, _Right);
		}
	}

	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct NativeRefBlock
	{
		[SpecialName]
		public unsafe static void AssignFrom(NativeRefBlock* pmnh, NativeRefBlock* _Right)
		{
			Module1.cvg(pmnh, _Right);
		}
	}

	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct NativeEmptyClass
	{
		[SpecialName]
		public unsafe static void AssignFrom(NativeEmptyClass* pmnh, NativeEmptyClass* _Right)
		{
		}
	}
}
