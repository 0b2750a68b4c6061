/*
 * Hosts a tree-style combo box inside a tool strip so a data name can be picked from a toolbar.
 * When the control is hosted, the host subscribes to the tree's DropDown and DropDownClosed events
 * and re-raises them as its own. On drop-down, listeners run first, then the tree is rebuilt and
 * the previous selection is restored if it still exists. The closed event is passed on only when
 * something is selected.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using Autodesk.Gis.Map.UI;

namespace Autodesk.Gis.Map.DataGrid.UI
{
    class DataViewComboBoxTreeStrip : ToolStripControlHost
    {
        /// <summary>
        /// If any setup step throws, the host is disposed before the exception is rethrown, so a
        /// half-built host is not left alive.
        /// </summary>
        public DataViewComboBoxTreeStrip() : base(new DataSurveyComboBoxTree(180, 280))
        {
            try
            {
                // With AutoSize off, the host keeps its own size, which is then copied onto the
                // tree.
                this.AutoSize = false;
                ComboTree.AbsoluteChildrenSelectableOnly = true;

                ComboTree.Size = this.Size;
                ComboTree.AutoExpand = false;
                ComboTree.FullPathText = false;
                ComboTree.SetImageList();

            }
            catch
            {
                this.Dispose(true);
                throw;
            }
        }

        public event EventHandler DropDown;
        public event EventHandler DropDownClosed;


        public QualifiedDataName SelectedItem
        {
            get
            {
                return ComboTree.SelectedDataName;
            }

            set
            {
                ComboTree.SelectedDataName = value;
            }
        }

        public void SetText(String visibleText)
        {
            ComboTree.Text = visibleText;
        }


        /// <summary>
        /// The hosted control is read with an 'as' cast, so this returns null if the hosted control
        /// is not a DataLayerComboBoxTree.
        /// </summary>
        public DataLayerComboBoxTree ComboTree
        {
            get
            {
                return Control as DataLayerComboBoxTree;
            }
        }

        private void OnDropDown(object sender, EventArgs e)
        {
            // The selection is captured before listeners run and before InitializeTree, because
            // rebuilding the tree can change or reset the selected node.
            QualifiedDataName currentSelectedItem = ComboTree.SelectedDataName;

            if (DropDown != null)
            {
                DropDown(this, e);
            }


            ComboTree.InitializeTree();

            //stop from automatically selecting the first item on dropdown
            if(currentSelectedItem != null)
            {
                ComboTree.SelectedNode = null;
                // If the previous item is no longer in the rebuilt tree, the selection stays
                // cleared instead of falling back to another node.
                if (ComboTree.FindTreeNode(currentSelectedItem) != null)
                {
                    ComboTree.SelectedDataName = currentSelectedItem;
                }
            }


        }

        private void OnDropDownClosed(object sender, EventArgs e)
        {
            // Closing the list without a selection raises nothing, so listeners only see closes
            // that leave a chosen item.
            if (ComboTree.SelectedDataName != null)
            {
                if (DropDownClosed != null)
                {
                    DropDownClosed(this, e);
                }
            }
        }



        /// <summary>
        /// Both overrides create new delegate instances. Removal still works because delegates that
        /// share a target and method compare equal.
        /// </summary>
        protected override void OnSubscribeControlEvents(Control c)
        {
            base.OnSubscribeControlEvents(c);

            DataLayerComboBoxTree dropDown =
                (c as DataLayerComboBoxTree);
            dropDown.DropDown += new EventHandler(OnDropDown);
            dropDown.DropDownClosed += new EventHandler(OnDropDownClosed);
        }

        protected override void OnUnsubscribeControlEvents(Control c)
        {
            base.OnUnsubscribeControlEvents(c);

            DataLayerComboBoxTree dropDown =
                (c as DataLayerComboBoxTree);
            dropDown.DropDown -= new EventHandler(OnDropDown);
            dropDown.DropDownClosed -= new EventHandler(OnDropDownClosed);
        }

    } //end class
} //end namespace
