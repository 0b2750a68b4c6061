using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Customization
{
    /// <summary>
    /// The editor's tree pane: a multi-select tree filling the control.
    /// </summary>
    public class TreeViewControl : UserControl
    {
        private readonly MultiSelectTreeview treeView = new MultiSelectTreeview();

        public TreeViewControl()
        {
            treeView.Dock = DockStyle.Fill;
            Controls.Add(treeView);
        }

        public MultiSelectTreeview TreeView
        {
            get { return treeView; }
        }

        public void ClearTree()
        {
            treeView.SelectNodes(new ArrayList());
            treeView.Nodes.Clear();
        }

        public static void SetTextColor(TreeNode node, Color color)
        {
            node.ForeColor = color;
        }
    }

    /// <summary>
    /// A tree view that keeps a set of selected nodes.
    /// </summary>
    public class MultiSelectTreeview : TreeView
    {
        private ArrayList selectedNodes = new ArrayList();

        /// <summary>
        /// Set while the editor shows its own context menu on the tree (populate-workspace mode).
        /// </summary>
        public bool OverrideContextMenu { get; set; }

        public ArrayList SelectedNodes
        {
            get { return selectedNodes; }
        }

        public void SelectNodes(ArrayList nodes)
        {
            foreach (TreeNode node in selectedNodes)
            {
                node.BackColor = BackColor;
            }
            selectedNodes = new ArrayList(nodes);
            foreach (TreeNode node in selectedNodes)
            {
                node.BackColor = SystemColors.Highlight;
            }
            if (selectedNodes.Count > 0)
            {
                SelectedNode = (TreeNode)selectedNodes[0];
            }
        }

        /// <summary>
        /// The first node, depth first, whose Tag equals the given tag.
        /// </summary>
        public TreeNode FindTreeNodeTag(object tag)
        {
            return FindTreeNodeTag(Nodes, tag);
        }

        private static TreeNode FindTreeNodeTag(TreeNodeCollection nodes, object tag)
        {
            foreach (TreeNode node in nodes)
            {
                if (Equals(node.Tag, tag))
                {
                    return node;
                }
                TreeNode found = FindTreeNodeTag(node.Nodes, tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The tree node of a workspace; its children are the workspace's toolbars, menus and ribbon
    /// tabs.
    /// </summary>
    public class CUIWorkspaceNode : TreeNode
    {
        public CUIWorkspaceNode(Workspace workspace, CustomizationSection cuiFile)
        {
            Tag = workspace;
            CUIFile = cuiFile;
            Text = workspace.Name;
        }

        public CustomizationSection CUIFile { get; }

        public void updateActiveLabel()
        {
            Text = ((Workspace)Tag).Name;
        }

        public void PopulateChildNodes()
        {
            Workspace workspace = (Workspace)Tag;
            Nodes.Clear();
            AddBranch("DLG_Node_Toolbars", workspace.Toolbars);
            AddBranch("DLG_Node_Menus", workspace.Menus);
            AddBranch("DLG_Node_RibbonTabs", workspace.RibbonTabs);
        }

        private void AddBranch(string textKey, IEnumerable names)
        {
            TreeNode branch = Nodes.Add(LocalResources.GetString(textKey));
            foreach (string name in names)
            {
                branch.Nodes.Add(name).Tag = name;
            }
        }
    }
}
