/*
 * Loads MapGuide feature data into a DataTable. Each data property of a feature class becomes a
 * typed column, the identity properties become the primary key, and each feature in a batch
 * property collection becomes one row. PropUtil converts MapGuide property type codes into CLR
 * type names for the columns. Any exception during loading is swallowed, so the table may end up
 * holding only the columns and rows built before the failure.
 */
using System;
using System.Data;
using System.Windows;
using OSGeo.MapGuide;


namespace Autodesk.Gis.Map.Workflow.Services
{
    // utility to create table (of class Feature)

    public class PropUtil
    {
        /// <summary>
        /// Maps a MapGuide property type code to a CLR type name for a DataColumn. DateTime maps to
        /// System.Object; other unlisted codes fall back to System.Int32.
        /// </summary>
        public static string GetSystemType(int type)
        {
            // Codes not listed below, and any unknown code, fall back to System.Int32.
            string rVal = "System.Int32";

            switch (type)
            {
                case (int)OSGeo.MapGuide.MgPropertyType.Boolean:
                    rVal = "System.Boolean"; break;
                case (int)OSGeo.MapGuide.MgPropertyType.Byte:
                    rVal = "System.Byte"; break;
                case (int)OSGeo.MapGuide.MgPropertyType.DateTime:
                    rVal = "System.Object"; break;
                case (int)OSGeo.MapGuide.MgPropertyType.Single:
                    rVal = "System.Single"; break;
                case (int)OSGeo.MapGuide.MgPropertyType.Double:
                    rVal = "System.Double"; break;
                case (int)OSGeo.MapGuide.MgPropertyType.Int16:
                    rVal = "System.Int16"; break;
                case (int)OSGeo.MapGuide.MgPropertyType.Int32:
                    rVal = "System.Int32"; break;
                case (int)OSGeo.MapGuide.MgPropertyType.Int64:
                    rVal = "System.Int64"; break;
                case (int)OSGeo.MapGuide.MgPropertyType.String:
                    rVal = "System.String"; break;
            }

            return rVal;
        }

    }

    /// <summary>
    /// Keeps the class definition, raw feature data and layer it was built from, alongside the
    /// rows.
    /// </summary>
    public class Features : DataTable
    {
        private OSGeo.MapGuide.MgClassDefinition classDefinition;
        private OSGeo.MapGuide.MgBatchPropertyCollection features;
        private OSGeo.MapGuide.MgLayerBase layer;

        public  OSGeo.MapGuide.MgClassDefinition ClassDefinition
        {
            get
            {
                return this.classDefinition;
            }
            set
            {
                this.classDefinition = value;
            }
        }

        public OSGeo.MapGuide.MgBatchPropertyCollection FeatureData
        {
            get
            {
                return this.features;
            }
            set
            {
                this.features = value;
            }
        }
        
        public OSGeo.MapGuide.MgLayerBase Layer
        {
            get
            {
                return this.layer;
            }
            set
            {
                this.layer = value;
            }
        }

        /// <summary>
        /// Matches by name only, with a linear scan.
        /// </summary>
        private bool PropertyDefExists(OSGeo.MapGuide.MgPropertyDefinitionCollection props, OSGeo.MapGuide.MgPropertyDefinition search)
        {
            foreach (OSGeo.MapGuide.MgPropertyDefinition p in props)
            {
                if (p.Name == search.Name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds an empty table with no columns or rows.
        /// </summary>
        public Features()  
        {
        }

        public Features(MgClassDefinition classDef, MgBatchPropertyCollection features, MgLayerBase layer)
        {
            this.classDefinition = classDef;
            this.features = features;
            this.layer = layer;

            try
            {
                OSGeo.MapGuide.MgPropertyDefinitionCollection props = classDef.GetProperties();
                OSGeo.MapGuide.MgPropertyDefinitionCollection keyProps = classDef.GetIdentityProperties();

                // Starts from no columns, so the columns follow the order of the class definition.
                this.Columns.Clear();

                foreach (OSGeo.MapGuide.MgPropertyDefinition propDef in props)
                {
                    // Only data property definitions become columns; other kinds of property
                    // definitions are skipped.
                    OSGeo.MapGuide.MgDataPropertyDefinition colDef = propDef as OSGeo.MapGuide.MgDataPropertyDefinition;
                    if (colDef != null)
                    {
                        DataColumn col = new DataColumn();
                        // Type.GetType can resolve these plain "System.X" names without an
                        // assembly name because they are core library types.
                        col.DataType = System.Type.GetType(PropUtil.GetSystemType(colDef.GetDataType()));
                        col.ColumnName = propDef.Name;
                        // A sole identity column is also marked unique, so a duplicate key value on
                        // Rows.Add throws and ends the load.
                        col.Unique = keyProps.Count == 1 && PropertyDefExists(keyProps, propDef);
                        this.Columns.Add(col);
                    }
                }

                DataColumn[] keyCols = new DataColumn[keyProps.Count];

                for (int i = 0; i < keyProps.Count; i++)
                {
                    OSGeo.MapGuide.MgPropertyDefinition key = keyProps[i];
                    // Each key column is looked up by the identity property's name among the
                    // columns just added.
                    keyCols[i] = this.Columns[key.Name];
                }
                // Setting PrimaryKey disallows nulls in the key columns, so a row whose key value
                // was never set throws on Rows.Add, and the outer catch ends the load.
                this.PrimaryKey = keyCols;

                // Fetched again and walked by index, in the same order as the columns.
                OSGeo.MapGuide.MgPropertyDefinitionCollection propDefs = classDef.GetProperties();
                DataRow row = null;
                // Each MgPropertyCollection is one feature, which becomes one row.
                foreach (OSGeo.MapGuide.MgPropertyCollection col in features)
                {
                    row = this.NewRow();

                    for (int i = 0; i < propDefs.Count; i++)
                    {

                        OSGeo.MapGuide.MgPropertyDefinition propDef = propDefs[i];
                        short type = propDef.PropertyType;

                        // Non-data properties get no value, because they have no column.
                        if ((int)OSGeo.MapGuide.MgFeaturePropertyType.DataProperty == type)
                        {
                            object val = null;
                            OSGeo.MapGuide.MgProperty p = col.GetItem(propDef.Name);
                            // A failed read, such as a cast that yields null for a property of
                            // another kind, leaves val null, and that cell stays DBNull.
                            try
                            {
                                OSGeo.MapGuide.MgDataPropertyDefinition dType =
                                    propDef as OSGeo.MapGuide.MgDataPropertyDefinition;

                                // Data types not listed here also leave val null.
                                switch (dType.DataType)
                                {
                                    case (int)OSGeo.MapGuide.MgPropertyType.Boolean:
                                        val = (p as OSGeo.MapGuide.MgBooleanProperty).GetValue();
                                        break;
                                    case (int)OSGeo.MapGuide.MgPropertyType.Byte:
                                        val = (p as OSGeo.MapGuide.MgByteProperty).GetValue();
                                        break;
                                    // DateTime values are stored as returned, in a column typed
                                    // System.Object by GetSystemType.
                                    case (int)OSGeo.MapGuide.MgPropertyType.DateTime:
                                        val = (p as OSGeo.MapGuide.MgDateTimeProperty).GetValue();
                                        break;
                                    case (int)OSGeo.MapGuide.MgPropertyType.Double:
                                        val = (p as OSGeo.MapGuide.MgDoubleProperty).GetValue();
                                        break;
                                    case (int)OSGeo.MapGuide.MgPropertyType.Int16:
                                        val = (p as OSGeo.MapGuide.MgInt16Property).GetValue();
                                        break;
                                    case (int)OSGeo.MapGuide.MgPropertyType.Int32:
                                        val = (p as OSGeo.MapGuide.MgInt32Property).GetValue();
                                        break;
                                    case (int)OSGeo.MapGuide.MgPropertyType.Int64:
                                        val = (p as OSGeo.MapGuide.MgInt64Property).GetValue();
                                        break;
                                    case (int)OSGeo.MapGuide.MgPropertyType.Single:
                                        val = (p as OSGeo.MapGuide.MgSingleProperty).GetValue();
                                        break;
                                    case (int)OSGeo.MapGuide.MgPropertyType.String:
                                        val = (p as OSGeo.MapGuide.MgStringProperty).GetValue();
                                        break;

                                }
                            }
                            catch (System.Exception )
                            {
                                ;
                            }
                            if (val != null)
                                row[propDef.Name] = val;

                        }
                    }
                    // Rows are added one at a time, so an exception here keeps all earlier rows.
                    this.Rows.Add(row);
                }

            }
            catch (System.Exception )
            {
                ;
            }
        }
    }
}
