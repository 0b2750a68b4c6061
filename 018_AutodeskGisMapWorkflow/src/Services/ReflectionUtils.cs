using System.Workflow.ComponentModel;
using System.Reflection;
using Autodesk.Gis.Map.Workflow.Resource;

namespace Autodesk.Gis.Map.Workflow.Services
{
    /// <summary>
    /// This class cotains helper methods to reflect properties and propertry 
    /// values of an activity
    /// </summary>
    public class ReflectionUtils
    {
        /// <summary>
        /// Returns the custom attribute of the property
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propInfo"></param>
        /// <returns></returns>
        public static T GetAttribute<T>(PropertyInfo propInfo)
        {
            // Inherited attributes are included. The first one found is returned, or default(T)
            // (null for reference types) when there is none.
            object[] attributes =
                propInfo.GetCustomAttributes(typeof(T), true);
            if (attributes != null && attributes.Length > 0)
                return (T)attributes[0];
            else
                return default(T);
        }

        /// <summary>
        /// Gets the property value of the activity
        /// </summary>
        /// <param name="targetObject"></param>
        /// <param name="propertyInfo">
        /// A PropertyInfo instance avtually represents the property of the 
        /// activity to get binding value
        /// </param>
        /// <returns></returns>
        public static object GetPropertyValue(object targetObject,
                                                PropertyInfo propertyInfo)
        {
            // A binding set on the matching dependency property is returned in place of the value,
            // so callers may receive an ActivityBind.
            Activity activity = targetObject as Activity;
            if (activity != null)
            {
                
                // Get activity binding value
                DependencyProperty dp =
                    DependencyProperty.FromName(propertyInfo.Name,
                                                activity.GetType());
                if (dp != null)
                {
                    object propBinding = (object)((Activity)activity).GetBinding(dp);
                    if (propBinding != null)
                        return propBinding;
                }
            }

            // The value is read only when propertyInfo is one of the public instance properties of
            // the target object's runtime type. Otherwise the result is null.
            PropertyInfo[] props = targetObject.GetType().GetProperties(
                BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo prop in props)
            {
                if (prop == propertyInfo)
                    return prop.GetValue(targetObject, null);
            }
            return null;
        }

        /// <summary>
        /// Get the string representative of the property value for UI display
        /// </summary>
        /// <param name="propValue">
        /// The property value object get from from GetPropertyValue()
        /// </param>
        /// <returns>
        /// </returns>
        public static string GetPropertyValue(object propValue)
        {
            // Null displays as an empty string.
            if (propValue == null)
                return "";

            // Handles activity bind value
            ActivityBind actBind = propValue as ActivityBind;
            // A binding displays as its Name and Path in the localized format, wrapped in braces.
            if (propValue as ActivityBind != null)
                return "{" + string.Format(LocalizedStrings.GetString("TextFormatOfActivityBind"),
                                            actBind.Name, actBind.Path) + "}";

            return propValue.ToString();
        }
    }
}
