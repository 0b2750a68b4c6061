/*
 * Builds a small ribbon in one customization section: a command macro, a panel with one row
 * holding a button that names the macro by ID, and a tab that refers to the panel by ID. It then
 * copies only the tab into a fresh second section and prints what that section holds: the tab's
 * panel references, the panels with their rows and buttons, the command macros, and the modified
 * flags. Because the tab reaches the panel only through PanelId, the panel and the macro appear in
 * the second section's output only if CopyFrom carries them along.
 */
using System;
using Autodesk.AutoCAD.Customization;

namespace Examples
{
    /// <summary>
    /// ribbon: a tab with a panel, a row and a command button in one section, copied into a second
    /// section; prints what the second section then holds.
    /// </summary>
    public static class RibbonExample
    {
        public static int Run(string[] args)
        {
            CustomizationSection first = new CustomizationSection();
            RibbonRoot root = first.MenuGroup.RibbonRoot;
            // "ID_Line" is the element ID that the button's MacroID refers to.
            MenuMacro line = new MenuMacro(first.MenuGroup, "ID_Line", "Line");
            line.macro.SmallImage = "line16.png";

            RibbonPanelSource panel = new RibbonPanelSource(root) { ElementID = "ID_DrawPanel", Text = "Draw" };
            RibbonRow row = new RibbonRow(panel);
            RibbonCommandButton button = new RibbonCommandButton(row) { Text = "Line", MacroID = "ID_Line", KeyTip = "L" };
            // Each item is built with its parent and then added to that parent's collection
            // explicitly: button to row, row to panel, panel to the root.
            row.Items.Add(button);
            panel.Items.Add(row);
            root.RibbonPanelSources.Add(panel);
            RibbonTabSource tab = new RibbonTabSource(root) { ElementID = "ID_HomeTab", Text = "Home" };
            // The tab holds only a reference carrying the panel's ID, not the panel itself.
            tab.Items.Add(new RibbonPanelSourceReference(tab) { PanelId = "ID_DrawPanel" });

            CustomizationSection second = new CustomizationSection();
            // The copy is parented to the second section's ribbon root before CopyFrom fills it.
            RibbonTabSource copy = new RibbonTabSource(second.MenuGroup.RibbonRoot);
            copy.CopyFrom(tab);

            Console.WriteLine("Tab \"{0}\" refers to panels: {1}", copy.Text, PanelIds(copy));
            foreach (RibbonPanelSource copiedPanel in second.MenuGroup.RibbonRoot.RibbonPanelSources)
            {
                Console.WriteLine("Panel {0} \"{1}\"", copiedPanel.ElementID, copiedPanel.Text);
                foreach (RibbonRow copiedRow in copiedPanel.Items)
                {
                    foreach (RibbonItem item in copiedRow.Items)
                    {
                        RibbonCommandButton copiedButton = item as RibbonCommandButton;
                        // Items that are not command buttons print "-" in place of a macro ID.
                        Console.WriteLine("  {0} \"{1}\" runs {2}", item.Id, item.Text, copiedButton != null ? copiedButton.MacroID : "-");
                    }
                }
            }
            // Each value of the second section's UID table is printed as a MenuMacro with its ID,
            // name and small image.
            foreach (MenuMacro macro in second.UIDTable.Values)
                Console.WriteLine("Command {0} \"{1}\" ({2})", macro.ElementID, macro.macro.Name, macro.macro.SmallImage);
            Console.WriteLine("Second section's ribbon modified: {0}, commands modified: {1}",
                second.MenuGroup.IsModified(MenuGroup.ItemsCollection.Ribbon), second.MenuGroup.IsModified(MenuGroup.ItemsCollection.Macro));
            return 0;
        }

        private static string PanelIds(RibbonTabSource tab)
        {
            string ids = "";
            foreach (RibbonPanelSourceReference reference in tab.Items)
                ids += (ids.Length > 0 ? ", " : "") + reference.PanelId;
            return ids;
        }
    }
}
