namespace Autodesk.Gis.Map.DataGrid.UI
{
    /// <summary>A row of a table view: the feature's id, the value it is ordered by and the cached feature.</summary>
    partial class RowId
    {
        public unsafe RowId(long featureId, object orderByValue)
        {
            m_pFeatureId = featureId;
            m_pOrderByValue = FdoDataValue.Create(orderByValue);
        }

        public long FeatureId
        {
            get { return m_pFeatureId; }
        }

        public unsafe void SetOrderByValue(object value)
        {
            FdoDataValue.Release(m_pOrderByValue);
            m_pOrderByValue = FdoDataValue.Create(value);
        }

        /// <summary>Releases the cached feature.</summary>
        public unsafe void CacheClear()
        {
            IGWSMutableFeature.Release(m_pMutableFeature);
            m_pMutableFeature = null;
        }

        private unsafe void DisposeRowId()
        {
            CacheClear();
            FdoDataValue.Release(m_pOrderByValue);
            m_pOrderByValue = null;
        }
    }
}
