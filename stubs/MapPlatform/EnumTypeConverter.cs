// Stand-in for the host GIS platform's enum texts (Autodesk.Gis.Map.Platform.Utils.Globalization):
// an enum converter whose texts are the values' names looked up in a resource table (the name
// itself where the table has none), both ways; and each value of an enum with the text its type
// converter gives for a culture.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace Autodesk.Gis.Map.Platform.Utils.Globalization
{
    public class EnumTypeConverter : EnumConverter
    {
        private readonly ResourceManager resources;

        public EnumTypeConverter(Type type, ResourceManager resources)
            : base(type)
        {
            this.resources = resources;
        }

        private string Text(object value, CultureInfo culture)
        {
            string name = Enum.GetName(EnumType, value);
            return name == null ? Convert.ToString(value, CultureInfo.InvariantCulture) : resources.GetString(name, culture) ?? name;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
                return Text(value, culture);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                object match = Enum.GetValues(EnumType).Cast<object>().FirstOrDefault(v => Text(v, culture) == text);
                if (match != null)
                    return match;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public static Dictionary<Enum, string> GetValues(Type enumType, CultureInfo culture)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(enumType);
            Dictionary<Enum, string> values = new Dictionary<Enum, string>();
            foreach (Enum value in Enum.GetValues(enumType))
                values[value] = converter.ConvertToString(null, culture, value);
            return values;
        }
    }
}
