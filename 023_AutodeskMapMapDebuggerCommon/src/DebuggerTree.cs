using System.Windows.Forms;
using System;

namespace Autodesk.Map.MapDebugger.Common
{
    /// <summary>
    /// Supports a tree-like architecture used in the debugger
    /// </summary>
    public class DebuggerTree
    {
        private DebuggerTreeNode _root;
        private TreeView _treeView;
        /// <summary>
        /// Constructor
        /// </summary>
        public DebuggerTree()
        {
            _treeView = new TreeView();
            // Checking a node spreads the change to its children and parents.
            _treeView.AfterCheck += new TreeViewEventHandler(_treeView_AfterCheck);
            _treeView.HideSelection = false;

        }

        /// <summary>
        /// Gets or set the root of the debugger tree
        /// </summary>
        public DebuggerTreeNode Root
        {
            get { return _root; }
            set
            {
                // Setting the root replaces whatever the view showed, so the tree holds one
                // top-level node.
                _root = value;
                _treeView.Nodes.Clear();
                _treeView.Nodes.Add(value);
            }
        }
        /// <summary>
        /// Gets the tree view of the debugger tree
        /// </summary>
        public TreeView Tree
        {
            get { return _treeView; }
        }

        void _treeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Checks set from code raise this event with Action Unknown; skipping them stops the
            // updates below from re-entering this handler for every node they touch.
            if (e.Action != TreeViewAction.Unknown)
            {
                UpdataCheckedStatusChild(e.Node, e.Node.Checked);
                UpdataCheckedStatusParent(e.Node, e.Node.Checked);
            }
        }

        /// <summary>
        /// Checking sets every descendant; unchecking descends through nodes that are still
        /// checked or have children, because an unchecked node may still hold checked descendants.
        /// </summary>
        private void UpdataCheckedStatusChild(TreeNode node, bool bChecked)
        {
            node.Checked = bChecked;
            if (bChecked)
            {
                foreach (TreeNode n in node.Nodes)
                {
                    UpdataCheckedStatusChild(n, true);
                }
            }
            else
            {
                foreach (TreeNode n in node.Nodes)
                {
                    if (n.Checked || n.Nodes.Count > 0)
                    {
                        UpdataCheckedStatusChild(n, false);
                    }
                }
            }
        }

        /// <summary>
        /// A parent becomes checked only when all its children are checked, and unchecked only when
        /// none are; a mixed set of children leaves the parent as it is.
        /// </summary>
        private void UpdataCheckedStatusParent(TreeNode node, bool bChecked)
        {
            node.Checked = bChecked;
            if (bChecked)
            {
                if (node.Parent != null)
                {
                    //check to see if all the nodes under parent are checked
                    foreach (TreeNode n in node.Parent.Nodes)
                    {
                        if (!n.Checked)
                        {
                            return;
                        }
                    }
                    //if all childer under a node are checked, check parent
                    UpdataCheckedStatusParent(node.Parent, true);
                }
            }
            else
            {
                if (node.Parent != null)
                {
                    //check to see if all the nodes under parent are all unchecked
                    foreach (TreeNode n in node.Parent.Nodes)
                    {
                        if (n.Checked)
                        {
                            return;
                        }
                    }
                    //if all childer under a node is not checked, uncheck parent
                    UpdataCheckedStatusParent(node.Parent, false);
                }
            }
        }
    }
}
