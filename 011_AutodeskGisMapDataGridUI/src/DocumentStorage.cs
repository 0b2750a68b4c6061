using System;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Gis.Map.Platform;

namespace Autodesk.Gis.Map.DataGrid.UI
{
    /// <summary>What the data table palette keeps per document: its map, workspace and pickfirst watcher.</summary>
    class DocumentStorage : IDisposable
    {
        private readonly Document m_doc;

        public DocumentStorage(Document doc)
        {
            m_doc = doc;
            SelSetManager = new SelectionSetManager(doc);
        }

        public SelectionSetManager SelSetManager { get; }

        public Autodesk.AutoCAD.DatabaseServices.Database Database
        {
            get { return m_doc.Database; }
        }

        public AcMapMap Map
        {
            get { return AcMapMap.GetMap(m_doc.Database); }
        }

        public unsafe global::IGWS* Gws()
        {
            return global::IGWS.FromManaged(Map.GetGws());
        }

        /// <summary>Whether the extension the layer shows holds a join (an attribute relate).</summary>
        public bool HasExtensionWithJoin(DataViewLayer view)
        {
            XElement extension = Map.GetExtension(view.DataName.PrefixFeatureSource, view.ExtensionName);
            return extension != null && extension.Elements("AttributeRelate").Any();
        }

        public void Dispose()
        {
            SelSetManager.Dispose();
        }
    }
}
