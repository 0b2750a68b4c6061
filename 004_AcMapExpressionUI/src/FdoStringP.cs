/*
 * Native 12-byte value type whose copy and release operations are forwarded to Module1 through the
 * pointers they receive.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct FdoStringP
{
    [SpecialName]
    public unsafe static void CopyFrom(FdoStringP* target, FdoStringP* source)
    {
        Module1.cff(target, source);
    }

    [SpecialName]
    public unsafe static void Release(FdoStringP* target)
    {
        Module1.cfg(target);
    }
}
