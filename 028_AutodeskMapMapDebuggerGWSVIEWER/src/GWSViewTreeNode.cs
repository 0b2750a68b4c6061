/*
 * Builds the GWS branch of the debugger tree. SetGWS stores the pointer, and UpDateTreeView wraps
 * it in a CGWS, then rebuilds the shared root's children as a feature-source subtree followed by a
 * layer-source subtree. Clicks on a node's tool strip are routed by item text to Refresh, Defect
 * or About.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.MapDebugger.Common;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    public unsafe partial class GWSViewTreeNode : DebuggerTreeNode, IDisposable
    {
        /// <summary>
        /// Created on first use by GetRoot and then shared, so every refresh rebuilds this same
        /// node instead of making a new one.
        /// </summary>
        static private DebuggerTreeNode m_root = null;

        // Pointer to a GWS.
        static private IGWS* s_pGWS = null;

        protected GWSViewTreeNode()
        {
        }

        public GWSViewTreeNode(String srcName)
            : base()
        {
            this.Text = srcName;
            // The handler acts only on the clicked item's text.
            this.GetToolStrip().ItemClicked +=new ToolStripItemClickedEventHandler(ToolStrip_ItemClicked);

        }

        void LocalDispose()
        {
        }

        public static DebuggerTreeNode GetRoot()
        {   
            if (m_root == null)
                m_root = new GWSViewTreeNode("GWS");
            return m_root;
        }

        // update the tree view with current runtime data
        public static unsafe DebuggerTreeNode UpDateTreeView()
        {
            DebuggerTreeNode root = null;
            // Before SetGWS has supplied a pointer there is nothing to show, so null is returned
            // and the existing tree is left as it was.
            if(s_pGWS == null)
            {
                return null;
            }
            CGWS GWS = new CGWS(s_pGWS);
            root = GetRoot();
            // Clearing first keeps repeated refreshes from stacking duplicate subtrees under the
            // root.
            root.Nodes.Clear();
            root.NodeObject = GWS;
            root.Nodes.Add(UpdateFeatSrcTree(GWS));
            root.Nodes.Add(UpdateLayerSrcTree(GWS));
            return root;
        }

        public static unsafe void SetGWS(IGWS* pGWS)
        {
            s_pGWS = pGWS;
        }

        private void ToolStrip_ItemClicked(Object sender, ToolStripItemClickedEventArgs e)
        {
            String toolName = null;

            toolName = e.ClickedItem.Text;

            // An item whose text matches none of the three names is ignored.
            if (0 == toolName.CompareTo("Refresh"))
            {
                // The returned root is discarded because the rebuild happens in place on the
                // shared node.
                UpDateTreeView();
            }

            else if (toolName.CompareTo("Defect") == 0)
            {
                ReportDefect();
            }

            else if (toolName.CompareTo("About") == 0)
            {
                ShowAboutDlg();
            }
         }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {	 
			  LocalDispose();  
            }
            else
            {
                // Use this code to free per instance unmanaged
                // resources when the Dispose() method has not 
                // been called.  
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
