/*
 * Builds a temporary folder of XML data stores and a drawing that names five feature sources and
 * two layers, then checks how the combo box trees lay out, filter, search and select that data.
 * Shape flattens a node collection into one brace string so a single assertion pins a whole tree,
 * including sibling order. The source tree nests source, schema and class; the layer tree groups
 * layers, data tables and feature classes; the survey tree adds projects, surveys and point groups
 * under a Survey Points group. Dispose resets the working database and removes the folder.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map;
using Autodesk.Gis.Map.UI;
using Xunit;

namespace ScientificComputing.Tests.MapUI
{
    /// <summary>The data source trees of 003 over a drawing read by the host.</summary>
    public class DataTreeTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID folder per test instance keeps repeated or parallel runs from sharing
        /// stores.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "datatree-" + Guid.NewGuid().ToString("N"));

        public DataTreeTests()
        {
            Directory.CreateDirectory(folder);
            Store("parcels", "<Schema Name='Cadastre'><FeatureClass Name='Parcels' Geometry='Surface'/><FeatureClass Name='Monuments' Geometry='Point'/><Class Name='Owners'/></Schema>");
            Store("water", "<Schema Name='Hydro'><FeatureClass Name='Rivers' Geometry='Curve Surface'/><Class Name='Gauges'/></Schema>");
            // Written directly, with extra attributes on its DataStore element, rather than
            // through Store; the Roads source over it never appears in the trees.
            File.WriteAllText(Path.Combine(folder, "locked.xml"), "<DataStore Username='admin' Password='secret'><Schema Name='Roads'><Class Name='Names'/></Schema></DataStore>");
            Store("field", "<Schema Name='Survey'><FeatureClass Name='SurveyPoints' Geometry='Point'/></Schema>");
            string drawing = Path.Combine(folder, "drawing.xml");
            // Parcels gets an extension on Cadastre:Parcels; Field and Field2 share one store but
            // carry different survey projects, so the source tree shows the same schema twice
            // while the survey tree differs.
            File.WriteAllText(drawing, "<Drawing>" + Source("Parcels", "parcels", "<Extension><Name>Lots_Joins</Name><FeatureClass>Cadastre:Parcels</FeatureClass></Extension>") + Source("Water", "water") + Source("Roads", "locked")
                + Source("Field", "field", "<SurveyProject Name='Site A'><PointGroup Name='Boundary'/><Survey Name='Day 1'><PointGroup Name='Trees'/></Survey></SurveyProject>")
                + Source("Field2", "field", "<SurveyProject Name='Site B'/>")
                + "<Layer Name='Lots' FeatureSource='Parcels' FeatureClass='Cadastre:Parcels'/><Layer Name='Streams' FeatureSource='Water' FeatureClass='Hydro:Rivers'/></Drawing>");
            HostApplicationServices.WorkingDatabase = Database.Read(drawing);
        }

        public void Dispose()
        {
            HostApplicationServices.WorkingDatabase = new Database(null);
            Directory.Delete(folder, true);
        }

        private void Store(string name, string schemas)
        {
            File.WriteAllText(Path.Combine(folder, name + ".xml"), "<DataStore>" + schemas + "</DataStore>");
        }

        private string Source(string name, string store, string survey = "")
        {
            // The survey fragment is nested inside the FeatureSource element, and the connection
            // is a File= path to the store's XML.
            return "<FeatureSource Name='" + name + "' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, store + ".xml") + "'>" + survey + "</FeatureSource>";
        }

        /// <summary>The tree as "a{b,c{d}}".</summary>
        private static string Shape(TreeNodeCollection nodes)
        {
            // A node with children writes its text and then its children in braces by recursion; a
            // leaf writes only its text, and siblings keep the order of the node collection.
            return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "{" + Shape(n.Nodes) + "}" : "")));
        }

        private static StringCollection Filter(params string[] types)
        {
            StringCollection filter = new StringCollection();
            filter.AddRange(types);
            return filter;
        }

        [Fact]
        public void SourceTreeListsSchemasTablesAndClassesAndDropsStoresThatDoNotOpen()
        {
            using (DataNameComboBoxTree tree = new DataNameComboBoxTree())
            {
                tree.InitializeTree();
                // Feature classes and plain classes sit side by side under the schema, the
                // extension hangs under the class it extends, and Roads is absent.
                Assert.Equal("Parcels{Cadastre{Parcels{Lots_Joins},Monuments,Owners}},Water{Hydro{Rivers,Gauges}},Field{Survey{SurveyPoints}},Field2{Survey{SurveyPoints}}", Shape(tree.Nodes));
                Assert.Equal("Lots_Joins", tree.FindTreeNode(new ExtensionDataName { FeatureSource = "Parcels", Schema = "Cadastre", FeatureClass = "Parcels", Extension = "Lots_Joins" }).Text);

                // Filtering "(Points)" removes the point class Monuments, and the Field sources,
                // left with no classes, vanish; plain classes such as Owners and Gauges stay.
                tree.InitializeTreeWithGeomType(Filter("(Points)"), 0);
                Assert.Equal("Parcels{Cadastre{Parcels{Lots_Joins},Owners}},Water{Hydro{Rivers,Gauges}}", Shape(tree.Nodes));

                // A search can stop at any depth: a schema or source name finds its own node,
                // while a wrong schema or a source missing from the tree gives null.
                Assert.Equal("Hydro", tree.FindTreeNode(new QualifiedDataName { FeatureSource = "Water", Schema = "Hydro" }).Text);
                Assert.Equal("Water", tree.FindDataName(new QualifiedDataName { FeatureSource = "Water" }).Name);
                Assert.Equal("Gauges", tree.FindTreeNode(new DataTableDataName { FeatureSource = "Water", Schema = "Hydro", DataTable = "Gauges" }).Text);
                Assert.Null(tree.FindTreeNode(new FeatureClassDataName { FeatureSource = "Water", Schema = "Nope", DataTable = "Rivers" }));
                Assert.Null(tree.FindTreeNode(new QualifiedDataName { FeatureSource = "Roads" }));
            }
        }

        [Fact]
        public void LayerTreeGroupsLayersTablesAndOnlyTheClassesBehindLayers()
        {
            using (DataLayerComboBoxTree tree = new DataLayerComboBoxTree())
            {
                tree.InitializeTree();
                // Data Tables holds only the plain classes, and Feature Classes holds only Parcels
                // and Rivers, the classes behind layers; Monuments and the Field sources have no
                // layer and are left out.
                Assert.Equal("Layers{Lots,Streams},Data Tables{Parcels{Cadastre{Owners}},Water{Hydro{Gauges}}},Feature Classes{Parcels{Cadastre{Parcels}},Water{Hydro{Rivers}}}", Shape(tree.Nodes));
                // Group nodes can't be picked; picking a layer sets the text and a LayerDataName
                // carrying the layer's source, schema and class.
                Assert.False(tree.Pick(tree.Nodes[0]));
                Assert.True(tree.Pick(tree.Nodes[0].Nodes[1]));
                Assert.Equal("Streams", tree.Text);
                LayerDataName layer = Assert.IsType<LayerDataName>(tree.SelectedDataName);
                Assert.Equal(new[] { "Water", "Hydro", "Rivers" }, new[] { layer.FeatureSource, layer.Schema, layer.DataTable });
            }
        }

        [Fact]
        public void LayerTreeWithGeometryLabelsFiltersAndLeavesOutEmptyGroups()
        {
            using (DataLayerComboBoxTree tree = new DataLayerComboBoxTree())
            {
                // Parcels' Surface geometry is labelled Polygons and Rivers, with both Curve and
                // Surface, Multi-Geometry; no class has Lines, so none is removed, and the Data
                // Tables group does not appear.
                tree.InitializeTreeWithGeomType(Filter("(Lines)"), 0);
                Assert.Equal("Layers{Lots (Polygons),Streams (Multi-Geometry)},Feature Classes{Parcels{Cadastre{Parcels (Polygons)}},Water{Hydro{Rivers (Multi-Geometry)}}}", Shape(tree.Nodes));
                // The geometry label is kept on the qualified name as GeomType, reached through
                // the layer's display name.
                Assert.Equal("(Polygons)", ((FeatureClassDataName)tree.FindDataName(new LayerDataName { DisplayName = "Lots" }).QualifiedName).GeomType);

                // The filter lists types to leave out: excluding Multi-Geometry drops Streams, and
                // with 2 as the second argument only the Layers group remains.
                tree.InitializeTreeWithGeomType(Filter("(Multi-Geometry)"), 2);
                Assert.Equal("Layers{Lots (Polygons)}", Shape(tree.Nodes));
                // Without layers nothing fills the class list, so the classes group stays empty and goes.
                tree.InitializeTreeWithGeomType(Filter(), 1);
                Assert.Equal("", Shape(tree.Nodes));
                // Excluding both geometry types the drawing uses empties every group, and empty
                // groups are not added, so the tree has no nodes.
                tree.InitializeTreeWithGeomType(Filter("(Polygons)", "(Multi-Geometry)"), 0);
                Assert.Equal("", Shape(tree.Nodes));
            }
        }

        [Fact]
        public void LayerTreeFindsAndSelectsNamesInsideItsGroups()
        {
            using (DataLayerComboBoxTree tree = new DataLayerComboBoxTree())
            {
                tree.InitializeTree();
                // Found nodes keep their group: three Parent steps from a table climb through
                // schema and source to the group.
                Assert.Equal("Data Tables", tree.FindTreeNode(new DataTableDataName { FeatureSource = "Water", Schema = "Hydro", DataTable = "Gauges" }).Parent.Parent.Parent.Text);
                Assert.Equal("Feature Classes", tree.FindTreeNode(new FeatureClassDataName { FeatureSource = "Parcels", Schema = "Cadastre", DataTable = "Parcels" }).Parent.Parent.Parent.Text);
                // Monuments is in the store but under no layer, so the layer tree can't find it; a
                // source name is not a layer name either.
                Assert.Null(tree.FindTreeNode(new FeatureClassDataName { FeatureSource = "Parcels", Schema = "Cadastre", DataTable = "Monuments" }));
                Assert.Null(tree.FindTreeNode(new LayerDataName { DisplayName = "Parcels" }));

                // Setting a name selects its node and copies its text into the combo; an unknown
                // name leaves the selection as it was, and null clears only the text while
                // SelectedDataName still reports Lots.
                tree.SelectedDataName = new LayerDataName { DisplayName = "Lots" };
                Assert.Equal("Lots", tree.Text);
                Assert.Same(tree.Nodes[0].Nodes[0], tree.SelectedNode);
                tree.SelectedDataName = new LayerDataName { DisplayName = "Missing" };
                Assert.Same(tree.Nodes[0].Nodes[0], tree.SelectedNode);
                tree.SelectedDataName = null;
                Assert.Equal("", tree.Text);
                Assert.Equal("Lots", ((LayerDataName)tree.SelectedDataName).DisplayName);
            }
        }

        [Fact]
        public void SurveyTreeListsProjectsSurveysAndGroupsAndFindsTheNarrowestPointSet()
        {
            using (Form form = new Form())
            using (DataSurveyComboBoxTree tree = new DataSurveyComboBoxTree())
            {
                form.Controls.Add(tree);
                form.Show();
                tree.InitializeTree();
                // Survey Points comes after the other groups, which still hold the layers, as the
                // Lots lookup below shows.
                TreeNode surveys = tree.Nodes.Cast<TreeNode>().Last();
                // Each source gets All Points and Ungrouped Points, and each project or survey
                // gets All Points and Unclassified Points before its own groups and surveys;
                // Field2's project has neither.
                Assert.Equal("Survey Points{Field{All Points,Ungrouped Points,Site A{All Points,Unclassified Points,Boundary,Day 1{All Points,Unclassified Points,Trees}}},"
                    + "Field2{All Points,Ungrouped Points,Site B{All Points,Unclassified Points}}}", surveys.Text + "{" + Shape(surveys.Nodes) + "}");

                // Returns the found node's full path, with ':' as separator as the expected
                // strings show, or null when nothing matches.
                Func<string, string, string, bool, string> find = (project, survey, group, unclassified) =>
                {
                    TreeNode node = tree.FindTreeNode(new SurveyPointsDataName { FeatureSource = "Field", Project = project, Survey = survey, PointGroup = group, ShowUnclassifiedPoints = unclassified });
                    return node == null ? null : node.FullPath;
                };
                Assert.Equal("Survey Points:Field:Site A:Day 1:Trees", find("Site A", "Day 1", "Trees", false));
                Assert.Equal("Survey Points:Field:Site A:Day 1:Unclassified Points", find("Site A", "Day 1", null, true));
                // A missing part falls back to the narrowest node still matching: an unknown
                // survey searches the project's groups, an unknown project with unclassified set
                // gives the source's Ungrouped Points, but an unknown group under a known survey
                // finds nothing.
                Assert.Equal("Survey Points:Field:Site A:Boundary", find("Site A", "Missing", "Boundary", false));
                Assert.Equal("Survey Points:Field:Site A:All Points", find("Site A", null, null, false));
                Assert.Equal("Survey Points:Field:Ungrouped Points", find("Missing", null, null, true));
                Assert.Null(find("Site A", "Day 1", "Missing", false));
                Assert.Equal("Lots", tree.FindTreeNode(new LayerDataName { DisplayName = "Lots" }).Text);

                // Selecting a point group expands its chain, Survey Points, Field, Site A and Day
                // 1, and collapses Field2, which is expanded here to show that.
                surveys.Nodes[1].Expand();
                tree.SelectedDataName = new SurveyPointsDataName { FeatureSource = "Field", Project = "Site A", Survey = "Day 1", PointGroup = "Trees" };
                Assert.Equal("Trees", tree.Text);
                Assert.True(surveys.IsExpanded && surveys.Nodes[0].Nodes[2].Nodes[3].IsExpanded);
                Assert.False(surveys.Nodes[1].IsExpanded);
                Assert.Equal("Trees", ((SurveyPointsDataName)tree.SelectedDataName).PointGroup);
            }
        }

        [Fact]
        public void ImageStripHoldsTheTilesTheGroupLabelsUse()
        {
            using (DataSurveyComboBoxTree tree = new DataSurveyComboBoxTree())
            {
                tree.SetImageList();
                Assert.True(tree.Imagelist.Images.Count > 14);
                Assert.Equal(16, tree.Imagelist.ImageSize.Width);
            }
        }
    }
}
