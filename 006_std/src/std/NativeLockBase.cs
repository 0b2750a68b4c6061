/*
 * Native lock type marker; assigning one to another changes neither side.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct NativeLockBase
	{
		[SpecialName]
		public unsafe static void AssignFrom(NativeLockBase* pmnh, NativeLockBase* _Right)
		{
		}
	}
}
