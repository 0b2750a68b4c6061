// Stand-in for the MapGuide map model (OSGeo.MapGuide): resource identifiers and the layers of a map.
using System.Collections;
using System.Collections.Generic;

namespace OSGeo.MapGuide
{
    /// <summary>A resource path such as Library://Folder/Name.FeatureSource.</summary>
    public class MgResourceIdentifier
    {
        /// <summary>
        /// This stub does not check the string's form, whereas MapGuide's identifier rejects a
        /// malformed resource path.
        /// </summary>
        public MgResourceIdentifier(string resource)
        {
            Resource = resource;
            string last = resource.Substring(resource.LastIndexOf('/') + 1);
            int dot = last.LastIndexOf('.');
            Name = dot < 0 ? last : last.Substring(0, dot);
        }

        public string Resource { get; }
        public string Name { get; }

        public override string ToString()
        {
            return Resource;
        }
    }

    public class MgLayerBase
    {
        private string name;

        public MgLayerBase(string name, string featureSourceId, string featureClassName)
        {
            this.name = name;
            FeatureSourceId = featureSourceId;
            FeatureClassName = featureClassName;
        }

        public virtual string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string FeatureSourceId { get; }
        /// <summary>"schema:class".</summary>
        public string FeatureClassName { get; }
        public MgLayerGroup Group { get; set; }
        public bool Visible { get; set; } = true;
        public bool Selectable { get; set; } = true;

        public string GetFeatureSourceId()
        {
            return FeatureSourceId;
        }

        /// <summary>The layer's features with the chosen properties; served by the map that holds the layer.</summary>
        public virtual MgFeatureReader SelectFeatures(MgFeatureQueryOptions options)
        {
            // The base stub always throws, so only a subclass that overrides this can return
            // features, whereas MapGuide's layer queries its own feature source.
            throw new System.NotSupportedException("The layer " + Name + " is not in a map.");
        }
    }

    public class MgLayerCollection : IEnumerable<MgLayerBase>
    {
        private readonly List<MgLayerBase> layers;

        public MgLayerCollection(IEnumerable<MgLayerBase> layers)
        {
            this.layers = new List<MgLayerBase>(layers);
        }

        public int Count
        {
            get { return layers.Count; }
        }

        public bool Contains(string name)
        {
            return layers.Exists(l => l.Name == name);
        }

        public MgLayerBase GetItem(string name)
        {
            return layers.Find(l => l.Name == name);
        }

        public int IndexOf(MgLayerBase layer)
        {
            return layers.IndexOf(layer);
        }

        public IEnumerator<MgLayerBase> GetEnumerator()
        {
            return layers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A map: its layers.</summary>
    public abstract class MgMapBase
    {
        public abstract MgLayerCollection GetLayers();
    }

    public class MgLayerGroup
    {
        public MgLayerGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
