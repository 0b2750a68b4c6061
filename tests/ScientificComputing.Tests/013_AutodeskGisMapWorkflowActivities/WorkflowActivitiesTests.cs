/*
 * Drives the workflow activities' platform steps against small XML stores in a per-test temp
 * folder. A feature source definition is stored in the resource service under a Library id, and is
 * then tested, listed, described and added as map layers. The other tests check the overlay
 * helpers: unit detection from a source's coordinate system, unit conversion into the source's
 * unit, overlay names, geometry filters, resource URIs, output-file checks and enum text
 * converters. The constructor sets the working database to a drawing holding one source named
 * Degrees. Dispose resets the database before it deletes the folder.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.Platform.Utils;
using Autodesk.Gis.Map.Workflow.Activities;
using Autodesk.Gis.Map.Workflow.Activities.GeoProcessingActivities;
using OSGeo.MapGuide;
using Xunit;

namespace ScientificComputing.Tests.WorkflowActivities
{
    /// <summary>The parts of the workflow activities (013) that load no WF3 or WPF type, and the platform path their steps take.</summary>
    public class WorkflowActivitiesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own GUID-named folder
        /// and no files are shared.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "activities-" + Guid.NewGuid().ToString("N"));

        public WorkflowActivitiesTests()
        {
            Directory.CreateDirectory(folder);
            // A projected store measured in US survey feet, whose Land schema holds the feature
            // class Parcels and the plain class Owners; the unit value in its WKT is the
            // metres-per-unit figure the overlay test asserts.
            File.WriteAllText(Path.Combine(folder, "feet.xml"), "<DataStore><SpatialContext Name='Default' CoordinateSystem='CA83-IF' Wkt='PROJCS[\"NAD83 / California zone 1 (ftUS)\",GEOGCS[\"NAD83\",UNIT[\"degree\",0.0174532925199433]],UNIT[\"US survey foot\",0.304800609601219]]'/>"
                + "<Schema Name='Land'><FeatureClass Name='Parcels' Geometry='Surface'><Property Name='ID' Type='Int32'/></FeatureClass><Class Name='Owners'/></Schema></DataStore>");
            // A geographic store measured in degrees, reached only through the drawing.
            File.WriteAllText(Path.Combine(folder, "degrees.xml"), "<DataStore><SpatialContext Name='Default' CoordinateSystem='LL84' Wkt='GEOGCS[\"WGS 84\",UNIT[\"degree\",0.0174532925199433]]'/></DataStore>");
            // The drawing registers degrees.xml as a feature source named Degrees, the name the
            // overlay helpers later take in place of a resource id.
            File.WriteAllText(Path.Combine(folder, "drawing.xml"), "<Drawing><FeatureSource Name='Degrees' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, "degrees.xml") + "'/></Drawing>");
            // This must be set before the tests run, because the resource listing and the Degrees
            // lookups read the working database.
            HostApplicationServices.WorkingDatabase = Database.Read(Path.Combine(folder, "drawing.xml"));
        }

        public void Dispose()
        {
            // An empty database replaces the drawing so no later test sees this folder's sources,
            // and the reset happens before the folder is deleted.
            HostApplicationServices.WorkingDatabase = new Database(null);
            Directory.Delete(folder, true);
        }

        /// <summary>What ConnectToFdoDataStore, DescribeExistingConnections, DescribeFeatureClasses and AddGisLayer do, in turn.</summary>
        [Fact]
        public void StepsConnectAStoreListItsConnectionsAndClassesAndAddItsLayers()
        {
            string store = Path.Combine(folder, "feet.xml");
            // Connection properties go in as one flat name, value, name, value array.
            string definition = Util.CreateFeatureSourceDefinition("OSGeo.SDF", new[] { "File", store, "ReadOnly", "FALSE" });
            MgResourceIdentifier id = new MgResourceIdentifier(Util.ToUniqueResourceId(new FileInfo(store)));
            Assert.Equal("Library://" + store.Replace("\\", "/").Replace(":", "$") + ".FeatureSource", id.ToString());
            byte[] bytes = Util.StringToBytes(definition);
            // Until the definition is stored under this id, the feature service has nothing to
            // connect to, so every call below depends on this step.
            Util.ResourceService.SetResource(id, new MgByteSource(bytes, bytes.Length).GetReader(), null);
            AcMapFeatureService features = (AcMapFeatureService)AcMapServiceFactory.GetService(AcMapServiceType.FeatureService);
            Assert.True(features.TestConnection(id));
            // An id with no stored resource gives false.
            Assert.False(features.TestConnection(new MgResourceIdentifier("Library://missing.FeatureSource")));

            // Depth -1 with type FeatureSource lists every feature source under the root; the test
            // expects the drawing's Degrees source beside the one stored above.
            string listing = Util.ResourceService.EnumerateResources(new MgResourceIdentifier("Library://"), -1, "FeatureSource").ToString();
            Assert.Equal(new[] { "Library://Degrees.FeatureSource", "Library://feet.xml.FeatureSource" },
                System.Xml.Linq.XElement.Parse(listing).Descendants("ResourceId").Select(e => e.Value));

            MgStringCollection schemas = Util.FeatureService.GetSchemas(id);
            // Classes come back in schema order, the feature class before the plain class, and are
            // prefixed with their schema name for the check.
            MgStringCollection classes = Util.FeatureService.GetClasses(id, schemas.GetItem(0));
            Assert.Equal(new[] { "Land:Parcels", "Land:Owners" }, Enumerable.Range(0, classes.GetCount()).Select(i => schemas.GetItem(0) + ":" + classes.GetItem(i)));

            // The arguments are the source id, schema, class and group name, so this layer goes
            // into group Cadastre.
            MgLayerBase first = Util.AddToMap(id, "Land", "Parcels", "Cadastre");
            // An empty group name leaves the layer ungrouped, which shows as an empty group in the
            // check below.
            MgLayerBase second = Util.AddFirstFeatureClassToMap(id, "");
            // Renaming the first layer after the second exists does not change the second's name,
            // Parcels1.
            first.Name = "Lots";
            Assert.Equal(new[] { "Lots:Land:Parcels:Cadastre", "Parcels1:Land:Parcels:" },
                AcMapMap.GetCurrentMap().GetLayers().Select(l => l.Name + ":" + l.FeatureClassName + ":" + (l.Group != null ? l.Group.Name : "")));
            Assert.Equal("Parcels1", second.Name);
        }

        [Fact]
        public void AnShpConnectionNamesItsStoreByDefaultFileLocation()
        {
            string store = Path.Combine(folder, "feet.xml");
            MgResourceIdentifier id = new MgResourceIdentifier("Library://Roads.FeatureSource");
            byte[] bytes = Util.StringToBytes(Util.CreateFeatureSourceDefinition("OSGeo.SHP", new[] { "DefaultFileLocation", store }));
            Util.ResourceService.SetResource(id, new MgByteSource(bytes, bytes.Length).GetReader(), null);
            Assert.True(((AcMapFeatureService)AcMapServiceFactory.GetService(AcMapServiceType.FeatureService)).TestConnection(id));
        }

        [Fact]
        public void OverlayUnitsComeFromTheSourcesCoordinateSystemAndConvert()
        {
            string store = Path.Combine(folder, "feet.xml");
            MgResourceIdentifier id = new MgResourceIdentifier(Util.ToUniqueResourceId(new FileInfo(store)));
            byte[] bytes = Util.StringToBytes(Util.CreateFeatureSourceDefinition("OSGeo.SDF", new[] { "File", store }));
            Util.ResourceService.SetResource(id, new MgByteSource(bytes, bytes.Length).GetReader(), null);
            LengthUnitType length;
            AreaUnitType area;
            double metersPerUnit;
            // Reads the source's coordinate system: the feet store gives feet and square feet,
            // with metres per unit taken from the unit in its WKT.
            OverlayUtils.GetSourceUnitTypeFromFeatureSource(id.ToString(), out length, out area, out metersPerUnit);
            Assert.Equal(new object[] { LengthUnitType.feet, AreaUnitType.square_feet }, new object[] { length, area });
            Assert.Equal(0.304800609601219, metersPerUnit, 12);
            // A drawing source name works here too; the degree source reports metres and square
            // metres, with the metres-per-unit value asserted on the next line.
            OverlayUtils.GetSourceUnitTypeFromFeatureSource("Degrees", out length, out area, out metersPerUnit);
            Assert.Equal(new object[] { LengthUnitType.meters, AreaUnitType.square_meters }, new object[] { length, area });
            Assert.Equal(111319.490793, metersPerUnit, 6);

            // Into the source's unit: degrees for a geographic source.
            Assert.Equal(3.048 / 111319.490793, OverlayUtils.UnitConversion(10, LengthUnitType.feet, LengthUnitType.meters, "Degrees"), 12);
            // An area target in square feet stays in square feet even on a degree source: 100
            // square metres divided by 0.09290304 square metres per square foot is about 1076.39.
            Assert.Equal(100 / 0.09290304, OverlayUtils.UnitConversion(100, AreaUnitType.square_meters, AreaUnitType.square_feet, "Degrees"), 9);
            // Square metres into a degree source are divided twice by the metres per degree, since
            // an area scales with the square of the length unit.
            Assert.Equal(5 / 111319.490793 / 111319.490793, OverlayUtils.UnitConversion(5, AreaUnitType.square_meters, AreaUnitType.square_meters, "Degrees"), 15);
        }

        [Fact]
        public void OverlayNamesFiltersAndTakenOutputFiles()
        {
            // The enum name comes back upper-cased with no spaces.
            Assert.Equal("SYMMETRICDIFFERENCE", OverlayUtils.GetOverlayType(OverlayType.SymmetricDifference));
            // As asserted, polygons give points, multi-geometry and lines, while lines give only
            // points and multi-geometry.
            Assert.Equal(new[] { "(Points)", "(Multi-Geometry)", "(Lines)" }, OverlayUtils.GenerateGeomFilter("(Polygons)").Cast<string>());
            Assert.Equal(new[] { "(Points)", "(Multi-Geometry)" }, OverlayUtils.GenerateGeomFilter("(Lines)").Cast<string>());
            // A file path becomes a Library URI the same way as in ToUniqueResourceId; a string
            // already in Library form is returned as it is.
            Assert.Equal("Library://C$/data/a.sdf.FeatureSource", OverlayUtils.GeneratePlatformFSUri(@"C:\data\a.sdf"));
            Assert.Equal("Library://x.FeatureSource", OverlayUtils.GeneratePlatformFSUri("Library://x.FeatureSource"));
            // An existing file is refused. With the second argument true, a name that differs only
            // in case is refused too, while with false it passes. A new file name passes.
            Assert.False(OverlayUtils.ValidateOutputFileName(Path.Combine(folder, "degrees.xml"), false));
            Assert.False(OverlayUtils.ValidateOutputFileName(Path.Combine(folder, "DEGREES.xml"), true));
            Assert.True(OverlayUtils.ValidateOutputFileName(Path.Combine(folder, "DEGREES.xml"), false));
            Assert.True(OverlayUtils.ValidateOutputFileName(Path.Combine(folder, "out.sdf"), true));
        }

        [Fact]
        public void OverlayEnumTextsComeInOrderAndConvertBack()
        {
            // Display texts come back in the enum's declared order.
            Assert.Equal(new[] { "Intersect", "Union", "Erase", "Identity", "Clip", "Paste", "Symmetric Difference", "Eliminate", "Create New", "Split" },
                Autodesk.Gis.Map.Platform.Utils.Globalization.EnumTypeConverter.GetValues(typeof(OverlayType), CultureInfo.InvariantCulture).Values);
            // The type's converter is the overlay converter, which maps each value to its display
            // text and back; OutputPropertiesType also parses its plain name.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(AreaUnitType));
            Assert.IsType<OverlayEnumConverter>(converter);
            Assert.Equal("Square feet", converter.ConvertToString(AreaUnitType.square_feet));
            Assert.Equal(AreaUnitType.square_meters, converter.ConvertFromString("Square meters"));
            Assert.Equal(OutputPropertiesType.OverlayOnly, TypeDescriptor.GetConverter(typeof(OutputPropertiesType)).ConvertFromString("OverlayOnly"));
        }
    }
}
