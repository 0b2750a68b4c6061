using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Workflow.Services;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>The designer of a workflow step: its run status as the designer host shows it.</summary>
    public interface IMapActivityDesigner
    {
        void RefreshDesigner();
        ActivityExecutionStatus ActivityStatus { get; set; }
        string StatusText { get; set; }
    }

    /// <summary>A step that may bring its own parameter editor.</summary>
    public interface IInputEditorDescriptor
    {
        IInputEditor GetInputEditor();
        bool IsInputEditorSupported();
    }

    /// <summary>A step's own parameter editor: its control, shown in the parameter dialog, and the properties it edits itself.</summary>
    public interface IInputEditor
    {
        FrameworkElement GetInputControl();
        void SetHost(MapInputEditor host);
        StringCollection ExcludeProperties { get; }
    }

    public delegate void PropertyValueChangeHandler(object sender, PropertyEventArgs e);

    public delegate void PreviewPropertyValueChangeHandler(object sender, PreviewPropertyValueChangeEventArgs e);

    /// <summary>A required input that has no value.</summary>
    public class ErrorItem
    {
        public ErrorItem(string propertyName, string message)
        {
            PropertyName = propertyName;
            Message = message;
        }

        public string PropertyName { get; }
        public string Message { get; }
    }

    /// <summary>A parameter line of a step's card.</summary>
    public struct ParameterDisplayInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public bool IsBindingSet { get; set; }
    }

    /// <summary>A step's required inputs: sets of properties, one of which must be complete.</summary>
    public class ActivityValidationInfo
    {
        public List<ActivityValidationItems> RequiredProperties { get; } = new List<ActivityValidationItems>();
    }

    public class ActivityValidationItems
    {
        public string Message { get; set; }
        public List<ActivityValidationItem> Items { get; } = new List<ActivityValidationItem>();
    }

    public class ActivityValidationItem
    {
        public ActivityValidationItem(string propertyName, Type type, string message)
        {
            PropertyName = propertyName;
            Type = type;
            Message = message;
        }

        public string PropertyName { get; }
        public Type Type { get; }
        public string Message { get; }
    }

    /// <summary>The side of a glyph strip's frame that is not drawn.</summary>
    public enum ExcludeDrawSide
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
    }

    /// <summary>A tab of the activities toolbox: its name, tooltip and image.</summary>
    public class MapToolboxCategory
    {
        public MapToolboxCategory()
        {
        }

        public MapToolboxCategory(string name, string tooltip, string imagePath)
        {
            Name = name;
            Tooltip = tooltip;
            CategoryImagePath = imagePath;
        }

        public string Name { get; set; }
        public string Tooltip { get; set; }
        /// <summary>The image's manifest resource path below the assembly name, such as "Resources.X.png".</summary>
        public string CategoryImagePath { get; set; }
        public Image CategoryImage { get; set; }
    }

    /// <summary>Whether the parameter dialog shows a property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BrowsableInInputEditorAttribute : Attribute
    {
        public BrowsableInInputEditorAttribute(bool browsable)
        {
            Browsable = browsable;
        }

        public bool Browsable { get; }
    }

    /// <summary>A property category named by a string key (the key itself where there is no text).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public sealed class MapCategoryAttribute : CategoryAttribute
    {
        public MapCategoryAttribute(string key)
            : base(key)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return LocalizedStrings.GetString(value) ?? value;
        }
    }

    /// <summary>A description named by a string key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class MapWorkflowDescriptionAttribute : DescriptionAttribute
    {
        public MapWorkflowDescriptionAttribute(string key)
            : base(LocalizedStrings.GetString(key) ?? key)
        {
        }
    }

    /// <summary>A display name named by a string key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class MapWorkflowDisplayNameAttribute : DisplayNameAttribute
    {
        public MapWorkflowDisplayNameAttribute(string key)
            : base(LocalizedStrings.GetString(key) ?? key)
        {
        }
    }

    /// <summary>A step's validation: an error for each required input that has no value.</summary>
    public class MapPropertyValidator : ActivityValidator
    {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection errors = base.Validate(manager, obj);
            Activity activity = obj as Activity;
            if (activity == null || activity.Parent == null || !activity.Enabled)
                return errors;
            foreach (KeyValuePair<string, List<ErrorItem>> set in ActivityHelper.GetMissingRequiredParamInfo(activity))
            {
                foreach (ErrorItem item in set.Value)
                    errors.Add(new ValidationError(item.PropertyName + " " + LocalizedStrings.GetString("ParamNeedsValue"), 0x100, false, item.PropertyName));
            }
            return errors;
        }
    }

    /// <summary>The designer of a workflow's root: the sequential workflow look with the map theme; its title is the workflow's display name.</summary>
    [ActivityDesignerTheme(typeof(MapSequentialWorkflowDesignerTheme))]
    public class MapSequentialWorkflowDesigner : SequentialWorkflowRootDesigner
    {
        public string Title
        {
            get
            {
                MapSequentialWorkflow workflow = Activity as MapSequentialWorkflow;
                return workflow != null ? workflow.DisplayName : Activity.QualifiedName;
            }
        }
    }
}

namespace Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors
{
    /// <summary>A property editor's control, which tells of a changed value.</summary>
    public interface IUITypeEditorControl
    {
        event PropertyValueChangeHandler OnPropertyValueChanged;
    }

    /// <summary>The file dialog of a file property: filter and title (text, or a string key), save or open, whether the file must exist.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class FileUIEditorParametersAttribute : Attribute
    {
        public FileUIEditorParametersAttribute(string filter, string title, bool isSave)
            : this(filter, title, isSave, !isSave)
        {
        }

        public FileUIEditorParametersAttribute(string filter, string title, bool isSave, bool checkFileExists)
        {
            Filter = LocalizedStrings.GetString(filter) ?? filter;
            Title = LocalizedStrings.GetString(title) ?? title;
            IsSave = isSave;
            CheckFileExists = checkFileExists;
        }

        public string Filter { get; }
        public string Title { get; }
        public bool IsSave { get; }
        public bool CheckFileExists { get; }
    }
}
