namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
   /*
    * This class wraps the specified interface IGWSFeatureSourceSession for adding some
    * display assistant properties.
    */
   unsafe class GwsFeatureSourceSessionView
   {

        // A poiner to IGWSFeatureSourceSession.
        public IGWSFeatureSourceSession* m_pGwsFeatSourceSession;

        /// <summary>
        /// The constructor of GwsFeatureSourceSessionView.
        /// </summary>
        /// <param name="pGwsFeatSourceSession">A pointer to IGWSFeatureSourceSession.</param>
        public GwsFeatureSourceSessionView(IGWSFeatureSourceSession* pGwsFeatSourceSession)
        {
            // The session pointer is stored as given; this type has no Dispose and releases
            // nothing.
            m_pGwsFeatSourceSession = pGwsFeatSourceSession;
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public GwsFeatureSourceSessionView()
        {

        }
    }
}
