/*
 * Checks the ribbon customization model, mostly on one section built by Model. There, macros are
 * registered in the menu group before any button names them by MacroID, so the buttons can resolve
 * them. The panel is added to the ribbon root, and the tab points at it only through a reference
 * holding its id. Each test changes or copies part of that model and reads back ids, macro links,
 * property lists or events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.Customization;
using Xunit;

namespace ScientificComputing.Tests.Customization
{
    public class RibbonModelTests
    {
        /// <summary>
        /// Records the name of each property an element adds, in call order, together with its type
        /// and whether it was flagged read-only, and asserts that every property carries a label
        /// and a category. Both longer overloads pass through the first, so each property is
        /// counted once whichever overload the element calls.
        /// </summary>
        private class RecordingBag : IPropertyBag
        {
            public readonly List<string> Names = new List<string>();
            public readonly List<string> ReadOnly = new List<string>();
            public readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

            public void AddProperty(object owner, string name, string label, Type type, string category, string description, object value)
            {
                Names.Add(name);
                // Keyed by name, so a property added twice keeps its last type instead of
                // throwing.
                Types[name] = type;
                Assert.False(string.IsNullOrEmpty(label));
                Assert.False(string.IsNullOrEmpty(category));
            }

            public void AddProperty(object owner, string name, string label, Type type, string category, string description, object value, bool readOnly)
            {
                AddProperty(owner, name, label, type, category, description, value);
                if (readOnly)
                    ReadOnly.Add(name);
            }

            public void AddProperty(object owner, string name, string label, Type type, string category, string description, object value, string editorTypeName, Type converterType)
            {
                AddProperty(owner, name, label, type, category, description, value);
            }
        }

        /// <summary>A section with panel Draw (row: Line button, row panel: Circle button) and tab Home.</summary>
        private static CustomizationSection Model(out RibbonTabSource tab, out RibbonPanelSource panel)
        {
            CustomizationSection section = new CustomizationSection();
            RibbonRoot root = section.MenuGroup.RibbonRoot;
            // Only the Line macro gets a small image; the copy and style-change tests read it back
            // as line16.
            new MenuMacro(section.MenuGroup, "ID_Line", "Line").macro.SmallImage = "line16";
            new MenuMacro(section.MenuGroup, "ID_Circle", "Circle");
            panel = new RibbonPanelSource(root) { ElementID = "ID_Draw", Text = "Draw" };
            RibbonRow row = new RibbonRow(panel) { ElementID = "ID_Row" };
            row.Items.Add(new RibbonCommandButton(row) { ElementID = "ID_LineButton", MacroID = "ID_Line", Text = "Line" });
            RibbonRowPanel rowPanel = new RibbonRowPanel(row) { ElementID = "ID_RowPanel" };
            rowPanel.Items.Add(new RibbonCommandButton(rowPanel) { ElementID = "ID_CircleButton", MacroID = "ID_Circle" });
            // The row panel is added after the Line button, so the row holds the button at index 0
            // and the row panel at index 1, and later tests index into them directly.
            row.Items.Add(rowPanel);
            panel.Items.Add(row);
            root.RibbonPanelSources.Add(panel);
            tab = new RibbonTabSource(root) { ElementID = "ID_Home", Text = "Home" };
            tab.Items.Add(new RibbonPanelSourceReference(tab) { PanelId = "ID_Draw" });
            return section;
        }

        [Fact]
        public void SettersMarkTheRibbonModifiedOnlyOnAChange()
        {
            CustomizationSection section = new CustomizationSection();
            RibbonPanelSource panel = new RibbonPanelSource(section.MenuGroup.RibbonRoot);
            // A new panel is expected to treat these null assignments as no change, so the menu
            // group stays unmodified until Name gets a real value.
            panel.KeyTip = null;
            panel.Name = null;
            Assert.False(section.MenuGroup.IsModified(MenuGroup.ItemsCollection.Ribbon));
            panel.Name = "Draw";
            Assert.True(section.MenuGroup.IsModified(MenuGroup.ItemsCollection.Ribbon));
        }

        [Fact]
        public void KeyTipsLongerThanThreeCharactersAreRefused()
        {
            // Each item is built with no parent and reached through dynamic, so each concrete
            // type's own KeyTip setter runs; a four-character tip leaves the earlier two-character
            // one in place, while an empty string is accepted.
            foreach (dynamic item in new RibbonItem[] { new RibbonPanelSource(null), new RibbonTabSource(null), new RibbonButton(null), new RibbonToggleButton(null), new RibbonCommandButton(null) })
            {
                item.KeyTip = "AB";
                item.KeyTip = "ABCD";
                Assert.Equal("AB", (string)item.KeyTip);
                item.KeyTip = "";
                Assert.Equal("", (string)item.KeyTip);
            }
        }

        [Fact]
        public void CopyingATabIntoAnotherSectionBringsItsPanelsAndTheirMacros()
        {
            RibbonTabSource tab;
            RibbonPanelSource panel;
            Model(out tab, out panel);
            CustomizationSection target = new CustomizationSection();
            // The target already owns ID_Circle under another name, so the copy must reuse that
            // macro instead of bringing the source's, while ID_Line, absent there, is copied with
            // its small image.
            new MenuMacro(target.MenuGroup, "ID_Circle", "Other circle");
            RibbonTabSource copy = new RibbonTabSource(target.MenuGroup.RibbonRoot);
            copy.CopyFrom(tab);

            Assert.Equal("Home", copy.Text);
            Assert.Same(copy.Items.Cast<RibbonPanelSourceReference>().Single(), copy.Find("ID_Draw"));
            RibbonPanelSource copiedPanel = target.MenuGroup.RibbonRoot.FindPanel("ID_Draw");
            // The panel is copied into the target root as a new object rather than shared with the
            // source section.
            Assert.NotSame(panel, copiedPanel);
            Assert.Equal("Draw", copiedPanel.Text);
            RibbonRow row = (RibbonRow)copiedPanel.Items[0];
            Assert.IsType<RibbonRowPanel>(row.Items[1]);
            RibbonCommandButton line = (RibbonCommandButton)row.Items[0];
            Assert.Equal(new object[] { "Line", "ID_Line", "line16" }, new object[] { line.Text, line.MacroID, line.MenuMacroReference.macro.SmallImage });
            Assert.Equal("Other circle", target.UIDTable["ID_Circle"] is MenuMacro circle ? circle.macro.Name : null);
            // GetMenuMacros lists the macros of the panel's buttons in item order: the Line button
            // in the row, then the Circle button inside the row panel.
            Assert.Equal(new[] { "Line", "Other circle" }, copiedPanel.GetMenuMacros().Select(m => m.macro.Name));

            // Copying again into the same section adds no second panel.
            new RibbonTabSource(target.MenuGroup.RibbonRoot).CopyFrom(tab);
            Assert.Equal(1, target.MenuGroup.RibbonRoot.RibbonPanelSources.Count);
        }

        [Fact]
        public void ReplaceKeepsTheIdWhenItDiffersOnlyInCaseAndRefusesOtherTypes()
        {
            RibbonTabSource tab;
            RibbonPanelSource source;
            Model(out tab, out source);
            // This id differs from the source's ID_Draw only in case, so Replace keeps it while
            // swapping the lone RibbonButton for the source's row; once the source id differs in
            // more than case, the panel takes it over, and replacing with a tab throws
            // InvalidCastException.
            RibbonPanelSource panel = new RibbonPanelSource(null) { ElementID = "id_draw" };
            panel.Items.Add(new RibbonButton(panel));
            panel.Replace(source);
            Assert.Equal("id_draw", panel.ElementID);
            Assert.IsType<RibbonRow>(panel.Items.Cast<RibbonItem>().Single());
            source.ElementID = "ID_Other";
            panel.Replace(source);
            Assert.Equal("ID_Other", panel.ElementID);
            Assert.Throws<InvalidCastException>(() => panel.Replace(tab));
        }

        [Fact]
        public void ButtonFromAMacroOfAnotherSectionClonesItUnderAFreeId()
        {
            RibbonTabSource tab;
            RibbonPanelSource panel;
            CustomizationSection source = Model(out tab, out panel);
            CustomizationSection target = new CustomizationSection();
            // ID_Line is already taken in the target, so the cloned macro is expected under the
            // next free id, ID_Line_1; the button's preset key tip and style are reset to an empty
            // tip and SmallWithoutText, and the tooltip title comes from the macro name.
            new MenuMacro(target.MenuGroup, "ID_Line", "Existing");
            RibbonCommandButton button = new RibbonCommandButton(target.MenuGroup.RibbonRoot) { KeyTip = "X", ButtonStyle = RibbonButtonStyle.LargeWithHorizontalText };
            button.CopyFrom(((MenuMacro)source.getMenuMacro("ID_Line")).macro);
            Assert.Equal(new object[] { "ID_Line_1", "Line", "", RibbonButtonStyle.SmallWithoutText },
                new object[] { button.MacroID, button.TooltipTitle, button.KeyTip, button.ButtonStyle });
            Assert.Equal("Line", button.MenuMacroReference.macro.Name);
        }

        [Fact]
        public void FindItemSearchesDepthFirstAndExactly()
        {
            RibbonTabSource tab;
            RibbonPanelSource panel;
            Model(out tab, out panel);
            // FindItem matches the item itself before descending, reaches the Circle button two
            // levels down inside the row panel, compares ids case-sensitively and returns null for
            // a null id.
            Assert.Same(panel, panel.FindItem("ID_Draw"));
            Assert.Equal("ID_CircleButton", panel.FindItem("ID_CircleButton").ElementID);
            Assert.Null(panel.FindItem("id_circlebutton"));
            Assert.Null(panel.FindItem(null));
            Assert.Null(tab.Find("ID_Missing"));
        }

        [Fact]
        public void PostProcessLinksADetachedCopyIntoTheSection()
        {
            RibbonTabSource tab;
            RibbonPanelSource panel;
            CustomizationSection section = Model(out tab, out panel);
            // A panel copied with no parent gets the items, but its buttons have no section to
            // resolve macros in, so the Line button has no macro reference and the panel lists no
            // macros.
            RibbonPanelSource copy = new RibbonPanelSource(null);
            copy.CopyFrom(panel);
            RibbonCommandButton line = (RibbonCommandButton)((RibbonRow)copy.Items[0]).Items[0];
            Assert.Null(line.MenuMacroReference);
            Assert.Empty(copy.GetMenuMacros());

            // The loader links a loaded panel by post-processing it with the ribbon as parent.
            typeof(RibbonItem).GetMethod("PostProcess", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(copy, new object[] { section.MenuGroup.RibbonRoot });
            // Once post-processed with the root, both buttons resolve, so the panel lists the Line
            // and Circle macros.
            Assert.Equal("Line", line.MenuMacroReference.macro.Name);
            Assert.Equal(2, copy.GetMenuMacros().Count);
        }

        [Fact]
        public void PropertyBagsDescribeTheElements()
        {
            RibbonTabSource tab;
            RibbonPanelSource panel;
            CustomizationSection section = Model(out tab, out panel);
            RibbonCommandButton line = (RibbonCommandButton)((RibbonRow)panel.Items[0]).Items[0];
            RecordingBag bag = new RecordingBag();
            line.FillPropertyBag(bag);
            // The order of names is part of the expectation; only MacroID and ElementID come
            // flagged read-only.
            Assert.Equal(new[] { "Name", "SmallImage", "LargeImage", "Text", "MacroID", "ElementID", "ButtonStyle", "KeyTip", "GroupName", "TooltipTitle" }, bag.Names);
            Assert.Equal(new[] { "MacroID", "ElementID" }, bag.ReadOnly);

            bag = new RecordingBag();
            panel.FillPropertyBag(bag);
            Assert.Equal(new[] { "Name", "Text", "Aliases", "KeyTip", "ElementID" }, bag.Names);
            // The panel, in an editable section, reports Aliases as a string array; after the
            // section is made read-only, the tab reports Aliases as a plain string.
            Assert.Equal(typeof(string[]), bag.Types["Aliases"]);
            section.ReadOnly = true;
            bag = new RecordingBag();
            tab.FillPropertyBag(bag);
            Assert.Equal(typeof(string), bag.Types["Aliases"]);
            Assert.Equal(new[] { "Text", "DefaultDisplay", "WorkspaceBehavior", "KeyTip", "Aliases", "ElementID", "DisplayType" }, bag.Names);
        }

        [Fact]
        public void StyleChangeReportsTheOldAndTheNewImage()
        {
            RibbonTabSource tab;
            RibbonPanelSource panel;
            CustomizationSection section = Model(out tab, out panel);
            ((MenuMacro)section.getMenuMacro("ID_Line")).macro.LargeImage = "line32";
            RibbonCommandButton line = (RibbonCommandButton)((RibbonRow)panel.Items[0]).Items[0];
            ImageUpdatedEventArgs update = null;
            // The handler keeps the last event raised, so update holds what the style change
            // reported: old image line16, new image line32 and the Line macro.
            line.ImageUpdated += (sender, e) => update = e;
            line.ButtonStyle = RibbonButtonStyle.LargeWithVerticalText;
            Assert.Equal(new[] { "line16", "line32", "Line" }, new[] { update.OldImage, update.NewImage, update.Macro.Name });
        }
    }
}
