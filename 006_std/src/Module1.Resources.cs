using System;
using System.Runtime.InteropServices;

/// <summary>This assembly's native helpers: the resource manager and the metadata type names.</summary>
internal static unsafe partial class Module1
{
    /// <summary>The resource manager of that id (0: the default one).</summary>
    internal static ResourceManagement.ResourceManager* GetResourceManager(int id)
    {
        return ResourceManagement.ResourceManager.GetInstance();
    }

    // The metadata type names, kept as native strings: Name, IsURL, Description, Stream.
    internal static readonly char* MetaDataName = (char*)Marshal.StringToHGlobalUni("Name");
    internal static readonly char* MetaDataIsUrl = (char*)Marshal.StringToHGlobalUni("IsURL");
    internal static readonly char* MetaDataDescription = (char*)Marshal.StringToHGlobalUni("Description");
    internal static readonly char* MetaDataStream = (char*)Marshal.StringToHGlobalUni("Stream");
}

namespace std
{
    /// <summary>A native string value (opaque, 28 bytes).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct NativeValueBlock
    {
    }
}
