using System;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This is a wrapper class for IGWSEditSet
     */
    unsafe class EditSet : IDisposable
    {
        /// <summary>
        /// A pointer to edit set.
        /// </summary>
        IGWSEditSet* m_pEditSet;

        /// <summary>
        /// A pointer to layer source session.
        /// </summary>
        IGWSLayerSourceSession* m_pLayerSession;

        /// <summary>
        /// The constructor of EditSet.
        /// </summary>
        /// <param name="pEditSet">A pointer to edit set</param>
        /// <param name="pLayerSession">A pointer to layer source session.</param>
        public EditSet(IGWSEditSet* pEditSet, IGWSLayerSourceSession* pLayerSession)
        {
            // Only the two pointers are stored; this wrapper never releases them, so their
            // lifetime stays with the caller.
            m_pEditSet = pEditSet;
            m_pLayerSession = pLayerSession;
        }

        /// <summary>
        /// Intentionally empty: the wrapped pointers are not owned here.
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
            // No finalizer is declared, so this call has no effect beyond the standard dispose
            // pattern.
            GC.SuppressFinalize(this);
        }
    }
}
