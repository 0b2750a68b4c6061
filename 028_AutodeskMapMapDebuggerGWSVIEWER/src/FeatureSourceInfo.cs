using System;
using System.ComponentModel;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This is a wrapper class for IGWSFeatureSource.
     */
    unsafe class FeatureSourceInfo: IDisposable
    {
        private CGwsFeatureSourceExt* m_pFeatureSrc;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="pFeatureSrc"></param>
        public FeatureSourceInfo(IGWSFeatureSource* pFeatureSrc)
        {
            // The cast assumes the concrete type is CGwsFeatureSourceExt; it is not verified.
            m_pFeatureSrc = (CGwsFeatureSourceExt*)pFeatureSrc;
        }

        /// <summary>
        /// The suppress event property.
        /// </summary>
        [Category("Data Property"),
        Description("Feature source events are supressed typically when changes are being coordinated by the layer sources")]
        public bool IsSuppressEvents
        {
            get
            {
                // Read live on each access so the grid reflects the current state.
                bool bSup = m_pFeatureSrc->IsSupressEvents();
                return bSup;
            }
        }

        /// <summary>
        /// The IsConnectionRecordedInCIP  property.
        /// </summary>
        [Category("Data Property")]
        public bool IsConnectionRecordedInCIP
        {
            get
            {
                bool bRecored = m_pFeatureSrc->IsConnectionRecordedInCIPAnsi();
                return bRecored;
            }
        }


        /// <summary>
        /// Gets IGWSFeatureSourceSession list.
        /// </summary>
        /// <param name="vGWSFeatureSourceSession"></param>
        public void GetGwsFeatSourceCollection(std.FeatureSourceSessionVector* vGWSFeatureSourceSession)
        {
            // Sessions are appended to the caller's vector, which must be a valid pointer.
            m_pFeatureSrc->GetFeatureSourceSession(vGWSFeatureSourceSession);
        }
      

        /// <summary>
        /// Empty because the feature source is borrowed.
        /// </summary>
        void LocalDispose()
        {


        }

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
