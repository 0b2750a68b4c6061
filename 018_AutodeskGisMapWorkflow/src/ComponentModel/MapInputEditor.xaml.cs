/*
 * Builds and runs a WPF dialog that edits the public properties of a MapSequence activity and
 * writes the accepted edits back to it. On Loaded, one of two things fills the window: a custom
 * IInputEditor supplied by the activity, or labelled editors generated by reflection for
 * properties categorised as required or optional. Generated editors are a UITypeEditor, a
 * BindEditor or a stock combo box or text box. Every edit goes through RecordPropertyValueChange
 * into a pending dictionary, after a parse check, the activity's own validation and a vetoable
 * preview event; nothing touches the activity until OK. Then CommitPropertyChanges converts each
 * pending value to its property type, offers it for veto again, sets it, and reports vetoes in a
 * task dialog, while Cancel just drops the pending values.
 */
namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Workflow.ComponentModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Collections.Specialized;

    using Autodesk.Windows;

    using Autodesk.Gis.Map.Workflow.Resource;
    using Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors;
    using Autodesk.Gis.Map.Workflow.Services;
    using Autodesk.Gis.Map.Workflow.Services.Runtime;

    using DependencyProperty = System.Workflow.ComponentModel.DependencyProperty;

    /// <summary>
    /// Map activity input editor.
    /// </summary>
    public partial class MapInputEditor : System.Windows.Window
    {
        /// <summary>
        /// Selects which public event FireNotification raises; the numeric values are used only as
        /// switch labels there.
        /// </summary>
        private enum EventType
        {
            EventType_PreviewPropertiesInitialized = 0,
            EventType_PropertiesInitialized = 1,
            EventType_PreviewPropertyValueChanged = 2,
            EventType_PropertyValueChanged = 3,
            EventType_PreviewPropertyValueCommitted = 4,
            EventType_PropertyValueReverted = 5,
            EventType_PropertyValueCommitted = 6,
            EventType_PreviewPropertyLoaded = 7,
            EventType_PropertyLoaded = 8,
        }
        #region Private Members

        /// <summary>
        /// Null when the activity passed to the constructor is not a MapSequence, in which case the
        /// constructor snapshots no property values.
        /// </summary>
        MapSequence parentActivity = null; // pointer to the parent
        /// <summary>
        /// Value of the activity's PromptAtRuntime as read in UpdateCommonProperties;
        /// CommitPropertyChanges compares the check box against it and commits PromptAtRuntime only
        /// when the two differ.
        /// </summary>
        bool promptAtRuntime = false;
        /// <summary>
        /// True only while CreateControls runs from the Loaded handler, so displayNameChanged
        /// ignores text changes made while the controls are being built and filled.
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// Pending edits keyed by property, where a later edit overwrites an earlier one. Values
        /// are kept as received, such as text from text boxes and combo boxes or objects such as
        /// ActivityBind from editors, and are converted only in CommitPropertyChanges.
        /// </summary>
        Dictionary<PropertyInfo, object> changedPropertyValues = new Dictionary<PropertyInfo, object>();
        /// <summary>
        /// Snapshot of every public instance property, taken in the constructor; FireNotification
        /// passes the matching entry as the old value when it raises the component-changed
        /// notification on commit.
        /// </summary>
        Dictionary<PropertyInfo, object> originalPropertyValues = new Dictionary<PropertyInfo, object>();
        /// <summary>
        /// Maps each generated property to the element that edits it; it is filled during
        /// CreateControls, so it stays empty until the window has loaded.
        /// </summary>
        Dictionary<PropertyInfo, UIElement> propertyControls = new Dictionary<PropertyInfo, UIElement>();

        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes the title text block, which displayNameChanged also overwrites while
        /// the display name is typed.
        /// </summary>
        public string InputTitle
        {
            get 
            { 
                return this.activityTitle.Text; 
            }

            set 
            { 
                this.activityTitle.Text = value; 
            }
        }
         
        /// This property surfaces the propertyInfo and corresponding element dictionary for client use
        /// Client will be able to get a PropertyInfo dictioinary from parent activity then find
        /// the corresponding control element in this propertyControls dictionary to update its value
        public Dictionary<PropertyInfo, UIElement> PropertyControls
        {
            // Values may be a BindEditor, a UITypeEditor's Editor element, a stock ComboBox or
            // TextBox, or null when no stock control fits the property type.
            get { return this.propertyControls; }
        }

        /// <summary>
        /// Exposes the root grid and the two parameter panels so callers can inspect or rearrange
        /// the generated layout.
        /// </summary>
        public UIElement MainContainer
        {
            get
            {
                return this.coreGrid;
            }
        }

        public UIElement RequiredParametersElement
        {
            get
            {
                return this.requiredParametersPanel;
            }
        }

        public UIElement OptionalParametersElement
        {
            get
            {
                return this.optionalParametersPanel;
            }
        }

        #endregion

        #region Events Members
        /// <summary>
        /// Raised only through FireNotification. Handlers of PreviewPropertyValueChanged and
        /// PreviewPropertyValueCommitted can set Cancel and Reason on the event args to veto, and
        /// FireNotification turns a veto into a returned reason string.
        /// </summary>
        public event EventHandler PreviewPropertiesInitialized;
        public event EventHandler PropertiesInitialized;
        public event PreviewPropertyValueChangeHandler PreviewPropertyValueChanged;
        public event PropertyValueChangeHandler PropertyValueChanged;
        public event PreviewPropertyValueChangeHandler PreviewPropertyValueCommitted;
        public event PropertyValueChangeHandler PropertyValueCommitted;
        public event PropertyValueChangeHandler PropertyValueReverted;
        /// <summary>
        /// The two load events fire once per generated property in CreateControls, before and after
        /// its editor is built, carrying the property's current value read from the activity.
        /// </summary>
        public event PropertyValueChangeHandler PreviewPropertyLoaded;
        public event PropertyValueChangeHandler PropertyLoaded;

        #endregion
        #region Constructor
        /// <summary>
        /// Constructor for MapInputEditor
        /// </summary>
        /// <param name="activity">The custom activity</param>
        public MapInputEditor(System.Workflow.ComponentModel.Activity activity)
        {
            // Creates the XAML-declared elements, such as activityTitle and the parameter panels,
            // that the rest of the class reads and fills.
            InitializeComponent();

            parentActivity = activity as MapSequence;

            // Controls are built on Loaded rather than here; by then the window's ActualWidth,
            // which is used to size editors, has been measured.
            this.Loaded += new RoutedEventHandler(MapInputEditor_Loaded);
            this.Closed += new EventHandler(MapInputEditor_Closed);

            // Save all the original property values for restore
            PropertyInfo[] parentActivityPropertyInfos = parentActivity != null ? parentActivity.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public) : new PropertyInfo[0];
            foreach (PropertyInfo propertyInfo in parentActivityPropertyInfos)
            {
                // Runs before any edit is recorded, so each entry holds the value the activity had
                // when the dialog opened; ClearPropertyValues empties this after a commit or a
                // discard.
                originalPropertyValues[propertyInfo] = propertyInfo.GetValue(parentActivity, null);
            }
        }

        #endregion

        /// <summary>
        /// Map editor closing event handler
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event args</param>
        void MapInputEditor_Closed(object sender, EventArgs e)
        {
            // Commits on close only if changes are still pending. OnOKClicked commits and clears
            // before it sets DialogResult, so the normal OK path finds the dictionary empty here
            // and does not commit twice.
            if (DialogResult == true) // ok clicked
            {
                if (changedPropertyValues.Count > 0)
                {
                    CommitPropertyChanges();
                    ClearPropertyValues();
                }
            }
        }

        /// <summary>
        /// Loaded event handler for map editor.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        void MapInputEditor_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.isLoading = true;
                //set flag to avoid redundant refresh during build
                CreateControls();
            }
            finally
            {
                // Reset in finally so that a failure while building the controls cannot leave
                // display-name edits ignored for the rest of the window's life.
                this.isLoading = false;
            }
        }

        /// <summary>
        /// Add input editor to Panel
        /// </summary>
        /// <param name="editor">The input editor</param>
        private void AddActivityInputEditor(IInputEditor editor)
        {
            // let editor own a reference to the host
            editor.SetHost(this);

            // A null control leaves the layout untouched, though the editor has still received the
            // host reference.
            FrameworkElement control = editor.GetInputControl();

            if (control != null)
            {
                // no exclude property info in <PropertyId ...,ExcludeProperties=""/> item. which means the input edit control will take all UI place.
                if (editor.ExcludeProperties != null && editor.ExcludeProperties.Count == 0)
                {
                    // An empty, non-null exclude list hides the required panel and shrinks the
                    // optional scroll viewer to 60; a null list leaves both as they are.
                    requiredParametersPanel.Visibility = System.Windows.Visibility.Hidden;
                    optionalScrollViewer.Height = 60;
                }

                customControlPanel.Visibility = System.Windows.Visibility.Visible;
                // The custom panel is shown and receives the editor's control; CreateControls may
                // later add required-parameter grids to this same panel.
                customControlPanel.Children.Add(control);
            }
        }

        /// <summary>
        /// Dynamically create controls based on property names marked with DisplayNameAttribute
        /// Add controls to collection columns
        /// </summary>
        protected virtual void CreateControls()
        {
            // Stays true, meaning per-property controls are generated, unless an input editor is
            // present whose exclude list is null or empty; in that case only the common properties
            // are filled and the method returns early.
            bool skipBasicInput = true;

            StringCollection excludeProperties = null;

            if (parentActivity != null && parentActivity.IsInputEditorSupported())
            {
                IInputEditor inputEditor = parentActivity.GetInputEditor();

                if (inputEditor.GetInputControl() != null)
                {
                    // Forces a layout pass first; if the control's ActualWidth still reads NaN
                    // afterwards, its Width is set to the window's width.
                    inputEditor.GetInputControl().UpdateLayout();

                    if (double.IsNaN(inputEditor.GetInputControl().ActualWidth))
                    {
                        inputEditor.GetInputControl().Width = this.ActualWidth;
                    }
                }

                AddActivityInputEditor(inputEditor);

                excludeProperties = inputEditor.ExcludeProperties;

                // Example: an exclude list holding one name keeps skipBasicInput true, so the
                // custom control is shown and every other required or optional property still gets
                // a generated editor.
                if (excludeProperties != null && excludeProperties.Count > 0)
                {
                    skipBasicInput = true;
                }
                else
                {
                    skipBasicInput = false;
                }
            }

            if (!skipBasicInput)
            {
                // The custom editor owns the whole input area: only the prompt check box and the
                // display name are filled, and no initialization or load events are raised.
                UpdateCommonProperties();

                return;
            }

            // Signals subscribers before any generated control exists; PropertiesInitialized
            // follows only after all grids have been placed.
            FireNotification(null, null, EventType.EventType_PreviewPropertiesInitialized);

            PropertyInfo[] parentActivityPropertyInfos = parentActivity.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            // One list is shared by all labels, so each generated access key avoids letters
            // already taken by the two fixed controls and by earlier labels.
            List<char> usedShortcuts = new List<char>();
            AddReservedShortcuts(usedShortcuts);

            foreach (PropertyInfo propertyInfo in parentActivityPropertyInfos)
            {
                // Properties marked BrowsableInInputEditor(false) are skipped, and a property
                // without the attribute counts as browsable.
                BrowsableInInputEditorAttribute inputBrowsableAttribute = ReflectionUtils.GetAttribute<BrowsableInInputEditorAttribute>(propertyInfo);
                if (inputBrowsableAttribute != null)
                {
                    if (inputBrowsableAttribute.Browsable == false)
                    {
                        continue;
                    }
                }

                // Properties named in the input editor's exclude list get no generated control.
                if (excludeProperties != null && excludeProperties.Contains(propertyInfo.Name))
                {
                    continue;
                }

                bool isRequiredProp = false;
                bool isOptionalProp = false;
                // Only these exact category strings qualify; a property with any other category,
                // or with no CategoryAttribute, gets no control. Required is tested first, so no
                // property lands in both groups.
                CategoryAttribute catAttr = ReflectionUtils.GetAttribute<CategoryAttribute>(propertyInfo);
                if (catAttr != null)
                {
                    isRequiredProp = (catAttr.Category == "Required Input Parameters");
                    if (!isRequiredProp)
                    {
                        isOptionalProp = (catAttr.Category == "Optional Input Parameters" || catAttr.Category == "Optional Input/Output Parameters");
                    }
                }

                if (isRequiredProp || isOptionalProp)
                {
                    // Each property gets a one-column grid with its label in row 0 and its editor
                    // in row 1.
                    Grid paramGrid = new Grid();
                    this.createRowDefinitions(paramGrid);
                    this.createColumnDefinitions(paramGrid);

                    Label nameField = this.CreateNameField(propertyInfo, usedShortcuts);
                    paramGrid.Children.Add(nameField);
                    Grid.SetRow(nameField, 0);

                    // The value passed is null, so FireNotification reads the current value from
                    // the activity for the event args.
                    FireNotification(propertyInfo, null, EventType.EventType_PreviewPropertyLoaded);

                    // Workflow dependency properties get a UITypeEditor, a BindEditor or both;
                    // plain CLR properties fall through to the stock controls in the else branch.
                    DependencyProperty depProp = DependencyProperty.FromName(propertyInfo.Name, parentActivity.GetType());
                    if (depProp != null)
                    {
                        UITypeEditor uiEditor = null;
                        bool bindable = false;
                        DockPanel bindControlPanel = null;

                        EditorAttribute uiEditorAttr = ReflectionUtils.GetAttribute<EditorAttribute>(propertyInfo);
                        if (uiEditorAttr != null)
                        {
                            // EditorTypeName is resolved with Type.GetType. If the created object
                            // is not a UITypeEditor, uiEditor stays null, and because the
                            // attribute exists neither editor path below runs, so the property
                            // keeps only its label.
                            uiEditor = Activator.CreateInstance(System.Type.GetType(uiEditorAttr.EditorTypeName)) as UITypeEditor;
                            if (uiEditor != null)
                            {
                                uiEditor.Initialize(parentActivity, propertyInfo);
                                bindable = uiEditor.Bindable;
                                // A non-bindable editor is the property's only editor: the label's
                                // access key targets the element the editor chooses, and a Control
                                // editor is stretched to the window width.
                                if (!bindable)
                                {
                                    nameField.Target = uiEditor.KeyboardShortcutTarget;
                                    Control uiEditorControl = uiEditor.Editor as Control;
                                    if (uiEditorControl != null)
                                    {
                                        uiEditorControl.Width = this.ActualWidth;
                                        uiEditorControl.Margin = new Thickness(8, 0, 8, 5);
                                    }
                                    this.propertyControls[propertyInfo] = uiEditor.Editor;
                                }

                                UIElement editor = uiEditor.Editor;
                                // The editor always sits in a DockPanel in row 1; for a bindable
                                // editor the same panel is passed to BindEditor below.
                                if (bindControlPanel == null)
                                {
                                    bindControlPanel = new DockPanel();
                                }
                                bindControlPanel.Children.Add(editor);
                                paramGrid.Children.Add(bindControlPanel);
                                Grid.SetRow(bindControlPanel, 1);

                                // Edits from this editor enter the same pending-change path as
                                // every other control.
                                uiEditor.OnPropertyValueChanged += editor_OnPropertyValueChanged;
                            }
                        }

                        // A BindEditor is created when the UITypeEditor allows binding or when
                        // there is no EditorAttribute at all. In the second case uiEditor and
                        // bindControlPanel are null, so the BindEditor adds itself to the grid.
                        if (bindable || uiEditorAttr == null)
                        {
                            BindEditor bindEditor = new BindEditor(propertyInfo, parentActivity, uiEditor,
                                this.ActualWidth, bindControlPanel, nameField);
                            this.propertyControls[propertyInfo] = bindEditor;
                            // If we don't add it to bindingControlPanel it doesn't need to be added to the grid.
                            if (bindControlPanel == null)
                            {
                                paramGrid.Children.Add(bindEditor);
                                Grid.SetRow(bindEditor, 1);
                            }
                            // Its value changes, including bindings, reach
                            // RecordPropertyValueChange; CommitPropertyChanges later applies an
                            // ActivityBind with SetBinding instead of assigning it.
                            bindEditor.OnPropertyValueChanged += new PropertyValueChangeHandler(this.bindEditor_OnPropertyValueChanged);
                        }
                    }
                    else
                    {
                        // May return null for an unsupported type; that null is still stored in
                        // propertyControls.
                        UIElement ctrl = CreateStockControl(propertyInfo, paramGrid);
                        this.propertyControls[propertyInfo] = ctrl;
                        // The target stuff sets up the keyboard shortcuts. If we have some completely custom control
                        // we can't make it the target.
                        if (ctrl != null)
                        {
                            nameField.Target = ctrl;
                        }
                    }

                    // Fired after the editor is built but before the grid is placed in a panel.
                    FireNotification(propertyInfo, null, EventType.EventType_PropertyLoaded);

                    if (isRequiredProp)
                    {
                        // When a custom editor with a non-empty exclude list is shown, required
                        // grids join it in customControlPanel; otherwise they go to the required
                        // panel.
                        if (excludeProperties != null && excludeProperties.Count > 0)
                        {
                            customControlPanel.Children.Add(paramGrid);
                        }
                        else
                        {
                            requiredParametersPanel.Children.Add(paramGrid);
                        }
                    }
                    else if (isOptionalProp)
                    {
                        // The optional section is revealed when the first optional property
                        // arrives.
                        if (Visibility.Collapsed == mainOptionalParametersPanel.Visibility)
                        {
                            mainOptionalParametersPanel.Visibility = Visibility.Visible;
                        }

                        optionalParametersPanel.Children.Add(paramGrid);
                    }
                }
            }

            // With a single optional grid, the scroll viewer is shrunk to 60.
            if (optionalParametersPanel.Children.Count == 1)
            {
                optionalScrollViewer.Height = 60;
            }

            // Common properties are filled last and still under isLoading, so any
            // displayNameChanged call caused by setting the text records no change.
            UpdateCommonProperties();

            FireNotification(null, null, EventType.EventType_PropertiesInitialized);
        }

        /// <summary>
        /// Fills the prompt check box and the display name from the activity and snapshots
        /// PromptAtRuntime for later comparison; it also points the display-name label's access key
        /// at its text box.
        /// </summary>
        void UpdateCommonProperties()
        {
            if (parentActivity != null)
            {
                chkPromptAtRuntime.IsChecked = parentActivity.PromptAtRuntime;
                promptAtRuntime = parentActivity.PromptAtRuntime;

                txtDisplayName.Text = parentActivity.DisplayName;
                lblDisplayName.Target = txtDisplayName;
            }
        }

        /// <summary>
        /// Reserves the letter after the first underscore, upper-cased. Example: "_Name" reserves
        /// 'N'; a name with no underscore, or one that ends in it, reserves nothing.
        /// </summary>
        private void AddShortcut(string name, List<char> usedShortcutChars)
        {
            int index = name.IndexOf('_');
            if (-1 != index && index + 1 < name.Length)
            {
                char shortcutChar = name[index + 1];
                usedShortcutChars.Add(Char.ToUpper(shortcutChar));
            }
        }

        /// <summary>
        /// Reserves the access keys of the two fixed controls, taken from their content text,
        /// before any property label is generated.
        /// </summary>
        private void AddReservedShortcuts(List<char> usedShortcutChars)
        {
            string name;
            name = chkPromptAtRuntime.Content.ToString();
            AddShortcut(name, usedShortcutChars);
            name = lblDisplayName.Content.ToString();
            AddShortcut(name, usedShortcutChars);
        }

        /// <summary>
        /// Returns the name with an underscore placed before its first character that is neither a
        /// space nor an already used letter, and reserves that letter. Example: with L used and the
        /// name "Layer Name", 'L' is copied, 'a' becomes "_a" and A is reserved, then "yer Name" is
        /// appended, giving "L_ayer Name".
        /// </summary>
        private static string GetShortcutEmbeddedName(string name, List<char> usedShortcutChars)
        {
            // See if we've already got an underscore, then ensure this is a new shortcut
            if (name.Contains("_"))
            {
                int index = name.IndexOf('_');
                // An existing underscore wins: the name is returned unchanged even if its letter
                // was already used. A trailing underscore falls through to the scan below.
                if (index + 1 < name.Length)
                {
                    char shortcutChar = name[index + 1];
                    if (!usedShortcutChars.Contains(Char.ToUpper(shortcutChar)))
                    {
                        usedShortcutChars.Add(Char.ToUpper(shortcutChar));
                    }
                    return name;
                }
            }

            char[] nameChars = name.ToCharArray();

            StringBuilder sb = new StringBuilder();
            int i = 0;
            int len = nameChars.Length;
            bool foundOne = false;
            while (i < len)
            {
                char c = nameChars[i];

                if (usedShortcutChars.Contains(Char.ToUpper(c)) || (c == ' '))
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append("_");
                    sb.Append(c);
                    foundOne = true;
                    // Save off the character here so we can search the rest of the name with it.
                    usedShortcutChars.Add(Char.ToUpper(c));

                    break;
                }

                ++i;
            }

            // After a break, i points at the marked character, so the rest of the name starts at i
            // + 1; if the scan ran to the end, nothing is added.
            if (i + 1 < len)
            {
                sb.Append(name.Substring(i + 1));
            }

            // When every character is a used letter or a space, an underscore is prepended
            // instead. Example: with A and B used, "ab" gives "_ab" and reserves no new letter.
            if (!foundOne)
            {
                sb.Insert(0, "_");
            }

            return sb.ToString();
        }
    
        /// <summary>
        /// One auto-width column, so the label and the editor size to their content.
        /// </summary>
        private void createColumnDefinitions(Grid paramGrid)
        {
            ColumnDefinition column = new ColumnDefinition();
            column.Width = GridLength.Auto;                

            paramGrid.ColumnDefinitions.Add(column);
        }

        /// <summary>
        /// Row 0 holds the label and row 1 the editor; both rows size to their content.
        /// </summary>
        private void createRowDefinitions(Grid paramGrid)
        {
            RowDefinition rowTitle = new RowDefinition();
            rowTitle.Height = GridLength.Auto;                

            RowDefinition rowValue = new RowDefinition();
            rowValue.Height = GridLength.Auto;                

            paramGrid.RowDefinitions.Add(rowTitle);
            paramGrid.RowDefinitions.Add(rowValue);
        }

        #region Event Handler Members

        /// <summary>
        /// Raises the event chosen by eventType. It returns a veto reason for the two preview value
        /// events and an empty string otherwise, and callers treat an empty result as approval.
        /// </summary>
        private string FireNotification(PropertyInfo propInfo, object propValue, EventType eventType)
        {
            object updatedValue = propValue;
            // A null value for a known property is replaced by the activity's current value in the
            // event args only; the raw propValue still goes to the component-changed call below.
            if (propInfo != null && propValue == null)
            {
                updatedValue = ReflectionUtils.GetPropertyValue(parentActivity, propInfo);
            }

            try
            {
                switch (eventType)
                {
                    case EventType.EventType_PreviewPropertiesInitialized:
                        if (PreviewPropertiesInitialized != null)
                        {
                            PreviewPropertiesInitialized(this, EventArgs.Empty);
                        }
                        break;

                    case EventType.EventType_PropertiesInitialized:
                        if (PropertiesInitialized != null)
                        {
                            PropertiesInitialized(this, EventArgs.Empty);
                        }
                        break;

                    case EventType.EventType_PreviewPropertyValueChanged:
                        {
                            PreviewPropertyValueChangeEventArgs e = new PreviewPropertyValueChangeEventArgs(propInfo, updatedValue);
                            if (PreviewPropertyValueChanged != null)
                            {
                                PreviewPropertyValueChanged(this, e);
                            }
                            // A cancel without a reason still vetoes, using the localized
                            // NoReasonForVeto text, so a veto never comes back as an empty string.
                            if (e.Cancel)
                            {
                                if (string.IsNullOrEmpty(e.Reason))
                                {
                                    return LocalizedStrings.GetString("NoReasonForVeto");
                                }
                                else
                                {
                                    return e.Reason;
                                }
                            }
                        }
                        break;

                    case EventType.EventType_PropertyValueChanged:
                        if (PropertyValueChanged != null)
                        {
                            PropertyValueChanged(this, new PropertyEventArgs(propInfo, updatedValue));
                        }
                        break;

                    case EventType.EventType_PreviewPropertyValueCommitted:
                        {
                            PreviewPropertyValueChangeEventArgs e = new PreviewPropertyValueChangeEventArgs(propInfo, updatedValue);
                            if (PreviewPropertyValueCommitted != null)
                            {
                                PreviewPropertyValueCommitted(this, e);
                            }
                            if (e.Cancel)
                            {
                                if (string.IsNullOrEmpty(e.Reason))
                                {
                                    return LocalizedStrings.GetString("NoReasonForVeto");
                                }
                                else
                                {
                                    return e.Reason;
                                }
                            }
                        }
                        break;

                    case EventType.EventType_PropertyValueReverted:
                        if (PropertyValueReverted != null)
                        {
                            PropertyValueReverted(this, new PropertyEventArgs(propInfo, updatedValue));
                        }
                        break;

                    case EventType.EventType_PropertyValueCommitted:
                        if (PropertyValueCommitted != null)
                        {
                            PropertyValueCommitted(this, new PropertyEventArgs(propInfo, updatedValue));
                        }
                        //Bugfix for LOCATE-545: AutoCad does not mark drawings as dirty when results are placed into a variable, 
                        //hence the need to raise componentChangedEvent
                        DefaultMapActivityDesigner mapActivityDesigner = parentActivity.Designer as DefaultMapActivityDesigner;
                        if (mapActivityDesigner != null)
                        {
                            // The old value comes from the constructor snapshot, or is null when
                            // the property has no entry there.
                            object orgPropValue = null;
                            if (originalPropertyValues.ContainsKey(propInfo))
                            {
                                orgPropValue = originalPropertyValues[propInfo];
                            }
                            ActivityHelper.RaiseComponentChanged(mapActivityDesigner.View, parentActivity, propInfo.Name, orgPropValue, propValue);
                        }
                        break;
                    case EventType.EventType_PreviewPropertyLoaded:
                        if (PreviewPropertyLoaded != null)
                        {
                            PreviewPropertyLoaded(this, new PropertyEventArgs(propInfo, updatedValue));
                        }
                        break;
                    case EventType.EventType_PropertyLoaded:
                        if (PropertyLoaded != null)
                        {
                            PropertyLoaded(this, new PropertyEventArgs(propInfo, updatedValue));
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception)
            {
            }
            // Reached after every case and after a handler throws. Exceptions are swallowed, so a
            // throwing preview handler counts as no veto.
            return string.Empty;
        }

        /// <summary>
        /// Dynamically create editing controls for broad property value type - for those we recongnized.
        /// Dynamically create editing controls for edtied property value. Custom Workflow authors should value
        /// the convenience of those types on editing controls and write UITypeEditor for their special type of property.
        /// Consider the developers are following up with editing control conventions to implement Workflow properties
        /// using WorkflowApplicationPropertyAttribute. 
        /// </summary>
        /// <param name="propertyInfo">the property info presenting property.</param>
        /// <param name="paramGrid">main container for controls.</param>
        /// <returns>A created input editor control.</returns> 
        protected virtual UIElement CreateStockControl(PropertyInfo propertyInfo, Grid paramGrid)
        {
            // Reads the current value once to seed the control. Each change handler is attached
            // only after seeding, so the initial value is never recorded as an edit.
            object propertyValue = ReflectionUtils.GetPropertyValue(parentActivity, propertyInfo);
            UIElement ctrl = null;

            // For enums, items show descriptions from EnumTypeConverter for the current UI
            // culture, and the initial text comes from the type's TypeConverter using the current
            // culture; the selected item's text becomes the pending value.
            if (typeof(Enum).IsAssignableFrom(propertyInfo.PropertyType))
            {
                ComboBox cmbPropValue = new ComboBox();
                cmbPropValue.Height = 20;
                cmbPropValue.Margin = new Thickness(8, 0, 5, 5);
                cmbPropValue.Tag = propertyInfo;
                paramGrid.Children.Add(cmbPropValue);
                Grid.SetRow(cmbPropValue, 1);

                Dictionary<Enum, string> enumValueDescriptions = Autodesk.Gis.Map.Platform.Utils.Globalization.EnumTypeConverter.GetValues( propertyInfo.PropertyType, CultureInfo.CurrentUICulture );

                foreach (Enum enumValue in enumValueDescriptions.Keys)
                {
                    ComboBoxItem valueItem = new ComboBoxItem();
                    valueItem.Content = enumValueDescriptions[enumValue];
                    cmbPropValue.Items.Add(valueItem);
                }
                if (propertyValue != null)
                {
                    TypeConverter typeConverter = TypeDescriptor.GetConverter(propertyInfo.PropertyType);
                    if (typeConverter != null)
                    {
                        cmbPropValue.Text = typeConverter.ConvertToString(null, CultureInfo.CurrentCulture, propertyValue);
                    }
                }

                cmbPropValue.SelectionChanged += new SelectionChangedEventHandler(cmbPropValue_SelectionChanged);

                ctrl = cmbPropValue;
            }
            else if (typeof(bool).IsAssignableFrom(propertyInfo.PropertyType))
            {
                // Booleans get a two-item combo of bool.TrueString and bool.FalseString, which
                // matches bool.ToString for seeding and Boolean.Parse at commit.
                ComboBox cmbPropValue = new ComboBox();
                cmbPropValue.Height = 20;
                cmbPropValue.Margin = new Thickness(8, 0, 5, 5);
                cmbPropValue.Tag = propertyInfo;
                paramGrid.Children.Add(cmbPropValue);
                Grid.SetRow(cmbPropValue, 1);

                ComboBoxItem yesItem = new ComboBoxItem();
                yesItem.Content = bool.TrueString;
                ComboBoxItem noItem = new ComboBoxItem();
                noItem.Content =bool.FalseString;
                cmbPropValue.Items.Add(yesItem);
                cmbPropValue.Items.Add(noItem);
                if (propertyValue != null)
                {
                    cmbPropValue.Text = propertyValue.ToString();
                }

                cmbPropValue.SelectionChanged += new SelectionChangedEventHandler(cmbPropValue_SelectionChanged);

                ctrl = cmbPropValue;
            }
            else if (typeof(double).IsAssignableFrom(propertyInfo.PropertyType) ||
                typeof(string).IsAssignableFrom(propertyInfo.PropertyType) ||
                typeof(int).IsAssignableFrom(propertyInfo.PropertyType) ||
                typeof(float).IsAssignableFrom(propertyInfo.PropertyType))
            {
                // Doubles, strings, ints and floats share a text box; other types, including Int16
                // and Int64, fall through and return null.
                TextBox tbx = new TextBox();
                tbx.Height = 20;
                tbx.Margin = new Thickness(8, 0, 5, 5);
                tbx.Tag = propertyInfo;
                paramGrid.Children.Add(tbx);
                Grid.SetRow(tbx, 1);

                if (propertyValue != null)
                {
                    tbx.Text = propertyValue.ToString();
                }

                tbx.TextChanged += new TextChangedEventHandler(tb_TextChanged);

                ctrl = tbx;
            }

            return ctrl;
        }

        /// <summary>
        /// TextBox text changed event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The property comes from the Tag set in CreateStockControl. Empty text is ignored, so
            // clearing a box leaves any earlier pending text in place.
            TextBox t = e.OriginalSource as TextBox;
            if ((t != null) && !String.IsNullOrEmpty(t.Text))
            {
                RecordPropertyValueChange(new PropertyEventArgs(t.Tag as PropertyInfo, t.Text));
            }
        }

        /// <summary>
        /// Display name container text changed event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void displayNameChanged(object sender, TextChangedEventArgs e)
        {
            // Copies the text into the title straight away and records DisplayName as a pending
            // change; both steps are skipped while loading.
            TextBox t = e.OriginalSource as TextBox;

            if (t != null && !isLoading)
            {
                this.activityTitle.Text = t.Text;
                if (parentActivity != null)
                {
                    PropertyInfo[] propertyInfos = parentActivity.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    PropertyInfo propertyInfo = ActivityHelper.GetPropertyInfo(propertyInfos, "DisplayName");
                    if (propertyInfo != null)
                    {
                        RecordPropertyValueChange(new PropertyEventArgs(propertyInfo, t.Text));
                    }
                }
            }
        }

        /// <summary>
        /// ComboBox property value change event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void cmbPropValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = e.OriginalSource as ComboBox;
            if (comboBox != null && e.AddedItems.Count > 0)
            {
                // The pending value is the item's displayed text, not the enum or bool value
                // itself; CommitPropertyChanges parses it according to the property type.
                string value = (e.AddedItems[0] as ComboBoxItem).Content.ToString();
                RecordPropertyValueChange(new PropertyEventArgs(comboBox.Tag as PropertyInfo, value));
            }
        }

        /// <summary>
        /// "Collapsed" event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnOptionalExpanderCollapsed(object sender, RoutedEventArgs e)
        {
            // The expander header text swaps between the localized show and hide labels.
            optionalParametersExpander.Header = LocalizedStrings.GetString("ShowOptionalParameters");
        }

        /// <summary>
        /// "Expanded" event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnOptionalExpanderExpanded(object sender, RoutedEventArgs e)
        {
            optionalParametersExpander.Header = LocalizedStrings.GetString("HideOptionalParameters");
        }

        /// <summary>
        /// Record property value change.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public void RecordPropertyValueChange(PropertyEventArgs e)
        {
            // A change is kept only if it parses for the property type, the activity's
            // ValidatePropertyValue accepts it, and no PreviewPropertyValueChanged handler vetoes
            // it. A rejected change is dropped silently, and any earlier pending value stays.
            if (doSanityCheck(e.PropertyInfo, e.Value) && parentActivity.ValidatePropertyValue(e.PropertyInfo, e.Value))
            {
                string vetoReason = FireNotification(e.PropertyInfo, e.Value, EventType.EventType_PreviewPropertyValueChanged);
                if (string.IsNullOrEmpty(vetoReason))
                {
                    // Overwrites any earlier pending value for the same property.
                    changedPropertyValues[e.PropertyInfo] = e.Value;
                    FireNotification(e.PropertyInfo, e.Value, EventType.EventType_PropertyValueChanged);
                }
            }
        }

        /// <summary>
        /// Do sanity check and return if the sanity check has passed.
        /// </summary>
        /// <param name="propInfo">Property info.</param>
        /// <param name="value">Property value.</param>
        private bool doSanityCheck(PropertyInfo propInfo, object value)
        {
            // A null value or null property passes. Otherwise the value's string form is tried
            // against the property type, and true means the parse succeeded or the type is not one
            // of those checked.
            if (value == null || propInfo == null)
            {
                return true;
            }

            // Example: an Int32 property given "12a" fails Int32.TryParse, so the edit is
            // rejected; a string property always passes.
            System.Type propType = propInfo.PropertyType;
            string curType = value.ToString();
            bool failParse = true;

            bool valBool = true;
            if (propType == typeof(System.Boolean))
            {
                failParse = Boolean.TryParse(curType, out valBool);
            }

            float valFloat = float.NaN;
            if (propType == typeof(System.Single))
            {
                failParse = Single.TryParse(curType, out valFloat);
            }

            double valDouble = double.NaN;
            if (propType == typeof(System.Double))
            {
                failParse = Double.TryParse(curType, out valDouble);
            }

            Int16 valInt16 = Int16.MaxValue;
            if (propType == typeof(System.Int16))
            {
                failParse = Int16.TryParse(curType, out valInt16);
            }

            int valInt = Int32.MaxValue;
            if (propType == typeof(System.Int32))
            {
                failParse = Int32.TryParse(curType, out valInt);
            }

            long valInt64 = Int64.MaxValue;
            if (propType == typeof(System.Int64))
            {
                failParse = Int64.TryParse(curType, out valInt64);
            }

            // An enum passes when its converter can convert from the value's runtime type, such as
            // a string from a combo box.
            if (typeof(Enum).IsAssignableFrom(propType))
            {
                TypeConverter tc = TypeDescriptor.GetConverter(propInfo.PropertyType);
                if (tc != null)
                {
                    failParse = tc.CanConvertFrom(value.GetType());
                }
            }

            return failParse;
        }

        /// <summary>
        /// True while the runtime service reports at least one running workflow.
        /// </summary>
        private bool isWorkflowRunning()
        {
            MapWorkflowRuntimeService workflowRuntimeService = MapWorkflowRuntimeService.GetInstance();
            int nRunningWorkflow = workflowRuntimeService.RunningWorkflowCount;
            return nRunningWorkflow > 0;
        }

        /// <summary>
        /// Record property change during runtime.
        /// </summary>
        private void recordPropertyChangeDuringRuntime(PropertyInfo propInfo, object value)
        {
            // Edits committed while no workflow is running are not stored in the
            // WorkflowChangeRecorder.
            if (!isWorkflowRunning())
            {
                return;
            }
            recordPropertyChange(propInfo, value);
        }

        /// <summary>
        /// Record property change.
        /// </summary>
        private void recordPropertyChange(PropertyInfo propInfo, object value)
        {
            // Stores the value in the recorder under the current workflow file name, then the
            // activity's QualifiedName, then the property, creating any missing level; repeating a
            // property overwrites its value.
            MapWorkflowRuntimeService workflowRuntimeService = MapWorkflowRuntimeService.GetInstance();
            WorkflowChangeRecorder changeRecorder = WorkflowChangeRecorder.GetInstance();

            if (!changeRecorder.DoesEntryExistForWorkflow(workflowRuntimeService.CurrentWorkflowFileName))
            {
                changeRecorder.AddWorkflowEntry(workflowRuntimeService.CurrentWorkflowFileName);
            }
            ChangeTable workflowChanges = changeRecorder[workflowRuntimeService.CurrentWorkflowFileName];

            if (!workflowChanges.ContainsKey(parentActivity.QualifiedName))
            {
                workflowChanges[parentActivity.QualifiedName] = new PropertyChanges();
            }

            PropertyChanges activityProps = workflowChanges[parentActivity.QualifiedName];
            activityProps[propInfo] = value;
        }

        /// <summary>
        /// Offers one value for veto, then sets it by reflection and raises PropertyValueCommitted.
        /// On a veto, the value and reason go into vetoedChanges and the method returns false,
        /// leaving the activity unchanged.
        /// </summary>
        private bool commitPropertyChange(PropertyInfo propInfo, object value, Dictionary<PropertyInfo, PropertyChangeInfo> vetoedChanges)
        {
            // Give other extensions veto power on the change
            string vetoReason = FireNotification(propInfo, value, EventType.EventType_PreviewPropertyValueCommitted);
            if (!string.IsNullOrEmpty(vetoReason))
            {
                vetoedChanges[propInfo] = new PropertyChangeInfo(value, vetoReason);
                return false;
            }

            propInfo.SetValue(parentActivity, value, null);
            recordPropertyChangeDuringRuntime(propInfo, value);
            FireNotification(propInfo, value, EventType.EventType_PropertyValueCommitted);

            return true;
        }

        private bool commitPropertyChange<T>(Type type, PropertyInfo propInfo, object value, Dictionary<PropertyInfo, PropertyChangeInfo> vetoedChanges)
        {// Use this instead of switch-case for generic.
            // Cast from value object to property type of T
            object objValue = null;

            // Parses the pending text with the parser for the given type, using the current
            // culture as doSanityCheck does; a type outside these six leaves objValue null. Parse
            // throws on text it cannot read, and the exception reaches the caller.
            if (type == typeof(System.Boolean))
            {
                objValue = Boolean.Parse(value.ToString());
            }
            if (type == typeof(System.Single))
            {
                objValue = Single.Parse(value.ToString());
            }
            if (type == typeof(System.Double))
            {
                objValue = Double.Parse(value.ToString());
            }
            if (type == typeof(System.Int16))
            {
                objValue = Int16.Parse(value.ToString());
            }
            if (type == typeof(System.Int32))
            {
                objValue = Int32.Parse(value.ToString());
            }
            if (type == typeof(System.Int64))
            {
                objValue = Int64.Parse(value.ToString());
            }
            
            // Give other extensions veto power on the change
            return commitPropertyChange(propInfo, objValue, vetoedChanges);
        }

        /// <summary>
        /// Holds the value and reason of a vetoed change for displayVetoedChanges.
        /// </summary>
        internal struct PropertyChangeInfo
        {
            internal object Value;
            internal string Reason;

            internal PropertyChangeInfo(object value, string reason)
            {
                this.Value = value;
                this.Reason = reason;
            }
        }

        /// <summary>
        /// Commit property changes.
        /// </summary>
        protected virtual bool CommitPropertyChanges()
        {
            // Applies each pending change in one of several ways: bindings through SetBinding,
            // null as is, strings, parsed primitives, enums through their TypeConverter, and
            // anything else as is. Vetoes are collected and shown at the end, and the method
            // always returns true.
            Dictionary<PropertyInfo, PropertyChangeInfo> vetoedChanges = new Dictionary<PropertyInfo, PropertyChangeInfo>();

            foreach (PropertyInfo propInfo in changedPropertyValues.Keys)
            {
                object value = changedPropertyValues[propInfo];
                DependencyProperty depProp = DependencyProperty.FromName(propInfo.Name, parentActivity.GetType());

                // An ActivityBind on a dependency property becomes a binding instead of an
                // assignment, going through the same veto and commit events.
                if (depProp != null && value is ActivityBind)
                {
                    // Give other extensions veto power on the change
                    string vetoReason = FireNotification(propInfo, value, EventType.EventType_PreviewPropertyValueCommitted);
                    if (string.IsNullOrEmpty(vetoReason))
                    {
                        parentActivity.SetBinding(depProp, value as ActivityBind);
                        recordPropertyChangeDuringRuntime(propInfo, value);
                        FireNotification(propInfo, value, EventType.EventType_PropertyValueCommitted);
                    }
                    else
                    {
                        vetoedChanges[propInfo] = new PropertyChangeInfo(value, vetoReason);
                    }
                    continue;
                }

                if (value == null)
                {
                    // Null is committed as is, and the event args then carry the current value
                    // instead.
                    commitPropertyChange(propInfo, null, vetoedChanges);
                }
                else
                {// Should try simplest way possible high performance. reflection is low performance.
                    if (propInfo.PropertyType == typeof(string))
                    {
                        commitPropertyChange(propInfo, value.ToString(), vetoedChanges);
                    }
                    else if (propInfo.PropertyType == typeof(System.Boolean))
                    {
                        commitPropertyChange<System.Boolean>(typeof(System.Boolean), propInfo, value, vetoedChanges);
                    }
                    else if (propInfo.PropertyType == typeof(System.Single))
                    {
                        commitPropertyChange<System.Single>(typeof(System.Single), propInfo, value, vetoedChanges);
                    }
                    else if (propInfo.PropertyType == typeof(System.Double))
                    {
                        commitPropertyChange<System.Double>(typeof(System.Double), propInfo, value, vetoedChanges);
                    }
                    else if (propInfo.PropertyType == typeof(System.Int16))
                    {
                        commitPropertyChange<System.Int16>(typeof(System.Int16), propInfo, value, vetoedChanges);
                    }
                    else if (propInfo.PropertyType == typeof(System.Int32))
                    {
                        commitPropertyChange<System.Int32>(typeof(System.Int32), propInfo, value, vetoedChanges);
                    }
                    else if (propInfo.PropertyType == typeof(System.Int64))
                    {
                        commitPropertyChange<System.Int64>(typeof(System.Int64), propInfo, value, vetoedChanges);
                    }
                    else
                    {
                        // Enum text is converted with the type's TypeConverter; if conversion
                        // throws, the exception is swallowed and the raw value is committed
                        // instead.
                        if (typeof(Enum).IsAssignableFrom(propInfo.PropertyType))
                        {
                            try
                            {
                                TypeConverter tc = TypeDescriptor.GetConverter(propInfo.PropertyType);
                                if (tc != null)
                                {
                                     object enumValue = tc.ConvertFromString(null, CultureInfo.CurrentCulture, value.ToString());
                                    commitPropertyChange(propInfo, enumValue, vetoedChanges);
                                    continue;
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                        commitPropertyChange(propInfo, value, vetoedChanges);
                    }
                }
            }

            // LOCATE-1132: Need to handle properties which don't have dependency property (i.e. IsDynamic)
            if (parentActivity != null)
            {
                PropertyInfo[] propertyInfos = parentActivity.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

                PropertyInfo propertyInfo = ActivityHelper.GetPropertyInfo(propertyInfos, "PromptAtRuntime");
                if (propertyInfo != null)
                {
                    // An indeterminate check box counts as false. Example: opened with
                    // PromptAtRuntime false and the box now checked, true is committed; if the box
                    // is unchanged, nothing is.
                    bool invalueval = chkPromptAtRuntime.IsChecked.HasValue ? chkPromptAtRuntime.IsChecked.Value : false;
                    if (promptAtRuntime != invalueval)
                    {
                        commitPropertyChange(propertyInfo, invalueval, vetoedChanges);
                    }
                }
            }

            // Re-validate the activity before we close out
            parentActivity.ValidateActivity();

            // Get the activity to display the changes
            parentActivity.RefreshDesigner();

            // Validation and the designer refresh run before any vetoes are shown, so the designer
            // already reflects the changes that were applied.
            displayVetoedChanges(vetoedChanges);

            return true;
        }


        /// <summary>
        /// Display any vetoed changes in a task dialog.
        /// </summary>
        /// <remarks>
        /// Clears the vetoedChanges collection.
        /// </remarks>
        /// <param name="vetoedChanges">Description of vetoed changes.</param>
        private void displayVetoedChanges(Dictionary<PropertyInfo, PropertyChangeInfo> vetoedChanges)
        {
            // Entries are appended as name, ": ", value, ";" and reason, with no separator between
            // entries; for example "Radius: 5;Too large".
            if (vetoedChanges.Count > 0)
            {
                // Tell the user that some aspect of their changes were vetoed
                TaskDialog taskDialog = new TaskDialog();
                taskDialog.WindowTitle = LocalizedStrings.GetString("VetoedChangesTitle");
                taskDialog.MainInstruction = LocalizedStrings.GetString("VetoedChangesHeader");
                StringBuilder vetoedChangesContent = new StringBuilder();
                foreach (PropertyInfo propInfo in vetoedChanges.Keys)
                {
                    PropertyChangeInfo vetoedChange = vetoedChanges[propInfo];
                    vetoedChangesContent.Append(propInfo.Name + ": " + vetoedChange.Value + ";" + vetoedChange.Reason);
                }
                taskDialog.ContentText = vetoedChangesContent.ToString();
                taskDialog.CommonButtons = TaskDialogCommonButtons.Ok;
                taskDialog.Show();
                vetoedChanges.Clear();
            }
        }

        /// <summary>
        /// Only forgets pending edits; nothing is written to the activity before a commit, so there
        /// is nothing to restore.
        /// </summary>
        protected virtual void DiscardPropertyChanges()
        {
            ClearPropertyValues();
        }

        /// <summary>
        /// Clear out changed property values and original property values collections
        /// </summary>
        private void ClearPropertyValues()
        {
            // Clears the snapshot as well, so any later commit from this window reports a null old
            // value.
            changedPropertyValues.Clear();
            originalPropertyValues.Clear();
        }

        /// <summary>
        /// Event handler wrapper for BindEditor.OnPropertyValueChanged.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void bindEditor_OnPropertyValueChanged(object sender, PropertyEventArgs e)
        {
            // Both wrapper handlers send editor changes into the shared validation path in
            // RecordPropertyValueChange.
            RecordPropertyValueChange(e);
        }

        /// <summary>
        /// Event handler wrapper for IUITypeEditor.OnPropertyValueChanged.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void editor_OnPropertyValueChanged(object sender, PropertyEventArgs e)
        {
            RecordPropertyValueChange(e);
        }

        /// <summary>
        /// Create title name for input property field.
        /// </summary>
        /// <param name="propertyInfo"></param>
        /// <returns></returns>
        private Label CreateNameField(PropertyInfo propertyInfo, List<char> usedShortcuts)
        {
            // The label text is the DisplayName attribute or the property name, given an
            // access-key underscore by GetShortcutEmbeddedName and a trailing colon; the tooltip
            // is the Description attribute or the property name.
            string name = propertyInfo.Name;
            DisplayNameAttribute displayNameAttr = ReflectionUtils.GetAttribute<DisplayNameAttribute>(propertyInfo);
            if (displayNameAttr != null)
            {
                name = displayNameAttr.DisplayName;
            }

            Label textLabel = new Label();
            textLabel.VerticalAlignment = VerticalAlignment.Top;
            textLabel.HorizontalAlignment = HorizontalAlignment.Left;
            textLabel.Foreground = System.Windows.Media.Brushes.White;
            textLabel.Margin = new Thickness(5, 5, 8, 0);

            // Check for a description attribute
            DescriptionAttribute descriptionAttr = ReflectionUtils.GetAttribute<DescriptionAttribute>(propertyInfo);
            if (descriptionAttr != null)
            {
                textLabel.ToolTip = descriptionAttr.Description;
            }
            else
            {
                textLabel.ToolTip = propertyInfo.Name;
            }

            // A WPF Label treats the underscore as an access key, which moves focus to its Target
            // once CreateControls sets one.
            textLabel.Content = GetShortcutEmbeddedName(name, usedShortcuts) + ":";

            return textLabel;
        }

        #endregion

        #region View Stuff

        private void MapInputEditor_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove lets the user move the window by dragging it with the left mouse button.
            this.DragMove();
        }
        #endregion

        #region Event Handling

        private void OnOKClicked(object sender, RoutedEventArgs e)
        {
            // Commits, clears, then sets DialogResult, which closes the window; the cleared
            // dictionary stops the Closed handler from committing again. Any exception, such as a
            // parse failure, just closes the window.
            bool OKState = true;
            try
            {
                OKState = CommitPropertyChanges();
                ClearPropertyValues();

                if (OKState)
                {
                    this.DialogResult = true;
                }
            }
            catch (System.Exception)
            {
                this.Close();
            }
        }

        private void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            // Pending edits are dropped before DialogResult false closes the window, so the Closed
            // handler has nothing to commit.
            try
            {
                DiscardPropertyChanges();

                this.DialogResult = false;
            }
            catch (System.Exception)
            {
                this.Close();
            }
        }

        #endregion
    }
}
