using System;
using System.ComponentModel;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This is a wrapper class for IGWSLayerSource.
     */
    unsafe partial class LayerSource: IDisposable
    {
        private CGwsLayerSourceExt* m_pLayerSrc;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="pLayerSrc">A pointer to IGWSLayerSource.</param>
        public LayerSource(IGWSLayerSource* pLayerSrc)
        {
            // The cast requires that every passed layer source really is a CGwsLayerSourceExt; no
            // check is made.
            m_pLayerSrc = (CGwsLayerSourceExt*)pLayerSrc;
		}

        /// <summary>
        /// The coordinate systen type property.
        /// </summary>
        [Category("Coordinate System"), 
        Description("The type of coordinate system.")]
        public string CsType
        {
            get
            {
                string strCsType = GetSourceCSType();
                return strCsType;
            }
        }

        /// <summary>
        /// The coordinate system name property.
        /// </summary>
        [Category("Coordinate System"), 
        Description("The abbreviated name of coordinate system.")]
        public string CsName
        {
            get
            {
                string strCsType = GetSourceCSName();
                return strCsType;
            }
        }

        /// <summary>
        /// The extent  property.
        /// </summary>
        [Category("Data Property"), 
        Description("Whether or not the extends is initialized.")]
        public bool ExtentsInitialized
        {
            get
            {
                // This returns the read-only flag, so the shown value is that flag despite the
                // property name.
                bool bInit = m_pLayerSrc->IsLayerSourceReadOnly();
                return bInit;
            }
        }

   
        /// <summary>
        /// Gets IGWSLayerSourceSession list.
        /// </summary>
        /// <param name="vGWLayersSourceSession"></param>
        public void GetLayerSourcSessions(std.LayerSourceSessionVector* vGWLayersSourceSession)
        {
            // Results are written into the caller-supplied vector, which must be valid.
            m_pLayerSrc->GetLayerSourcSessions(vGWLayersSourceSession);
        }


        /// <summary>
        /// Empty because the layer source is borrowed.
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
