/*
 * Presents a non-spatial data table as a grid data view, with its rows held as a list of RowId
 * objects ordered by each row's order-by value. The class is its own IComparer<RowId>: Sort
 * releases cached row data and then sorts the id list with itself. Comparison follows m_bAsc and
 * polls a progress dialog, so a long sort can be abandoned by an exception. m_rlistCachedIndexes
 * records which row positions hold cached data, and ReleaseCachedRows trims it from the front.
 * Most feature-instance notifications are ignored. Disconnecting the feature source destroys the
 * view, and disabling tracking on the survey point class forces a reload.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bitmap = System.Drawing.Bitmap;


namespace Autodesk.Gis.Map.DataGrid.UI
{
    partial class DataViewTable : DataView, IComparer<RowId>
    {
        #region Class Methods

        public DataViewTable(DocumentStorage rDocumentStorage, DataTableDataName name) : base(rDocumentStorage, name)
        {
            // Ids default to a single INT32 value until something changes them.
            m_IdType = FdoDataType.INT32;
            m_IdIsMultiple = false;
            m_rlistRowIds = new List<RowId>();
            m_rlistCachedIndexes = new List<int>();
            m_rProgress = null;
            m_sortCounter = 0;

            try
            {
                // If setting the visible name fails, the base is disposed and the exception
                // rethrown.
                this.VisibleName = name.DataTable;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        private void CleanupTableClass() //for x64 encourage cleanup. 
        {
            DisposeTableClass(); 
        }

        private void DisposeTableClass()
        {
        }

        public virtual int Compare(RowId x, RowId y)
        {
            //allow us to pass the out conditions of the sort but not spin the 
            //progressor so we can re-sort
            ++m_sortCounter;
            if (0 == m_sortCounter % 100)
            {
                GridProgressIndicator progDialog = m_rProgress;
                if (null != progDialog && progDialog.IsCanceled())
                {
                    // Throwing is the only way to stop List.Sort partway, so cancelling abandons
                    // the sort by raising an exception from inside it.
                    throw (new Exception("Sort Canceled"));
                }
            }

            if (m_bAsc)
            {
                return RowId.CompareOrderByValues(x, y);
            }

            // Descending order swaps the arguments instead of negating the result.
            return RowId.CompareOrderByValues(y, x);
        }

        //virtual overrides to invalidate query when ID changes.

        unsafe public override void FeatureSourceConnected(global::IGWS* gws, char* fsname)
        {
            if (Storage.Gws() == gws && DataName.PrefixFeatureSource.Equals(new string(fsname)))
            {
                //if not currently open, alert to refresh, otherwise ignore (and address future ReloadNeeded or RefreshNeeded events individually)
                if (0 == (long)m_pSession)
                {
                    raise_RefreshNeeded();
                }
            }
        }

        unsafe public override void FeatureSourceToBeDisconnected(IGWS* gws, char* fsname, bool bGoingOffline)
        {
            if (Storage.Gws() == gws && DataName.PrefixFeatureSource.Equals(new string(fsname)))
            {                
            
                //if not already closed, force close BEFORE proceeding with the disconnect
                if (0 != (long)m_pSession)
                {
                    // The session is closed before the disconnect goes ahead, and Destroyed is
                    // raised either way.
                    ReleaseSession();
                }
                raise_Destroyed();
            }
        }

        unsafe public override void FeatureSourceSchemaModified(global::IGWS* gws, char* fsname)
        {
        }

        //Selection doesn't change without a refresh (so it's not dirty)
        unsafe public override void FeatureInstanceInserted(IGWSObject* owner, IGWSFeature* feat)
        {
        }

        //not dirty because no attributes or rank changed
        unsafe public override void FeatureInstanceToBeDeleted(IGWSObject* owner, IGWSFeature* feat)
        {
        }
        unsafe public override void FeatureInstanceDeleteCancelled(IGWSObject* owner, IGWSFeature* feat)
        {
        }

        unsafe public override void FeatureInstanceUpdated(IGWSObject* ownerBefore, IGWSFeature* featBefore, IGWSObject* ownerAfter, IGWSFeature* featCurrent)
        {
        }

        unsafe public override void LayerSourceModified(global::IGWS* gws, char* lsname, _EGwsLSAttributes modification)
        {
            // Reacts only to disabled tracking, on this GWS, with a valid survey data store.
            if (Storage.Gws() == gws && modification == _EGwsLSAttributes.eGWS_LSA_disableTracking && null != DataName && IsValidSurveyDataStore())
            {
                //also only applies to Survey Points, not e.g. Equipment
                DataTableDataName name = DataName as DataTableDataName;
                if (null != name && name.DataTable == Survey.SurveyEngine.SURVEY_POINTCLASS_NAME)
                {
                    ReleaseSession();
                    raise_ReloadNeeded();
                }
            }
        }

        public override int GetCount()
        {
            return m_rlistRowIds.Count;
        }

        unsafe public override IGWSFeature* GetFeatureByIndex(int index)
        {
            return (IGWSFeature*)GetMutableFeature(index);
        }

        unsafe public override IGWSMutableFeature* GetMutableFeatureByIndex(int index)
        {
            return GetMutableFeature(index);
        }

        public override bool IsRowCheckedOut(int index)
        {
            // Table rows are never checked out, so the count below is always 0.
            return false;
        }

        public override int GetCheckedOutCount()
        {
            return 0;
        }

        public FdoDataType GetIdType()
        {
            return m_IdType;
        }

        public bool GetIdIsMultiple()
        {
            return m_IdIsMultiple;
        }

        #endregion

        #region Instance Data

        private FdoDataType m_IdType;
        private bool m_IdIsMultiple;
        /// <summary>
        /// Owns its RowId objects, which ClearRowIdCache disposes.
        /// </summary>
        private List<RowId> m_rlistRowIds;
        /// <summary>
        /// Holds positions in m_rlistRowIds, not ids, so it becomes meaningless once that list is
        /// reordered or cleared.
        /// </summary>
        private List<int> m_rlistCachedIndexes;
        private GridProgressIndicator m_rProgress;
        private int m_sortCounter;

        #endregion

        #region Protected Methods

        protected override bool ReleaseQuery()
        {
            ClearRowIdCache();
            base.ReleaseQuery();
            return true;
        }

        protected override bool ForceRequery()
        {
            // Drops the row ids but, unlike ReleaseQuery, keeps the base query.
            ClearRowIdCache();
            return true;
        }

        protected virtual void Sort()
        {
            // Cached indexes are positions that the sort will move, so the cached data is released
            // before reordering.
            ReleaseCachedRows(m_rlistCachedIndexes.Count);
            m_rlistCachedIndexes.Clear();
            // Reset so the cancel polling in Compare counts from the start of this sort.
            m_sortCounter = 0;

            m_rlistRowIds.Sort(this);
        }

        protected void ClearRowIdCache()
        {
            foreach (RowId rRowId in m_rlistRowIds)
            {
                // Null entries are skipped rather than disposed.
                if (null != rRowId)
                {
                    rRowId.Dispose();
                }
            }
            m_rlistRowIds.Clear();
            // Cleared together so no cached index points into the now-empty id list.
            m_rlistCachedIndexes.Clear();
        }

        protected void ReleaseCachedRows(int numItems)
        {
            if (numItems < 1)
            {
                return;
            }
            // Example: cache [7, 2, 9] with numItems 2 clears rows 7 and 2 and leaves [9]; with
            // numItems 5 it is clamped to 3 and empties the cache.
            if (numItems > m_rlistCachedIndexes.Count)
            {
                numItems = m_rlistCachedIndexes.Count;
            }
            int i = 0;
            if (0 < numItems)
            {
                do
                {
                    RowId rId = m_rlistRowIds[m_rlistCachedIndexes[i]];
                    if (null != rId)
                    {
                        rId.CacheClear();
                    }
                } while (++i < numItems);
            }
            m_rlistCachedIndexes.RemoveRange(0, numItems);
        }

        // Step 1, implement Dispose(bool, releaseManagedResources)
        protected override void Dispose(bool releaseManagedResources)
        {
            if (releaseManagedResources) //deterministic release
            {
                try
                {
                    // CleanupTableClass only calls DisposeTableClass, which is empty, so both
                    // branches do the same table cleanup before the base is disposed in finally.
                    CleanupTableClass();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeTableClass();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        #endregion
    } //end class
} //end namespace
