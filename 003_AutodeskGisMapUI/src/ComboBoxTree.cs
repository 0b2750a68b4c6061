namespace Autodesk.Gis.Map.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A combo box whose drop-down holds a tree: the face shows Text, the button beside it drops the
    /// tree down, and picking a node sets SelectedNode and Text and closes the drop-down. With
    /// AbsoluteChildrenSelectableOnly only childless nodes can be picked.
    /// </summary>
    public class ComboBoxTree : UserControl
    {
        private readonly Label face = new Label();
        private readonly Button dropButton = new Button();
        private readonly Form dropDown = new Form();
        private readonly TreeView tree = new TreeView();
        private readonly int treeWidth;
        private readonly int treeHeight;
        private TreeNode selectedNode;

        /// <param name="treeWidth">Width of the drop-down; 0 takes the control's width.</param>
        public ComboBoxTree(int treeWidth, int treeHeight)
        {
            this.treeWidth = treeWidth;
            this.treeHeight = treeHeight;
            face.Dock = DockStyle.Fill;
            face.TextAlign = ContentAlignment.MiddleLeft;
            face.BackColor = SystemColors.Window;
            face.Click += (s, e) => DroppedDown = !DroppedDown;
            dropButton.Dock = DockStyle.Right;
            dropButton.Width = 18;
            dropButton.Text = "v";
            dropButton.Click += (s, e) => DroppedDown = !DroppedDown;
            Controls.Add(face);
            Controls.Add(dropButton);
            BorderStyle = BorderStyle.FixedSingle;
            Height = 21;

            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Left && e.X >= e.Node.Bounds.Left) Pick(e.Node); };
            tree.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && tree.SelectedNode != null)
                    Pick(tree.SelectedNode);
                else if (e.KeyCode == Keys.Escape)
                    DroppedDown = false;
            };
            dropDown.FormBorderStyle = FormBorderStyle.None;
            dropDown.ShowInTaskbar = false;
            dropDown.StartPosition = FormStartPosition.Manual;
            dropDown.Controls.Add(tree);
            dropDown.Deactivate += (s, e) => DroppedDown = false;
        }

        public TreeView Tree
        {
            get { return tree; }
        }

        public TreeNodeCollection Nodes
        {
            get { return tree.Nodes; }
        }

        public ImageList Imagelist
        {
            get { return tree.ImageList; }
            set { tree.ImageList = value; }
        }

        public string BranchSeparator
        {
            get { return tree.PathSeparator; }
            set { tree.PathSeparator = value; }
        }

        public bool AbsoluteChildrenSelectableOnly { get; set; }

        /// <summary>Whether dropping down expands the whole tree.</summary>
        public bool AutoExpand { get; set; }

        /// <summary>Whether a pick shows the node's full path (parts joined by BranchSeparator).</summary>
        public bool FullPathText { get; set; }

        /// <summary>Raised when the user picks a node.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Whether the tree is dropped down (DroppedDown).</summary>
        public bool Expanded
        {
            get { return DroppedDown; }
            set { DroppedDown = value; }
        }

        /// <summary>Raised before the tree drops down.</summary>
        public event EventHandler DropDown;

        /// <summary>Raised after the drop-down closes.</summary>
        public event EventHandler DropDownClosed;

        /// <summary>The picked node, or null.</summary>
        public TreeNode SelectedNode
        {
            get { return selectedNode; }
            set
            {
                selectedNode = value;
                tree.SelectedNode = value;
            }
        }

        public override string Text
        {
            get { return face.Text; }
            set { face.Text = value; }
        }

        /// <summary>Whether the tree is dropped down.</summary>
        public bool DroppedDown
        {
            get { return dropDown.Visible; }
            set
            {
                if (!value)
                {
                    if (dropDown.Visible)
                    {
                        dropDown.Hide();
                        if (DropDownClosed != null)
                            DropDownClosed(this, EventArgs.Empty);
                    }
                    return;
                }
                if (dropDown.Visible)
                    return;
                if (DropDown != null)
                    DropDown(this, EventArgs.Empty);
                if (AutoExpand)
                    tree.ExpandAll();
                dropDown.Bounds = new Rectangle(PointToScreen(new Point(0, Height)), new Size(treeWidth > 0 ? treeWidth : Width, treeHeight));
                dropDown.Show(FindForm());
                tree.Focus();
            }
        }

        /// <summary>Picks a node as the user does; false when the node cannot be picked.</summary>
        public bool Pick(TreeNode node)
        {
            if (AbsoluteChildrenSelectableOnly && node.Nodes.Count > 0)
                return false;
            SelectedNode = node;
            Text = FullPathText ? node.FullPath : node.Text;
            DroppedDown = false;
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                dropDown.Dispose();
            base.Dispose(disposing);
        }
    }
}
