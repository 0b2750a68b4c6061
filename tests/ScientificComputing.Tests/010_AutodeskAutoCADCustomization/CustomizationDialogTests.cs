/*
 * Drives the customization dialogs: the conflict message boxes, the modified-parts dialog, the
 * workspace pane of the main editor form, and the script-file editor. MsgBox calls block in a
 * modal loop, so WhenShown arms a WinForms timer before the call; the timer ticks inside that
 * loop, finds the visible dialog and clicks or closes it, and the call then returns its result.
 * The script test gets the same effect with Dialogs.Respond on another thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.Customization;
using Xunit;

namespace ScientificComputing.Tests.Customization
{
    public class CustomizationDialogTests
    {
        /// <summary>Runs the action on the first open form of type T once a modal loop shows it.</summary>
        private static void WhenShown<T>(Action<T> action) where T : Form
        {
            // A Windows Forms timer ticks through the message loop, so its ticks run on this
            // thread while the modal dialog's loop is pumping.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Only visible forms count, so a form that exists but is not yet shown is not
                // acted on.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // Disposed before the action runs so a later tick cannot act on the dialog a
                    // second time.
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        private static Button ButtonNamed(Control form, string name)
        {
            // Single throws unless exactly one direct child button has the name; nested buttons
            // are not searched.
            return form.Controls.OfType<Button>().Single(b => b.Name == name);
        }

        [Theory]
        [InlineData("rename", MsgBox.DialogResults.Rename)]
        [InlineData("renameAll", MsgBox.DialogResults.RenameAll)]
        [InlineData("replace", MsgBox.DialogResults.Replace)]
        [InlineData("replaceall", MsgBox.DialogResults.ReplaceAll)]
        [InlineData("cancelButton", MsgBox.DialogResults.Cancel)]
        public void MacroConflictDialogReportsTheChosenButton(string button, MsgBox.DialogResults expected)
        {
            MenuMacro macro = new MenuMacro(new CustomizationSection().MenuGroup, "ID_Line", "Line");
            string message = null;
            // Armed before the blocking call below, which only returns once the timer has clicked
            // a button.
            WhenShown<MsgBox>(dialog =>
            {
                message = dialog.Controls.OfType<Label>().Single().Text;
                ButtonNamed(dialog, button).PerformClick();
            });
            Assert.Equal(expected, MsgBox.ShowMacroConflictDialog(macro));
            // The message is expected to quote the macro's name, "Line".
            Assert.Contains("\"Line\"", message);
        }

        [Fact]
        public void ContainerConflictDialogClosedWithoutAButtonIsCancel()
        {
            string title = null, message = null;
            WhenShown<MsgBox>(dialog =>
            {
                title = dialog.Text;
                message = dialog.Controls.OfType<Label>().Single().Text;
                // Closing without pressing a button is expected to give Cancel.
                dialog.Close();
            });
            // The second argument is a format string: {0} is replaced by the container name,
            // giving "The panel Draw exists."
            Assert.Equal(MsgBox.DialogResults.Cancel, MsgBox.ShowContainerConflictDialog("Draw", "The panel {0} exists."));
            Assert.Equal(new[] { "Element Conflict", "The panel Draw exists." }, new[] { title, message });
        }

        [Fact]
        public void ModifiedPartsShowTheGroupsFlagsReadOnly()
        {
            CustomizationSection section = new CustomizationSection();
            // Two flags set plus a named ribbon panel are expected to check exactly the Header,
            // Ribbon and Toolbars boxes.
            section.MNRRebuildRequired = true;
            section.HeaderSectionIsModified = true;
            new RibbonPanelSource(section.MenuGroup.RibbonRoot).Text = "Draw";
            using (ModifiedPackagePart dialog = new ModifiedPackagePart(section.MenuGroup))
            {
                // Gathers check boxes at two levels, the dialog's direct children and their
                // children.
                CheckBox[] boxes = dialog.Controls.OfType<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<CheckBox>().ToArray();
                // All 20 boxes are disabled, so the dialog only displays the flags.
                Assert.Equal(20, boxes.Length);
                Assert.All(boxes, box => Assert.False(box.Enabled));
                Assert.Equal(new[] { "Header", "Ribbon", "Toolbars" }, boxes.Where(b => b.Checked).Select(b => b.Text).OrderBy(t => t));
            }
            // With no menu group the dialog still builds, with no box checked.
            using (ModifiedPackagePart dialog = new ModifiedPackagePart(null))
                Assert.DoesNotContain(dialog.Controls.OfType<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<CheckBox>(), b => b.Checked);
        }

        [Fact]
        public void WorkspacePaneSwitchesIntoAndOutOfPopulateMode()
        {
            Workspace workspace = new Workspace("Drafting");
            workspace.Toolbars.Add("Draw");
            workspace.Menus.Add("File");
            CustomizationSection section = new CustomizationSection();
            using (MainForm editor = new MainForm())
            {
                // Shown so the pane and its controls are created before they are queried.
                editor.Show();
                WorkspaceTreeView pane = editor.WorkspacePane;
                pane.PopulateWorkspace(new CUIWorkspaceNode(workspace, section));
                Button button = ButtonNamed(pane, "popOrDonebutton");
                Label hint = pane.Controls.OfType<Label>().Single();
                MultiSelectTreeview tree = pane.TreeViewControl.TreeView;
                // Before populate mode: the button invites populating, the hint explains it, and
                // the root node is the workspace name.
                Assert.Equal(new object[] { "Populate Workspace", "Click Populate Workspace to add content to this workspace.", "Drafting" },
                    new object[] { button.Text, hint.Text, tree.Nodes[0].Text });
                Assert.Equal(new[] { "Toolbars", "Menus", "Ribbon Tabs" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                // Clicking enters populate mode: the button reads Done, the tree uses its own
                // context menu, the root turns blue and the hint changes.
                button.PerformClick();
                Assert.Equal("Done", button.Text);
                Assert.True(tree.OverrideContextMenu);
                Assert.Equal(System.Drawing.Color.Blue, tree.Nodes[0].ForeColor);
                Assert.StartsWith("Add content", hint.Text);

                // Toolbars is expanded first so the test can check that repopulating keeps the
                // expansion.
                tree.Nodes[0].Nodes[0].Expand();
                // Repopulating with "Draw" keeps Toolbars expanded, leaves Menus collapsed,
                // selects the Draw node and hides the hint.
                pane.RePopulateWorkspace(pane.WorkspaceNode, new ArrayList { "Draw" });
                Assert.True(tree.Nodes[0].Nodes[0].IsExpanded);
                Assert.False(tree.Nodes[0].Nodes[1].IsExpanded);
                Assert.Equal("Draw", ((TreeNode)tree.SelectedNodes.Cast<TreeNode>().Single()).Text);
                Assert.False(hint.Visible);

                // The second click leaves populate mode and restores the button text and the
                // default context menu.
                button.PerformClick();
                Assert.Equal("Populate Workspace", button.Text);
                Assert.False(tree.OverrideContextMenu);

                // A read-only section disables the populate button.
                section.ReadOnly = true;
                pane.PopulateWorkspace(new CUIWorkspaceNode(workspace, section));
                Assert.False(button.Enabled);
            }
        }

        /// <summary>
        /// Subclass that exposes the protected InitializeDialog so the test can inspect the dialog
        /// it sets up.
        /// </summary>
        private class ScriptEditor : ScriptFileNameEditor
        {
            public void Initialize(OpenFileDialog dialog)
            {
                InitializeDialog(dialog);
            }
        }

        [Fact]
        public void ScriptDialogStartsOnceInTheMenuFileFolderAndGivesTheChosenFile()
        {
            using (OpenFileDialog first = new OpenFileDialog())
            using (OpenFileDialog second = new OpenFileDialog())
            {
                // Two editors set up two dialogs: the first starts in the host assembly's folder
                // and the second does not, so the start folder is set only once.
                new ScriptEditor().Initialize(first);
                new ScriptEditor().Initialize(second);
                Assert.Equal(new[] { "SCR(*.scr)|*.SCR", "Select Script File" }, new[] { first.Filter, first.Title });
                Assert.Equal(Path.GetDirectoryName(typeof(Host.HostStart).Assembly.Location), first.InitialDirectory);
                Assert.NotEqual(first.InitialDirectory, second.InitialDirectory);
            }
            string script = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".scr");
            File.WriteAllText(script, "");
            // Respond runs on another thread, waits for the "Select Script File" dialog, types the
            // path into its editable combo box and clicks Open.
            System.Threading.Thread user = Dialogs.Respond(Tuple.Create<Func<Form, bool>, Action<Form>>(f => f.Text == "Select Script File", f =>
            {
                Dialogs.All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = script;
                Dialogs.Click(f, "Open");
            }));
            // EditValue blocks in the file dialog; it is expected to return the chosen path
            // instead of the old value "old.scr".
            object chosen = new ScriptEditor().EditValue(null, null, "old.scr");
            // Waits for the responder thread to finish before the script file is deleted.
            Dialogs.WaitFor(user);
            File.Delete(script);
            Assert.Equal(script, chosen);
        }
    }
}
