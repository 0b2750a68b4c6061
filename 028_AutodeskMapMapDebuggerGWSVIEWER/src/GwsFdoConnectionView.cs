using System;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
    * This class wraps the specified interface IGWSFdoConnection for adding some
    * display assistant properties.
    */
    unsafe class GwsFdoConnectionView : IDisposable
    {
    
        // A pointer to IGWSFdoConnection.
        private FdoIConnection* m_pconnection;

        /// <summary>
        /// The constructor of GwsFdoConnectionView
        /// </summary>
        /// <param name="pConnection">A pointer to IGWSFdoConnection.</param>
        public GwsFdoConnectionView(FdoIConnection* pConnection)
        {
            // The connection is borrowed; the wrapper neither opens, closes nor releases it.
            m_pconnection = pConnection;
        }

        /// <summary>
        /// The constructor 
        /// </summary>
        public GwsFdoConnectionView()
        {

        }
		
        /// <summary>
        /// Empty because the connection is not owned by this wrapper.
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
