// Stand-in for the MapGuide map model (OSGeo.MapGuide): resource identifiers and the layers of a map.
using System.Collections;
using System.Collections.Generic;

namespace OSGeo.MapGuide
{
    /// <summary>A resource path such as Library://Folder/Name.FeatureSource.</summary>
    public class MgResourceIdentifier
    {
        public MgResourceIdentifier(string resource)
        {
            Resource = resource;
            string last = resource.Substring(resource.LastIndexOf('/') + 1);
            int dot = last.LastIndexOf('.');
            Name = dot < 0 ? last : last.Substring(0, dot);
        }

        public string Resource { get; }
        public string Name { get; }
    }

    public class MgLayerBase
    {
        public MgLayerBase(string name, string featureSourceId, string featureClassName)
        {
            Name = name;
            FeatureSourceId = featureSourceId;
            FeatureClassName = featureClassName;
        }

        public string Name { get; }
        public string FeatureSourceId { get; }
        /// <summary>"schema:class".</summary>
        public string FeatureClassName { get; }

        public string GetFeatureSourceId()
        {
            return FeatureSourceId;
        }

        /// <summary>The layer's features with the chosen properties; served by the map that holds the layer.</summary>
        public virtual MgFeatureReader SelectFeatures(MgFeatureQueryOptions options)
        {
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

        public IEnumerator<MgLayerBase> GetEnumerator()
        {
            return layers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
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
