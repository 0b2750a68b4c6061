/*
 * Tests for the map debugger window, driven through the host's command runner, panel registration,
 * simulated check clicks, the event logger and the XML editor. The Form and Split properties look
 * up the window on every read, and the first test shows that the same window survives Close, so
 * every test acts on one shared form and logger. Assertions use Contains, Last or fresh node names
 * rather than exact positions, since tabs and event trees added by earlier tests can remain.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Autodesk.Map.MapDebugger.Common;
using Host;
using Xunit;

namespace ScientificComputing.Tests.MapDebugger
{
    public class MapDebuggerTests
    {
        private static MapDebuggerForm Form
        {
            get { return MapDebuggerForm.GetForm(); }
        }

        private static SplitContainer Split
        {
            // Single throws when the form holds no split container or more than one, so a changed
            // layout fails the test here.
            get { return Form.Controls.OfType<SplitContainer>().Single(); }
        }

        private static string[] TabNames()
        {
            // Captions come from the single TabControl in the left panel, in tab order; one test
            // relies on that order by expecting "Events" last.
            return Split.Panel1.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
        }

        /// <summary>
        /// Children are built first and passed in, so Node("c", leaf) nests leaf under c and whole
        /// trees can be written as one expression.
        /// </summary>
        private static DebuggerTreeNode Node(string text, params DebuggerTreeNode[] children)
        {
            DebuggerTreeNode node = new DebuggerTreeNode();
            node.Text = text;
            node.Nodes.AddRange(children);
            return node;
        }

        private static void UserChecks(TreeView tree, TreeNode node, bool value)
        {
            // Setting Checked alone raises AfterCheck with TreeViewAction.Unknown; invoking the
            // protected OnAfterCheck with ByMouse lets handlers that react only to user actions
            // run as if the box were clicked.
            node.Checked = value;
            typeof(TreeView).GetMethod("OnAfterCheck", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeViewEventArgs(node, TreeViewAction.ByMouse) });
        }

        [Fact]
        public void MapDebuggerCommandShowsTheWindowAgainAfterItIsClosed()
        {
            HostStart.LoadAssembly(typeof(MapDebuggerForm).Assembly);
            // The command runs only after the assembly is loaded; the lowercase call later shows
            // that the command name is matched regardless of case.
            Assert.True(HostStart.RunCommand("MAPDEBUGGER"));
            Assert.True(Form.Visible);
            Form.Close();
            Assert.False(Form.Visible);
            Assert.False(Form.IsDisposed);
            Assert.True(HostStart.RunCommand("mapdebugger"));
            Assert.True(Form.Visible);
            Form.Close();
        }

        [Fact]
        public void PanelsGoBeforeEventsAndSelectedNodesShowTheirObjectOrControl()
        {
            // Creating the logger adds the Events tab, so the panel registered next must be placed
            // before it.
            EventLogger.GetLogger();
            DebuggerTree tree = new DebuggerTree();
            DebuggerTreeNode gridNode = Node("Grid");
            gridNode.NodeObject = new Version(1, 2);
            DebuggerTreeNode customNode = Node("Custom");
            customNode.NodeDisplayType = DebuggerTreeNode.TreeNodeType.TreeNodeTypeCustom;
            customNode.NodeCustomControl = new Label();
            tree.Root = Node("Panel A", gridNode, customNode);
            Form.Show();
            Form.RegisterPanel(tree);

            string[] tabs = TabNames();
            Assert.Equal("Events", tabs.Last());
            Assert.Contains("Panel A", tabs);
            Assert.Same(tree.Tree, Form.GetTree("Panel A"));

            TabControl tabControl = Split.Panel1.Controls.OfType<TabControl>().Single();
            // Selecting Events first makes the switch to Panel A a real change of tab.
            tabControl.SelectedIndex = tabControl.TabCount - 1;
            tabControl.SelectedTab = tabControl.TabPages.Cast<TabPage>().Single(p => p.Text == "Panel A");
            tree.Tree.SelectedNode = gridNode;
            PropertyGrid grid = Split.Panel2.Controls.OfType<PropertyGrid>().Single();
            // A grid node shows its NodeObject in the property grid, and its tool strip is added
            // to the left panel.
            Assert.Equal(new Version(1, 2), grid.SelectedObject);
            Assert.Contains(gridNode.NodeToolStrip, Split.Panel1.Controls.OfType<ToolStrip>());

            tree.Tree.SelectedNode = customNode;
            // A custom node replaces the right panel's content with its own control.
            Assert.Same(customNode.NodeCustomControl, Split.Panel2.Controls[0]);
            Form.Close();
        }

        [Fact]
        public void CheckingANodeChecksItsChildrenAndParentsFollowTheirChildren()
        {
            DebuggerTree tree = new DebuggerTree();
            DebuggerTreeNode a = Node("a"), b = Node("b"), leaf = Node("leaf");
            DebuggerTreeNode parent = Node("parent", a, b, Node("c", leaf));
            tree.Root = Node("root", parent);
            tree.Tree.CheckBoxes = true;

            // The check cascades from parent through c down to leaf.
            UserChecks(tree.Tree, parent, true);
            Assert.True(a.Checked && b.Checked && leaf.Checked);

            UserChecks(tree.Tree, a, false);
            // Parent stays checked while b or c is still checked; it clears only after all three
            // children are cleared, and root follows it.
            Assert.True(parent.Checked);
            UserChecks(tree.Tree, b, false);
            UserChecks(tree.Tree, parent.Nodes[2], false);
            Assert.False(leaf.Checked);
            Assert.False(parent.Checked);
            Assert.False(tree.Root.Checked);

            UserChecks(tree.Tree, leaf, true);
            // Checking leaf checks c, whose only child it is, but parent stays clear because a and
            // b are still unchecked.
            Assert.True(parent.Nodes[2].Checked);
            Assert.False(parent.Checked);
            UserChecks(tree.Tree, a, true);
            UserChecks(tree.Tree, b, true);
            Assert.True(parent.Checked);
            Assert.True(tree.Root.Checked);
        }

        [Fact]
        public void UncheckingANodeReachesCheckedNodesBelowAnUncheckedChild()
        {
            DebuggerTree tree = new DebuggerTree();
            DebuggerTreeNode leaf = Node("leaf"), parent = Node("parent", Node("a"), Node("c", leaf));
            tree.Root = Node("root", parent, Node("other"));
            tree.Tree.CheckBoxes = true;
            UserChecks(tree.Tree, tree.Root, true);
            UserChecks(tree.Tree, parent, false);
            // Leaf ends up checked under an unchecked parent, so unchecking root has to pass
            // through parent to reach it.
            UserChecks(tree.Tree, leaf, true);
            Assert.True(tree.Root.Checked && !parent.Checked);
            UserChecks(tree.Tree, tree.Root, false);
            Assert.False(leaf.Checked);
        }

        [Fact]
        public void EventLogListsNewestFirstClearsAndExports()
        {
            EventLogger logger = EventLogger.GetLogger();
            Assert.Contains("Events", TabNames());
            DebuggerTreeNode events = Node("Resource events", Node("Changed"));
            // Registering checks the event tree and gives every node in it one shared ListView.
            logger.RegisterEventTree(events);
            Assert.True(events.Checked && events.Nodes[0].Checked);
            ListView list = (ListView)events.NodeCustomControl;
            Assert.Same(list, ((DebuggerTreeNode)events.Nodes[0]).NodeCustomControl);

            logger.Clear();
            logger.LogEvent("first", "source 1", "one");
            logger.LogEvent("second", "source 2", "two");
            // The newest event is listed first, and the source appears in the fourth column.
            Assert.Equal(new[] { "second", "first" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal("source 2", list.Items[0].SubItems[3].Text);

            string file = Path.GetTempFileName();
            try
            {
                logger.Export(file);
                string[] lines = File.ReadAllLines(file);
                // The export holds a header plus one line per event, with its tab-and-comma layout
                // asserted literally.
                Assert.Equal(3, lines.Length);
                Assert.StartsWith("Event name", lines[0]);
                Assert.StartsWith("second\t\t, ", lines[1]);
                Assert.EndsWith(", two\t\t,source 2", lines[1]);
            }
            finally
            {
                File.Delete(file);
            }
            logger.Clear();
            Assert.Empty(list.Items);
        }

        [Fact]
        public void AnEventLoggedOnAWorkerThreadIsAddedOnTheListsThread()
        {
            EventLogger logger = EventLogger.GetLogger();
            DebuggerTreeNode events = Node("Worker events");
            logger.RegisterEventTree(events);
            ListView list = (ListView)events.NodeCustomControl;
            // Reading Handle creates the list's window on this thread, so the worker has a thread
            // to hand its change to.
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            bool check = Control.CheckForIllegalCrossThreadCalls;
            // With the checks on, a direct change to the list from the worker would throw, and the
            // catch records it in error.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                new EvnetListView().Dispose();
                // Creating and disposing an EvnetListView must leave the process-wide flag set.
                Assert.True(Control.CheckForIllegalCrossThreadCalls);
                logger.Clear();
                Exception error = null;
                Thread worker = new Thread(() => { try { logger.LogEvent("worker", "GWS", "raised on a worker thread"); } catch (Exception e) { error = e; } });
                worker.Start();
                worker.Join();
                // Pending messages are pumped so that an add the worker queued to the list's
                // thread runs before the assertion.
                Application.DoEvents();
                Assert.Null(error);
                Assert.Equal("worker", list.Items.Cast<ListViewItem>().Single().Text);
            }
            finally
            {
                // The flag is process-wide, so it is restored for the tests that follow.
                Control.CheckForIllegalCrossThreadCalls = check;
                logger.Clear();
            }
        }

        [Fact]
        public void XmlEditorFormatsXmlAndRejectsInvalidXml()
        {
            using (XmlEditor editor = new XmlEditor())
            {
                editor.Text = "<a><b x=\"1\"/><c>t</c></a>";
                Assert.True(editor.CanFormatXaml());
                editor.FormatXml();
                // The formatter indents by two spaces and writes a space before "/>"; line endings
                // are normalized so the result does not depend on the platform.
                Assert.Equal("<a>\n  <b x=\"1\" />\n  <c>t</c>\n</a>", editor.Text.Replace("\r\n", "\n"));
                Assert.True(editor.CanUndo());

                // The length runs past the end of the text, and the selection reaches only from
                // offset 2 to the end.
                editor.SelectText(2, 1000);
                Assert.Equal(editor.Text.Substring(2), editor.TextArea.SelectedText);

                editor.Text = "<a><b></a>";
                // Malformed XML throws and leaves the text unchanged.
                Assert.Throws<XmlException>(() => editor.FormatXml());
                Assert.Equal("<a><b></a>", editor.Text);
                editor.Text = "  ";
                // Whitespace-only text cannot be formatted.
                Assert.False(editor.CanFormatXaml());
            }
        }
    }
}
