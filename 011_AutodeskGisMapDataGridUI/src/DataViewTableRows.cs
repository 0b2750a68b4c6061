using System;
using System.Collections.Generic;
using System.Linq;
using OSGeo.FDO.Schema;
using Gws = Autodesk.Gis.Map.GeospatialManager;

namespace Autodesk.Gis.Map.DataGrid.UI
{
    /// <summary>
    /// The rows of a feature class or data table: one RowId per feature (the id type from the
    /// class's identity), cached features, and the sort by a property's values.
    /// </summary>
    partial class DataViewTable
    {
        private Dictionary<long, int> m_featureRows = new Dictionary<long, int>();

        protected override void QueryCreated(List<Gws.IGWSFeature> features)
        {
            ClearRowIdCache();
            m_featureRows.Clear();
            for (int i = 0; i < features.Count; i++)
            {
                m_rlistRowIds.Add(new RowId(features[i].Id, null));
                m_featureRows[features[i].Id] = i;
            }
            ClassDefinition definition = Session().GetClass(GetQueryClass());
            m_IdIsMultiple = definition.IdentityProperties.Count > 1;
            if (1 == definition.IdentityProperties.Count)
            {
                m_IdType = (FdoDataType)Enum.Parse(typeof(FdoDataType), definition.IdentityProperties.First().DataType.ToString().Substring("DataType_".Length), true);
            }
        }

        /// <summary>The feature of a row in the current order, cached until released.</summary>
        protected override unsafe IGWSMutableFeature* GetMutableFeature(int index)
        {
            RowId row = m_rlistRowIds[index];
            if (null == row.MutableFeature)
            {
                row.MutableFeature = base.GetMutableFeature(m_featureRows[row.FeatureId]);
                m_rlistCachedIndexes.Add(index);
            }
            return row.MutableFeature;
        }

        /// <summary>
        /// Orders the rows by a property's values (the palette's column header), with a progress
        /// dialog whose Cancel stops the sort; false when it was cancelled.
        /// </summary>
        public bool SortBy(string propertyName, bool ascending)
        {
            List<Gws.IGWSFeature> features = Features();
            foreach (RowId row in m_rlistRowIds)
            {
                object value;
                features[m_featureRows[row.FeatureId]].Values.TryGetValue(propertyName, out value);
                row.SetOrderByValue(value);
            }
            m_bAsc = ascending;
            using (GridProgressIndicator progress = new GridProgressIndicator())
            {
                progress.ShowCancel = true;
                progress.Start(GridUtil.GetGridResString("StringMapDataGridPaletteName"), propertyName, 2);
                m_rProgress = progress;
                try
                {
                    Sort();
                    return true;
                }
                catch (Exception e)
                {
                    // List.Sort passes the comparer's exception on as it is or, on Mono, inside an
                    // InvalidOperationException.
                    if (!progress.IsCanceled() || (e.Message != "Sort Canceled" && (e.InnerException == null || e.InnerException.Message != "Sort Canceled")))
                    {
                        throw;
                    }
                    return false;
                }
                finally
                {
                    m_rProgress = null;
                    progress.End();
                }
            }
        }
    }
}
