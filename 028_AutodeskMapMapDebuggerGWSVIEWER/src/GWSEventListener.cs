using System.Runtime.InteropServices;

/// <summary>
/// The viewer's GWS event listener, laid out as its handlers read it: +0 the handle of its managed
/// sink, +4 the control slot, +8 the root node, +12/+16/+20/+24/+28 the group roots (feature
/// sources, layer sources, features, versions, workspace), +32 the workspace.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GWSEventListener
{
    internal int sink;
    internal ub control;
    public uc root;
    internal uc featureSources;
    internal uc layerSources;
    internal uc features;
    internal uc versions;
    internal uc workspace;
    internal int gws;
}

/// <summary>A control slot: a GCHandle kept as a 32-bit value.</summary>
public struct ub
{
    public int handle;
}

/// <summary>A tree node slot: a GCHandle kept as a 32-bit value.</summary>
public struct uc
{
    public int handle;
}
