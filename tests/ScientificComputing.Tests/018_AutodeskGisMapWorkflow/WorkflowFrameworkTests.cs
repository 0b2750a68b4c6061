/*
 * Tests the workflow framework helpers that run without the workflow runtime. They cover the
 * change recorder singleton, and ActivityHelper's rules for rules-file names, categories,
 * abstractness and toolbox items, tried on the nested step types below. They also read the system
 * activity toolbox embedded in the services assembly. Last come the Features table, which turns a
 * MapGuide class definition and its property collections into a DataTable.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Services;
using OSGeo.MapGuide;
using Xunit;

namespace ScientificComputing.Tests.Workflow
{
    /// <summary>The parts of the workflow framework (018) that load no WF3 or WPF type.</summary>
    public class WorkflowFrameworkTests
    {
        /// <summary>
        /// The attribute marks this base as abstract for IsActivityAbstract; ConcreteStep derives
        /// from it without the attribute and is expected not to count as abstract.
        /// </summary>
        [VisibleActivity(true)]
        public class AbstractStep
        {
        }

        public class ConcreteStep : AbstractStep
        {
        }

        public class StepCategory : MapToolboxCategory
        {
            public StepCategory()
                : base("Steps", "The steps", "Resources.Steps.png")
            {
            }
        }

        /// <summary>
        /// The category is named by type, and GetCategory returns both that type and a category
        /// whose name is Steps.
        /// </summary>
        [ToolboxCategory(typeof(StepCategory))]
        public class CategorizedStep
        {
        }

        [Fact]
        public void ChangeRecorderKeepsTablesPerWorkflowAndEmptiesThemOnRemoval()
        {
            // The recorder is shared across the process, so the test removes the entry it adds.
            WorkflowChangeRecorder recorder = WorkflowChangeRecorder.GetInstance();
            PropertyInfo property = typeof(Uri).GetProperty("Host");
            recorder.AddWorkflowEntry("a.xoml");
            recorder["a.xoml"]["Workflow.Step1"] = new PropertyChanges { { property, "x" } };
            // References taken before removal show that RemoveWorkflowEntry empties the table and
            // its change sets in place; removing an unknown workflow does not throw, and looking
            // up a removed one throws KeyNotFoundException.
            ChangeTable held = recorder["a.xoml"];
            PropertyChanges heldChanges = held["Workflow.Step1"];
            Assert.True(recorder.DoesEntryExistForWorkflow("a.xoml"));
            recorder.RemoveWorkflowEntry("a.xoml");
            recorder.RemoveWorkflowEntry("unknown.xoml");
            Assert.False(recorder.DoesEntryExistForWorkflow("a.xoml"));
            Assert.Empty(held);
            Assert.Empty(heldChanges);
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => recorder["a.xoml"]);
        }

        [Fact]
        public void ActivityHelpersNameRulesFilesCategoriesAndToolboxItems()
        {
            // The rules file keeps the workflow's directory and base name, with the extension
            // changed to .rules.
            Assert.Equal(Path.Combine("flows", "a.rules"), ActivityHelper.GetRulesFileName(Path.Combine("flows", "a.xoml")));
            Assert.Equal("a.rules", ActivityHelper.GetRulesFileName("a.xoml"));

            Type categoryType;
            MapToolboxCategory category = ActivityHelper.GetCategory(typeof(CategorizedStep), out categoryType);
            Assert.Equal(typeof(StepCategory), categoryType);
            Assert.Equal("Steps", category.Name);
            // Without a ToolboxCategory attribute the category type is null, and a default
            // category is named after the assembly's full name, with the class name as tooltip.
            category = ActivityHelper.GetCategory(typeof(ConcreteStep), out categoryType);
            Assert.Null(categoryType);
            Assert.Equal(new[] { typeof(ConcreteStep).Assembly.FullName, "ConcreteStep" }, new[] { category.Name, category.Tooltip });

            Assert.True(ActivityHelper.IsActivityAbstract(typeof(AbstractStep)));
            Assert.False(ActivityHelper.IsActivityAbstract(typeof(ConcreteStep)));
            Assert.Equal("ConcreteStep", ActivityHelper.CreateItemForActivityType(typeof(ConcreteStep)).DisplayName);
        }

        [Fact]
        public void EmbeddedToolboxListsTheSystemActivities()
        {
            using (Stream stream = typeof(ActivityHelper).Assembly.GetManifestResourceStream("Autodesk.Gis.Map.Workflow.Services.WorkflowSystemActivitiesToolbox.xml"))
            {
                // Keys come back in the file's order, each mapped to the qualified name of its
                // activity type.
                Toolbox toolbox = new Toolbox(stream);
                Assert.Equal(new[] { "IfElse", "Delay", "Sequence", "Replicator", "Parallel", "While", "Suspend" }, toolbox.Keys);
                Assert.Equal("System.Workflow.Activities.WhileActivity", toolbox["While"].QualifiedName);
            }
        }

        [Fact]
        public void FeaturesTableTakesTheDataPropertiesTheIdentityAsKeyAndTheRows()
        {
            // Geometry is not a data property and gets no column, the Blob property becomes an
            // Int32 column, and the identity property becomes the unique primary key.
            MgClassDefinition definition = new MgClassDefinition();
            MgDataPropertyDefinition id = new MgDataPropertyDefinition("ID", MgPropertyType.Int64);
            definition.GetProperties().Add(id);
            definition.GetIdentityProperties().Add(id);
            definition.GetProperties().Add(new MgDataPropertyDefinition("NAME", MgPropertyType.String));
            definition.GetProperties().Add(new MgDataPropertyDefinition("PHOTO", MgPropertyType.Blob));
            definition.GetProperties().Add(new MgPropertyDefinition("Geometry", MgFeaturePropertyType.GeometricProperty));
            MgBatchPropertyCollection features = new MgBatchPropertyCollection();
            foreach (int i in new[] { 1, 2 })
            {
                MgPropertyCollection feature = new MgPropertyCollection();
                feature.Add(new MgInt64Property("ID", i));
                feature.Add(new MgStringProperty("NAME", "Lot " + i));
                features.Add(feature);
            }
            // PHOTO has no value in either feature, so its cells hold DBNull.
            Features table = new Features(definition, features, null);
            Assert.Equal(new[] { "ID:System.Int64:True", "NAME:System.String:False", "PHOTO:System.Int32:False" },
                table.Columns.Cast<DataColumn>().Select(c => c.ColumnName + ":" + c.DataType + ":" + c.Unique));
            Assert.Equal(new[] { "ID" }, table.PrimaryKey.Select(c => c.ColumnName));
            Assert.Equal(new object[] { 2L, "Lot 2", DBNull.Value }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void FeaturesTableLoadsDatesAndRowsSharingAPartOfAKey()
        {
            // BLOCK and LOT together form the key, and both rows share BLOCK 7, so only the pair
            // has to be unique for both rows to load; DateTime properties arrive as DateTime
            // cells.
            MgClassDefinition definition = new MgClassDefinition();
            foreach (string name in new[] { "BLOCK", "LOT" })
            {
                MgDataPropertyDefinition key = new MgDataPropertyDefinition(name, MgPropertyType.Int32);
                definition.GetProperties().Add(key);
                definition.GetIdentityProperties().Add(key);
            }
            definition.GetProperties().Add(new MgDataPropertyDefinition("SURVEYED", MgPropertyType.DateTime));
            MgBatchPropertyCollection features = new MgBatchPropertyCollection();
            foreach (int lot in new[] { 1, 2 })
            {
                MgPropertyCollection feature = new MgPropertyCollection();
                feature.Add(new MgInt32Property("BLOCK", 7));
                feature.Add(new MgInt32Property("LOT", lot));
                feature.Add(new MgDateTimeProperty("SURVEYED", new DateTime(2020, 5, lot)));
                features.Add(feature);
            }
            Features table = new Features(definition, features, null);
            Assert.Equal(new object[] { 7, 2, new DateTime(2020, 5, 2) }, table.Rows[1].ItemArray);
        }
    }
}
