using System;
using System.ComponentModel;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This is a wrapper class for IGWSFeatureSourceCollection.
     */
    unsafe partial class FeatureSrcCollection: IDisposable
    {
        private IGWSFeatureSourceCollection* m_pFeatSrcColl;
        private FdoStringCollection* m_pFeatNames;
        
        public FeatureSrcCollection(IGWSFeatureSourceCollection* pFeatSrcColl)
        {
            // The name list starts unset and is filled elsewhere when needed.
            m_pFeatNames = null;
            m_pFeatSrcColl = pFeatSrcColl;
        }

        /// <summary>
        /// The count of a collection.
        /// </summary>
        [Category("Data Property"),
        Description("The count of feature sources")]
        public int Count
        {
            get
            {
                int nCount = 0;
                // A null collection yields a count of zero instead of dereferencing a null
                // pointer.
                if (m_pFeatSrcColl != null)
                {
                    nCount = GetCount();
                }
                
                return nCount;
            }
        }

		protected virtual void Dispose(bool disposing)
		{
			// Only explicit disposal does any work; LocalDispose lives in the other part of this
			// partial class.
			if( disposing )
			{
			    // Place disposing logic here that frees
			    // managed resources such as file streams
			    // or database connections.  This method
			    //  should be called as a result of explicitly
			    // calling Dispose or by the destructor when
			    //  reachability analysis indicates that
			    // object is no longer being used.

                LocalDispose();
			}
			else
			{
			    // Place non-disposing logic here that frees
			    // unmanaged resources such as window handles
			    // or large buffers.
			}
		}
		
		
		public void Dispose()
		{
		    // Dispose both managed and unmanaged resources
		    Dispose(true);
            GC.SuppressFinalize(this);
		}
	}
}
