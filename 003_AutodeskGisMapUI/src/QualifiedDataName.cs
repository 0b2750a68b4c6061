namespace Autodesk.Gis.Map
{
    /// <summary>
    /// Names a piece of data in the drawing: a feature source and schema (keUnknown), and in the
    /// subclasses a data table, feature class, layer, extension or survey point set.
    /// </summary>
    public class QualifiedDataName
    {
        public enum Type
        {
            keUnknown,
            keDataTable,
            keFeatureClass,
            keExtension,
            keSurveyPoints,
            keLayer,
            DataTable = keDataTable,
            FdoTable = keFeatureClass,
            FeatureClass = keFeatureClass,
            Layer = keLayer,
            FeatureSource = keUnknown,
        }

        /// <summary>The name of a table (or of a source and schema when no table is given).</summary>
        public static QualifiedDataName newQualifiedFdoDataName(string featureSource, string schema, string table, string featureClass, string extension, string project, string survey)
        {
            if (string.IsNullOrEmpty(table))
            {
                return new QualifiedDataName { FeatureSource = featureSource, Schema = schema };
            }
            return new DataTableDataName { FeatureSource = featureSource, Schema = schema, DataTable = table };
        }

        private string m_schema = string.Empty;

        public virtual Type DataNameType
        {
            get { return Type.keUnknown; }
        }

        public string FeatureSource { get; set; }

        /// <summary>The name of the feature source the data lies in.</summary>
        public string PrefixFeatureSource
        {
            get { return FeatureSource; }
        }

        /// <summary>The schema, "" when none.</summary>
        public string Schema
        {
            get { return m_schema; }
            set { m_schema = value ?? string.Empty; }
        }

        /// <summary>Names are equal when they name the same data (a table whether or not it has geometry).</summary>
        public override bool Equals(object obj)
        {
            QualifiedDataName other = obj as QualifiedDataName;
            return other != null && (other is DataTableDataName) == (this is DataTableDataName) && other.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>The name's parts joined by ':' (source, schema, ...).</summary>
        public override string ToString()
        {
            return m_schema.Length > 0 ? FeatureSource + ":" + m_schema : FeatureSource;
        }
    }

    public class DataTableDataName : QualifiedDataName
    {
        public override Type DataNameType
        {
            get { return Type.keDataTable; }
        }

        public string DataTable { get; set; }

        public override string ToString()
        {
            return base.ToString() + ":" + DataTable;
        }
    }

    public class FeatureClassDataName : DataTableDataName
    {
        public override Type DataNameType
        {
            get { return Type.keFeatureClass; }
        }

        /// <summary>"(Points)", "(Lines)", "(Polygons)" or "(Multi-Geometry)".</summary>
        public string GeomType { get; set; }
    }

    /// <summary>A layer of the drawing and the feature class behind it.</summary>
    public class LayerDataName : FeatureClassDataName
    {
        public override Type DataNameType
        {
            get { return Type.keLayer; }
        }

        public string DisplayName { get; set; }

        /// <summary>The class the layer shows.</summary>
        public string FeatureClass
        {
            get { return DataTable; }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    public class ExtensionDataName : QualifiedDataName
    {
        public override Type DataNameType
        {
            get { return Type.keExtension; }
        }

        public string FeatureClass { get; set; }
        public string Extension { get; set; }
    }

    /// <summary>Survey points of a source, narrowed by project, survey and point group when given.</summary>
    public class SurveyPointsDataName : QualifiedDataName
    {
        public override Type DataNameType
        {
            get { return Type.keSurveyPoints; }
        }

        public string Project { get; set; }
        public string Survey { get; set; }
        public string PointGroup { get; set; }
        public bool ShowUnclassifiedPoints { get; set; }
    }
}

namespace Autodesk.Gis.Map.UI.Helper
{
    /// <summary>What a layer tree built with geometry types lists (its nodeType): both groups, the classes only, the layers only.</summary>
    public enum DataNameType
    {
        All = 0,
        fsLayer = 1,
        Layer = 2,
    }
}
