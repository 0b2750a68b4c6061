// Stand-in for the MapGuide feature and resource services (OSGeo.MapGuide): the service classes are
// abstract here; the host GIS platform (AcMapServiceFactory) serves them over the drawing.
using System.Collections.Generic;

namespace OSGeo.MapGuide
{
    public enum MgServiceType
    {
        ResourceService,
        FeatureService,
    }

    public abstract class MgService
    {
    }

    public abstract class MgResourceService : MgService
    {
        /// <summary>The resource's XML document.</summary>
        public abstract MgByteReader GetResourceContent(MgResourceIdentifier resource);

        /// <summary>Adds or replaces a resource with its XML document.</summary>
        public abstract void SetResource(MgResourceIdentifier resource, MgByteReader content, MgByteReader header);

        /// <summary>The resources of a type below a folder: &lt;ResourceList&gt;&lt;ResourceDocument&gt;&lt;ResourceId&gt;…</summary>
        public abstract MgByteReader EnumerateResources(MgResourceIdentifier folder, int depth, string type);
    }

    public abstract class MgFeatureService : MgService
    {
        public abstract MgSpatialContextReader GetSpatialContexts(MgResourceIdentifier resource, bool activeOnly);

        public abstract MgStringCollection GetSchemas(MgResourceIdentifier resource);

        /// <summary>The class names of a schema.</summary>
        public abstract MgStringCollection GetClasses(MgResourceIdentifier resource, string schemaName);

        /// <summary>The features of a class ("schema:class" or a class name) with the chosen properties.</summary>
        public abstract MgFeatureReader SelectFeatures(MgResourceIdentifier resource, string className, MgFeatureQueryOptions options);
    }

    public class MgStringCollection
    {
        private readonly List<string> items;

        public MgStringCollection(IEnumerable<string> items)
        {
            this.items = new List<string>(items);
        }

        public int GetCount()
        {
            return items.Count;
        }

        public string GetItem(int index)
        {
            return items[index];
        }
    }

    public class MgByteSource
    {
        private readonly byte[] bytes;
        private readonly int length;

        public MgByteSource(byte[] bytes, int length)
        {
            this.bytes = bytes;
            this.length = length;
        }

        public MgByteReader GetReader()
        {
            return new MgByteReader(System.Text.Encoding.UTF8.GetString(bytes, 0, length));
        }
    }

    public class MgByteReader
    {
        private readonly string content;

        public MgByteReader(string content)
        {
            this.content = content;
        }

        public override string ToString()
        {
            return content;
        }
    }

    /// <summary>Spatial contexts as (name, coordinate system name, WKT).</summary>
    public class MgSpatialContextReader
    {
        private readonly List<string[]> contexts;
        private int index = -1;

        public MgSpatialContextReader(List<string[]> contexts)
        {
            this.contexts = contexts;
        }

        public bool ReadNext()
        {
            return ++index < contexts.Count;
        }

        public string GetName()
        {
            return contexts[index][0];
        }

        public string GetCoordinateSystem()
        {
            return contexts[index][1];
        }

        public string GetCoordinateSystemWkt()
        {
            return contexts[index][2];
        }
    }

    public class MgFeatureQueryOptions
    {
        public List<string> Properties { get; } = new List<string>();
        public string Filter { get; private set; }

        public void AddFeatureProperty(string name)
        {
            Properties.Add(name);
        }

        public void SetFilter(string filter)
        {
            Filter = filter;
        }
    }

    public abstract class MgFeatureReader
    {
        public abstract bool ReadNext();
        public abstract bool IsNull(string name);
        /// <summary>The value as text (numbers in invariant culture, geometry as WKT).</summary>
        public abstract string GetString(string name);
        public abstract MgClassDefinition GetClassDefinition();
        public abstract void Close();
    }
}
