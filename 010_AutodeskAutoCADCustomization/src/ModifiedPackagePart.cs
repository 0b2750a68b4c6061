/*
 * Shows which parts of a menu group's customization data are flagged as modified, one checkbox per
 * part; the boxes are created disabled, so the form only reports and the user cannot change them.
 * The constructor builds the controls, clears every box, and then, only when it is given a menu
 * group, sets each box from either a section-level flag or the group's IsModified check for one
 * item collection. The OK button just closes the form, and nothing is written back to the menu
 * group.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Customization
{
    public partial class ModifiedPackagePart : Form
    {
        /// <summary>
        /// With a null menu group the form still opens, showing every box unchecked.
        /// </summary>
        public ModifiedPackagePart(MenuGroup menuGroup)
        {
            this.InitializeComponent();

            // This reset matters only for a null group, because the load below assigns all twenty
            // boxes again.
            this.ClearCheckBoxes();

            if (menuGroup != null)
            {
                this.LoadPackagePartStatus(menuGroup);
            }
        }

        /// <summary>
        /// Reads three flags straight from the customization section, then asks IsModified about
        /// each item collection in turn.
        /// </summary>
        void LoadPackagePartStatus(MenuGroup menuGroup)
        {
            // Special Items
            //
            this.header_checkbox.Checked = menuGroup.CustomizationSection.HeaderSectionIsModified;
            this.worksapce_checkbox.Checked = menuGroup.CustomizationSection.WorkspacesAreModified;
            // This plain assignment must come before the |= further down, which ORs in the toolbar
            // collection's state. For example, rebuild not required but toolbars modified leaves
            // the box checked. Moving this line after the OR would overwrite the combined result.
            this.toobar_checkbox.Checked = menuGroup.CustomizationSection.MNRRebuildRequired;

            // normal items
            this.accelerator_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Accelerator);
            this.panelSet_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.WndPanelSet);
            this.toolPanel_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.WndPanelInfo);
            this.digitizer_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Digitizer);
            this.doubleClick_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.DoubleClick);
            this.imageMenu_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.ImageMenu);
            this.macro_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Macro);
            this.mouseButton_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Mouse);
            this.qp_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.QPMode);
            this.rt_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Rollover);
            this.popMenu_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Pop);
            this.ribbon_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Ribbon);
            this.screenMenu_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Screen);
            this.tabletMenu_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Tablet);
            // The Override box reports the Aliases collection.
            this.override_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Aliases);
            this.toobar_checkbox.Checked |= menuGroup.IsModified(MenuGroup.ItemsCollection.Toolbar);
            // The Quick Access Toolbars box reports the Workspace collection, which is separate
            // from the section-level workspaces flag used for the Workspaces box.
            this.qat_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.Workspace);
            this.lspFiles_checkbox.Checked = menuGroup.IsModified(MenuGroup.ItemsCollection.LispFiles);
        }

        void ClearCheckBoxes()
        {
            this.header_checkbox.Checked = false;
            this.worksapce_checkbox.Checked = false;
            this.macro_checkbox.Checked = false;
            this.accelerator_checkbox.Checked = false;
            this.digitizer_checkbox.Checked = false;
            this.doubleClick_checkbox.Checked = false;
            this.imageMenu_checkbox.Checked = false;
            this.mouseButton_checkbox.Checked = false;
            this.override_checkbox.Checked = false;
            this.panelSet_checkbox.Checked = false;
            this.popMenu_checkbox.Checked = false;
            this.qat_checkbox.Checked = false;
            this.qp_checkbox.Checked = false;
            this.ribbon_checkbox.Checked = false;
            this.rt_checkbox.Checked = false;
            this.screenMenu_checkbox.Checked = false;
            this.tabletMenu_checkbox.Checked = false;
            this.toobar_checkbox.Checked = false;
            this.toolPanel_checkbox.Checked = false;
            this.lspFiles_checkbox.Checked = false;
        }

        /// <summary>
        /// Closes the form and keeps no state.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
