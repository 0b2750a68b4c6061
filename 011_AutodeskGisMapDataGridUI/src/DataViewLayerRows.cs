using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Gws = Autodesk.Gis.Map.GeospatialManager;

namespace Autodesk.Gis.Map.DataGrid.UI
{
    /// <summary>
    /// The rows of a layer: the features of its class (or of the class its extension extends), the
    /// drawing entities that show them, their highlight and the zoom to their geometry.
    /// </summary>
    partial class DataViewLayer
    {
        private IntPtr m_layerNameBuffer;

        /// <summary>Reading the layer's rows also names the layer, which the workspace events are matched against.</summary>
        protected override string GetQueryClass()
        {
            LayerDataName name = (LayerDataName)DataName;
            m_layerName = name.DisplayName;
            XElement extension = Storage.Map.GetExtension(name.FeatureSource, ExtensionName);
            return extension != null ? (string)extension.Element("FeatureClass") : name.Schema + ":" + name.DataTable;
        }

        /// <summary>The layer's class if it is an extension of the feature source, else "".</summary>
        public string ExtensionName
        {
            get
            {
                DataTableDataName name = (DataTableDataName)DataName;
                return Storage.Map.GetExtension(name.FeatureSource, name.DataTable) != null ? name.DataTable : string.Empty;
            }
        }

        protected unsafe char* GetLayerName()
        {
            if (IntPtr.Zero == m_layerNameBuffer)
            {
                m_layerNameBuffer = Marshal.StringToHGlobalUni(m_layerName);
            }
            return (char*)m_layerNameBuffer;
        }

        private void DisposeLayerClass()
        {
            Storage.SelSetManager.PickfirstChanged -= SelectionSetManager_PickfirstChanged;
            DestroyIterator();
            if (IntPtr.Zero != m_layerNameBuffer)
            {
                Marshal.FreeHGlobal(m_layerNameBuffer);
                m_layerNameBuffer = IntPtr.Zero;
            }
        }

        /// <summary>Releases the feature last handed out.</summary>
        private unsafe void DestroyIterator()
        {
            IGWSMutableFeature.Release(m_pLastFeatureRequested);
            m_pLastFeatureRequested = null;
            m_nLastIndexRequested = -1;
        }

        public override unsafe global::IGWSFeature* GetFeatureByIndex(int index)
        {
            return (global::IGWSFeature*)GetMutableFeatureByIndex(index);
        }

        /// <summary>The row's feature; it stays valid until another row is asked for.</summary>
        public override unsafe IGWSMutableFeature* GetMutableFeatureByIndex(int index)
        {
            if (index != m_nLastIndexRequested)
            {
                DestroyIterator();
                m_pLastFeatureRequested = GetMutableFeature(index);
                m_nLastIndexRequested = index;
            }
            return m_pLastFeatureRequested;
        }

        private int GetEditEntityCount()
        {
            return 0;
        }

        private unsafe AcDbDatabase* GetAcDbDatabase()
        {
            return AcDbDatabase.FromDatabase(Storage.Database);
        }

        /// <summary>The rows whose entities are in the selection set; null for no set.</summary>
        protected List<int> GetSelectionSetIndexes(SelectionSet ss)
        {
            if (null == ss)
            {
                return null;
            }
            List<Gws.IGWSFeature> features = Features();
            List<int> rows = new List<int>();
            foreach (ObjectId entity in ss.GetObjectIds())
            {
                string layer;
                long featureId;
                if (Storage.Map.GetFeature(entity, out layer, out featureId) && layer == m_layerName)
                {
                    int row = features.FindIndex(f => f.Id == featureId);
                    if (-1 != row && !rows.Contains(row))
                    {
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        /// <summary>Highlights the rows' features (all rows for null; row -1 is skipped).</summary>
        protected bool HighlightRowsGeometry(List<int> rowList, HighlightType highlight)
        {
            List<Gws.IGWSFeature> features = Features();
            IEnumerable<int> rows = rowList ?? Enumerable.Range(0, features.Count);
            Storage.Map.Highlight(m_layerName, rows.Where(r => -1 != r).Select(r => features[r].Id), highlight.ToString());
            return true;
        }

        /// <summary>Zooms the drawing to the extents of the rows' geometry.</summary>
        protected void ZoomToRowList(List<int> rowList)
        {
            List<Gws.IGWSFeature> features = Features();
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            foreach (int row in rowList.Where(r => -1 != r))
            {
                MatchCollection numbers = Regex.Matches(features[row].Geometry ?? "", @"-?[0-9]+(\.[0-9]+)?([eE][-+]?[0-9]+)?");
                for (int i = 0; i + 1 < numbers.Count; i += 2)
                {
                    xs.Add(double.Parse(numbers[i].Value, CultureInfo.InvariantCulture));
                    ys.Add(double.Parse(numbers[i + 1].Value, CultureInfo.InvariantCulture));
                }
            }
            if (xs.Count > 0)
            {
                m_editor.Zoom(xs.Min(), ys.Min(), xs.Max(), ys.Max());
            }
        }
    }
}
