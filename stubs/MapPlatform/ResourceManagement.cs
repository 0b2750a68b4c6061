// Stand-in for the platform's native resource manager (ResourceManagement): the drawing's resources
// (Library://<source>.FeatureSource, Library://<layer>.LayerDefinition) as native structs holding a
// handle to a managed record; their data items, revision numbers and the listeners told of updates;
// and the map-definition objects the resources expose (MdfModel's feature source, parameters,
// extensions, layer definition; strings as std.WideString).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace std
{
    /// <summary>A native wide string: a pointer to its characters.</summary>
    public unsafe struct WideString
    {
        private IntPtr chars;

        public static WideString* Create(string text)
        {
            WideString* native = (WideString*)Marshal.AllocHGlobal(sizeof(WideString));
            native->chars = Marshal.StringToHGlobalUni(text ?? "");
            return native;
        }

        public char* Data()
        {
            return (char*)chars;
        }
    }
}

namespace ResourceManagement
{
    public enum RMStatus
    {
        Success,
        InvalidArgument,
        NotFound,
    }

    /// <summary>A resource of the drawing as the resource manager keeps it.</summary>
    public class ResourceRecord
    {
        internal ResourceRecord(string uri, string name, string type, XElement definition, object source)
        {
            Uri = uri;
            Name = name;
            TypeString = type;
            Definition = definition;
            Source = source;
        }

        public string Uri { get; }
        public string Name { get; }
        public string TypeString { get; }
        public XElement Definition { get; internal set; }
        public object Source { get; internal set; }
        public short Revision { get; internal set; }
        public double Opacity { get; set; } = 1;
        /// <summary>Data items by name: their type and bytes.</summary>
        public Dictionary<string, KeyValuePair<string, byte[]>> Data { get; } = new Dictionary<string, KeyValuePair<string, byte[]>>();
    }

    /// <summary>What a listener object gets told (the object behind an IRMEventListener's handle).</summary>
    public interface IRMEventSink
    {
        unsafe void OnResourceToBeUpdated(RMEventArgs* args);
        unsafe void OnResourceUpdated(RMEventArgs* args);
    }

    /// <summary>A listener: a handle at its start to the object it tells.</summary>
    public unsafe struct IRMEventListener
    {
        private IntPtr handle;

        public static void Attach(IRMEventListener* listener, IRMEventSink sink)
        {
            listener->handle = GCHandle.ToIntPtr(GCHandle.Alloc(sink));
        }

        internal IRMEventSink Sink
        {
            get { return (IRMEventSink)GCHandle.FromIntPtr(handle).Target; }
        }
    }

    public unsafe struct RMEventArgs
    {
        private IntPtr uri;

        internal static RMEventArgs* Create(string resourceUri)
        {
            RMEventArgs* native = (RMEventArgs*)Marshal.AllocHGlobal(sizeof(RMEventArgs));
            native->uri = Marshal.StringToHGlobalUni(resourceUri);
            return native;
        }

        internal static void Release(RMEventArgs* args)
        {
            Marshal.FreeHGlobal(args->uri);
            Marshal.FreeHGlobal((IntPtr)args);
        }

        public string GetUri()
        {
            return Marshal.PtrToStringUni(uri);
        }
    }

    /// <summary>Walks the resources (handle to the list of their native objects).</summary>
    public unsafe struct NativeEnumerator
    {
        private IntPtr handle;
        private int index;

        internal static NativeEnumerator* Create(List<IntPtr> resources)
        {
            NativeEnumerator* native = (NativeEnumerator*)Marshal.AllocHGlobal(sizeof(NativeEnumerator));
            native->handle = GCHandle.ToIntPtr(GCHandle.Alloc(resources));
            native->index = -1;
            return native;
        }

        public bool MoveNext()
        {
            return ++index < ((List<IntPtr>)GCHandle.FromIntPtr(handle).Target).Count;
        }

        public IMapResource* Current()
        {
            return (IMapResource*)((List<IntPtr>)GCHandle.FromIntPtr(handle).Target)[index];
        }
    }

    public unsafe struct ResourceManager
    {
        private static ResourceManager* instance;
        private static readonly Dictionary<string, ResourceRecord> records = new Dictionary<string, ResourceRecord>();
        private static readonly List<IntPtr> listeners = new List<IntPtr>();
        private IntPtr unused;

        public static ResourceManager* GetInstance()
        {
            if (instance == null)
                instance = (ResourceManager*)Marshal.AllocHGlobal(sizeof(ResourceManager));
            return instance;
        }

        public void AddResourceEventListener(IRMEventListener* listener)
        {
            if (!listeners.Contains((IntPtr)listener))
                listeners.Add((IntPtr)listener);
        }

        public void RemoveResourceEventListener(IRMEventListener* listener)
        {
            listeners.Remove((IntPtr)listener);
        }

        /// <summary>The working drawing's resources: its feature sources, then its layers.</summary>
        private static List<ResourceRecord> Resources()
        {
            Database database = HostApplicationServices.WorkingDatabase;
            List<ResourceRecord> resources = new List<ResourceRecord>();
            foreach (DrawingFeatureSource source in database.FeatureSources)
            {
                resources.Add(Record("Library://" + source.Name + ".FeatureSource", source.Name, "FeatureSource", source,
                    new XElement("FeatureSource", new XElement("Provider", source.Provider), new XElement("ConnectionString", source.Connection), source.Element.Elements("Extension"))));
            }
            foreach (DrawingLayer layer in database.Layers)
            {
                resources.Add(Record("Library://" + layer.Name + ".LayerDefinition", layer.Name, "LayerDefinition", layer,
                    new XElement("LayerDefinition", new XElement("ResourceId", "Library://" + layer.FeatureSource + ".FeatureSource"), new XElement("FeatureName", layer.FeatureClass))));
            }
            return resources;
        }

        private static ResourceRecord Record(string uri, string name, string type, object source, XElement definition)
        {
            ResourceRecord record;
            if (!records.TryGetValue(uri, out record))
                records[uri] = record = new ResourceRecord(uri, name, type, definition, source);
            record.Definition = definition;
            record.Source = source;
            return record;
        }

        public NativeEnumerator* EnumerateAllResources()
        {
            return NativeEnumerator.Create(Resources().Select(r => (IntPtr)GwsHandles.ToNative(r)).ToList());
        }

        /// <summary>The resource of that URI, or null.</summary>
        public IMapResource* GetResource(string uri)
        {
            return (IMapResource*)GwsHandles.ToNative(Resources().FirstOrDefault(r => r.Uri == uri));
        }

        /// <summary>Writes a data item of a resource; the listeners hear it before and after, and its revision goes up.</summary>
        public RMStatus SetResourceData(string uri, string name, string type, byte[] data)
        {
            ResourceRecord record = Resources().FirstOrDefault(r => r.Uri == uri);
            if (record == null)
                return RMStatus.NotFound;
            RMEventArgs* args = RMEventArgs.Create(uri);
            foreach (IntPtr listener in listeners.ToArray())
                ((IRMEventListener*)listener)->Sink.OnResourceToBeUpdated(args);
            record.Data[name] = new KeyValuePair<string, byte[]>(type, data);
            record.Revision++;
            foreach (IntPtr listener in listeners.ToArray())
                ((IRMEventListener*)listener)->Sink.OnResourceUpdated(args);
            RMEventArgs.Release(args);
            return RMStatus.Success;
        }
    }

    /// <summary>A resource (handle to its record); the other resource structs share this layout.</summary>
    public unsafe struct IMapResource
    {
        private IntPtr handle;

        internal ResourceRecord Record
        {
            get { fixed (IMapResource* self = &this) return (ResourceRecord)GwsHandles.ToManaged(self); }
        }

        public string GetUri() { return Record.Uri; }
        public string GetName() { return Record.Name; }
        public string GetTypeString() { return Record.TypeString; }
        public string GetDescription() { return Record.TypeString + " " + Record.Name; }
        public bool IsUrl() { return false; }
        public string ToXml() { return Record.Definition.ToString(); }
        public short GetRevNumber() { return Record.Revision; }
    }

    public unsafe struct MapResource
    {
        private IntPtr handle;

        public short GetRevNumber()
        {
            fixed (MapResource* self = &this) return ((IMapResource*)self)->GetRevNumber();
        }
    }

    public unsafe struct FeatureSourceResource
    {
        private IntPtr handle;

        public MdfModel.FeatureSource* GetFeatureSource()
        {
            fixed (FeatureSourceResource* self = &this) return (MdfModel.FeatureSource*)self;
        }
    }

    public unsafe struct LayerDefinitionResource
    {
        private IntPtr handle;

        public MdfModel.LayerDefinition* GetLayerDefinition()
        {
            fixed (LayerDefinitionResource* self = &this) return (MdfModel.LayerDefinition*)self;
        }
    }

    public struct OpaqueStreamResource
    {
        private IntPtr handle;
    }
}

/// <summary>The map-definition objects the resources expose.</summary>
public static unsafe partial class MdfModel
{
    private static ResourceManagement.ResourceRecord Record(void* native)
    {
        return (ResourceManagement.ResourceRecord)GwsHandles.ToManaged(native);
    }

    public struct FeatureSource
    {
        private IntPtr handle;

        private DrawingFeatureSource Source
        {
            get { fixed (FeatureSource* self = &this) return (DrawingFeatureSource)Record(self).Source; }
        }

        public std.WideString* GetProvider() { return std.WideString.Create(Source.Provider); }
        /// <summary>
        /// Both return an empty string whatever the drawing's source holds, whereas MdfModel's
        /// FeatureSource gives the long transaction name and configuration document read from the
        /// feature source document.
        /// </summary>
        public std.WideString* GetLongTransactionName() { return std.WideString.Create(""); }
        public std.WideString* GetConfigurationDocument() { return std.WideString.Create(""); }

        /// <summary>The connection string's parameters.</summary>
        public NameStringPairCollection* GetParameters()
        {
            return (NameStringPairCollection*)GwsHandles.ToNative(Source.Connection.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2)).Select(p => new KeyValuePair<string, string>(p[0].Trim(), p.Length > 1 ? p[1].Trim() : "")).ToList());
        }

        public ExtensionCollection* GetExtensions()
        {
            return (ExtensionCollection*)GwsHandles.ToNative(Source.Element.Elements("Extension").ToList());
        }

        /// <summary>
        /// This stub always gives an empty collection, whereas MdfModel's FeatureSource gives the
        /// supplemental spatial contexts listed in its document.
        /// </summary>
        public SupplementalSpatialContextInfoCollection* GetSpatialContextInfos()
        {
            return (SupplementalSpatialContextInfoCollection*)GwsHandles.ToNative(new List<KeyValuePair<string, string>>());
        }
    }

    public struct NameStringPairCollection
    {
        private IntPtr handle;

        private List<KeyValuePair<string, string>> Pairs
        {
            get { fixed (NameStringPairCollection* self = &this) return (List<KeyValuePair<string, string>>)GwsHandles.ToManaged(self); }
        }

        public int GetCount() { return Pairs.Count; }
        public NameStringPair* GetAt(int index) { return (NameStringPair*)GwsHandles.ToNative(Pairs[index]); }
    }

    public struct NameStringPair
    {
        private IntPtr handle;

        private KeyValuePair<string, string> Pair
        {
            get { fixed (NameStringPair* self = &this) return (KeyValuePair<string, string>)GwsHandles.ToManaged(self); }
        }

        public std.WideString* GetName() { return std.WideString.Create(Pair.Key); }
        public std.WideString* GetValue() { return std.WideString.Create(Pair.Value); }
    }

    public struct ExtensionCollection
    {
        private IntPtr handle;

        private List<XElement> Extensions
        {
            get { fixed (ExtensionCollection* self = &this) return (List<XElement>)GwsHandles.ToManaged(self); }
        }

        public int GetCount() { return Extensions.Count; }
        public Extension* GetAt(int index) { return (Extension*)ToNative(Extensions[index]); }
    }

    public partial struct Extension
    {
        public std.WideString* GetName()
        {
            fixed (Extension* self = &this) return std.WideString.Create((string)FromNative(self).Element("Name"));
        }

        public std.WideString* GetFeatureClass()
        {
            fixed (Extension* self = &this) return std.WideString.Create((string)FromNative(self).Element("FeatureClass"));
        }
    }

    public struct SupplementalSpatialContextInfoCollection
    {
        private IntPtr handle;

        private List<KeyValuePair<string, string>> Infos
        {
            get { fixed (SupplementalSpatialContextInfoCollection* self = &this) return (List<KeyValuePair<string, string>>)GwsHandles.ToManaged(self); }
        }

        public int GetCount() { return Infos.Count; }
        public SupplementalSpatialContextInfo* GetAt(int index) { return (SupplementalSpatialContextInfo*)GwsHandles.ToNative(Infos[index]); }
    }

    public struct SupplementalSpatialContextInfo
    {
        private IntPtr handle;

        private KeyValuePair<string, string> Info
        {
            get { fixed (SupplementalSpatialContextInfo* self = &this) return (KeyValuePair<string, string>)GwsHandles.ToManaged(self); }
        }

        public std.WideString* GetName() { return std.WideString.Create(Info.Key); }
        public std.WideString* GetCoordinateSystemWkt() { return std.WideString.Create(Info.Value); }
    }

    /// <summary>A layer definition: its feature source and opacity (kept in the resource's record).</summary>
    public struct LayerDefinition
    {
        private IntPtr handle;

        private ResourceManagement.ResourceRecord Layer
        {
            get { fixed (LayerDefinition* self = &this) return Record(self); }
        }

        public std.WideString* GetResourceID() { return std.WideString.Create("Library://" + ((DrawingLayer)Layer.Source).FeatureSource + ".FeatureSource"); }
        public double GetOpacity() { return Layer.Opacity; }
        public void SetOpacity(double opacity) { Layer.Opacity = opacity; }
    }
}
