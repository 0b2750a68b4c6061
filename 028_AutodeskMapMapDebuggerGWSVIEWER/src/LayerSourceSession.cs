using System;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This class wraps the specified interface IGWSLayerSourceSession for adding some
     * display assistant properties.
     */
    unsafe class LayerSourceSession: IDisposable
    {
        // A pointer to IGWSLayerSourceSession.
        private IGWSLayerSourceSession* m_pLyrSourceSession;

        /// <summary>
        /// The constructor of LayerSourceSession.
        /// </summary>
        /// <param name="pLyrSourceSession">A poiner to IGWSLayerSourceSession.</param>
        public LayerSourceSession(IGWSLayerSourceSession* pLyrSourceSession)
        {
            // The session pointer is stored as given; this wrapper does not release it.
            m_pLyrSourceSession = pLyrSourceSession;
        }

        /// <summary>
        /// Empty because the session belongs to the caller.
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
