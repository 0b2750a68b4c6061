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
    private IntPtr handle;

    /// <summary>The native object of a workspace (one per workspace, kept while the host runs).</summary>
    public static IGWS* FromManaged(Managed.IGWS gws)
    {
        return (IGWS*)GwsHandles.ToNative(gws);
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


public struct IGWSFeatureReport
{
}

public enum _EGwsFSAttributes
{
    eGWS_FSA_readOnly = 1,
}

public enum _EGwsSaveMode
{
    eGWS_SM_save,
    eGWS_SM_saveAs,
}

/// <summary>The feature sources of a workspace (handle to its managed collection).</summary>
public struct IGWSFeatureSourceCollection { private IntPtr handle; }

/// <summary>A feature source (handle to the managed source).</summary>
public struct IGWSFeatureSource { private IntPtr handle; }

/// <summary>A feature source as its implementation class.</summary>
public unsafe struct CGwsFeatureSourceExt
{
    private IntPtr handle;

    private Managed.IGWSFeatureSource Source
    {
        get { fixed (CGwsFeatureSourceExt* self = &this) return (Managed.IGWSFeatureSource)GwsHandles.ToManaged(self); }
    }

    public bool IsSupressEvents()
    {
        return false;
    }

    /// <summary>Whether the connection is recorded in the drawing (every source here comes from the drawing).</summary>
    public bool IsConnectionRecordedInCIPAnsi()
    {
        return true;
    }

    public void GetFeatureSourceSession(std.FeatureSourceSessionVector* sessions)
    {
        foreach (Managed.IGWSFeatureSourceSession session in Source.Sessions)
            sessions->Add((IGWSFeatureSourceSession*)GwsHandles.ToNative(session));
    }
}

/// <summary>A feature source session (handle to the managed session).</summary>
public unsafe struct IGWSFeatureSourceSession
{
    private IntPtr handle;

    public FdoIConnection* GetConnection()
    {
        fixed (IGWSFeatureSourceSession* self = &this)
            return FdoIConnection.FromManaged(((Managed.IGWSFeatureSourceSession)GwsHandles.ToManaged(self)).Connection);
    }
}

/// <summary>The layer sources of a workspace: the layers of its map (handle to the map).</summary>
public struct IGWSLayerSourceCollection { private IntPtr handle; }

/// <summary>A layer source (handle to the map's layer).</summary>
public struct IGWSLayerSource { private IntPtr handle; }

public unsafe struct CGwsLayerSourceExt
{
    private IntPtr handle;

    public bool IsLayerSourceReadOnly()
    {
        return false;
    }

    /// <summary>One session per layer source, querying its layer's class.</summary>
    public void GetLayerSourcSessions(std.LayerSourceSessionVector* sessions)
    {
        fixed (CGwsLayerSourceExt* self = &this)
            sessions->Add((IGWSLayerSourceSession*)self);
    }
}

/// <summary>A layer source session (the same handle as its layer source).</summary>
public unsafe struct IGWSLayerSourceSession
{
    private IntPtr handle;

    public IGWSQueryDefinition* GetQueryDefinition()
    {
        fixed (IGWSLayerSourceSession* self = &this)
            return (IGWSQueryDefinition*)self;
    }
}

/// <summary>The query of a layer source session: its layer's class, no filter, no ordering.</summary>
public unsafe struct IGWSQueryDefinition
{
    private IntPtr handle;

    public string GetQualifiedName()
    {
        fixed (IGWSQueryDefinition* self = &this)
            return ((OSGeo.MapGuide.MgLayerBase)GwsHandles.ToManaged(self)).FeatureClassName;
    }
}

public struct IGWSVersions { }
public struct IGWSEditSet { }
public struct IGWSLayerLoadHandler { }
public struct IGWSExtendedFeatureDescription { }
public struct IGWSEventHandled { }
public struct AbstractGWSEvents { }

namespace std
{
    /// <summary>A vector of session pointers (handle to a managed list), as the viewer fills and reads it.</summary>
    public unsafe struct FeatureSourceSessionVector
    {
        private IntPtr handle;

        public static FeatureSourceSessionVector* Create()
        {
            FeatureSourceSessionVector* vector = (FeatureSourceSessionVector*)Marshal.AllocHGlobal(sizeof(FeatureSourceSessionVector));
            vector->handle = GCHandle.ToIntPtr(GCHandle.Alloc(new List<IntPtr>()));
            return vector;
        }

        public static void Release(FeatureSourceSessionVector* vector)
        {
            GCHandle.FromIntPtr(vector->handle).Free();
            Marshal.FreeHGlobal((IntPtr)vector);
        }

        private List<IntPtr> Items
        {
            get { return (List<IntPtr>)GCHandle.FromIntPtr(handle).Target; }
        }

        public void Add(IGWSFeatureSourceSession* session) { Items.Add((IntPtr)session); }
        public int Count { get { return Items.Count; } }
        public IGWSFeatureSourceSession* this[int index] { get { return (IGWSFeatureSourceSession*)Items[index]; } }
    }

    public unsafe struct LayerSourceSessionVector
    {
        private IntPtr handle;

        public static LayerSourceSessionVector* Create()
        {
            LayerSourceSessionVector* vector = (LayerSourceSessionVector*)Marshal.AllocHGlobal(sizeof(LayerSourceSessionVector));
            vector->handle = GCHandle.ToIntPtr(GCHandle.Alloc(new List<IntPtr>()));
            return vector;
        }

        public static void Release(LayerSourceSessionVector* vector)
        {
            GCHandle.FromIntPtr(vector->handle).Free();
            Marshal.FreeHGlobal((IntPtr)vector);
        }

        private List<IntPtr> Items
        {
            get { return (List<IntPtr>)GCHandle.FromIntPtr(handle).Target; }
        }

        public void Add(IGWSLayerSourceSession* session) { Items.Add((IntPtr)session); }
        public int Count { get { return Items.Count; } }
        public IGWSLayerSourceSession* this[int index] { get { return (IGWSLayerSourceSession*)Items[index]; } }
    }
}

/// <summary>A coordinate system by its code (handle to the code; empty code, empty system).</summary>
public unsafe struct GWSCoordinateSystem
{
    private IntPtr handle;

    public static GWSCoordinateSystem* Create(string code)
    {
        GWSCoordinateSystem* native = (GWSCoordinateSystem*)Marshal.AllocHGlobal(sizeof(GWSCoordinateSystem));
        native->handle = GCHandle.ToIntPtr(GCHandle.Alloc(code ?? ""));
        return native;
    }

    public bool IsEmpty()
    {
        return Text().Length == 0;
    }

    public string Text()
    {
        return (string)GCHandle.FromIntPtr(handle).Target;
    }
}

/// <summary>A feature source, schema and class (handle to the three names).</summary>
public unsafe struct GWSQualifiedName
{
    private IntPtr handle;

    public static GWSQualifiedName* Create(string featureSource, string schema, string featureClass)
    {
        GWSQualifiedName* native = (GWSQualifiedName*)Marshal.AllocHGlobal(sizeof(GWSQualifiedName));
        native->handle = GCHandle.ToIntPtr(GCHandle.Alloc(new[] { featureSource, schema, featureClass }));
        return native;
    }

    public string FeatureSource()
    {
        return ((string[])GCHandle.FromIntPtr(handle).Target)[0];
    }
}
