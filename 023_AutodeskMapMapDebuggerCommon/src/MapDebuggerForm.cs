/*
 * Provides the single debugger window. Its left side holds a tab control of tree panels under a
 * tool strip, and its right pane shows details for the selected node. GetForm creates the form
 * lazily. RegisterPanel puts a DebuggerTree's TreeView on a tab and hooks its AfterSelect event.
 * Selecting a node then fills the right pane with the shared property grid or with the node's own
 * control, and swaps in the node's tool strip. Closing only hides the form, so registered panels
 * survive for the next GetForm call. Tabs sit on the left and are drawn with rotated text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Map.MapDebugger.Common
{
    /// <summary>
    /// MapDebugger main form
    /// </summary>
    public partial class MapDebuggerForm : Form
    {
        private PropertyGrid _grid;
        /// <summary>
        /// Holds the single form instance; the constructor is private, so GetForm is the only way
        /// to obtain one.
        /// </summary>
        static MapDebuggerForm _form = null;

        private MapDebuggerForm()
        {
            InitializeComponent();
            // One grid is reused for every property-grid node; only its SelectedObject changes.
            _grid = new PropertyGrid();
            _grid.Dock = DockStyle.Fill;
        }

        public static MapDebuggerForm GetForm()
        {
            if (_form == null)
            {
                _form = new MapDebuggerForm();
            }
            return _form;
        }

        public static Bitmap RefreshImage
        {
            get
            {
                // Builds a new Bitmap from the icon on every read.
                return Resource.Refresh.ToBitmap();
            }
        }

        /// <summary>
        /// Register a tree view as a panel named after its root
        /// </summary>
        /// <param name="tree">tree view</param>
        public void RegisterPanel(DebuggerTree tree)
        {
            // The tree's Root must already be set, because its text names the panel.
            RegisterPanel(tree.Root.Text, tree);
        }

        /// <summary>
        /// Register a tree view as a panel
        /// </summary>
        /// <param name="panelName">Name of panel</param>
        /// <param name="tree">tree view</param>
        public void RegisterPanel(string panelName, DebuggerTree tree)
        {
            TabPage page = null;
            // An existing tab with exactly the same text is reused rather than duplicated.
            foreach (TabPage tp in this.tabControl1.TabPages)
            {
                if (tp.Text.Equals(panelName))
                {
                    page = tp;
                    break;
                }
            }

            bool shouldAdd = true;
            if (page == null)
            {
                page = new TabPage(panelName);
                foreach (TabPage tp in this.tabControl1.TabPages)
                {
                    // A new non-Events panel goes in before the last tab. For example, with tabs
                    // [A, Events], adding B gives [A, B, Events]. This keeps Events last as long
                    // as it was last.
                    if (tp.Text.Equals("Events") && !panelName.Equals("Events"))
                    {
                        // Reading Handle forces the tab control's window handle to be created
                        // before Insert; the value itself is unused.
                        IntPtr t = this.tabControl1.Handle;
                        this.tabControl1.TabPages.Insert(tabControl1.TabPages.Count - 1, page);
                        shouldAdd = false;
                        break; 
                    }
                }
                if (shouldAdd)
                {
                    tabControl1.TabPages.Add(page);
                }
            }

            // Any control already on the page is replaced, so registering again under the same
            // name swaps in the new tree.
            page.Controls.Clear();
            page.Controls.Add(tree.Tree);
            tree.Tree.Dock = DockStyle.Fill;
            tree.Tree.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
            tree.Tree.ExpandAll();
            if (tree.Tree.Nodes.Count > 0)
            {
                // Setting SelectedNode raises AfterSelect, which fills the right pane. An empty
                // tree, such as the event tree at registration, selects nothing.
                tree.Tree.SelectedNode = tree.Tree.Nodes[0];
            }
        }

        public TreeView GetTree(string strPanelName)
        {
            foreach (TabPage tp in this.tabControl1.TabPages)
            {
                if (tp.Text.Equals(strPanelName))
                {
                    if (tp.Controls.Count > 0)
                    {
                        // Returns null when the page's first control is not a TreeView.
                        return tp.Controls[0] as TreeView;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            DebuggerTreeNode node = e.Node as DebuggerTreeNode;
            switch (node.NodeDisplayType)
            {
                case DebuggerTreeNode.TreeNodeType.TreeNodeTypePropertyGrid:
                    splitContainer1.Panel2.Controls.Clear();
                    splitContainer1.Panel2.Controls.Add(_grid);
                    _grid.SelectedObject = node.NodeObject;
                    break;
                case DebuggerTreeNode.TreeNodeType.TreeNodeTypeCustom:
                    // The control is replaced only when it differs from the one shown. Moving
                    // between event nodes that share the list view therefore leaves it in place.
                    // Other display types leave the right pane unchanged.
                    if (node.NodeCustomControl != null && (this.splitContainer1.Panel2.Controls.Count == 0 || node.NodeCustomControl != this.splitContainer1.Panel2.Controls[0]))
                    {
                        this.splitContainer1.Panel2.Controls.Clear();
                        this.splitContainer1.Panel2.Controls.Add(node.NodeCustomControl);
                        node.NodeCustomControl.Dock = DockStyle.Fill;
                    }
                    break;
            }

            // The first ToolStrip in the left panel is swapped for the node's strip, or for the
            // form's default strip when the node has none. The loop breaks right after changing
            // the collection it iterates.
            foreach (Control c in this.splitContainer1.Panel1.Controls)
            {
                if (c is ToolStrip)
                {
                    if (node.NodeToolStrip != null)
                    {
                        if (c == node.NodeToolStrip)
                        {
                            break;
                        }
                        this.splitContainer1.Panel1.Controls.Remove(c);
                        this.splitContainer1.Panel1.Controls.Add(node.NodeToolStrip);
                        node.NodeToolStrip.Dock = DockStyle.Top;
                        break;
                    }
                    else
                    {
                        if (c == toolStrip)
                        {
                            break;
                        }
                        this.splitContainer1.Panel1.Controls.Remove(c);
                        this.splitContainer1.Panel1.Controls.Add(toolStrip);
                        break;
                    }
                }
            }
        }

        private void MapDebuggerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling and hiding keeps the single instance and its panels alive.
            e.Cancel = true;
            Hide();
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A tab with no control has nothing to select.
            if (tabControl1.SelectedTab.Controls.Count == 0)
            {
                return;
            }
            TreeView tree = tabControl1.SelectedTab.Controls[0] as TreeView;
            if (tree != null)
            {
                tree.Select();
                TreeNode selnode = tree.SelectedNode;
                // Setting the same node again raises no AfterSelect. Clearing it first makes the
                // reassignment fire, so the right pane and tool strip follow the newly shown tab.
                tree.SelectedNode = null;
                tree.SelectedNode = selnode;
            }
        }

        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawFocusRectangle();

            // Get the real bounds for the tab rectangle.
            Rectangle realBounds = e.Bounds;

            // Rotate the graphic context by 90 degree.
            e.Graphics.TranslateTransform(e.Bounds.X, e.Bounds.Y);
            // Rotates -90 degrees about the tab's top-left corner so the text runs along the
            // vertical tab.
            e.Graphics.RotateTransform(-90);
            e.Graphics.TranslateTransform(-e.Bounds.X, -e.Bounds.Y);

            // Create a new bounds rectangle.
            Rectangle paintBounds = new Rectangle(realBounds.X, e.Bounds.Y, e.Bounds.Height, e.Bounds.Width);

            // Scroll up position to compensate for vertical text.
            e.Graphics.TranslateTransform(-e.Bounds.Height, 0);

            // Draw string
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(this.tabControl1.TabPages[e.Index].Text, e.Font, new SolidBrush(Color.Black), paintBounds, format);
            // Resets the transform so later drawing on this Graphics is not rotated.
            e.Graphics.ResetTransform();

        }

    }
}
