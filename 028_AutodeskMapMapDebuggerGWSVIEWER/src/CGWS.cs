using System;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This is a wrapper class for IGWS.
     */
    unsafe class CGWS: IDisposable
    {
        private IGWS* m_pGWS;

        public CGWS(IGWS* pGWS)
        {
            // The GWS pointer is borrowed and is not released when this wrapper is disposed.
            m_pGWS = pGWS;
        }

        /// <summary>
        /// Empty because the GWS object is not owned.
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
