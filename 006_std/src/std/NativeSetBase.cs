/*
 * Native set type marker with a no-op assignment operator.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
	[NativeCppClass]
	[DebugInfoInPDB]
	[MiscellaneousBits(64)]
	internal struct NativeSetBase
	{
		[SpecialName]
		public unsafe static void AssignFrom(NativeSetBase* pmnh, NativeSetBase* _Right)
		{
		}
	}
}
