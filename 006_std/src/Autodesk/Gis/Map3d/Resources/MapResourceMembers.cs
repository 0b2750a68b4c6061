using System;
using System.Collections;

namespace Autodesk.Gis.Map3d.Resources
{
    public partial class MapResourceManager
    {
        public unsafe IEnumerator GetEnumerator()
        {
            // The enumerator wraps the native enumeration of every resource, and each Current read
            // builds a new MapResource around the native item.
            return new MapResourceEnumerator(((ResourceManagement.ResourceManager*)m_pUnmgd)->EnumerateAllResources());
        }
    }

    /// <summary>A resource of the manager; its type is the type's URI.</summary>
    internal partial class MapResource
    {
        public unsafe string Uri { get { return m_pMR->GetUri(); } }
        public unsafe string Name { get { return m_pMR->GetName(); } }
        /// <summary>
        /// This is the layer base type URI followed by the type string, the same value
        /// UriMetaDataHandler stores as a resource's type.
        /// </summary>
        public unsafe string Type { get { return RdfUris.pmstrLayerBaseType + m_pMR->GetTypeString(); } }
        public unsafe string TypeString { get { return m_pMR->GetTypeString(); } }
        public unsafe bool IsUrl { get { return m_pMR->IsUrl(); } }
        public unsafe string Description { get { return m_pMR->GetDescription(); } }

        public unsafe string ToXml()
        {
            return m_pMR->ToXml();
        }

        internal unsafe ResourceManagement.IMapResource* Native
        {
            get { return m_pMR; }
        }
    }
}

internal partial class MapResourceEnumerator
{
    public virtual unsafe bool MoveNext()
    {
        return m_pEnum->MoveNext();
    }

    public virtual unsafe object Current
    {
        get { return new Autodesk.Gis.Map3d.Resources.MapResource(m_pEnum->Current()); }
    }
}
