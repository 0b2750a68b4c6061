using System;
using System.ComponentModel;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This is a wrapper class for IGWSLayerSourceCollection.
     */
    unsafe partial class LayerSourceCollection: IDisposable
    {
        private IGWSLayerSourceCollection* m_pLayerColl;
        private FdoStringCollection* m_pFeatNames;
        
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="pLayerColl"></param>
        public LayerSourceCollection(IGWSLayerSourceCollection* pLayerColl)
        {
            // The feature name list starts unset and is filled elsewhere on demand.
            m_pLayerColl = pLayerColl;
            m_pFeatNames = null;
        }

        /// <summary>
        /// The count of layer source collection.
        /// </summary>
        [Category("Data Property"),
        Description("The count of layer source at current.")]
        public int Count
        {
            get
            {
                int nCount = 0;
                // A null collection reports zero instead of calling through a null pointer.
                if (m_pLayerColl != null)
                {
                    nCount = this.GetCount();
                }
                return nCount;
            }
        }

        /// <summary>
        /// LocalDispose comes from the other part of this partial class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {	 
			  LocalDispose();  
            }
            else
            {
                // Use this code to free per instance unmanaged
                // resources when the Dispose() method has not 
                // been called.  
            }
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
