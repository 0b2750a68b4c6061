using System;
using System.Workflow.ComponentModel;
using Autodesk.Gis.Map.Platform;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Workflow.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    //
    // Summary:
    //     Indicates an event arguments class for property events.
    public class PropertyEventArgs : EventArgs
    {
        //
        // Summary:
        //     Gets or sets the property information which describes the using property.
        private PropertyInfo propertyInfo;
        /// <summary>
        /// Read-only after construction, unlike PropertyInfo, which stays settable.
        /// </summary>
        private object propValue;
        public PropertyInfo PropertyInfo
        {
            get { return this.propertyInfo; }
            set { this.propertyInfo = value; }
        }
        public object Value
        {
            get { return propValue; }
        }
        //
        // Summary:
        //     Initializes a new instance of the Autodesk.Gis.Map.Workflow.ComponentModel.PropertyEventArgs
        //     class.
        //
        // Parameters:
        //   propertyInfo:
        //     Specifies the property information property.
        public PropertyEventArgs(PropertyInfo propertyInfo, object propertyValue)
        {
            this.propertyInfo = propertyInfo;
            this.propValue = propertyValue;
        }
    }
    //
    // Summary:
    //     Indicates an event arguments class for property preview event.
    public class PreviewPropertyValueChangeEventArgs : PropertyEventArgs
    {
        /// <summary>
        /// Set by a handler to veto the pending property change. Reason carries the text to show in
        /// the property's tooltip, and defaults to an empty string.
        /// </summary>
        private bool cancel;
        private string reason = string.Empty;
        //
        // Summary:
        //     Gets or sets a value that determines whether the triggering action should be
        //     canceled.
        //
        // Returns:
        //     true if the triggering action should be canceled; otherwise; false. The default
        //     value is false.
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
        //
        // Summary:
        //     Gets or sets a property changing reason which will be displayed in the tool
        //     tip of the property.
        //
        // Returns:
        //     Returns a string value that indicates the delay reason.
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        //
        // Summary:
        //     Initializes a new instance of the Autodesk.Gis.Map.Workflow.ComponentModel.PreviewPropertyValueChangeEventArgs
        //     class.
        //
        // Parameters:
        //   propertyInfo:
        //     Information about the property.
        public PreviewPropertyValueChangeEventArgs(PropertyInfo propertyInfo, object propertyValue)
            : base(propertyInfo, propertyValue)
        {
            this.cancel = false;
        }
    }

    //
    // Summary:
    //     Specifies an attribute of an activity class that is used to set the location
    //     of its designer image file.
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityDesignerImageAttribute : Attribute
    {
        //
        // Summary:
        //     Gets or sets the string that represents a full file system path to the image
        //     file name. The default is null.
        private string imageFile;
        /// <summary>
        /// A second way to name the designer image besides ImageFile; both are null until set.
        /// </summary>
        private string imageResource;
        public string ImageFile
        {
            get { return imageFile; }
            set { imageFile = value; }
        }
        public string ImageResource
        {
            get { return imageResource; }
            set { imageResource = value; }
        }
    }
    //
    // Summary:
    //     Specifies an attribute of an activity that is used to hide visibility in the
    //     activity tb.
    [AttributeUsage(AttributeTargets.Class)]
    public class VisibleActivityAttribute: Attribute
    {
        #region Members
        /// <summary>
        /// Despite the attribute name, this flag is stored as IsAbstract and passed in through the
        /// constructor.
        /// </summary>
        private bool isAbstract;
        #endregion

        //
        // Summary:
        //     Gets or sets the boolean value that is used to hide visibility in the activity
        //     tb.The default is false.
        //
        // Returns:
        //     Returns boolean value that is used to hide visibility in the activity tb.
        public bool IsAbstract
        {
            get { return isAbstract; }
            set { isAbstract = value; }
        }

        //
        // Summary:
        //     Constructor.
        public VisibleActivityAttribute(bool isAbstract)
        {
            this.isAbstract = isAbstract;
        }
    }

    //
    // Summary:
    //     Specifies an attribute of an activity that is used to set a category icon image for
    //     the activity.
    [AttributeUsage(AttributeTargets.Class)]
    public class ToolboxCategoryAttribute : Attribute
    {
        #region Members
        /// <summary>
        /// The category is expressed as a Type rather than a name; the constructor accepts null.
        /// </summary>
        private Type category;
        #endregion


        //
        // Summary:
        //     Gets or sets the Type of the Category for the Activity. The default is null.
        //
        // Returns:
        //     Returns the category as Type.
        public Type Category
        {
            get { return this.category; }
            set { this.category = value; }
        }
        //
        // Summary:
        //     Constructor with type.
        public ToolboxCategoryAttribute(Type cat)
        {
            this.category = cat;
        }
    }
}
