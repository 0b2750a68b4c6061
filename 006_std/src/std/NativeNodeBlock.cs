/*
 * A 32-byte native block whose assignment hands both pointers, reinterpreted as NodeBuffer, to
 * Module1.boh.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	[NativeCppClass]
	internal struct NativeNodeBlock
	{
		[SpecialName]
		public unsafe static void AssignFrom(NativeNodeBlock* pmnh, NativeNodeBlock* _Right)
		{
			Module1.boh((NodeBuffer*)pmnh, (NodeBuffer*)_Right);
		}
	}
}
