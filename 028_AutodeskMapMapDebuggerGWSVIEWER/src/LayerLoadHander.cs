using System;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This is a wrapper class for IGWSLayerLoadHandler.
     */
    unsafe class LayerLoadHander: IDisposable
    {
        private IGWSLayerLoadHandler* m_pLayerLoadHander;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="pLayerLoadHander"></param>
        public LayerLoadHander(IGWSLayerLoadHandler* pLayerLoadHander)
        {
            // The handler pointer is stored only; it is neither checked nor released.
            m_pLayerLoadHander = pLayerLoadHander;
        }

        /// <summary>
        /// Empty because the handler belongs to the caller.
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
