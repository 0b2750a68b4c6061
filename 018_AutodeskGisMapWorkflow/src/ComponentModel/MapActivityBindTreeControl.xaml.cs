/*
 * Builds a tree of the workflow's activities that come before a given activity, listing each one's
 * properties that can be bound to a requested type, and lets the user pick one node as the binding
 * source. Initialize walks the root activity's enabled children depth-first and stops at the given
 * activity. For each activity, AddProperties adds property nodes and collection-element nodes, and
 * a TreeViewItemTagData on each node records whether it may be chosen. Picking a bindable node
 * stores its data in PropertyValue and pulses the node's width; when that animation ends, the host
 * is closed if it is a MapActivityBindUIEditor. CurrentProperty and CurrentActivityName must be
 * set before Initialize for a node to be preselected, and the Loaded handler scrolls that node
 * into view.
 */
using System;
using System.Windows;
using System.Workflow.Runtime;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Windows.Controls;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Workflow.ComponentModel.Design;
using Autodesk.Gis.Map.Workflow.Services;


namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// Interaction logic for MapActivityBindTreeControl.xaml
    /// </summary>
    internal partial class MapActivityBindTreeControl : UserControl
    {
        /// <summary>
        /// The node named by the last Selected event; it is set even when the node is then rejected
        /// as not bindable.
        /// </summary>
        private TreeViewItem selectedItem;
        private Activity selectedActivity;
        private System.Type propertyType;
        private object propertyValue;
        /// <summary>
        /// The hostControl passed to Initialize, stored only after the tree is built; on animation
        /// end it is closed only if it is a MapActivityBindUIEditor.
        /// </summary>
        private object host;
        /// <summary>
        /// Created already signaled on each bindable pick and reset when that pick's animation
        /// completes.
        /// </summary>
        private AutoResetEvent waitHandle;
        /// <summary>
        /// When true, elements of collection properties that match the requested type get their own
        /// selectable nodes.
        /// </summary>
        private bool expandEnumerables = true;
        private string currentProperty;
        private string currentActivityName;
        /// <summary>
        /// True only while Initialize builds the tree. It stops selections made in code from
        /// counting as user picks and allows the preselection checks in AddProperties.
        /// </summary>
        private bool inLoad = false;
        /// <summary>
        /// The node preselected during load; if several nodes match, the last one assigned wins.
        /// </summary>
        private TreeViewItem initialItem;

        /// <summary>
        /// Data of the last bindable node picked: an ActivityBind, a value from
        /// MapSequence.GetPropertyValue, or a collection element.
        /// </summary>
        internal object PropertyValue
        {
            get { return this.propertyValue; }
            set { this.propertyValue = value; }
        }

        internal System.Type PropertyType
        {
            get { return this.propertyType; }
            set { this.propertyType = value; }
        }

        internal bool ExpandEnumerables
        {
            get { return this.expandEnumerables; }
            set { this.expandEnumerables = value; }
        }

        /// <summary>
        /// Either a property name or a string element value to preselect; it is read only while
        /// Initialize runs.
        /// </summary>
        public string CurrentProperty
        {
            get { return this.currentProperty; }
            set { this.currentProperty = value; }
        }

        public string CurrentActivityName
        {
            get { return this.currentActivityName; }
            set { this.currentActivityName = value; }
        }

        public MapActivityBindTreeControl()
        {
            InitializeComponent();
            // Scrolling waits for Loaded because the node sizes used by MakeTreeViewItemVisible
            // need layout first.
            this.Loaded += MapActivityBindTreeControl_Loaded;
        }

        void MapActivityBindTreeControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.initialItem != null)
            {
                MakeTreeViewItemVisible(this.initialItem);
            }
        }

        public void Initialize(Activity selectedActivity, System.Type propertyType, object hostControl)
        {
            this.selectedActivity = selectedActivity;
            this.propertyType = propertyType;

            // The tree is built from the top of the workflow, not from the selected activity.
            Activity rootActivity = ActivityHelper.GetRootActivity(selectedActivity);
            try
            {
                // Set before any node is created, so that IsSelected changes during the build are
                // ignored by NodeSelected.
                this.inLoad = true;
                TreeViewItem rootItem = new TreeViewItem();
                this.activityTree.Items.Add(rootItem);
                BuildActivityTree(rootItem, rootActivity, selectedActivity);
                // Clears the selection on any node marked not bindable, including one selected
                // earlier in the build.
                DisableUnBindableItems(rootItem);
                rootItem.IsExpanded = true;
                this.host = hostControl;
            }
            finally
            {
                this.inLoad = false;
            }
        }

        /// <summary>
        /// The node comes from OriginalSource because a routed event's sender is the element whose
        /// handler runs, not the node that raised the event.
        /// </summary>
        private void NodeSelected(object sender, RoutedEventArgs e)
        {
            this.selectedItem = (e.OriginalSource as TreeViewItem);
            
            if (this.selectedItem != null && !this.inLoad)
            {
                TreeViewItemTagData tagData = this.selectedItem.Tag as TreeViewItemTagData;
                // A non-bindable pick is undone, and PropertyValue keeps the earlier choice.
                if (!tagData.isBindable)
                {
                    this.selectedItem.IsSelected = false;
                    return;
                }
                this.propertyValue = tagData.data;
                // With AutoReverse, the node grows 10 units over 250 ms and shrinks back over
                // another 250 ms before Completed fires.
                TimeSpan duration = new TimeSpan(0, 0, 0, 0, 250);
               
 
                DoubleAnimation animation = new DoubleAnimation(this.selectedItem.ActualWidth,
                    this.selectedItem.ActualWidth + 10, new Duration(duration));
                animation.AccelerationRatio = 0.7;
                animation.AutoReverse = true;
                animation.Completed += new EventHandler(animate_Completed);

                this.waitHandle = new AutoResetEvent(true);
                this.selectedItem.BeginAnimation(TreeViewItem.WidthProperty, animation);
            }
        }

        /// <summary>
        /// Closing happens only after the pulse ends, so the user sees which node was chosen.
        /// </summary>
        void animate_Completed(object sender, EventArgs e)
        {
            if (this.host != null)
            {
                this.waitHandle.Reset();
                MapActivityBindUIEditor ceh = this.host as MapActivityBindUIEditor;
                if (ceh != null)
                {
                    ceh.Close();
                }
            }
        }

        /// <summary>
        /// Visits every descendant recursively; a node with no tag data is skipped for its own
        /// check, but its children are still visited.
        /// </summary>
        private void DisableUnBindableItems(TreeViewItem rootItem)
        {
            TreeViewItemTagData tagData = rootItem.Tag as TreeViewItemTagData;
            
            if (tagData != null && !(tagData.isBindable))
            {
                rootItem.IsSelected = false;
            }

            foreach (TreeViewItem childItem in rootItem.Items)
            {
                DisableUnBindableItems(childItem); 
            }
        }

        /// <summary>
        /// Returns false once the seed activity has been reached, so every caller up the recursion
        /// stops. For a root with children A, B and C where B is the seed, A is added, B returns
        /// false, and C is never visited.
        /// </summary>
        private bool BuildActivityTree(TreeViewItem rootItem, Activity rootActivity, Activity seedActivity)
        {
            string rootActivityName = rootActivity.Name;

            // A MapSequentialWorkflow labels the top node itself, with no icon, and its properties
            // hang directly under that node.
            if (rootActivity is MapSequentialWorkflow)
            {
                DockPanel dp = new DockPanel();
                TextBlock tb = new TextBlock();
                tb.Text = rootActivity.Name;
                dp.Children.Add(tb);
                rootItem.Header = dp;
                rootItem.Tag = new TreeViewItemTagData(rootActivity, false);
                AddProperties(rootItem, rootActivity);
            }
            else
            {
                string rootActivityDisplayName = rootActivityName;

                MapSequence sequence = rootActivity as MapSequence;
                if (sequence != null)
                {
                    if (!String.IsNullOrEmpty(sequence.DisplayName))
                    {
                        rootActivityDisplayName = sequence.DisplayName;
                    }
                    // This runs before AddProperties below reads the sequence's property values.
                    sequence.EvaluateOutputParameters();
                }

                TreeViewItem activityItem = new TreeViewItem();
                DockPanel dockPanel = new DockPanel();
                Image image = null;
                // Three activity types are matched by full type name to named embedded icons;
                // every other type gets an image looked up from its Type.
                switch (rootActivity.GetType().ToString())
                {
                    case "Autodesk.Gis.Map.Workflow.Activities.AddGisLayer":
                        image = ImageResourceHelper.GetWPFImage(
                            Assembly.GetAssembly(this.GetType()), "Autodesk.Gis.Map.Workflow.Services.Resources.add_a_feature_source_layer_14x14.png");
                        break;
                    case "Autodesk.Gis.Map.Workflow.Activities.ConnectToFdoDataStore":
                        image = ImageResourceHelper.GetWPFImage(
                               Assembly.GetAssembly(this.GetType()), "Autodesk.Gis.Map.Workflow.Services.Resources.connect_to_feature_source_database_14x14.png");
                        break;
                    case "Autodesk.Gis.Map.Workflow.Activities.DescribeFeatureClasses":
                        image = ImageResourceHelper.GetWPFImage(
                               Assembly.GetAssembly(this.GetType()), "Autodesk.Gis.Map.Workflow.Services.Resources.provide_a_list_of_feature_classes_14x14.png");
                        break;
                    default:
                        image = ImageResourceHelper.GetWPFImage(
                            rootActivity.GetType());
                        break;   
                        
                }

                dockPanel.Children.Add(image);
                TextBlock textBlock = new TextBlock();
                textBlock.Margin = new Thickness(5, 0, 0, 0);
                textBlock.Text = rootActivityDisplayName;
                dockPanel.Children.Add(textBlock);
                activityItem.Header = dockPanel;
                activityItem.Tag = new TreeViewItemTagData(rootActivity, false);
                AddProperties(activityItem, rootActivity);
                // An activity with no qualifying property gets no node at all.
                if (activityItem.Items.Count > 0)
                {
                    rootItem.Items.Add(activityItem);
                }
            }
            
            // True means keep walking; it stays true when there are no enabled children.
            bool notifyFalse = true;
            CompositeActivity cRootActivity = rootActivity as CompositeActivity;
            if ((cRootActivity != null) && (cRootActivity.EnabledActivities.Count > 0))
                foreach (Activity subActivity in cRootActivity.EnabledActivities)
                {
                    // The seed is excluded, and so is everything after it in depth-first order.
                    if (subActivity == seedActivity)
                    {
                        return false;
                    }
                    
                    // The recursion passes the same top node, so activity nodes from any nesting
                    // depth become siblings under it.
                    notifyFalse = BuildActivityTree(rootItem, subActivity, seedActivity);
                    
                    if (!notifyFalse)
                    {
                        break;
                    }
                }
            return notifyFalse;
        }

        /// <summary>
        /// Adds a node for each public property that IsBindable accepts. A property of the
        /// requested type is itself selectable. A property of any other type is kept only as a
        /// non-selectable parent when it holds at least one matching element.
        /// </summary>
        private void AddProperties(TreeViewItem item, Activity activity)
        {
            PropertyInfo[] props = activity.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {
                if (IsBindable(prop))
                {
                   MapSequence ws = activity as MapSequence;
                    object obj;
                    bool isObjectTypeOfPropertyType;
                    // The exact type or a class derived from it matches; implementing an interface
                    // does not.
                    if ((prop.PropertyType == this.propertyType) || (prop.PropertyType.IsSubclassOf(this.propertyType)))
                    {
                        isObjectTypeOfPropertyType = true;
                        if (ws != null)
                        {
                            // A MapSequence supplies its own value for the property; other
                            // activities get an ActivityBind naming the activity and the property.
                            obj = ws.GetPropertyValue(prop.Name);
                        }
                        else
                        {
                            obj =new ActivityBind(activity.Name, prop.Name);
                        }
                    }
                    else
                    {
                        isObjectTypeOfPropertyType = false;
                        // A non-matching property's node carries its PropertyInfo and cannot be
                        // chosen.
                        obj = prop;
                        if (!IsEnumerable(prop, activity))
                        {
                            continue;
                        }
                    }
                    DockPanel dockPanel = new DockPanel();
                    string imageName = null; 
                                      
                    // Icons are chosen by property name: one for Layers, one for TopLayer, and a
                    // data-source icon for the rest.
                    if (prop.Name.Equals("Layers"))
                        imageName = "Autodesk.Gis.Map.Workflow.Services.Resources.draw_order_16x16.png";
                    else if (prop.Name.Equals("TopLayer"))
                        imageName = "Autodesk.Gis.Map.Workflow.Services.Resources.layer_16x16.png";
                    else
                        imageName = "Autodesk.Gis.Map.Workflow.Services.Resources.data_source_14x14.png";

                    Image image = ImageResourceHelper.GetWPFImage(
                        Assembly.GetAssembly(this.GetType()), imageName);
                    dockPanel.Children.Add(image);
                    TextBlock textBlock = new TextBlock();
                    textBlock.Margin = new Thickness(5, 0, 0, 0);
                    textBlock.Text = prop.Name;
                    dockPanel.Children.Add(textBlock);
                    TreeViewItem propItem = new TreeViewItem();
                    propItem.Header = dockPanel;
                    propItem.Tag = new TreeViewItemTagData(obj, isObjectTypeOfPropertyType);
                    item.Items.Add(propItem);

                    bool doNotApplyInitialProperties = false;

                    // The value is read again here; a property whose value is not IEnumerable gets
                    // no child nodes.
                    IEnumerable values = prop.GetValue(activity, null) as IEnumerable;
                    if (values != null && this.ExpandEnumerables)
                    {
                       foreach (object value in values)
                        {
                            if ((value.GetType() == this.propertyType) || (value.GetType().IsSubclassOf(this.propertyType)))
                            {
                                string textToDisplay = String.Empty;
                                if (ws != null)
                                {
                                    textToDisplay = ws.GetPropertyDisplayName(value);
                                }
                                else
                                {
                                    textToDisplay = value.ToString();
                                }
                                DockPanel subDockPanel = new DockPanel();
                                TextBlock subTextBlock = new TextBlock();
                                subTextBlock.Margin = new Thickness(5, 0, 0, 0);
                                subTextBlock.Text = textToDisplay;

                                // Elements of Layers use the single-layer icon; elements of other
                                // properties reuse their parent's icon.
                                if (prop.Name.Equals("Layers"))
                                    imageName = "Autodesk.Gis.Map.Workflow.Services.Resources.layer_16x16.png";

                                Image subImage = ImageResourceHelper.GetWPFImage(
                                    Assembly.GetAssembly(this.GetType()), imageName);
                                subDockPanel.Children.Add(subImage);
                                subDockPanel.Children.Add(subTextBlock);

                                TreeViewItem subPropItem = new TreeViewItem();
                                subPropItem.Header = subDockPanel;
                                subPropItem.Tag = new TreeViewItemTagData(value, true);
                                propItem.Items.Add(subPropItem);


                                // An element is preselected when it is a string equal to
                                // CurrentProperty, whatever its activity; non-string elements
                                // never match.
                                if ((this.inLoad) && !String.IsNullOrEmpty(this.currentProperty) && (this.currentProperty == value as string))
                                {
                                    subPropItem.IsSelected = true;
                                    propItem.IsExpanded = true;
                                    item.IsExpanded = true;
                                    doNotApplyInitialProperties = true;
                                    this.initialItem = subPropItem;
                                }
                            }
                        }
                    }
                    // Otherwise the property node is preselected when both the activity name and
                    // the property name match.
                    if ((!doNotApplyInitialProperties) && this.inLoad && !String.IsNullOrEmpty(this.currentActivityName) 
                        && (activity.Name == this.currentActivityName) && (!String.IsNullOrEmpty(this.currentProperty)) 
                        && (this.currentProperty == prop.Name))
                    {
                        item.IsExpanded = true;
                        propItem.IsSelected = true;
                        this.initialItem = propItem;
                    }
                }
            }
        }

        /// <summary>
        /// Grows a rectangle from the node's own size to cover each child's bottom-right corner in
        /// the node's coordinates, then asks the tree to scroll that whole area into view.
        /// </summary>
        private void MakeTreeViewItemVisible(TreeViewItem tvi)
        {
            if (tvi == null)
                return;

            Size desiredSize = tvi.DesiredSize;

            foreach (FrameworkElement childItem in tvi.Items)
            {
                // Measuring with unlimited space gives each child its natural size.
                childItem.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                Size size = childItem.DesiredSize;
                Point pt = new Point(size.Width, childItem.DesiredSize.Height);
                pt = childItem.TranslatePoint(pt, tvi);

                desiredSize = new Size(Math.Max(desiredSize.Width, pt.X), Math.Max(desiredSize.Height, pt.Y));
            }

            tvi.BringIntoView(new Rect(0, 0, desiredSize.Width, desiredSize.Height));
        }

        /// <summary>
        /// A property needs a CategoryAttribute. Category "OutputParameters" is always accepted;
        /// any other category needs its first BindableAttribute to be true, or the category must be
        /// "Optional Input/Output Parameters". For example, category "Input" with Bindable(true)
        /// passes, while "Input" with no BindableAttribute fails.
        /// </summary>
        private bool IsBindable(PropertyInfo propInfo)
        {
            object[] attribs = propInfo.GetCustomAttributes(typeof(CategoryAttribute), true);
            if (attribs.Length == 0)
                return false;
            CategoryAttribute catAttrib = attribs[0] as CategoryAttribute;
            attribs = propInfo.GetCustomAttributes(typeof(BindableAttribute), true);
            if (catAttrib == null || catAttrib.Category != "OutputParameters")
            {
                if ((attribs.Length == 0 || (!(attribs[0] as BindableAttribute).Bindable)) &&
                    (catAttrib == null || catAttrib.Category != "Optional Input/Output Parameters"))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True only if the property's value enumerates at least one element of the requested type
        /// or a subclass; a null, non-enumerable or empty value gives false.
        /// </summary>
        private bool IsEnumerable(PropertyInfo propInfo, Activity activity)
        {
            bool found = false;
            IEnumerable values = propInfo.GetValue(activity, null) as IEnumerable;
            if (values != null)
            {
                foreach (object value in values)
                {
                    if ((value.GetType() == this.propertyType) || (value.GetType().IsSubclassOf(this.propertyType)))
                    {
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }
    }

    /// <summary>
    /// data is whatever a pick should yield, or the activity or PropertyInfo for structural nodes;
    /// isBindable says whether the node may be picked.
    /// </summary>
    internal class TreeViewItemTagData
    {
        public Object data;
        public bool isBindable;

        internal TreeViewItemTagData(Object data, bool isBindable)
        {
            this.data = data;
            this.isBindable = isBindable;
        }
    }
}
