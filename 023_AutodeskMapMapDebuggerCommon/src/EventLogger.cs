/*
 * Keeps one shared event log: events shown newest first in a list view, next to an event tree that
 * is registered as the "Events" panel of the single debugger form. Callers get the instance
 * through GetLogger, pass the root of their event nodes to RegisterEventTree so that selecting any
 * of those nodes shows the shared list and tool strip, and then call LogEvent. One click handler
 * dispatches the tool strip's buttons by their text.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Autodesk.Map.MapDebugger.Common
{
    /// <summary>
    /// An event logger
    /// </summary>
    public class EventLogger
    {
        private EvnetListView _listView;
        private EventTree _tree;
        private static EventLogger logger = null;
        /// <summary>
        /// Static but assigned in the instance constructor, so it is set once GetLogger has created
        /// the logger.
        /// </summary>
        private static ToolStrip _toolStrip;

        private EventLogger()
        {
            _tree = new EventTree();
            _listView = new EvnetListView();
            // Check boxes make each node's Checked state visible; DebuggerTree's AfterCheck
            // handler carries a user's check down to children and up to parents.
            _tree.Tree.CheckBoxes = true;

            _toolStrip = new ToolStrip();

            ToolStripItem btn = new ToolStripButton();
            btn.Text = "Clear";
            btn.Image = Resource.Clear.ToBitmap();
            _toolStrip.Items.Add(btn);

            btn = new ToolStripButton();
            btn.Text = "Export";
            btn.Image = Resource.Export.ToBitmap();
            _toolStrip.Items.Add(btn);

            btn = new ToolStripButton();
            btn.Text = "Defect";
            btn.ToolTipText = "Report defects";
            btn.Image = Resource.ReportDefect.ToBitmap();
            _toolStrip.Items.Add(btn);

            btn = new ToolStripButton();
            btn.Text = "About";
            btn.Image = Resource.About.ToBitmap();
            _toolStrip.Items.Add(btn);

            _toolStrip.ItemClicked += new ToolStripItemClickedEventHandler(toolStrip_ItemClicked);

            // Creates the form if it does not exist yet. The fixed name "Events" matters:
            // RegisterPanel inserts other panels ahead of the last tab once an "Events" tab
            // exists.
            MapDebuggerForm.GetForm().RegisterPanel("Events", _tree);
        }

        /// <summary>
        /// Register Event tree
        /// </summary>
        /// <param name="node">node where events will be registered under</param>
        public void RegisterEventTree(DebuggerTreeNode node)
        {
            // Depth first: every descendant is checked and pointed at the shared list view and
            // tool strip before the top node is handled.
            foreach (DebuggerTreeNode n in node.Nodes)
            {
                n.Checked = true;
                n.NodeDisplayType = DebuggerTreeNode.TreeNodeType.TreeNodeTypeCustom;
                n.NodeCustomControl = _listView;
                n.NodeToolStrip = _toolStrip;
                RegisterEventTree(n);
            }

            // Only a node without a parent is added to the tree view, so passing a nested node
            // configures its subtree but shows nothing new.
            if (node.Parent == null)
            {
                node.Checked = true;
                node.NodeDisplayType = DebuggerTreeNode.TreeNodeType.TreeNodeTypeCustom;
                node.NodeCustomControl = _listView;
                node.NodeToolStrip = _toolStrip;
                node.Expand();
                _tree.Tree.Nodes.Add(node);
            }
        }

        /// <summary>
        /// clear event list and all items
        /// </summary>
        public void Clear()
        {
            _listView.Items.Clear();
        }

        /// <summary>
        /// Logs a new event
        /// </summary>
        /// <param name="evtName">Name of event to be loggedd</param>
        /// <param name="evtSource">source of event</param>
        /// <param name="evtDescription">Description of event</param>
        public void LogEvent(string evtName, string evtSource, string evtDescription)
        {
            // An event raised on a worker thread is logged on the list's own thread.
            if (_listView.InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once; the queued call runs on the
                // list's thread, where InvokeRequired is false.
                _listView.BeginInvoke(new MethodInvoker(delegate { LogEvent(evtName, evtSource, evtDescription); }));
                return;
            }
            ListViewItem item = new ListViewItem(evtName);
            // The time is read when the item is built, so for a queued call it is the time the UI
            // thread processes it.
            item.SubItems.Add(System.DateTime.Now.ToString());
            // Sub-items follow the list's column order (name, time, description, source), which
            // differs from the parameter order.
            item.SubItems.Add(evtDescription);
            item.SubItems.Add(evtSource);
            // Inserting at index 0 keeps the newest event at the top; Export writes rows in this
            // order.
            _listView.Items.Insert(0, item);
            _listView.Refresh();
        }

        /// <summary>
        /// Creates the logger lazily on the first call; later calls return the same instance.
        /// </summary>
        public static EventLogger GetLogger()
        {
            if (logger == null)
            {
                logger = new EventLogger();
            }
            return logger;
        }

        private void toolStrip_ItemClicked(object senser, ToolStripItemClickedEventArgs e)
        {
            // Buttons are matched by their Text, so these strings must stay equal to the texts set
            // in the constructor.
            if (e.ClickedItem.Text.Equals("Clear"))
            {
                Clear();
            }
            else if (e.ClickedItem.Text.Equals("Defect"))
            {
                // Opens the defect-report page through the shell.
                System.Diagnostics.Process.Start("http://tracker.example/Lists/Internal%20Project%20Issue%20Tracking/AllItems.aspx");
            }
            else if (e.ClickedItem.Text.Equals("Export"))
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Export(dlg.FileName);
                }
            }
            else if (e.ClickedItem.Text.Equals("About"))
            {
                AboutBoxMapdbg dlg = new AboutBoxMapdbg();
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Writes nothing when filename is null.
        /// </summary>
        public void Export(string filename)
        {
            if (filename != null)
            {
                // FileMode.Create replaces any existing file.
                FileStream fs = new FileStream(filename, FileMode.Create);
                TextWriter tw = new StreamWriter(fs);
                tw.WriteLine("Event name\t\t, Time\t\t, Description\t\t,Source");
                foreach (ListViewItem item in _listView.Items)
                {
                    // Reads four sub-items per row, as LogEvent creates. Fields are separated by
                    // two tabs and a comma.
                    tw.WriteLine("{0}\t\t, {1}\t\t, {2}\t\t,{3}", item.SubItems[0].Text, item.SubItems[1].Text, item.SubItems[2].Text, item.SubItems[3].Text);
                }
                // Closing the writer flushes the buffered text before the stream is closed.
                tw.Close();
                fs.Close();
            }
        }
        // End of class EventLogger
    }
}
