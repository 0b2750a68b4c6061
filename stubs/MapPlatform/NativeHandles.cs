// Native handles of the platform's managed objects, for the native structs of the stand-ins: one
// per object (a pointer-sized block holding a GCHandle), kept while the host runs.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>The native handle of a managed object, and back.</summary>
public static unsafe class GwsHandles
{
    private static readonly Dictionary<object, IntPtr> natives = new Dictionary<object, IntPtr>();

    public static void* ToNative(object managed)
    {
        if (managed == null)
            return null;
        IntPtr native;
        lock (natives)
        {
            if (!natives.TryGetValue(managed, out native))
            {
                native = Marshal.AllocHGlobal(IntPtr.Size);
                *(IntPtr*)native = GCHandle.ToIntPtr(GCHandle.Alloc(managed));
                natives[managed] = native;
            }
        }
        return (void*)native;
    }

    public static object ToManaged(void* native)
    {
        return native == null ? null : GCHandle.FromIntPtr(*(IntPtr*)native).Target;
    }
}

