using System;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * this class wraps the specified interface IGWSSchemaCapabilities for adding some
     * display assistant properties
     */
    unsafe class GwsSchemaCapabilitiesView: IDisposable
    {
        // A poiner to FdoISchemaCapabilities.
        public FdoISchemaCapabilities* m_pFdoISchemaCapabilities;

        /// <summary>
        /// The constructor of GwsSchemaCapabilitiesView.
        /// </summary>
        /// <param name="pFdoSchemaCapabilities">A pointer to FdoISchemaCapabilities.</param>
        public GwsSchemaCapabilitiesView(FdoISchemaCapabilities* pFdoSchemaCapabilities)
        {
            // The capabilities pointer is only borrowed, so disposal leaves it untouched.
            m_pFdoISchemaCapabilities = pFdoSchemaCapabilities;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        public GwsSchemaCapabilitiesView()
        {

        }

        /// <summary>
        /// Empty because nothing owned needs freeing.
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
