/*
 * Native trait type marker; assignment between two instances does nothing.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
	[NativeCppClass]
	[DebugInfoInPDB]
	[MiscellaneousBits(64)]
	internal struct NativeTraitBase
	{
		[SpecialName]
		public unsafe static void AssignFrom(NativeTraitBase* pmnh, NativeTraitBase* _Right)
		{
		}
	}
}
