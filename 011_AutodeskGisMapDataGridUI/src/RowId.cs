/*
 * Identifies one grid row by a feature id that is either a GWS id, copied through Module1, or a
 * plain value. It also holds the row's order-by value used for sorting and an optional
 * mutable-feature pointer. Both dispose paths end in DisposeRowId.
 */
using System;
using System.Windows.Forms;

using Bitmap = System.Drawing.Bitmap;


namespace Autodesk.Gis.Map.DataGrid.UI
{
    partial class RowId : IDisposable
    {
        unsafe protected IGWSMutableFeature* m_pMutableFeature;
        private void CleanupRowIdClass() //for x64 encourage cleanup. 
        {
            DisposeRowId();
        }
        unsafe public IGWSMutableFeature* MutableFeature
        {
            get
            {
                return m_pMutableFeature;
            }
            set
            {
                m_pMutableFeature = value;
            }
        }
        bool m_bIsGWSId;

        #region Class Methods

        public RowId(RowId idSource)
        {
            op_Assign(idSource);
        }

        public RowId op_Assign(RowId idSource)
        {
            // Self-assignment is skipped. A GWS id is copied by Module1.CopyFeatureId into this
            // instance's id, while any other id is copied as the raw value.
            if (this != idSource)
            {
                if (idSource.m_bIsGWSId)
                {
                    global::Module1.CopyFeatureId((int)m_pFeatureId, (int)idSource.m_pFeatureId);
                }
                else
                {
                    m_pFeatureId = idSource.m_pFeatureId;
                }
                // Only the id and its kind are copied; the order-by value and the mutable feature
                // are not.
                m_bIsGWSId = idSource.m_bIsGWSId;
            }
            return this;
        }
        unsafe FdoDataValue* m_pOrderByValue;
        long m_pFeatureId;

        unsafe public static int CompareOrderByValues(RowId x, RowId y)
        {
            // Sorting in DataViewTable relies on this, and it swaps the arguments for descending
            // order.
            return Module1.CompareDataValues(x.m_pOrderByValue, y.m_pOrderByValue);
        }

        protected bool IsNumericType(FdoDataType fdotype)
        {
            // Only integer types count as numeric here; floating-point and decimal types return
            // false.
            return (fdotype == FdoDataType.BYTE || fdotype == FdoDataType.INT16 || fdotype == FdoDataType.INT32 || fdotype == FdoDataType.INT64) ? true : false;
        }

        protected bool IsGWSFeatureId()
        {
            return m_bIsGWSId;
        }

        // Step 1, implement Dispose(bool, releaseManagedResources)
        protected virtual void Dispose(bool releaseManagedResources)
        {
            if (releaseManagedResources) //deterministic release
            {
                CleanupRowIdClass();
            }
            else
            {
                DisposeRowId();
            }
        }

        // Step 2, call Dispose(true) then GC.SuppressFinalzie(this)
        public void Dispose()
        {
            // Finalization is suppressed only after cleanup has run, so the object is not cleaned
            // up a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    } //end class
} //end namespace
