namespace Autodesk.Gis.Map.Survey.UI.Utils
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Reflection;
    using Autodesk.Gis.Map.Survey.Resources;

    /// <summary>
    /// One value of a survey object as shown in a property grid row; a null Value is an empty
    /// field.
    /// </summary>
    public class SurveyProperty
    {
        public SurveyProperty(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public override string ToString()
        {
            return Value == null ? "" : Convert.ToString(Value, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Base of the survey property sheets: this[key] reads and writes the survey object's member
    /// of the same name, and nested objects are wrapped in their own sheets.
    /// </summary>
    public abstract class SurveyBaseExp
    {
        /// <summary>
        /// The wrapped survey object; not a row of the sheet.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public abstract object SurveyObject { get; }

        private PropertyInfo Member(string key)
        {
            PropertyInfo member = SurveyObject.GetType().GetProperty(key);
            if (member == null)
            {
                throw new MissingMemberException(SurveyObject.GetType().Name, key);
            }
            return member;
        }

        /// <summary>
        /// A member the survey object reports as null (IsNull) reads as an empty value, and an
        /// empty value written clears the member (SetNull).
        /// </summary>
        public SurveyProperty this[string key]
        {
            get
            {
                MethodInfo isNull = SurveyObject.GetType().GetMethod("IsNull", new Type[] { typeof(string) });
                if (isNull != null && (bool)isNull.Invoke(SurveyObject, new object[] { key }))
                {
                    return new SurveyProperty(null);
                }
                return new SurveyProperty(Member(key).GetValue(SurveyObject, null));
            }
            set
            {
                PropertyInfo member = Member(key);
                MethodInfo setNull = SurveyObject.GetType().GetMethod("SetNull", new Type[] { typeof(string) });
                if ((value == null || value.Value == null) && setNull != null)
                {
                    setNull.Invoke(SurveyObject, new object[] { key });
                    return;
                }
                object newValue = value == null ? null : value.Value;
                if (newValue != null && !member.PropertyType.IsInstanceOfType(newValue))
                {
                    newValue = Convert.ChangeType(newValue, member.PropertyType, CultureInfo.CurrentCulture);
                }
                member.SetValue(SurveyObject, newValue, null);
            }
        }

        /// <summary>
        /// Refuses an empty key field (name, identifier, note).
        /// </summary>
        protected void CheckKeyValue(SurveyProperty value)
        {
            if (value == null || value.ToString().Trim().Length == 0)
            {
                throw new ArgumentException(LocalizedStrings.GetString("dlKeyValueEmpty"));
            }
        }

        /// <summary>
        /// Refuses a value that does not convert to the given type; an empty value is allowed.
        /// </summary>
        protected void CheckValueForType(SurveyProperty value, Type type)
        {
            if (value == null || value.Value == null)
            {
                return;
            }
            try
            {
                Convert.ChangeType(value.Value, type, CultureInfo.CurrentCulture);
            }
            catch (Exception e)
            {
                if (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                    throw new ArgumentException(string.Format(LocalizedStrings.GetString("dlValueWrongType"), value, type.Name), e);
                }
                throw;
            }
        }

        /// <summary>
        /// The survey object's member "key" wrapped in a sheet of the given type (constructed with
        /// the member's value); for an array type, each element is wrapped. Null when the member is
        /// null.
        /// </summary>
        protected object GetCurstomValue(Type type, string key)
        {
            object value = Member(key).GetValue(SurveyObject, null);
            if (value == null)
            {
                return null;
            }
            if (!type.IsArray)
            {
                return Activator.CreateInstance(type, value);
            }
            ArrayList items = new ArrayList();
            foreach (object item in (IEnumerable)value)
            {
                items.Add(Activator.CreateInstance(type.GetElementType(), item));
            }
            return items.ToArray(type.GetElementType());
        }
    }
}
