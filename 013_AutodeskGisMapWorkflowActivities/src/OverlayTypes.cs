using System;
using System.Collections;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>The overlay operations, in the order of the wizard's list.</summary>
    [TypeConverter(typeof(OverlayEnumConverter))]
    public enum OverlayType
    {
        Intersect,
        Union,
        Erase,
        Identity,
        Clip,
        Paste,
        SymmetricDifference,
        Eliminate,
        CreateNew,
        Split,
    }

    /// <summary>The properties an overlay's output takes, in the order of the wizard's list.</summary>
    [TypeConverter(typeof(OverlayEnumConverter))]
    public enum OutputPropertiesType
    {
        All,
        SourceOnly,
        OverlayOnly,
    }

    [TypeConverter(typeof(OverlayEnumConverter))]
    public enum LengthUnitType
    {
        feet,
        meters,
    }

    [TypeConverter(typeof(OverlayEnumConverter))]
    public enum AreaUnitType
    {
        square_feet,
        square_meters,
    }

    /// <summary>A provider's connection panel in the connection editor: the file (or a binding) it connects to.</summary>
    public interface IConnectionParametersPlugin
    {
        string ProviderName { get; }
        string ConnectionName { get; }
        System.Windows.Controls.Control PluginControl { get; }
        void SetFocus(string propertyName);
        string FileName { get; set; }
        ActivityBind FileNameBind { get; set; }
        IDictionary ConnectionParameters { get; set; }
        ConnectToFdoDataStore ConnectActivity { get; set; }
    }

    /// <summary>A designer verb that adds a step of the given type.</summary>
    public class MapActivityDesignerVerb : ActivityDesignerVerb
    {
        public MapActivityDesignerVerb(ActivityDesigner designer, DesignerVerbGroup group, string text, EventHandler handler, Type activityType)
            : base(designer, group, text, handler)
        {
            ActivityType = activityType;
        }

        public Type ActivityType { get; }
    }

    /// <summary>The parameter editor of a feature class or layer property (the feature class and layer picker).</summary>
    public class FeatureClassLayerUIEditor : UITypeEditor
    {
        protected override void CreateControl(System.Reflection.PropertyInfo propInfo, object value)
        {
            this.editor = new FeatureClassLayerEditor(this.targetActivity, this.PropertyInfo, this.PropertyValue);
        }

        public override System.Windows.UIElement KeyboardShortcutTarget
        {
            get { return editor; }
        }

        public override bool Bindable
        {
            get { return true; }
        }
    }
}
