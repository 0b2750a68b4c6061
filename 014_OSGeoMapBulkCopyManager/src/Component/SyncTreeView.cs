using System.Windows.Forms;

namespace OSGeo.Map.BulkCopyManager.Component
{
    /// <summary>
    /// A tree that mirrors its expanding, collapsing and scrolling onto the tree it is bound to,
    /// whose nodes stand at the same paths (node names).
    /// </summary>
    public class SyncTreeView : TreeView
    {
        private bool mirroring;

        public TreeView BindTreeView { get; set; }

        /// <summary>The bound tree's node at the same path as a node of this tree, or null.</summary>
        protected TreeNode BoundNode(TreeNode node)
        {
            return BindTreeView != null && node != null ? SyncTree.Utility.FindNode(BindTreeView, SyncTree.Utility.GetNodePath(this, node)) : null;
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            Mirror(e.Node, true);
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            Mirror(e.Node, false);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Mirror(null, false);
        }

        private void Mirror(TreeNode node, bool expand)
        {
            SyncTreeView bound = BindTreeView as SyncTreeView;
            if (mirroring || (bound != null && bound.mirroring))
                return;
            mirroring = true;
            try
            {
                TreeNode other = BoundNode(node);
                if (other != null && other.IsExpanded != expand)
                {
                    if (expand)
                        other.Expand();
                    else
                        other.Collapse(true);
                }
                TreeNode top = BoundNode(TopNode);
                if (top != null)
                    BindTreeView.TopNode = top;
            }
            finally
            {
                mirroring = false;
            }
        }
    }
}
