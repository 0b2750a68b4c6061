/*
 * Ribbon combo box that lists the workspaces of the loaded customization file and keeps its
 * selection in step with the WSCURRENT system variable. The constructor fills the list from the
 * file named by MENUNAME and subscribes to system variable changes and to ribbon saves. Picking an
 * item sends a "wscurrent" command. A WSCURRENT change from anywhere selects the matching item. A
 * ribbon save rebuilds the list from the saved customization section.
 */
using System;
using Autodesk.Windows;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal.Reactors;
using RibbonItem = Autodesk.Windows.RibbonItem;

namespace Autodesk.Map.Ribbon
{
	public class AcMapRibbonLayoutComboBox : RibbonCombo
	{

		public AcMapRibbonLayoutComboBox()
		{
			Application.SystemVariableChanged += new SystemVariableChangedEventHandler(SystemVariableChanged);
			CuiEventManager.Instance().WorkspaceRibbonSave += new WorkspaceRibbonSaveEventHandler(OnSaveRibbon);
			// MENUNAME gives the main customization file, whose Workspaces collection supplies the
			// combo items.
			string menuName = Application.GetSystemVariable("MENUNAME").ToString();
			CustomizationSection cs = new CustomizationSection(menuName);
			InitComboBox(cs);
		}

		#region Private Methods

		private void InitComboBox(CustomizationSection cs)
		{
			this.Items.Clear();

			foreach (Workspace space in cs.Workspaces)
			{
				RibbonItem item = new RibbonItem();
				item.Name = space.Name;
                // Item.Name always keeps the workspace name, which is what WSCURRENT is compared
                // against; only Text, the label shown, is swapped for a resource string when the
                // name matches one of the three known workspaces.
                if (item.Name == Resource.StaticWorkSpace1_Name)
                    item.Text = Resource.StaticWorkSpace1_Text;
                else if (item.Name == Resource.StaticWorkSpace2_Name)
                    item.Text = Resource.StaticWorkSpace2_Text;
                else if (item.Name == Resource.StaticWorkSpace3_Name)
                    item.Text = Resource.StaticWorkSpace3_Text;
                else
				    item.Text = space.Name;
				this.Items.Add(item);
			}
		}

		#endregion

		#region Overrides

		protected override void OnInitialized(object sender, EventArgs e)
		{
			string toolSpaceName = Application.GetSystemVariable("WSCURRENT").ToString();
			foreach (RibbonItem item in this.Items)
			{
				// The loop does not stop at the first match, so if two workspaces share a name,
				// the last one wins; if none matches, Current stays unchanged.
				if (item.Name == toolSpaceName )
				{
					this.Current = item;
				}
			}
		}

		protected override void OnCurrentChanged(RibbonPropertyChangedEventArgs args)
		{
			// Skipping an item that already equals WSCURRENT stops a loop: SystemVariableChanged
			// sets Current to the active workspace, and without this check that would send the
			// same wscurrent command again.
			if (args.NewValue != null && ((RibbonItem)args.NewValue).Name != Application.GetSystemVariable("WSCURRENT").ToString())
			{
				string strCmd = "wscurrent " + ((RibbonItem)args.NewValue).Name + "\n";
				Application.DocumentManager.MdiActiveDocument.SendStringToExecute(strCmd, true, false, true);
			}
		}

		protected void SystemVariableChanged(object sender, SystemVariableChangedEventArgs args)
		{
			// The name is upper-cased before comparing, so a change reported as "wscurrent" or
			// "WSCurrent" also triggers the re-selection.
			if (args.Name.ToUpper() == "WSCURRENT")
			{
				string toolSpaceName = Application.GetSystemVariable("WSCURRENT").ToString();
				foreach (RibbonItem item in this.Items)
				{
					if (item.Name == toolSpaceName )
					{
						this.Current = item;
					}
				}
			}
		}

		/// <summary>
		/// The saved customization section is used directly rather than reloading the file, so
		/// newly added or renamed workspaces appear right after a save.
		/// </summary>
		protected void OnSaveRibbon(object sender, WorkspaceEventArgs args)
		{
			InitComboBox(args.CustomizationSection);
		}


		#endregion
	}
}
