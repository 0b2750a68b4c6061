using System;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This is a wrapper class for IGWSExtendedFeatureDescription.
     */
    unsafe class ExtendedFeatureDescription : IDisposable
    {
        // A pointer to IGWSExtendedFeatureDescription.
        private IGWSExtendedFeatureDescription* m_pExFeatureDesc;

        /// <summary>
        /// The constructor of ExtendedFeatureDescription.
        /// </summary>
        /// <param name="pExFeatureDesc">A pointer to IGWSExtendedFeatureDescription.</param>
        public ExtendedFeatureDescription(IGWSExtendedFeatureDescription* pExFeatureDesc)
        {
            // The pointer is kept as given; nothing here checks it for null or takes ownership.
            m_pExFeatureDesc = pExFeatureDesc;
        }

        /// <summary>
        /// Empty because the description pointer is borrowed, not owned.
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
            // Kept for the standard pattern even though no finalizer exists.
            GC.SuppressFinalize(this);
        }
    }
}
