/*
 * Property grid support for the survey sheets: one converter orders a sheet's rows and expands
 * field-notes holders, a family of text converters turns grid text into SurveyProperty values and
 * back, and two editors pick a date or edit multi-line text. The text converters share
 * StringDataConverter: ConvertFrom trims the text, maps blank text to SurveyProperty(null), which
 * SurveyBaseExp's indexer turns into SetNull, and otherwise hands the trimmed text to the virtual
 * Parse. Subclasses change only Parse or the list of choices.
 */
namespace Autodesk.Gis.Map.Survey.UI.Utils
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Autodesk.Gis.Map.Survey.Resources;
    using Autodesk.Gis.Map.Survey.UI.Utils.Internals;

    /// <summary>
    /// Shows a sheet as an expandable row whose properties are ordered by PropertyOrder (those
    /// without one after the numbered ones, Int32.MaxValue last), then by name. A field-notes
    /// holder shows one row per note, at most 50.
    /// </summary>
    public class PropertySorterConverter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // A field-notes holder gets no rows from reflection; a row is built for each note
            // index instead.
            SurveyFieldNoteExpBase notes = value as SurveyFieldNoteExpBase;
            if (notes != null)
            {
                // A null Values counts as zero rows. For example, 3 notes give rows Note1 to
                // Note3, and 80 notes give only the first 50.
                int count = Math.Min(notes.Values == null ? 0 : notes.Values.Length, 50);
                return new PropertyDescriptorCollection(Enumerable.Range(0, count).Select(i => (PropertyDescriptor)new FieldNoteDescriptor(i)).ToArray());
            }
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
            // Rows are sorted by their PropertyOrder value, with ties broken by ordinal name. For
            // example, orders 2 and 1 plus unnumbered "B" and "A" come out as 1, 2, A, B.
            string[] order = properties.Cast<PropertyDescriptor>().OrderBy(Order).ThenBy(p => p.Name, StringComparer.Ordinal).Select(p => p.Name).ToArray();
            // Sort takes the array of names and returns the rows in that order.
            return properties.Sort(order);
        }

        private static int Order(PropertyDescriptor property)
        {
            PropertyOrderAttribute order = (PropertyOrderAttribute)property.Attributes[typeof(PropertyOrderAttribute)];
            // Unnumbered rows get Int32.MaxValue - 1, which puts them after every numbered row but
            // before any row explicitly given Int32.MaxValue.
            return order != null ? order.Order : Int32.MaxValue - 1;
        }

        /// <summary>Row of one note of a field-notes holder.</summary>
        private class FieldNoteDescriptor : PropertyDescriptor
        {
            private readonly int index;

            public FieldNoteDescriptor(int index)
                : base("Note" + (index + 1), null)
            {
                this.index = index;
            }

            public override string DisplayName
            {
                get { return LocalizedStrings.GetString("SurveyFieldNoteName") + " " + (index + 1); }
            }

            public override Type ComponentType
            {
                get { return typeof(SurveyFieldNoteExpBase); }
            }

            public override Type PropertyType
            {
                get { return typeof(SurveyFieldNoteExp); }
            }

            public override bool IsReadOnly
            {
                get { return true; }
            }

            public override object GetValue(object component)
            {
                // Reads the note through the holder's indexer at the fixed index the row was built
                // with.
                return ((SurveyFieldNoteExpBase)component)[index];
            }

            public override void SetValue(object component, object value)
            {
                // The row is read-only, so the grid never calls this; a direct call throws.
                throw new NotSupportedException();
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Converts a text value to and from its text; an empty text is an empty value.
    /// </summary>
    public class StringDataConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            // When no culture is passed, the current culture is used. Text of "  " gives an empty
            // value, while " 12 " passes "12" to Parse; a parse exception is not caught here and
            // goes back to the grid.
            return new SurveyProperty(text.Trim().Length == 0 ? null : Parse(text.Trim(), culture ?? CultureInfo.CurrentCulture));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            SurveyProperty property = value as SurveyProperty;
            if (destinationType == typeof(string) && property != null)
            {
                // An empty value shows as ""; any other value is formatted with the given culture,
                // or the current one if none is given.
                return property.Value == null ? "" : Convert.ToString(property.Value, culture ?? CultureInfo.CurrentCulture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        protected virtual object Parse(string text, CultureInfo culture)
        {
            return text;
        }
    }

    public class DoubleDataConverter : StringDataConverter
    {
        protected override object Parse(string text, CultureInfo culture)
        {
            // Float with AllowThousands accepts a sign, a decimal point, an exponent and group
            // separators, so "1,234.5" in an en-US culture parses to 1234.5.
            return double.Parse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture);
        }
    }

    public class IntDataConverter : StringDataConverter
    {
        protected override object Parse(string text, CultureInfo culture)
        {
            // Integer allows only whitespace and a leading sign, so "1,000" throws FormatException
            // and a value outside Int32 throws OverflowException.
            return int.Parse(text, NumberStyles.Integer, culture);
        }
    }

    public class ShortDataConverter : StringDataConverter
    {
        protected override object Parse(string text, CultureInfo culture)
        {
            // Values outside -32768 to 32767, such as "40000", throw OverflowException.
            return short.Parse(text, NumberStyles.Integer, culture);
        }
    }

    /// <summary>
    /// Offers the choices of the property's CollectionString list, and only those.
    /// </summary>
    public class EnumStringConverter : StringDataConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Each choice is wrapped in a SurveyProperty, the same type ConvertFrom produces. The
            // list is exclusive, so the user can only pick from it.
            return new StandardValuesCollection(Choices(context).Select(v => new SurveyProperty(v)).ToArray());
        }

        protected virtual object[] Choices(ITypeDescriptorContext context)
        {
            CollectionStringAttribute choices = context == null || context.PropertyDescriptor == null ? null
                : (CollectionStringAttribute)context.PropertyDescriptor.Attributes[typeof(CollectionStringAttribute)];
            // Without a context, a property descriptor or the attribute, the drop-down is empty.
            return choices == null ? new object[0] : choices.GetValues();
        }
    }

    /// <summary>
    /// Offers true and false.
    /// </summary>
    public class BooleanDataConverter : EnumStringConverter
    {
        protected override object[] Choices(ITypeDescriptorContext context)
        {
            // The choices are real booleans; their SurveyProperty rows show as "True" and "False".
            return new object[] { true, false };
        }

        protected override object Parse(string text, CultureInfo culture)
        {
            // bool.Parse ignores case and the culture, so "TRUE" and "false" both parse, while
            // "yes" throws FormatException.
            return bool.Parse(text);
        }
    }

    /// <summary>
    /// Picks a date from a calendar; the time of day of the current value is kept.
    /// </summary>
    public class DateTimeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Outside an editor service host, the value is returned unchanged.
            IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null)
            {
                return value;
            }
            SurveyProperty property = value as SurveyProperty;
            // An empty value or a non-date value starts the calendar at the current moment.
            DateTime current = property != null && property.Value is DateTime ? (DateTime)property.Value : DateTime.Now;
            using (MonthCalendar calendar = new MonthCalendar())
            {
                calendar.MaxSelectionCount = 1;
                calendar.SetDate(current);
                // Picking a date closes the drop-down; DropDownControl blocks until it closes.
                calendar.DateSelected += delegate { service.CloseDropDown(); };
                service.DropDownControl(calendar);
                // Only the day comes from the calendar. For example, a value at 14:30 stays at
                // 14:30 on the new day, and closing without a pick returns the starting day and
                // time.
                return new SurveyProperty(calendar.SelectionStart.Date + current.TimeOfDay);
            }
        }
    }

    /// <summary>
    /// Edits a text of several lines in a dialog.
    /// </summary>
    public class StringCollectionEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null)
            {
                return value;
            }
            using (Form dialog = new Form())
            {
                // The box starts from the value's text, which is "" for an empty SurveyProperty.
                TextBox text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = value == null ? "" : value.ToString() };
                Button ok = new Button { Text = LocalizedStrings.GetString("btnOkTxt"), DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                dialog.Controls.AddRange(new Control[] { text, ok });
                dialog.Text = context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.DisplayName : "";
                // On OK the text is returned as typed, without trimming and without mapping blank
                // text to an empty value; any other result keeps the old value.
                return service.ShowDialog(dialog) == DialogResult.OK ? new SurveyProperty(text.Text) : value;
            }
        }
    }
}
