/*
 * Checks how OdbcConfigDocument.AddOverrideInfo turns a plain table class into a feature class and
 * a matching physical schema mapping. A helper builds each table from column names. It makes ID an
 * Int32 identity column and every other column a Double. The tests read back both the logical
 * schema collection and the schema-mapping collection. They expect the X, Y and optional Z columns
 * to fold into one point geometry property, and repeated calls to share one schema and one
 * mapping. Inherited columns must be flattened in, and bad or duplicate input must throw and leave
 * the document unchanged.
 */
using System;
using System.Linq;
using Autodesk.Gis.Map.Platform.Utils;
using OSGeo.FDO.Providers.Rdbms.Override;
using OSGeo.FDO.Providers.Rdbms.Override.ODBC;
using OSGeo.FDO.Schema;
using Xunit;

namespace ScientificComputing.Tests.PlatformUtils
{
    public class OdbcConfigDocumentTests
    {
        /// <summary>
        /// Builds a test table. Columns are added in the order given, so later assertions on
        /// property order follow the order passed here.
        /// </summary>
        private static Class Table(string name, params string[] columns)
        {
            Class table = new Class(name, "a table");
            foreach (string column in columns)
            {
                DataPropertyDefinition property = new DataPropertyDefinition(column, column + " column");
                // Only the exact name ID becomes Int32; the first test's DataType check relies on
                // this to tell the identity column from the Double coordinate columns.
                property.DataType = column == "ID" ? DataType.DataType_Int32 : DataType.DataType_Double;
                table.Properties.Add(property);
                // ID is both a data property and the identity, so the resulting feature class is
                // expected to keep it in both lists.
                if (column == "ID")
                    table.IdentityProperties.Add(property);
            }
            return table;
        }

        [Fact]
        public void TableBecomesPointClassWithGeometryMappedToTheColumns()
        {
            OdbcConfigDocument document = new OdbcConfigDocument();
            // The arguments are schema name, table, spatial context, then the X, Y and Z column
            // names. All three coordinate columns exist here, so an XYZ mapping is expected.
            document.AddOverrideInfo("Survey", Table("Points", "ID", "X", "Y", "Z", "HEIGHT"), "LL84", "X", "Y", "Z");

            FeatureClass point = (FeatureClass)document.Schemas.get_RealTypeItem(document.IndexOfSchemaCollection("Survey")).Classes.get_RealTypeItem(0);
            Assert.Equal("Points", point.Name);
            // X, Y and Z are expected to disappear as data properties. Of the five columns only ID
            // and HEIGHT stay, in table order, followed by the added Geometry property.
            Assert.Equal(new[] { "ID", "HEIGHT", "Geometry" }, point.Properties.Select(p => p.Name));
            Assert.Equal(new[] { "ID" }, point.IdentityProperties.Select(p => p.Name));
            Assert.Equal(DataType.DataType_Int32, ((DataPropertyDefinition)point.Properties.get_RealTypeItem(0)).DataType);
            GeometricPropertyDefinition geometry = point.GeometryProperty;
            // GeometryTypes is an int, so the Point enum value is cast before comparing. A Z
            // column is present, so HasElevation must be true.
            Assert.Equal(new object[] { "LL84", (int)GeometricType.GeometricType_Point, true },
                new object[] { geometry.SpatialContextAssociation, geometry.GeometryTypes, geometry.HasElevation });

            OvPhysicalSchemaMapping mapping = (OvPhysicalSchemaMapping)document.SchemaMappings.get_RealTypeItem(0);
            OvClassDefinition classMapping = mapping.Classes.get_RealTypeItem(0);
            // The mapping takes the schema name, while the class mapping and its table both take
            // the source table's name.
            Assert.Equal(new[] { "Survey", "Points", "Points" }, new[] { mapping.Name, classMapping.Name, classMapping.Table.Name });
            // Only the non-coordinate columns get data-property mappings, each pointing at a
            // column of the same name.
            Assert.Equal(new[] { "ID", "HEIGHT" }, classMapping.Properties.OfType<OvDataPropertyDefinition>().Select(p => p.Column.Name));
            OvGeometricPropertyDefinition geometryMapping = classMapping.Properties.OfType<OvGeometricPropertyDefinition>().Single();
            // With a Z column named, the content type is XYZ and each coordinate column name is
            // carried over unchanged.
            Assert.Equal(new object[] { OvGeometricContentType.OvGeometricContentType_XYZ, "X", "Y", "Z" },
                new object[] { geometryMapping.GeometricContentType, geometryMapping.XColumnName, geometryMapping.YColumnName, geometryMapping.ZColumnName });
        }

        [Fact]
        public void WithoutZTheGeometryHasNoElevationAndClassesShareTheSchemaMapping()
        {
            OdbcConfigDocument document = new OdbcConfigDocument();
            // Z is null here and an empty string in the next call; both are expected to mean no
            // elevation.
            document.AddOverrideInfo("Survey", Table("A", "X", "Y"), "LL84", "X", "Y", null);
            document.AddOverrideInfo("Survey", Table("B", "X", "Y"), "LL84", "X", "Y", "");

            // A second call with the same schema name adds to the existing schema and mapping
            // rather than creating new ones.
            Assert.Equal(1, document.Schemas.Count);
            Assert.Equal(2, document.Schemas.get_RealTypeItem(0).Classes.Count);
            Assert.Equal(1, document.SchemaMappings.Count);
            OvClassDefinition b = ((OvPhysicalSchemaMapping)document.SchemaMappings.get_RealTypeItem(0)).Classes.get_RealTypeItem(1);
            // Class B was the empty-string case, yet its mapping holds a null Z column, so empty
            // and null Z are treated alike.
            Assert.Null(b.Properties.OfType<OvGeometricPropertyDefinition>().Single().ZColumnName);
            Assert.False(((FeatureClass)document.Schemas.get_RealTypeItem(0).Classes.get_RealTypeItem(1)).GeometryProperty.HasElevation);

            // A class given no schema goes into the first schema, and its mapping beside the others.
            document.AddOverrideInfo(null, Table("C", "X", "Y"), "LL84", "X", "Y", null);
            // The third class lands at index 2 of the only schema, after A and B.
            Assert.Equal(3, document.Schemas.get_RealTypeItem(0).Classes.Count);
            Assert.Equal(1, document.SchemaMappings.Count);
            Assert.Equal(3, ((OvPhysicalSchemaMapping)document.SchemaMappings.get_RealTypeItem(0)).Classes.Count);
        }

        [Fact]
        public void ColumnsInheritedFromTheBaseClassAreAccepted()
        {
            // The child declares only NAME. ID, X and Y come from the base class, so the
            // coordinate columns must be found through inheritance.
            Class table = Table("Child", "NAME");
            table.BaseClass = Table("Parent", "ID", "X", "Y");
            OdbcConfigDocument document = new OdbcConfigDocument();
            document.AddOverrideInfo("S", table, "LL84", "X", "Y", null);
            Assert.Equal(1, document.Schemas.get_RealTypeItem(0).Classes.Count);
            FeatureClass child = (FeatureClass)document.Schemas.get_RealTypeItem(0).Classes.get_RealTypeItem(0);
            // Inherited ID comes first, then the child's own NAME; the inherited X and Y are taken
            // into Geometry.
            Assert.Equal(new[] { "ID", "NAME", "Geometry" }, child.Properties.Select(p => p.Name));
            Assert.Equal(new[] { "ID" }, child.IdentityProperties.Select(p => p.Name));
        }

        [Fact]
        public void InvalidArgumentsAndDuplicatesAreRefusedWithoutChange()
        {
            OdbcConfigDocument document = new OdbcConfigDocument();
            // A null table is expected to fail with NullReferenceException, unlike the other
            // refusals, which throw ArgumentException.
            Assert.Throws<NullReferenceException>(() => document.AddOverrideInfo("S", null, "LL84", "X", "Y", null));
            // The refused calls each name a different problem: an empty spatial context, a Y
            // column the table lacks, a Z column the table lacks, and a table that already has a
            // geometry property.
            Assert.Throws<ArgumentException>(() => document.AddOverrideInfo("S", Table("T", "X", "Y"), "", "X", "Y", null));
            Assert.Throws<ArgumentException>(() => document.AddOverrideInfo("S", Table("T", "X", "Y"), "LL84", "X", "NOPE", null));
            Assert.Throws<ArgumentException>(() => document.AddOverrideInfo("S", Table("T", "X", "Y"), "LL84", "X", "Y", "Z"));
            Class withGeometry = Table("G", "X", "Y");
            withGeometry.Properties.Add(new GeometricPropertyDefinition("Shape", ""));
            Assert.Throws<ArgumentException>(() => document.AddOverrideInfo("S", withGeometry, "LL84", "X", "Y", null));
            // None of the failed calls may leave a schema behind, not even an empty one named S.
            Assert.Equal(0, document.Schemas.Count);

            document.AddOverrideInfo("S", Table("T", "X", "Y"), "LL84", "X", "Y", null);
            // A second table named T in the same schema counts as a duplicate and is refused, so
            // the first copy stays the only class.
            Assert.Throws<ArgumentException>(() => document.AddOverrideInfo("S", Table("T", "X", "Y"), "LL84", "X", "Y", null));
            Assert.Equal(1, document.Schemas.get_RealTypeItem(0).Classes.Count);
        }
    }
}
