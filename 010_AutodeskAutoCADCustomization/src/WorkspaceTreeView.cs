/*
 * Hosts a tree view, a button and a floating hint label that display one workspace's contents and
 * switch an editing mode on and off. PopulateWorkspace and EnterPopulateWorkspaceMode both rebuild
 * the tree from a source workspace node by adding a fresh CUIWorkspaceNode and letting it fill in
 * its own children. The flag mPopWorkspaceMode drives the hint text, the blue node colouring and
 * the context-menu override. The button's Tag records whether the next click enters the mode
 * (true) or finishes it (false), and the click handler passes that choice to MainForm.mainTab,
 * while expanding or collapsing nodes recomputes whether the hint label is visible.
 */
using System;
using System.Drawing;
using System.Collections;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Windows;
using System.Windows.Forms;
using Autodesk.AutoCAD.Interop;


namespace Autodesk.AutoCAD.Customization
{
	/// <summary>
	/// Summary description for WorkspaceTreeView.
	/// It contains a TreeViewControl and a Button.
	/// The tree view shows the workspace.
	/// The button is used to exit populate workspace mode after 
	/// editing of the workspace is finished.
	/// </summary>
	public class WorkspaceTreeView : System.Windows.Forms.UserControl
	{
        #region Constructor and private data members

		/// <summary>
		/// InitializeComponent must run first because it creates treeViewControl and floatingLabel,
		/// which the following lines dereference.
		/// </summary>
		public WorkspaceTreeView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Matching the tree's background overrides the Control colour set in
            // InitializeComponent, so the label blends into the tree it sits over.
            floatingLabel.BackColor = this.treeViewControl.TreeView.BackColor;
            floatingLabel.ForeColor = SystemColors.ControlLightLight;

            // Expand and collapse events are hooked so label visibility follows the tree's
            // expansion state.
            this.treeViewControl.TreeView.AfterExpand += new TreeViewEventHandler(TreeView_AfterExpand);
            this.treeViewControl.TreeView.AfterCollapse += new TreeViewEventHandler(TreeView_AfterCollapse);
		}

        /// <summary>
        /// No access modifier, so this field is private by default, like the others.
        /// </summary>
        TreeViewControl             treeViewControl;
        private System.Windows.Forms.Label floatingLabel;
        private System.Windows.Forms.Button popOrDonebutton;
        /// <summary>
        /// Set only by PopulateWorkspace, and it holds the source node passed in, not the copy
        /// added to the tree.
        /// </summary>
        private CUIWorkspaceNode    mCurrWorkspaceNode  = null;
        private System.ComponentModel.Container components;
        /// <summary>
        /// True between EnterPopulateWorkspaceMode and ExitPopulateWorkspaceMode; showFloatingText
        /// reads it, so it must be updated before that call.
        /// </summary>
        private bool                mPopWorkspaceMode   = false;


        #endregion
        #region Public member functions

        public TreeViewControl TreeViewControl
        {
            get { return this.treeViewControl; }
        }

        public CUIWorkspaceNode WorkspaceNode
        {
            get { return this.mCurrWorkspaceNode; }
        }

        /// <summary>
        /// wsNodeFrom must be non-null since its CUIFile is read. The mode flag is left unchanged,
        /// so the button shows the populate label, or is disabled for a read-only file.
        /// </summary>
        public void PopulateWorkspace( CUIWorkspaceNode wsNodeFrom )
        {
            this.treeViewControl.ClearTree();

            showFloatingText();
            toggleButton(false, wsNodeFrom.CUIFile );

            populateWorkspace(wsNodeFrom);

            this.mCurrWorkspaceNode = wsNodeFrom;
 
        }

        internal bool InPopulateWorkspaceMode
        {
            get { return this.mPopWorkspaceMode; }
        }

        /// <summary>
        /// The flag is set first so showFloatingText picks the add-content text. The final
        /// toggleButton(true) leaves the button reading Done with Tag false, so the next click ends
        /// the mode.
        /// </summary>
        public void EnterPopulateWorkspaceMode( CUIWorkspaceNode wsNode )
        {
            mPopWorkspaceMode = true;

            toggleButton(false, wsNode.CUIFile );
            showFloatingText();

            populateWorkspace(wsNode);

            // enter into PopulateWorkspace mode - by default
            // the WS already populated.
            foreach (TreeNode node in this.treeViewControl.TreeView.Nodes)
            {
                TreeViewControl.SetTextColor(node, Color.Blue);
            }
            this.treeViewControl.TreeView.OverrideContextMenu = true;
            toggleButton(true, wsNode.CUIFile );
 
        }

        private void showFloatingText()
        {
            this.floatingLabel.Show();            
            if (this.mPopWorkspaceMode)
                floatingLabel.Text = LocalResources.GetString("DLG_AddContentPopulateWorkspace");
            else
                floatingLabel.Text = LocalResources.GetString("DLG_ClickPopulateWorkspace");
        }


        /// <summary>
        /// Passing null to toggleButton skips the read-only check, so the button is always
        /// re-enabled with the populate label and Tag true.
        /// </summary>
        public void ExitPopulateWorkspaceMode()
        {
            mPopWorkspaceMode = false;

            toggleButton(false, null);
            this.treeViewControl.TreeView.OverrideContextMenu = false;

            foreach (TreeNode node in this.treeViewControl.TreeView.Nodes)
            {
                TreeViewControl.SetTextColor(node, SystemColors.ControlText);
            }

            updateFloatingLabel();
        }

        /// <summary>
        /// When the file is read-only, the button is only disabled and its Text and Tag keep their
        /// previous values. Otherwise showDone true yields Done with Tag false, and false yields
        /// the populate label with Tag true.
        /// </summary>
        private void toggleButton(bool showDone, CustomizationSection cui)
        {
            if (cui != null && cui.ReadOnly)
            {
                this.popOrDonebutton.Enabled = false;
            }
            else
            {
                this.popOrDonebutton.Enabled = true;
                if (showDone)
                {
                    popOrDonebutton.Text = LocalResources.GetString("DLG_Button_Done");
                    this.popOrDonebutton.Tag = false;
                }
                else
                {
                    popOrDonebutton.Text = LocalResources.GetString("DLG_Button_PopulateWorkspace");
                    this.popOrDonebutton.Tag = true;
                }
            }
        }

        // Populate a workspace tree
        private void populateWorkspace(CUIWorkspaceNode wsNodeFrom)
        {
            // Cast with as, so a Tag that is not a Workspace gives null, which is still handed to
            // the new node.
            Workspace wsFrom = wsNodeFrom.Tag as Workspace;
 

            this.treeViewControl.ClearTree();
            TreeView treeView = this.treeViewControl.TreeView;
            // BeginUpdate and EndUpdate bracket the rebuild to suppress repainting while nodes are
            // added.
            treeView.BeginUpdate();

            CUIWorkspaceNode wsNode = new CUIWorkspaceNode(wsFrom, wsNodeFrom.CUIFile);
            // The node is attached to the tree before its label update and child population run.
            treeView.Nodes.Add(wsNode);
            wsNode.updateActiveLabel();

            populateWorkspace(wsNode, wsFrom, wsNodeFrom.CUIFile);

            wsNode.Expand();

            treeView.EndUpdate();
        }

        /// <summary>
        /// Requires a non-empty tree, because Nodes[0] is read, and a non-null checkedTagNodes.
        /// Expansion is saved and restored by position: with root children [Toolbars expanded,
        /// Menus collapsed], expandState is [true, false], and after the rebuild whatever node is
        /// first gets expanded. Nodes beyond the saved count stay collapsed because of the length
        /// guard.
        /// </summary>
        public void RePopulateWorkspace( CUIWorkspaceNode wsNode, ArrayList checkedTagNodes)
        {
   
            MultiSelectTreeview treeView = this.treeViewControl.TreeView;

             // main node for "Toolbars" "Menu" node etc.
             TreeNode mainNode = treeView.Nodes[0]; 
             bool[]  expandState = new bool[mainNode.Nodes.Count];
             int i = 0;
             foreach (TreeNode node in mainNode.Nodes)
             {
                 expandState[i++] = node.IsExpanded;
             }

             populateWorkspace(wsNode);
 
            i = 0;
            // Unlike EnterPopulateWorkspaceMode, this colours the root's children rather than the
            // root itself.
            foreach (TreeNode node in treeView.Nodes[0].Nodes)
            {

                // need to set the Expand state to TRUE if it was expanded,
                // because the call to populateWorkspace() as above is going
                // to create all new top level tree nodes, that are collapsed.
                if (i < expandState.Length)
                {
                    if (expandState[i++])
                        node.Expand();
                }

                // Also need to change colors of TreeNodes to blue.
                TreeViewControl.SetTextColor(node, Color.Blue);

            }

            if (checkedTagNodes.Count > 0)
            {
                ArrayList newCheckedNodes = new ArrayList();
                // Selection is restored by matching tags against the rebuilt nodes; tags with no
                // matching node are dropped.
                foreach (Object tag in checkedTagNodes)
                {
                    TreeNode node = treeView.FindTreeNodeTag(tag);
                    if (node != null)
                        newCheckedNodes.Add(node);
                }

                treeView.SelectNodes(newCheckedNodes);
            }
           

        }

        /// <summary>
        /// All the work is delegated to the node's PopulateChildNodes.
        /// </summary>
        private void populateWorkspace(CUIWorkspaceNode wsNode, Workspace ws, CustomizationSection cui)
        {
            wsNode.PopulateChildNodes();
        }

        #endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose call, not during finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkspaceTreeView));
            this.treeViewControl = new TreeViewControl();
            this.popOrDonebutton = new System.Windows.Forms.Button();
            this.floatingLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // treeViewControl
            // 
            resources.ApplyResources(this.treeViewControl, "treeViewControl");
            this.treeViewControl.Name = "treeViewControl";
            // 
            // popOrDonebutton
            // 
            resources.ApplyResources(this.popOrDonebutton, "popOrDonebutton");
            this.popOrDonebutton.Name = "popOrDonebutton";
            this.popOrDonebutton.Click += new System.EventHandler(this.popWspace_Click);
            // 
            // floatingLabel
            // 
            resources.ApplyResources(this.floatingLabel, "floatingLabel");
            this.floatingLabel.BackColor = System.Drawing.SystemColors.Control;
            this.floatingLabel.Name = "floatingLabel";
            this.floatingLabel.UseWaitCursor = true;
            // 
            // WorkspaceTreeView
            // 
            this.Controls.Add(this.floatingLabel);
            this.Controls.Add(this.treeViewControl);
            this.Controls.Add(this.popOrDonebutton);
            this.Name = "WorkspaceTreeView";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Depends on toggleButton having set Tag to a bool before any click, because unboxing a
        /// null Tag throws.
        /// </summary>
        private void popWspace_Click(object sender, System.EventArgs e)
        {
            MainForm mainTab = MainForm.mainTab;
            bool enterPopMode = (bool)popOrDonebutton.Tag;
            if (!enterPopMode)
                mainTab.PopuplateWorkspaceModeDone();
            else
                mainTab.PopulateWorkspaceMode();
        }

        private void TreeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            this.updateFloatingLabel();
        }

        private void TreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            this.updateFloatingLabel();
        }

        /// <summary>
        /// The label is hidden only when the root is expanded and at least one of its children is
        /// also expanded. For example, a root that is expanded with all children collapsed keeps
        /// the label shown. An empty tree returns early and leaves the label as it was.
        /// </summary>
        private void updateFloatingLabel()
        {
            TreeView treeView = this.treeViewControl.TreeView;
            if (treeView.Nodes.Count == 0)
                return;

            TreeNode rootNode = treeView.Nodes[0];
            bool showFloatingLabel = true;

            if (rootNode.IsExpanded)
            {
                foreach (TreeNode node in rootNode.Nodes)
                {
                    if (node.IsExpanded)
                    {
                        showFloatingLabel = false;
                        break;
                    }
                }
            }

            if (showFloatingLabel)
            {
                this.showFloatingText();
            }
            else
                floatingLabel.Hide();
        }
	}
}
