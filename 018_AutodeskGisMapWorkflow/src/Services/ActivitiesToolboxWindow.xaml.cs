using System;
using System.IO;
using System.Windows.Controls;
using System.Workflow.Runtime;
using System.Workflow.ComponentModel;
using System.Workflow.Activities;
using System.Workflow.ComponentModel.Design;
using System.Drawing.Design;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Reflection;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.ComponentModel.Compiler;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Autodesk.Gis.Plugins;
using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using ListBox = System.Windows.Forms.ListBox;
using SelectionMode = System.Windows.Forms.SelectionMode;
using MessageBox = System.Windows.Forms.MessageBox;
using IDataObject = System.Windows.Forms.IDataObject;
using DragDropEffects = System.Windows.Forms.DragDropEffects;


namespace Autodesk.Gis.Map.Workflow.Services
{
	/// <summary>
	/// Interaction logic for ActivitiesToolboxWindow.xaml
	/// </summary>
	public partial class ActivitiesToolboxWindow
	{
		/// <summary>
		/// Maps a category name to the list box in its tab. PrepareAddingToolboxItem returns an
		/// existing entry, so a category added here gets one tab however many activities it holds.
		/// </summary>
		private Dictionary<string, ListBox> categories =
			new Dictionary<string, ListBox>();
		/// <summary>
		/// Activity list read from the toolbox XML. AddActivities adds items in the order of its
		/// keys.
		/// </summary>
		private Toolbox toolbox;

		public ActivitiesToolboxWindow()
		{
			this.InitializeComponent();

			// System activities load before plugin activities, so the system tab is always added
			// first.
			activitiesTab.Items.Clear();
			// Any exception from loading is shown in a message box and the window still opens.
			// Tabs added before the failure stay.
			try
			{
                LoadSystemActivities();
                LoadPluginActivities(); 
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

        private void LoadSystemActivities()
        {
            // Without this embedded resource the method returns early and there is no system tab,
            // even if a toolbox file sits beside the assembly.
            Stream xmlStream =
                GetType().Assembly.GetManifestResourceStream(
                    "Autodesk.Gis.Map.Workflow.Services.WorkflowSystemActivitiesToolbox.xml");
            if (xmlStream == null)
                return;

            // A toolbox file in the executing assembly's folder is used in place of the embedded
            // copy. Any error while reading it is ignored, and the embedded copy is used instead.
            try
            {
                string sMapDir = System.Reflection.Assembly.GetExecutingAssembly().Location;
                if (!string.IsNullOrEmpty(sMapDir))
                {
                    if (toolbox == null)
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(sMapDir);
                        string fileDir = fileInfo.DirectoryName;
                        string fileName = fileDir + @"\\WorkflowSystemActivitiesToolbox.xml";
                        if (File.Exists(fileName))
                        {
                            toolbox = new Toolbox(fileName);
                        }
                    }
                }
            }
            catch
            {}

            if (toolbox == null)
            {
                toolbox = new Toolbox(xmlStream);
                xmlStream.Close();
            }

            // This list box is not stored in categories, so a plugin category with the same name
            // gets a tab of its own.
            MapToolboxCategory category = new MapToolboxCategory(
                    LocalizedStrings.GetString("System"),
                    LocalizedStrings.GetString("SystemActivity"), "Resources.Decision.png");
            ListBox lb = PrepareAddingToolboxItem(null, category);


            // Both assemblies are matched against the same toolbox keys. All matches from the
            // first assembly come before those from the second.
            Assembly asm1 = System.Reflection.Assembly.GetAssembly(typeof(IfElseActivity));
            AddActivities(asm1, lb);
            asm1 = System.Reflection.Assembly.GetAssembly(typeof(SuspendActivity));
            AddActivities(asm1, lb);
        }

		/// <summary>
		/// Load the activities which are defined in the plugins
		/// </summary>
		private void LoadPluginActivities()
		{
            Type[] activityTypes = null;
            // The trust path is switched to the workflow plugin folder only for this load and
            // restored in finally. A load failure is swallowed and leaves activityTypes null, so
            // no plugin tabs are added.
            string lastTrustPath = PluginManager.TrustPath;
            try
            {
                String path = @"Plugins\Workflow\Activities";
                PluginManager.TrustPath = path;
                activityTypes = PluginManager.LoadPlugins(
                    PluginTrustLevel.FullTrust,
                    PluginCriteria.Inherit, typeof (Activity));
            }
            catch (System.Exception) {}
            finally
            {
                // Restore the trust path
                PluginManager.TrustPath = lastTrustPath;
            }
			if (activityTypes == null ||
				activityTypes.GetLength(0) == 0)
				return;
			// Sort the activities
			SortedList<string, Type> sortedActivities =
				new SortedList<string, Type>();
			// SortedList keeps each tab's items alphabetical by display name. A second type with
			// the same display name makes Add throw, which ends loading and is reported by the
			// constructor.
			foreach (Type type in activityTypes)
				// Don't populate the abstract activities
				if (!ActivityHelper.IsActivityAbstract(type))
				{
					// Use display name to create key to be able to sort
					string key = ActivityHelper.GetDisplayName(type);
					sortedActivities.Add(key, type);
				}
			// Build the toolbox
			foreach (string key1 in sortedActivities.Keys)
			{
				Type t = sortedActivities[key1];
				// GetCategory may replace t through the out parameter. The replaced type is used
				// only for the tab, while the item below is built from the type stored in the
				// sorted list.
				MapToolboxCategory category =
					ActivityHelper.GetCategory(t, out t);
				ListBox lb = PrepareAddingToolboxItem(t, category);
				// Only add category to list of categories if its not
				// overriding one of the system categories
				if (!categories.ContainsKey(category.Name))
					categories[category.Name] = lb;
				ToolboxItem item = ActivityHelper.CreateItemForActivityType(
					sortedActivities[key1]);
				lb.Items.Add(item);
			}
		}

		/// <summary>
		/// Returns the list box for the category, creating its tab on first use. t is null for the
		/// system category.
		/// </summary>
		private ListBox PrepareAddingToolboxItem(Type t, MapToolboxCategory category)
		{
			// If category already exists, return
			if (categories.ContainsKey(category.Name))
				return categories[category.Name];
			// Add list box to tabitem
			ListBox lb = new ListBox();
			lb.SelectionMode = SelectionMode.One;
			lb.ItemHeight = 23;
			lb.Margin = new System.Windows.Forms.Padding(0);
			lb.ScrollAlwaysVisible = false;
			// OwnerDrawFixed gives every row the fixed ItemHeight and leaves all painting to
			// lb_DrawItem.
			lb.DrawMode = DrawMode.OwnerDrawFixed;
			lb.DrawItem += new DrawItemEventHandler(lb_DrawItem);
			lb.MouseMove += new MouseEventHandler(lb_MouseMove);

			// The WinForms list box is placed in the WPF tab through a WindowsFormsHost.
			WindowsFormsHost lbHost = new WindowsFormsHost();
			lbHost.Margin = new System.Windows.Thickness(0);
			lbHost.Padding = new System.Windows.Thickness(0);
			lbHost.Child = lb;

            ActivityTabItem newTabItem = new ActivityTabItem(activitiesTab);
			newTabItem.Content = lbHost;
			newTabItem.ClipToBounds = false;
			newTabItem.ToolTip =category.Tooltip;
			newTabItem.SetListBox(lb);
            // Only a tab whose name equals the localized "AutoCADMap3d" string is selected on
            // creation.
            if (category.Name == LocalizedStrings.GetString("AutoCADMap3d"))
                newTabItem.IsSelected = true;
            Type type = (t == null) ? typeof(IfElseActivity) : t;
			AssignTitleToTabItem(type, newTabItem, category);

            // Apply the custmized toolbox item style
            if (activitiesTab.TryFindResource("OutlookButtonBackground") != null)
            {
                // FindResource throws when a key is missing, hence the TryFindResource check
                // before each lookup. Missing keys leave the default look.
                Brush background = (Brush)activitiesTab.
                    FindResource("OutlookButtonBackground");
                if (background != null)
                    newTabItem.Background = background;
            }
            if (activitiesTab.TryFindResource("OutlookButtonForeground") != null)
            {
                Brush foreground = (Brush)activitiesTab.
                    FindResource("OutlookButtonForeground");
                if (foreground != null)
                    newTabItem.Foreground = foreground;
            }
            if (activitiesTab.TryFindResource("OutlookTabItemStyle") != null)
            {
                Style style = (Style)activitiesTab.
                    FindResource("OutlookTabItemStyle");
                if (style != null)
                    newTabItem.Style = style;
            }

			activitiesTab.Items.Add(newTabItem);

			return lb;
		}

		/// <summary>
		/// With the left button down, a drag starts for the selected item. SelectionMode.One allows
		/// at most one.
		/// </summary>
		private void lb_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListBox toolbox = sender as ListBox;

			if (toolbox == null)
				return;

			// Determine if dragging can start here
			if (e.Button == MouseButtons.Left)
			{
				// Get the dragging data
				foreach (ActivityToolboxItem tbxItem in toolbox.SelectedItems)
				{
					// Prepare the serialized data object
					IDataObject dataObj = ActivityToolboxService.GetInstance().SerializeToolboxItem(tbxItem) as IDataObject;

					// DoDragDrop returns only when the drop has finished or been cancelled.
					toolbox.DoDragDrop(dataObj, DragDropEffects.All);
				}
			}
		}

		/// <summary>
		/// Selected and hot rows get a one-pixel border inset by one pixel and a vertical gradient.
		/// For bounds (0,0,200,23) the inset rectangle is (1,1,198,21).
		/// </summary>
		private void lb_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Index is -1 when there is no item to draw, for example in an empty list.
			if (e.Index < 0)
				return;

			ActivityToolboxItem item =
				((ListBox) sender).Items[e.Index] as ActivityToolboxItem;

			if (item == null)
				return;

			System.Drawing.Graphics g = e.Graphics;
			// If the cell is selected
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				// Draw background color of cell
				g.FillRectangle(System.Drawing.SystemBrushes.Window, e.Bounds);

				// Draw the background for the item inside the cell
				// which acting as editbox when this item is selected
				System.Drawing.Rectangle selRect = e.Bounds;
				selRect = new System.Drawing.Rectangle(
					selRect.X + 1, e.Bounds.Y + 1,
					e.Bounds.Width - 2, e.Bounds.Height - 2);

				// Draw its border
				g.DrawRectangle(
					new System.Drawing.Pen(
					System.Drawing.Color.FromArgb(255, 2, 97, 191), 1f),
					selRect);

				// Define gradient mode to draw
				System.Drawing.Drawing2D.LinearGradientBrush linearGrBrush
					= new System.Drawing.Drawing2D.LinearGradientBrush(
					selRect,
					System.Drawing.Color.FromArgb(255, 195, 220, 224),
					System.Drawing.Color.FromArgb(255, 174, 209, 241),
					System.Drawing.Drawing2D.LinearGradientMode.Vertical);

				// Draw the filling content of the editbox equals with
				// corresponding cell's bounding rectangle
				g.FillRectangle(linearGrBrush, e.Bounds);

				linearGrBrush.Dispose();
			}
			// If the cell is hot
			else if ((e.State & DrawItemState.HotLight) == DrawItemState.HotLight)
			{
				// Draw background color of cell
				g.FillRectangle(System.Drawing.SystemBrushes.Window, e.Bounds);

				// Draw the background for the item inside the cell
				// Denote the user the cell is active and can be edited by metintioning
				// that the cell is acting as exit button
				System.Drawing.Rectangle selRect = e.Bounds;
				selRect = new System.Drawing.Rectangle(
					selRect.X + 1, e.Bounds.Y + 1,
					e.Bounds.Width - 2, e.Bounds.Height - 2);

				// Draw its border
				g.DrawRectangle(
					new System.Drawing.Pen(
					System.Drawing.Color.FromArgb(255, 2, 97, 191), 1f),
					selRect);

				// Define gradient mode to draw
				System.Drawing.Drawing2D.LinearGradientBrush linearGrBrush
					= new System.Drawing.Drawing2D.LinearGradientBrush(
					selRect,
					System.Drawing.Color.FromArgb(255, 208, 235, 250),
					System.Drawing.Color.FromArgb(255, 199, 232, 247),
					System.Drawing.Drawing2D.LinearGradientMode.Vertical);

				// Draw the filling content of the editbox equals with
				// corresponding cell's bounding rectangle
				g.FillRectangle(linearGrBrush, e.Bounds);

				linearGrBrush.Dispose();
			}
			// If the cell is normal
			else
			{
				// Draw background color of cell
				g.FillRectangle(System.Drawing.SystemBrushes.Window, e.Bounds);
			}

			// Draw icon
			int imageWidth = 0;
			// The icon is drawn 2 px in from the corner and the text 2 px after the icon's width.
			// A 14 px icon puts the text at X+16.
			if (item.Bitmap != null)
			{
				g.DrawImage(item.Bitmap, e.Bounds.X + 2, e.Bounds.Y + 2,
					item.Bitmap.Width, item.Bitmap.Height);
				imageWidth = item.Bitmap.Width;
			}
			// Draw text
			g.DrawString(item.DisplayName, e.Font,
				System.Drawing.SystemBrushes.ControlText,
				e.Bounds.X + imageWidth + 2, e.Bounds.Y + 2);
		}

		/// <summary>
		/// The header is a DockPanel holding only the category name.
		/// </summary>
		private void AssignTitleToTabItem(Type t, TabItem tabItem, MapToolboxCategory category)
		{
            DockPanel dp = new DockPanel();

            // Get the header name
			TextBlock tblk = new TextBlock();
            tblk.Text = category.Name;
			tblk.VerticalAlignment = VerticalAlignment.Center;
			dp.Children.Add(tblk);

			tabItem.Header = dp;			
		}

        /// <summary>
        /// Add activities from the assembly according to the toolbox xml structure
        /// </summary>
        /// <param name="asm"></param>
        /// <param name="lb"></param>
        private void AddActivities(Assembly asm, ListBox lb)      
        {
            // Keys whose qualified name is not defined in asm are skipped, so each assembly adds
            // only its own types.
            foreach (string strKey in toolbox.Keys)
            {
                ActivityInfo activityInfo = toolbox[strKey];
                Type t = asm.GetType(activityInfo.QualifiedName);
                if (t != null)
                {
                    ToolboxItem item = ActivityHelper.CreateItemForActivityType(t); 

                    // Give the Parallel and Sequence activities their own icons
                    if (item.DisplayName.Equals("Parallel") || item.DisplayName.Equals("Sequence"))
                    {
                        Assembly assem =
                                System.Reflection.Assembly.GetAssembly(this.GetType());
                        Stream stream = null;
                        if (item.DisplayName.Equals("Parallel"))
                            stream = assem.GetManifestResourceStream("Autodesk.Gis.Map.Workflow.Services.Resources.parallel_14x14.ico");
                        else
                            stream = assem.GetManifestResourceStream("Autodesk.Gis.Map.Workflow.Services.Resources.sequence_14x14.ico");
                        item.Bitmap = new System.Drawing.Bitmap(stream);
                        item.DisplayName = LocalizedStrings.GetString(item.DisplayName);
                    }
                    lb.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Marking the event handled stops it from routing further up to ancestor elements.
        /// </summary>
        private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            activitiesTab.Focus();      
            e.Handled = true;
        }
	}
}
