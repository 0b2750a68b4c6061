/*
 * Static helpers for the workflow designer. They cover screen DPI conversion, counting user
 * activities in a tree, reading toolbox metadata from activity attributes, and checking required
 * parameters. They also save and load workflow markup together with a sibling .rules file, and
 * raise designer component-change notifications. The DPI value and the list of system activity
 * names are held in static state shared by all callers. The three RaiseComponentChanged overloads
 * chain: a MapSequence is resolved to a change service through its designer's view, a service
 * provider is asked for one, and the last overload does the work.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Diagnostics;
using System.Reflection;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Workflow.Runtime;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Workflow.Activities.Rules;
using System.Workflow.Activities;
using Autodesk.Windows;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Controls;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Xml;

namespace Autodesk.Gis.Map.Workflow.Services
{
    public class ActivityHelper
    {
        /// <summary>
        /// Zero means not yet read, so a query that returns zero is tried again on the next access.
        /// </summary>
        private static int _dpi = 0;
        [DllImport("User32.dll")]
        private static extern IntPtr GetDC(HandleRef hWnd);
        [DllImport("User32.dll")]
        private static extern int ReleaseDC(HandleRef hWnd, HandleRef hDC);
        [DllImport("GDI32.dll")]
        private static extern int GetDeviceCaps(HandleRef hDC, int nIndex);
        public static int DPI
        {
            get
            {
                if (_dpi == 0)
                {
                    // A null window handle makes GetDC return the whole screen's device context,
                    // which is released again right after the query.
                    HandleRef hwndMem = new HandleRef(null, IntPtr.Zero);
                    HandleRef dcMem = new HandleRef(null, GetDC(hwndMem));
                    _dpi = GetDeviceCaps(dcMem, 88);
                    ReleaseDC(hwndMem, dcMem);
                }
                return _dpi;
            }
        }

        public static double ConvertPixelsToDIPixels(int pixels)
        {
            // Scales device pixels to 96-per-inch units. For example, 150 pixels at 144 DPI gives
            // 150 * 96 / 144 = 100.0.
            return (pixels * 96.0) / ActivityHelper.DPI;
        }

        public static int ConvertDIPixelsToPixels(double pixels)
        {
            // The cast binds to pixels alone, so the fraction is dropped before scaling, and
            // integer division truncates the result. For example, 10.7 at 144 DPI gives 10 * 144 /
            // 96 = 15.
            return (int)pixels * ActivityHelper.DPI / 96;
        }

        /// <summary>
        /// Localized names of the built-in workflow activities, filled once by the static
        /// constructor; IsSystemActivity matches against them.
        /// </summary>
        static List<string> systemActivities;

        static ActivityHelper()
        {
            systemActivities = new List<string>();

            systemActivities.Add(Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings.GetString("ActivityHelperIfElse"));
            systemActivities.Add(Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings.GetString("ActivityHelperDelay"));
            systemActivities.Add(Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings.GetString("ActivityHelperSequence"));
            systemActivities.Add(Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings.GetString("ActivityHelperReplicator"));
            systemActivities.Add(Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings.GetString("ActivityHelperParallel"));
            systemActivities.Add(Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings.GetString("ActivityHelperWhile"));
        }

        /// <summary>
        /// Returns true when any of the six localized names appears anywhere in name, ignoring
        /// case, so a longer type name that merely contains one also matches. name must not be
        /// null.
        /// </summary>
        public static bool IsSystemActivity(string name)
        {
            foreach (string activityName in systemActivities)
            {
                if (name.ToUpper().Contains(activityName.ToUpper()))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Counts every non-composite activity in the tree, plus each composite one that is not a
        /// system activity or a MapSequentialWorkflow.
        /// </summary>
        public static int CountOfMapActivities(Activity activity)
        {
            int nCount = 0;

            _CountOfMapActivitiesImpl(activity, ref nCount);

            return nCount;
        }

        public static System.Drawing.Design.ToolboxItem CreateItemForActivityType(Type activityType)
        {
            ToolboxItem toolBoxItem = null;

            //extended to also check for System.ComponentModel.ToolBoxItemAttribute to
            //allow for specifying a custom toolboxitem.
            ToolboxItemAttribute tba = null;
            // Takes the first ToolboxItemAttribute found on the type or its base classes.
            foreach (Attribute attr in activityType.GetCustomAttributes(typeof(System.ComponentModel.ToolboxItemAttribute), true))
                if (attr is System.ComponentModel.ToolboxItemAttribute)
                {
                    tba = (ToolboxItemAttribute)attr;
                    break;
                }
            if (tba != null && tba.ToolboxItemType != null)
            {
                // A custom toolbox item type must have a constructor that takes a Type. Without
                // one, or if the created object is not a ToolboxItem, the result is null rather
                // than a default item.
                System.Reflection.ConstructorInfo constructor = tba.ToolboxItemType.GetConstructor(new Type[] { typeof(System.Type) });
                if (constructor != null)
                    toolBoxItem = constructor.Invoke(new object[] { activityType }) as ToolboxItem;
            }
            else
                toolBoxItem = new ToolboxItem(activityType);

            return toolBoxItem;
        }

        public static bool IsActivityAbstract(Type activityType)
        {
            // Only an attribute declared on the type itself counts, not one inherited from a base
            // class; without it the type is treated as concrete.
            object[] attr = activityType.GetCustomAttributes(typeof(Autodesk.Gis.Map.Workflow.ComponentModel.VisibleActivityAttribute), false);
            if (attr.Length > 0)
                return (((Autodesk.Gis.Map.Workflow.ComponentModel.VisibleActivityAttribute)attr[0]).IsAbstract);
            return false;
        }

        public static string GetDisplayName(Type activityType)
        {
            string displayName = activityType.Name;

            // Inherited DisplayNameAttribute values count; without one, the plain type name, with
            // no namespace, is used.
            object[] nameAttribute = activityType.GetCustomAttributes(typeof(DisplayNameAttribute), true);

            if (nameAttribute.Length > 0)
            {
                DisplayNameAttribute dsa = (DisplayNameAttribute)nameAttribute[0];
                if (dsa != null)
                    displayName = dsa.DisplayName;
            }

            return displayName;
        }

        public static MapToolboxCategory GetCategory(Type activityType, out Type toolboxCategoryType)
        {
            // With a ToolboxCategoryAttribute, the category object is built from the attribute's
            // type by its parameterless constructor, and that type is also returned through the
            // out parameter.
            object[] attr = activityType.GetCustomAttributes(typeof(Autodesk.Gis.Map.Workflow.ComponentModel.ToolboxCategoryAttribute), true);
            if (attr.Length > 0)
            {
                ToolboxCategoryAttribute dsa = (ToolboxCategoryAttribute)attr[0];
                if (dsa != null)
                {
                    toolboxCategoryType = dsa.Category;
                    return (MapToolboxCategory)Activator.CreateInstance(dsa.Category);
                }
            }

            toolboxCategoryType = null;
            // Without the attribute, the out parameter is null and a category is built from the
            // assembly's full name and the type name.
            return new MapToolboxCategory(activityType.Assembly.FullName, activityType.Name, string.Empty);
        }

        public static Activity GetRootActivity(Activity activity)
        {
            Activity currentActivity = activity;
            // Walks up parent links until it reaches the activity with no parent; activity itself
            // must not be null.
            while (currentActivity.Parent != null)
            {
                currentActivity = currentActivity.Parent;
            }
            return currentActivity;
        }

        private static void _CountOfMapActivitiesImpl(Activity activity, ref int count)
        {
            if (null == activity)
                return;

            // Composite activities may add one for themselves and then recurse into enabled
            // children only, so disabled branches are left out. Leaf activities always add one.
            // For example, a MapSequentialWorkflow holding a system-named composite with two
            // enabled leaf children counts as 2.
            System.Workflow.ComponentModel.CompositeActivity ca = activity as System.Workflow.ComponentModel.CompositeActivity;
            if (null != ca)
            {
                string name = activity.GetType().ToString();
                if (IsSystemActivity(name) == false
                    && activity is MapSequentialWorkflow == false)
                {
                    ++count;
                }

                foreach (System.Workflow.ComponentModel.Activity child in ca.EnabledActivities)
                {
                    _CountOfMapActivitiesImpl(child, ref count);
                }
            }
            else
                ++count;
        }

        /// <summary>
        /// Linear, case-sensitive search by name; returns the first match, or null.
        /// </summary>
        public static PropertyInfo GetPropertyInfo(PropertyInfo[] propInfo, string name)
        {
            foreach (PropertyInfo pi in propInfo)
            {
                if (pi.Name == name)
                {
                    return pi;
                }
            }

            return null;
        }

        /// <summary>
        /// Result maps each required-parameter group's message to the items missing in it. Root
        /// activities, and types without a private validationInfo field, yield an empty map.
        /// </summary>
        public static Dictionary<string, List<ErrorItem>> GetMissingRequiredParamInfo(Activity activity)
        {
            Dictionary<string, List<ErrorItem>> errorDic = new Dictionary<string, List<ErrorItem>>();

            if (activity.Parent == null)
                return errorDic;

            Type actType = activity.GetType();
            PropertyInfo[] props = actType.GetProperties();
            ActivityValidationInfo activityValidationInfo = null;
            FieldInfo fi = actType.GetField("validationInfo", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi == null)
                return errorDic;
            activityValidationInfo = fi.GetValue(activity) as ActivityValidationInfo;

            // Numbers only unnamed groups: two unnamed groups get 0 and 1, even if named groups
            // come between them.
            int i = 0;
            foreach (ActivityValidationItems set in activityValidationInfo.RequiredProperties)
            {
                bool pass = false;
                // The default message is written back into the validation info, so later calls
                // reuse it instead of numbering the group again.
                if (string.IsNullOrEmpty(set.Message))
                    set.Message = Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings.GetString("GroupErrorSet") + i++.ToString() + Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings.GetString("InputParameter");
                // Groups sharing one message share one key, and a later group replaces the earlier
                // group's list.
                errorDic[set.Message] = new List<ErrorItem>();
                foreach (ActivityValidationItem item in set.Items)
                {
                    PropertyInfo pi = GetPropertyInfo(props, item.PropertyName);
                    bool bindingSet = false;
                    System.Workflow.ComponentModel.DependencyProperty dp = System.Workflow.ComponentModel.DependencyProperty.FromName(item.PropertyName, actType);
                    if (dp != null)
                    {
                        bindingSet = activity.IsBindingSet(dp);
                    }

                    if (pi != null)
                    {
                        // An enum value is checked by its text. Any other non-string value makes
                        // str null, so such a property counts as missing unless a binding is set
                        // on it.
                        string str = pi.GetValue(activity, null) as string;
                        if (pi.GetValue(activity, null) is System.Enum)
                            str = pi.GetValue(activity, null).ToString();
                        if ((string.IsNullOrEmpty(str)) && (!bindingSet))
                        {
                            pass = true;
                            errorDic[set.Message].Add(new ErrorItem(item.PropertyName, item.Message));
                        }
                    }
                }
                // pass is true when this group has at least one missing item. A group with none
                // clears every result and stops the loop, so the groups act as alternatives. For
                // example, with group A missing X and group B complete, the result is empty.
                if (!pass)
                {
                    errorDic.Clear();
                    break;
                }
            }

            return errorDic;
        }
      
        public static void SetOwner(IServiceProvider serviceProvider, Window window)
        {
            System.Windows.Interop.IWin32Window owner = serviceProvider.GetService(typeof(System.Windows.Interop.IWin32Window)) as System.Windows.Interop.IWin32Window;
            // Without an IWin32Window service the window stays unowned; with one, the host's
            // handle becomes the WPF window's owner.
            if (owner != null)
            {
                WindowInteropHelper helper = new WindowInteropHelper(window);
                IntPtr parentHandle = owner.Handle;
                helper.Owner = parentHandle;
            }
        }

        public static void SerializeToMarkup(Activity workflow, string fileName)
        {
            // Wipe out any existing x:Class directive.
            workflow.SetValue(WorkflowMarkupSerializer.XClassProperty, null);

            // The x:Class value is cleared on the passed workflow object itself, not on a copy, so
            // the change persists after the call.
            using (XmlWriter xmlWriter = XmlWriter.Create(fileName))
            {
                WorkflowMarkupSerializer serializer = new WorkflowMarkupSerializer();

                serializer.Serialize(xmlWriter, workflow);
            }

            RuleDefinitions ruleDefinitions = workflow.GetValue(RuleDefinitions.RuleDefinitionsProperty) as RuleDefinitions;
            if (ruleDefinitions != null)
            {
                // A .rules file is written only when the workflow carries rule definitions that
                // hold at least one condition or rule set.
                if (ruleDefinitions.Conditions.Count > 0 || ruleDefinitions.RuleSets.Count > 0)
                {
                    string rulesFileName = GetRulesFileName(fileName);
                    using (XmlWriter xmlWriter = XmlWriter.Create(rulesFileName))
                    {
                        WorkflowMarkupSerializer serializer = new WorkflowMarkupSerializer();
                        serializer.Serialize(xmlWriter, ruleDefinitions);
                    }
                }
            }
        }

        public static Activity DeserializeFromMarkup(string fileName)
        {
            Activity workflow = null;

            DesignerSerializationManager serializationManager = new DesignerSerializationManager();

            // Workflow and rules are read within one serialization session.
            using (serializationManager.CreateSession())
            {
                using (XmlReader xmlReader = XmlReader.Create(fileName))
                {
                    WorkflowMarkupSerializer serializer = new WorkflowMarkupSerializer();

                    workflow = serializer.Deserialize(serializationManager, xmlReader) as Activity;

                    // Only the first error is shown, and the method goes on, so a partly read or
                    // null workflow can still be returned.
                    if (serializationManager.Errors.Count > 0)
                    {
                        WorkflowMarkupSerializationException ex = serializationManager.Errors[0] as WorkflowMarkupSerializationException;
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                    }
                }

                string rulesFileName = GetRulesFileName(fileName);

                if (File.Exists(rulesFileName))
                {
                    using (XmlReader xmlReader = XmlReader.Create(rulesFileName))
                    {
                        WorkflowMarkupSerializer serializer = new WorkflowMarkupSerializer();
                        RuleDefinitions ruleDefinitions = serializer.Deserialize(serializationManager, xmlReader) as RuleDefinitions;
                        // Rules from the sibling file are attached only when both they and the
                        // workflow were read.
                        if (ruleDefinitions != null && workflow != null)
                        {
                            workflow.SetValue(RuleDefinitions.RuleDefinitionsProperty, ruleDefinitions);
                        }
                    }
                }
            }

            return workflow;
        }

        public static string GetRulesFileName(string fileName)
        {
            // Swaps the extension for .rules in the same folder, so C:\maps\flow.xoml gives
            // C:\maps\flow.rules.
            string rulesFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".rules");
            return rulesFileName;
        }

        public static int DisplayTaskDialog(string windowTitle, string mainInstruction, Autodesk.Windows.TaskDialogIcon icon, Autodesk.Windows.TaskDialogCommonButtons buttons)
        {
            Autodesk.Windows.TaskDialog task = new Autodesk.Windows.TaskDialog();
            task.AllowDialogCancellation = true;
            task.WindowTitle = windowTitle;
            task.MainIcon = icon;
            task.MainInstruction = mainInstruction;
            task.CommonButtons = buttons;

            // The dialog can be dismissed with cancel; Show's result is returned to the caller.
            return task.Show();
        }

        public static IComponentChangeService GetComponentChangeService(MapSequence mapSequence)
        {
            if (mapSequence == null)
                return null;

            // The activity's designer is expected to be a DefaultMapActivityDesigner; its
            // WorkflowView serves as the service provider. A null sequence or view yields null.
            System.Workflow.ComponentModel.Design.WorkflowView myOwner = (mapSequence.Designer as DefaultMapActivityDesigner).View;

            if (myOwner == null)
                return null;

            IServiceProvider serviceProvider = myOwner;

            return serviceProvider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
        }


        /// <summary>
        /// Raise component changed event when property value changes in property grid
        /// </summary>
        public static void RaiseComponentChanged(MapSequence mapSequence, string propertyName, object oldValue, object newValue)
        {
            // If no change service is found, nothing is raised.
            IComponentChangeService changeService = GetComponentChangeService(mapSequence);
            if (changeService != null)
                RaiseComponentChanged(changeService, mapSequence, propertyName, oldValue, newValue);
        }

        /// <summary>
        /// Raise component changed event when property value changes in property grid
        /// </summary>
        public static void RaiseComponentChanged(IServiceProvider serviceProvider, Activity activity, string propertyName, object oldValue, object newValue)
        {
            if (serviceProvider == null)
                return;

            // The service may be null, which the final overload handles by returning.
            IComponentChangeService changeService = serviceProvider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            RaiseComponentChanged(changeService, activity, propertyName, oldValue, newValue);
        }

        /// <summary>
        /// Raise component changed event when property value changes in property grid
        /// </summary>
        public static void RaiseComponentChanged(IComponentChangeService changeService, Activity activity, string propertyName, object oldValue, object newValue)
        {
            if (changeService == null)
                return;

            // The name is matched case-sensitively. An empty or unknown name leaves the descriptor
            // null, so the change is reported for the whole component.
            System.ComponentModel.PropertyDescriptorCollection propertyCollection = TypeDescriptor.GetProperties(activity);

            var property = default(System.ComponentModel.PropertyDescriptor);
            if (!string.IsNullOrEmpty(propertyName))
            {
                property = propertyCollection.Find(propertyName, false);
            }
            changeService.OnComponentChanged(activity, property, oldValue, newValue);
        }
    }
}
