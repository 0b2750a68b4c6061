/*
 * Native tuple type marker whose assignment operator has an empty body.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
	[MiscellaneousBits(64)]
	[NativeCppClass]
	[DebugInfoInPDB]
	internal struct NativeTupleBase
	{
		[SpecialName]
		public unsafe static void AssignFrom(NativeTupleBase* pmnh, NativeTupleBase* _Right)
		{
		}
	}
}
