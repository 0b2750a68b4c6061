// Stand-in for the host GIS platform's enum texts (Autodesk.Gis.Map.Platform.Utils.Globalization):
// each value of an enum with the text its type converter gives for a culture.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Autodesk.Gis.Map.Platform.Utils.Globalization
{
    public static class EnumTypeConverter
    {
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
