using System.Drawing;
using System.Windows.Forms;

namespace OSGeo.Map.BulkCopyManager.Component
{
    /// <summary>A node of the source tree: what it stands for and its three-state check.</summary>
    public class CheckBoxTreeNode : TreeNode
    {
        public enum CheckState
        {
            Unchecked,
            Checked,
            PatialChecked,
        }

        public CheckBoxTreeNode(string text, NodeType type, int imageIndex)
            : base(text, imageIndex, imageIndex)
        {
            Name = text;
            Type = type;
        }

        public NodeType Type { get; }

        public CheckState State { get; internal set; }
    }

    public class CheckBoxTreeNodeStateChangeEventArgs : System.EventArgs
    {
        public CheckBoxTreeNodeStateChangeEventArgs(CheckBoxTreeNode node, CheckBoxTreeNode.CheckState state)
        {
            Node = node;
            State = state;
        }

        public CheckBoxTreeNode Node { get; }

        /// <summary>The state the node had before the change.</summary>
        public CheckBoxTreeNode.CheckState State { get; }
    }

    public delegate void CheckBoxTreeNodeStateChangeHandler(object sender, CheckBoxTreeNodeStateChangeEventArgs e);

    /// <summary>
    /// A tree of three-state check boxes: checking or unchecking a node does the same to all the
    /// nodes under it, and a parent is checked when all its children are, unchecked when none is,
    /// else partly checked (its text shown gray). One event is raised per node that changed.
    /// </summary>
    public class CheckBoxTreeView : SyncTreeView
    {
        private bool updating;

        public event CheckBoxTreeNodeStateChangeHandler AfterNodeCheckStateChange;

        public void SetState(CheckBoxTreeNode node, CheckBoxTreeNode.CheckState state)
        {
            if (node == null)
                return;
            updating = true;
            try
            {
                SetSubtree(node, state);
                for (CheckBoxTreeNode parent = node.Parent as CheckBoxTreeNode; parent != null; parent = parent.Parent as CheckBoxTreeNode)
                {
                    bool all = true, none = true;
                    foreach (CheckBoxTreeNode child in parent.Nodes)
                    {
                        all &= child.State == CheckBoxTreeNode.CheckState.Checked;
                        none &= child.State == CheckBoxTreeNode.CheckState.Unchecked;
                    }
                    Change(parent, all ? CheckBoxTreeNode.CheckState.Checked : none ? CheckBoxTreeNode.CheckState.Unchecked : CheckBoxTreeNode.CheckState.PatialChecked);
                }
            }
            finally
            {
                updating = false;
            }
        }

        private void SetSubtree(CheckBoxTreeNode node, CheckBoxTreeNode.CheckState state)
        {
            Change(node, state);
            foreach (TreeNode child in node.Nodes)
            {
                if (child is CheckBoxTreeNode)
                    SetSubtree((CheckBoxTreeNode)child, state);
            }
        }

        private void Change(CheckBoxTreeNode node, CheckBoxTreeNode.CheckState state)
        {
            node.Checked = state != CheckBoxTreeNode.CheckState.Unchecked;
            node.ForeColor = state == CheckBoxTreeNode.CheckState.PatialChecked ? Color.Gray : ForeColor;
            if (node.State == state)
                return;
            CheckBoxTreeNode.CheckState old = node.State;
            node.State = state;
            if (AfterNodeCheckStateChange != null)
                AfterNodeCheckStateChange(this, new CheckBoxTreeNodeStateChangeEventArgs(node, old));
        }

        /// <summary>A click on a check box checks or unchecks the node with all under it.</summary>
        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            CheckBoxTreeNode node = e.Node as CheckBoxTreeNode;
            if (!updating && node != null)
                SetState(node, node.Checked ? CheckBoxTreeNode.CheckState.Checked : CheckBoxTreeNode.CheckState.Unchecked);
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawNode(e);
        }
    }
}
