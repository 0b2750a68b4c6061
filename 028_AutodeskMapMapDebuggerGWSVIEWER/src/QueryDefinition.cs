using System;
using System.ComponentModel;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /*
     * This is a wrapper class for IGWSQueryDefiniton.
     */
    unsafe partial class QueryDefinition: IDisposable
    {
        /// <summary>
        /// Borrowed query definition; every property below reads through it on each access.
        /// </summary>
        private IGWSQueryDefinition* m_pQueryDef;

        /// <summary>
        /// The contructor.
        /// </summary>
        /// <param name="pQueryDef"></param>
        public QueryDefinition(IGWSQueryDefinition* pQueryDef)
        {
            m_pQueryDef = pQueryDef;
        }

       /// <summary>
       /// The select list contains a list of attribute names in result.
       /// </summary>
        [Category("Data"),
        Description("The attribute names in result.")]
        public string SelectList
        {
            get
            {
                // Values are fetched on every get, so the grid always shows the current state
                // rather than a cached copy.
                string selectList = GetSelectList();
                return selectList;
            }
        }

       /// <summary>
       ///  The type of the associated query definition.
       /// </summary>
       [Category("Data"),
       Description("The type of the query.")]
        public string QueryType
        {
            get
            {
                // Recomputed on each read, like the other properties here.
                string strQueryType = GetQueryType();
                return strQueryType;
            }
        }

       /// <summary>
       ///  Gets the filter expression.
       /// </summary>
        [Category("Data"),
        Description("The filter expression of the query definition.")]
        public string Fdo_Filter
        {
            get
            {
                // The filter is read live from the query definition each time.
                string strFilter = GetFdoFilter();
                return strFilter;
            }
        }

       /// <summary>
       ///  Gets the list of class names (optionally schema-qualified 
       /// </summary>
        [Category("Data"),
        Description("The class names referenced by the query definition.")]
        public string QualifiedNames
        {
            get
            {
                // Class names are fetched live on each access.
                string strQualifiedNames = GetQualifiedNames();
                return strQualifiedNames;
            }
        }

       /// <summary>
       ///  Returns the ordering option.
       /// </summary>
        [Category("Data"),
        Description("Whether the sort order is ascending or descending.")]
        public string OrdingOption
        {
            get
            {
                // The property name keeps its existing spelling because the grid shows member
                // names as labels.
                string strOrdingOption = GetOrdingOption();
                return strOrdingOption;
            }
        }

       /// <summary>
       ///  Gets the order by columns.
       /// </summary>
        [Category("Data"),
        Description("The order by columns.")]
        public string OrderBy
        {
            get
            {
                // Order-by columns are read on each access, not cached.
                string strOrderBy = GetOrderBy();
                return strOrderBy;
            }
        }

        /// <summary>
        /// Empty because the query definition is not owned.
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
