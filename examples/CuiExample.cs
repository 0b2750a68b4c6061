/*
 * Shows customization dialogs over a new CustomizationSection, with the mode chosen by the first
 * argument. conflict builds one macro and prints the choice that the macro-conflict dialog
 * returns. modified marks chosen parts of the section as changed and then shows the modified-parts
 * dialog. workspace fills a workspace with toolbar names and shows it in the editor form. script
 * edits one file-name property through a property grid. Any other mode, or no argument, prints
 * usage and returns 2.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.Customization;

namespace Examples
{
    /// <summary>
    /// cui conflict &lt;command&gt; | modified [ribbon] [macro] [header] [workspaces] [mnr]
    ///   | workspace &lt;name&gt; &lt;toolbar&gt;... | script: the customization dialogs of 010.
    /// </summary>
    public static class CuiExample
    {
        public static int Run(string[] args)
        {
            CustomizationSection section = new CustomizationSection();
            // With no arguments the switch sees "", which matches no case and falls through to the
            // usage message.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "conflict":
                    // When no command is given, the macro's command defaults to "Line".
                    MenuMacro macro = new MenuMacro(section.MenuGroup, "ID_Example", args.Length > 1 ? args[1] : "Line");
                    Console.WriteLine("Chosen: " + MsgBox.ShowMacroConflictDialog(macro));
                    return 0;
                case "modified":
                    // Contains looks at every argument, including args[0], so the flags can come
                    // in any order and any mix.
                    if (args.Contains("ribbon"))
                        new RibbonPanelSource(section.MenuGroup.RibbonRoot).Text = "Edited panel";
                    if (args.Contains("macro"))
                        new MenuMacro(section.MenuGroup, "ID_New", "New command");
                    // These three flags are assigned rather than only set, so a flag left off the
                    // command line is explicitly false.
                    section.HeaderSectionIsModified = args.Contains("header");
                    section.WorkspacesAreModified = args.Contains("workspaces");
                    section.MNRRebuildRequired = args.Contains("mnr");
                    new ModifiedPackagePart(section.MenuGroup).ShowDialog();
                    Console.WriteLine("Closed.");
                    return 0;
                case "workspace":
                    // The workspace name defaults to "Drafting", and every argument after it is
                    // added as a toolbar name.
                    Workspace workspace = new Workspace(args.Length > 1 ? args[1] : "Drafting");
                    foreach (string toolbar in args.Skip(2))
                        workspace.Toolbars.Add(toolbar);
                    using (MainForm editor = new MainForm())
                    {
                        editor.WorkspacePane.PopulateWorkspace(new CUIWorkspaceNode(workspace, section));
                        editor.ShowDialog();
                        // Prints the tree view's OverrideContextMenu value as it stands after the
                        // editor has closed.
                        Console.WriteLine("Left in populate-workspace mode: " + editor.WorkspacePane.TreeViewControl.TreeView.OverrideContextMenu);
                    }
                    return 0;
                case "script":
                    ScriptSetting setting = new ScriptSetting();
                    using (Form form = new Form { Text = "Script file" })
                    {
                        form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = setting });
                        Program.ShowWithCloseButton(form);
                    }
                    // Prints the property as the grid left it; it stays empty if no file was
                    // chosen.
                    Console.WriteLine("Script file: " + setting.ScriptFile);
                    return 0;
            }
            Console.Error.WriteLine("usage: Examples.exe cui conflict <command> | modified [ribbon] [macro] [header] [workspaces] [mnr] | workspace <name> <toolbar>... | script");
            return 2;
        }

        /// <summary>
        /// Holds the one property edited in the grid. The Editor attribute makes the PropertyGrid
        /// offer ScriptFileNameEditor for it instead of a plain text box.
        /// </summary>
        private class ScriptSetting
        {
            [Editor(typeof(ScriptFileNameEditor), typeof(UITypeEditor))]
            public string ScriptFile { get; set; }
        }
    }
}
