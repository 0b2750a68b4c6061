using System;
using System.ComponentModel;
namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This class wraps the specified interface FdoIConnectionInfo for adding some
     * display assistant properties.
     */
    unsafe partial class GwsFdoConnectionInfoView : IDisposable
    {
        // A pointer to FdoIConnectionInfo.
        public FdoIConnectionInfo* m_pConnectionInfo;

        // A pointer to FdoIConnectionPropertyDictionary.
        public FdoIConnectionPropertyDictionary* m_pConnPropertyDict;

        // An array of property name.
        public char** m_ppPropertyName;

        // The number of properties.
        public int m_nPropertySize;

        /// <summary>
        /// The constructor of  GwsFdoConnectionInfoView.
        /// </summary>
        /// <param name="pConnectionInfo">A pointer to FdoIConnectionInfo.</param>
        public GwsFdoConnectionInfoView(FdoIConnectionInfo* pConnectionInfo)
        {
            // Null here marks the dictionary as not loaded; PropertyNameList returns null while it
            // stays null.
            m_pConnPropertyDict = null;
            // -1 marks the count as unset; the loop in PropertyNameList runs zero times for any
            // value below one.
            m_nPropertySize = -1;
            m_pConnectionInfo = pConnectionInfo;

            // InitProperty is expected to fill the dictionary, the name array and the count.
            InitProperty();
        }

        /// <summary>
        /// Gets the names of all the properties that can appear in a connection string
        ///				 for this feature provider as an array of Strings. The order of the property
        ///				 names in the resulting array dictate the order in which they need to be
        ///				 specified. This is especially important for the success of the
        ///				 EnumeratePropertyValues method because properties that occur earlier in the array
        ///				 may be required for successful enumeration of properties that appear later.
        /// </summary>
        [Description("Gets the names of all the properties that can appear in a connection string \t\t\t\t for this feature provider as an array of Strings. The order of the property \t\t\t\t names in the resulting array dictate the order in which they need to be \t\t\t\t specified. This is especially important for the success of the \t\t\t\t EnumeratePropertyValues method because properties that occur earlier in the array \t\t\t\t may be required for successful enumeration of properties that appear later.")]
        [Category("FdoIConnectionPropertyDictionary Property")]
        public string PropertyNameList
        {
            get
            {
                string strName = null;
                // Without a dictionary there are no names, so null is shown rather than an empty
                // string.
                if(m_pConnPropertyDict == null)
                return null;

               strName = "";
               // m_ppPropertyName must hold at least m_nPropertySize entries, each a
               // null-terminated string.
               for (int i = 0; i < m_nPropertySize; i++)
                {
                    // The numbering is 1-based, e.g. names A and B give "[1]A ; [2]B ; ".
                    strName = strName + "[" + (i +1) + "]";
                    strName = strName + new string(m_ppPropertyName[i]);
                    strName = strName + " ; "; 
                }
                return strName;
            }
        }

     
        /// <summary>
        /// The constructor 
        /// </summary>
        public GwsFdoConnectionInfoView()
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
