namespace Autodesk.Gis.Map.UI
{
    using System.Collections.Specialized;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Autodesk.Gis.Map.GeospatialManager;
    using Autodesk.Gis.Map.Platform;
    using OSGeo.FDO.Schema;

    /// <summary>
    /// The walkers that list a drawing's feature sources: source, then schema, then its data tables
    /// (style bit 0x04) and feature classes (0x08) with their extensions (0x10). Each data node goes through NodeInserted; a
    /// source whose store does not open, and a source or schema left without children, is dropped.
    /// </summary>
    public partial class DataNameComboBoxTree
    {
        protected unsafe void AddFeatureSources(TreeNodeCollection nodes, AcDbDatabase* pDb, int lStyleBits)
        {
            this.AddSources(nodes, pDb, lStyleBits, null);
        }

        protected unsafe void AddFeatureSourcesWithGeomType(TreeNodeCollection nodes, AcDbDatabase* pDb, int lStyleBits, StringCollection GeomFilter)
        {
            this.AddSources(nodes, pDb, lStyleBits, GeomFilter);
        }

        private unsafe void AddSources(TreeNodeCollection nodes, AcDbDatabase* pDb, int lStyleBits, StringCollection geomFilter)
        {
            AcMapMap map = AcMapMap.GetMap(pDb->Database);
            IGWSFeatureSourceCollection sources = map.GetGws().FeatureSourceCollection;
            foreach (string name in sources.Names)
            {
                FeatureSchemaCollection schemas = DescribeSchema(sources, name);
                if (schemas == null)
                {
                    continue;
                }
                DataNode source = this.AddFeatureSource(nodes, name);
                if (!this.NodeInserted(ref source))
                {
                    continue;
                }
                foreach (FeatureSchema schema in schemas)
                {
                    DataNode schemaNode = new DataNode(schema.Name, new QualifiedDataName { FeatureSource = name, Schema = schema.Name });
                    source.Node.Nodes.Add(schemaNode.Node);
                    if (!this.NodeInserted(ref schemaNode))
                    {
                        continue;
                    }
                    foreach (ClassDefinition definition in schema.Classes)
                    {
                        FeatureClass featureClass = definition as FeatureClass;
                        if (featureClass == null && (lStyleBits & 0x04) != 0)
                        {
                            DataNode table = new DataNode(definition.Name, new DataTableDataName { FeatureSource = name, Schema = schema.Name, DataTable = definition.Name });
                            schemaNode.Node.Nodes.Add(table.Node);
                            this.NodeInserted(ref table);
                        }
                        else if (featureClass != null && (lStyleBits & 0x08) != 0)
                        {
                            FeatureClassNode classNode = new FeatureClassNode(definition.Name, new FeatureClassDataName { FeatureSource = name, Schema = schema.Name, DataTable = definition.Name });
                            schemaNode.Node.Nodes.Add(classNode.Node);
                            if (this.InsertFeatureClassNode(classNode, GeometryName(featureClass), geomFilter) && (lStyleBits & 0x10) != 0)
                            {
                                this.AddExtensions(classNode.Node.Nodes, map, name, schema.Name, definition.Name);
                            }
                        }
                    }
                    if (schemaNode.Node.Nodes.Count == 0)
                    {
                        schemaNode.Node.Remove();
                    }
                }
                if (source.Node.Nodes.Count == 0)
                {
                    source.Node.Remove();
                }
            }
        }

        /// <summary>The extensions (style bit 0x10) that the source defines on a feature class.</summary>
        private void AddExtensions(TreeNodeCollection nodes, AcMapMap map, string source, string schema, string featureClass)
        {
            foreach (XElement extension in map.GetExtensions(source))
            {
                if ((string)extension.Element("FeatureClass") == schema + ":" + featureClass)
                {
                    string name = (string)extension.Element("Name");
                    DataNode node = new DataNode(name, new ExtensionDataName { FeatureSource = source, Schema = schema, FeatureClass = featureClass, Extension = name });
                    nodes.Add(node.Node);
                    this.NodeInserted(ref node);
                }
            }
        }

        /// <summary>
        /// Runs a feature class node through the geometry hook (when there is a filter) and then the
        /// data node hook; false when one of them drops it.
        /// </summary>
        protected bool InsertFeatureClassNode(FeatureClassNode node, string geomType, StringCollection geomFilter)
        {
            if (geomFilter != null && !this.NodeInserted(ref node, geomType, geomFilter))
            {
                return false;
            }
            DataNode dataNode = node;
            return this.NodeInserted(ref dataNode);
        }

        /// <summary>The schemas of a source, or null when its store does not open.</summary>
        protected static FeatureSchemaCollection DescribeSchema(IGWSFeatureSourceCollection sources, string name)
        {
            IGWSFeatureSource source = sources.Find(name);
            if (source == null)
            {
                return null;
            }
            try
            {
                return source.StartSession().DescribeSchema();
            }
            catch (OSGeo.FDO.Common.Exception)
            {
                return null;
            }
        }

        /// <summary>The geometry type name of a feature class, as the resources and filters name it.</summary>
        protected static string GeometryName(FeatureClass featureClass)
        {
            int types = featureClass.GeometryProperty != null ? featureClass.GeometryProperty.GeometryTypes : 0;
            switch (types)
            {
                case (int)GeometricType.GeometricType_Point:
                    return "(Points)";
                case (int)GeometricType.GeometricType_Curve:
                    return "(Lines)";
                case (int)GeometricType.GeometricType_Surface:
                    return "(Polygons)";
                default:
                    return "(Multi-Geometry)";
            }
        }
    }
}
