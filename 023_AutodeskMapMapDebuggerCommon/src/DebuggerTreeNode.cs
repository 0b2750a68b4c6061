/*
 * A WinForms tree node that carries a display mode, an arbitrary payload object, an optional
 * custom control and its own tool strip, so that a host can decide how to present the node. The
 * constructor builds the tool strip immediately, so NodeToolStrip and GetToolStrip return the same
 * non-null strip unless a caller replaces it. ShowAboutDlg and ReportDefect are separate public
 * actions: the first opens the about dialog and the second opens the tracker address.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Autodesk.Map.MapDebugger.Common
{
    public class DebuggerTreeNode :TreeNode
    {
        /// <summary>
        /// Selects how the host presents the node; the field is not set in the constructor, so
        /// NodeDisplayType starts as TreeNodeTypePropertyGrid, the enum's first and default value.
        /// </summary>
        public enum TreeNodeType
        {
            TreeNodeTypePropertyGrid,
            TreeNodeTypeCustom,
            NewOnly
        }

        private TreeNodeType _typeDisplay;
        private Object _objItem;
        private Control _ctlCustom;
        /// <summary>
        /// Each node builds its own strip in the constructor; NodeToolStrip's setter and
        /// GetToolStrip read and write this same field.
        /// </summary>
        private ToolStrip _tsItem;

        public DebuggerTreeNode() : base()
        {
            ExtendToolStripItem();
        }

        /// <summary>
        /// Buttons are added in the order Refresh, Defect, About, and only Defect gets a tooltip;
        /// each icon comes from Resource and is converted to a bitmap.
        /// </summary>
        private void ExtendToolStripItem()
        {
            _tsItem = new ToolStrip();

            ToolStripItem tsItemCur = new ToolStripButton();
            tsItemCur.Text = "Refresh";
            tsItemCur.Image = Resource.Refresh.ToBitmap();
            _tsItem.Items.Add(tsItemCur);

            tsItemCur = new ToolStripButton();
            tsItemCur.Text = "Defect";
            tsItemCur.ToolTipText = "Report Defects";
            tsItemCur.Image = Resource.ReportDefect.ToBitmap();
            _tsItem.Items.Add(tsItemCur);

            tsItemCur = new ToolStripButton();
            tsItemCur.Text = "About";
            tsItemCur.Image = Resource.About.ToBitmap();
            _tsItem.Items.Add(tsItemCur);
        }

        public void ShowAboutDlg()
        {
               AboutBoxMapdbg dlg = new AboutBoxMapdbg();
               // ShowDialog is modal, so this call blocks the caller until the dialog closes.
               dlg.ShowDialog();
        }
        public void ReportDefect()
        {     
                // Process.Start hands the fixed address to whatever handler the system has for it.
                Process.Start("http://tracker.example/Lists/Issues/AllItems.aspx");
        }

        public TreeNodeType NodeDisplayType
        {
            get
            {
                return _typeDisplay;
            }
            set
            {
                _typeDisplay = value;
            }
        }

        public Object NodeObject
        {
            get
            {
                return _objItem;
            }
            set
            {
                _objItem = value;
            }
        }

        public Control NodeCustomControl
        {
            get
            {
                return _ctlCustom;
            }
            set
            {
                _ctlCustom = value;
            }
        }

        public ToolStrip NodeToolStrip
        {
            get
            {
                return _tsItem;
            }
            set
            {
                _tsItem = value;
            }
        }

        public ToolStrip GetToolStrip()
        {
            return _tsItem;
        }
    }
}
