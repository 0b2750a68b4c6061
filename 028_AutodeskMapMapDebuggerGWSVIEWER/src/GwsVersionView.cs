using System;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /* This class wraps the specified interface IGWSVersions for adding some
     * display assistant properties
     */
    unsafe class GwsVersionView: IDisposable
    {
        // A pointer to IGWSVersions.
        public IGWSVersions* m_pGWSVersion;

        /// <summary>
        /// The constructor of GwsVersionView.
        /// </summary>
        /// <param name="pGWSVersion">A pointer to IGWSVersions.</param>
        public GwsVersionView(IGWSVersions* pGWSVersion)
        {
            // The versions pointer is stored without a null check and is never released here.
            m_pGWSVersion = pGWSVersion;
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public GwsVersionView()
        {
        }

        /// <summary>
        /// Empty; the versions interface belongs to the caller.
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
