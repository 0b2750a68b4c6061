namespace Autodesk.Gis.Map.Survey.UI.Utils
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Autodesk.Gis.Map.Survey.Resources;

    /// <summary>
    /// Sort hint given with a category; the grid lists categories by their localized names.
    /// </summary>
    public enum NameSort
    {
        P0 = 0,
        P1 = 1,
    }

    /// <summary>
    /// A category whose name is looked up in the survey strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedCategoryAttribute : CategoryAttribute
    {
        public GlobalizedCategoryAttribute(string key)
            : base(key)
        {
        }

        public GlobalizedCategoryAttribute(string key, NameSort sort)
            : base(key)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return LocalizedStrings.GetString(value);
        }
    }

    /// <summary>
    /// A description looked up in the survey strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedDescriptionAttribute : DescriptionAttribute
    {
        public GlobalizedDescriptionAttribute(string key)
            : base(key)
        {
        }

        public override string Description
        {
            get { return LocalizedStrings.GetString(DescriptionValue) ?? DescriptionValue; }
        }
    }

    /// <summary>
    /// A display name looked up in the survey strings; applied by GlobalizedTypeDescriptionProvider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedNameAttribute : Attribute
    {
        public GlobalizedNameAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    /// <summary>
    /// Position of a property in its sheet (see PropertySorterConverter).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }

    /// <summary>
    /// The choices of a property: comma-separated, an entry with spaces in double quotes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CollectionStringAttribute : Attribute
    {
        public CollectionStringAttribute(string values)
        {
            Values = values;
        }

        public string Values { get; }

        public string[] GetValues()
        {
            return Regex.Matches(Values, "\"([^\"]*)\"|([^,]+)").Cast<Match>()
                .Select(m => (m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).Trim())
                .Where(v => v.Length > 0).ToArray();
        }
    }

    /// <summary>
    /// Gives the properties marked GlobalizedName their localized display names.
    /// </summary>
    public class GlobalizedTypeDescriptionProvider : TypeDescriptionProvider
    {
        public GlobalizedTypeDescriptionProvider()
            : base(TypeDescriptor.GetProvider(typeof(object)))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            return new GlobalizedTypeDescriptor(objectType, base.GetTypeDescriptor(objectType, instance));
        }

        private class GlobalizedTypeDescriptor : CustomTypeDescriptor
        {
            private readonly Type objectType;

            public GlobalizedTypeDescriptor(Type objectType, ICustomTypeDescriptor parent)
                : base(parent)
            {
                this.objectType = objectType;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor property in base.GetProperties(attributes))
                {
                    GlobalizedNameAttribute name = (GlobalizedNameAttribute)property.Attributes[typeof(GlobalizedNameAttribute)];
                    properties.Add(name == null ? property
                        : TypeDescriptor.CreateProperty(objectType, property, new DisplayNameAttribute(LocalizedStrings.GetString(name.Key))));
                }
                return new PropertyDescriptorCollection(properties.ToArray());
            }
        }
    }
}
