// Stand-in for the GIS platform's native geospatial workspace types (global namespace) that
// decompiled product code handles through pointers: each object carries a handle to the managed
// object of stubs/MapPlatform (Autodesk.Gis.Map.GeospatialManager); the others are opaque.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Managed = Autodesk.Gis.Map.GeospatialManager;

public enum _EGwsLSAttributes
{
    eGWS_LSA_isVisible = 1,
    eGWS_LSA_isSelectable = 2,
    eGWS_LSA_joins = 4,
    eGWS_LSA_disableTracking = 8,
}

public unsafe struct IGWS
{
    private static readonly Dictionary<Managed.IGWS, IntPtr> natives = new Dictionary<Managed.IGWS, IntPtr>();
    private IntPtr handle;

    /// <summary>The native object of a workspace (one per workspace, kept while the host runs).</summary>
    public static IGWS* FromManaged(Managed.IGWS gws)
    {
        IntPtr native;
        lock (natives)
        {
            if (!natives.TryGetValue(gws, out native))
            {
                native = Marshal.AllocHGlobal(sizeof(IGWS));
                ((IGWS*)native)->handle = GCHandle.ToIntPtr(GCHandle.Alloc(gws));
                natives[gws] = native;
            }
        }
        return (IGWS*)native;
    }

    public Managed.IGWS Managed
    {
        get { return (Managed.IGWS)GCHandle.FromIntPtr(handle).Target; }
    }
}

/// <summary>A feature; an IGWSFeature* may point at it as well.</summary>
public unsafe struct IGWSMutableFeature
{
    private IntPtr handle;

    public static IGWSMutableFeature* Create(Managed.IGWSFeature feature)
    {
        IGWSMutableFeature* native = (IGWSMutableFeature*)Marshal.AllocHGlobal(sizeof(IGWSMutableFeature));
        native->handle = GCHandle.ToIntPtr(GCHandle.Alloc(feature));
        return native;
    }

    public static void Release(IGWSMutableFeature* feature)
    {
        if (feature == null)
            return;
        GCHandle.FromIntPtr(feature->handle).Free();
        Marshal.FreeHGlobal((IntPtr)feature);
    }

    public Managed.IGWSFeature Feature
    {
        get { return (Managed.IGWSFeature)GCHandle.FromIntPtr(handle).Target; }
    }
}

public struct IGWSFeature
{
    private IntPtr handle;

    public Managed.IGWSFeature Feature
    {
        get { return (Managed.IGWSFeature)GCHandle.FromIntPtr(handle).Target; }
    }
}

public struct IGWSObject
{
}

public struct IGWSFeatureIterator
{
}

public struct IGWSLayerSource
{
}

public struct IGWSFeatureReport
{
}
