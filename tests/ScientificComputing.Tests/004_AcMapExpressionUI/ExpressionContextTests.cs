/*
 * Tests the host context behind the expression editor against a drawing with one Park feature
 * source, whose Trees class holds four features, one of them without a KIND value. It checks which
 * spatial operations each provider is given, keyword answers read from scripted input, the active
 * coordinate system, reading of distinct values through FDO, and the mapping of FDO data types to
 * the editor's types. The constructor swaps host output for a throwaway writer, and Dispose
 * restores both host streams.
 */
extern alias expression;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.UI.ExpressionEditor;
using expression::AcMapExpressionUI;
using Host;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;
using OSGeo.FDO.Filter;
using OSGeo.FDO.Schema;
using Xunit;
using Managed = Autodesk.Gis.Map.GeospatialManager;

namespace ScientificComputing.Tests.Expression
{
    /// <summary>The expression editor's host context of 004.</summary>
    public class ExpressionContextTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "expr-" + Guid.NewGuid().ToString("N"));
        private readonly TextReader oldInput = HostStart.Input;
        private readonly TextWriter oldOutput = HostStart.Output;

        public ExpressionContextTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "trees.xml"), "<DataStore><Schema Name='Park'><Class Name='Trees'><Property Name='ID' Type='Int32' Identity='true'/><Property Name='KIND'/>"
                + "<Feature ID='1' KIND='Oak'/><Feature ID='2'/><Feature ID='3' KIND='Ash'/><Feature ID='4' KIND='Oak'/></Class></Schema></DataStore>");
            File.WriteAllText(Path.Combine(folder, "drawing.xml"), "<Drawing><FeatureSource Name='Park' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, "trees.xml") + "'/></Drawing>");
            HostApplicationServices.WorkingDatabase = Database.Read(Path.Combine(folder, "drawing.xml"));
            HostStart.Output = new StringWriter();
        }

        public void Dispose()
        {
            HostStart.Input = oldInput;
            HostStart.Output = oldOutput;
            HostApplicationServices.WorkingDatabase = new Database(null);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SpatialOperationsDependOnTheProvider()
        {
            SpatialOperations[] all = { SpatialOperations.SpatialOperations_Intersects, SpatialOperations.SpatialOperations_Inside, SpatialOperations.SpatialOperations_Within };
            Func<string, SpatialOperations[], int> count = (provider, operations) =>
            {
                ExtendedFdoCapability capability = new ExtendedFdoCapability(operations);
                // The context is disposed right after the call; the results stay on the capability
                // object.
                using (AcMapEvaluatorContextImp context = new AcMapEvaluatorContextImp())
                    context.SetSpatialOperations(capability, provider);
                return capability.DefinedSpatialOperations.Count;
            };
            // The total depends on the provider as well as on the request: the same three
            // operations give different counts per provider, none give nothing, and Within alone
            // still gives four for SHP, so one requested operation can add several defined ones.
            Assert.Equal(new[] { 8, 3, 5, 12 }, new[] { "OSGeo.SDF", "OSGeo.ODBC", "OSGeo.MySQL", "OSGeo.SHP" }.Select(p => count(p, all)));
            Assert.Equal(0, count("OSGeo.SHP", new SpatialOperations[0]));
            Assert.Equal(4, count("OSGeo.SHP", new[] { SpatialOperations.SpatialOperations_Within }));
        }

        [Fact]
        public void KeywordSelectionFollowsTheAnswer()
        {
            // Each call feeds fresh input and asks with the keywords "No Yes"; the result is the
            // chosen keyword's index.
            Func<string, int, int> answer = (input, defOption) =>
            {
                HostStart.Input = new StringReader(input);
                using (AcMapEvaluatorContextImp context = new AcMapEvaluatorContextImp())
                    return context.GetUserSelection("Erase? [No/Yes] <No>: ", "No Yes", defOption);
            };
            // Matching ignores case and accepts a prefix such as "y"; an empty answer takes the
            // default, an unknown word prompts again, *Cancel* gives -2, and with a default of -1
            // an empty answer is refused and the next line read.
            Assert.Equal(1, answer("y\n", 0));
            Assert.Equal(0, answer("NO\n", 0));
            Assert.Equal(0, answer("\n", 0));
            Assert.Equal(1, answer("maybe\nYES\n", 0));
            Assert.Equal(-2, answer("*Cancel*\n", 0));
            Assert.Equal(1, answer("\nyes\n", -1));
        }

        [Fact]
        public unsafe void ActiveCoordinateSystemIsTheDestinationsUnlessEmpty()
        {
            using (AcMapEvaluatorContextImp context = new AcMapEvaluatorContextImp())
            {
                Assert.Equal("", context.ActiveCoordinateSystem);
                // The first handle is the source system and the second the destination; the active
                // system follows the destination, and an empty destination code leaves it empty.
                context.SetupCoordinateSystem((IntPtr)GWSCoordinateSystem.Create("LL84"), (IntPtr)GWSCoordinateSystem.Create("UTM84-32N"));
                Assert.Equal("UTM84-32N", context.ActiveCoordinateSystem);
                context.SetupCoordinateSystem((IntPtr)GWSCoordinateSystem.Create("LL84"), (IntPtr)GWSCoordinateSystem.Create(""));
                Assert.Equal("", context.ActiveCoordinateSystem);
            }
        }

        [Fact]
        public unsafe void ValueReaderListsEachNonNullValueOnceInReadingOrder()
        {
            // Looking up an unknown source gives nothing once converted to a managed object.
            Assert.Null(GwsHandles.ToManaged(AcMapExpressionUtils.GetFeatureSource(GWSQualifiedName.Create("Nowhere", "", ""))));
            Managed.IGWSFeatureSource source = (Managed.IGWSFeatureSource)GwsHandles.ToManaged(AcMapExpressionUtils.GetFeatureSource(GWSQualifiedName.Create("Park", "Park", "Trees")));
            Managed.IGWSFeatureSourceSession session = source.StartSession();
            ISelect select = (ISelect)session.Connection.CreateCommand(CommandType.CommandType_Select);
            select.FeatureClassName = "Park:Trees";
            List<object> values = new List<object>();
            // The reader wraps the raw FDO reader with the class definition and the name of the
            // property to read; ReadValue before any ReadNext gives null.
            using (AcMapSimpleFeatReaderDataImpl reader = new AcMapSimpleFeatReaderDataImpl(FdoIReader.Create(select.Execute(), session.GetClass("Park:Trees")), "KIND"))
            {
                Assert.Null(reader.ReadValue());
                while (reader.ReadNext())
                    values.Add(reader.ReadValue());
            }
            // Four features give two values: the missing KIND is skipped and the second Oak
            // repeats the first, so each value is kept once, in reading order.
            Assert.Equal(new object[] { "Oak", "Ash" }, values);
        }

        [Fact]
        public void FdoTypesMapToManagedTypesWithBlobAsDefault()
        {
            Assert.Equal(DataType.DataType_Int32, AcMapExpressionUtils.FdoDataTypeToManagedType(FdoDataType.FdoDataType_Int32));
            Assert.Equal(DataType.DataType_String, AcMapExpressionUtils.FdoDataTypeToManagedType(FdoDataType.FdoDataType_String));
            // CLOB has no counterpart of its own and falls to the BLOB default.
            Assert.Equal(DataType.DataType_BLOB, AcMapExpressionUtils.FdoDataTypeToManagedType(FdoDataType.FdoDataType_CLOB));
        }
    }
}
