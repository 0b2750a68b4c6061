/*
 * Opens a drawing and builds one of three combo trees, chosen by the second argument, optionally
 * filtered by geometry type. It prints the node hierarchy with two more spaces per level, then
 * shows the tree in a window. After the window closes it prints the selected data name's type and
 * every other public property that is neither null nor an empty string.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map;
using Autodesk.Gis.Map.UI;

namespace Examples
{
    /// <summary>
    /// data-tree &lt;drawing.xml&gt; name|layer|survey [geometry...]: the data source tree (003) of that
    /// kind over the drawing, printed and shown; the geometry types given ("(Points)" ...) are left out.
    /// </summary>
    public static class DataTreeExample
    {
        public static int Run(string[] args)
        {
            // A missing drawing or an unknown tree kind prints usage and returns 2.
            if (args.Length < 2 || !new[] { "name", "layer", "survey" }.Contains(args[1]))
            {
                Console.Error.WriteLine("usage: Examples.exe data-tree <drawing.xml> name|layer|survey [(Points)|(Lines)|(Polygons)|(Multi-Geometry)...]");
                return 2;
            }
            HostApplicationServices.WorkingDatabase = Database.Read(args[0]);
            // "name" builds the base tree and "layer" or "survey" builds one of its subclasses.
            // Any other value was already rejected above.
            DataNameComboBoxTree tree = args[1] == "name" ? new DataNameComboBoxTree(300, 300)
                : args[1] == "layer" ? new DataLayerComboBoxTree(300, 300) : new DataSurveyComboBoxTree(300, 300);
            tree.SetImageList();
            if (args.Length > 2)
            {
                StringCollection filter = new StringCollection();
                filter.AddRange(args.Skip(2).ToArray());
                // Every argument after the kind goes into the filter collection, and 0 is passed
                // as the second argument. With no extra arguments the tree is filled unfiltered.
                tree.InitializeTreeWithGeomType(filter, 0);
            }
            else
            {
                tree.InitializeTree();
            }
            Print(tree.Nodes, "");
            using (Form form = new Form { Text = "data-tree", Width = 320, Height = 120 })
            {
                tree.Dock = DockStyle.Top;
                form.Controls.Add(tree);
                Program.ShowWithCloseButton(form);
            }
            // SelectedDataName is read only when a node is selected; otherwise the result counts
            // as nothing picked.
            QualifiedDataName name = tree.SelectedNode != null ? tree.SelectedDataName : null;
            // Uses reflection to print name=value for each public property except DataNameType,
            // skipping null and empty-string values.
            Console.WriteLine(name == null ? "Nothing picked." : "Picked: " + name.DataNameType + " " + string.Join(" ",
                name.GetType().GetProperties().Where(p => p.Name != "DataNameType" && p.GetValue(name) != null && !"".Equals(p.GetValue(name))).Select(p => p.Name + "=" + p.GetValue(name))));
            return 0;
        }

        /// <summary>
        /// Prints nodes depth-first, each parent before its children, adding two spaces of indent
        /// per level.
        /// </summary>
        private static void Print(TreeNodeCollection nodes, string indent)
        {
            foreach (TreeNode node in nodes)
            {
                Console.WriteLine(indent + node.Text);
                Print(node.Nodes, indent + "  ");
            }
        }
    }
}
