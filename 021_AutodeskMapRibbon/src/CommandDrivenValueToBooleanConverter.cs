/*
 * Binding converter for ribbon toggles backed by a numeric system variable. Forward conversion
 * treats any nonzero Int16 as checked. Back conversion does not return a value. It runs OnMacro or
 * OffMacro as a command in the active document, so the variable changes through the command and
 * the binding then reads the new value.
 */
using System;
using System.Windows.Data;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.Map.Ribbon
{
	public class CommandDrivenValueToBooleanConverter : IValueConverter
	{
		public string OnMacro
		{
			get;
			set;
		}

		public string OffMacro
		{
			get;
			set;
		}

		protected virtual bool IsChecked(Object value)
		{
			// The unboxing cast requires the boxed value to be exactly Int16; any other type
			// throws InvalidCastException. Subclasses can override this to read the value another
			// way.
			Int16 val = (Int16)value;
			return val != 0;
		}

		public Object Convert(Object value, System.Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			return IsChecked(value);
		}

		public Object ConvertBack(Object value, System.Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			Boolean val = (Boolean)value;
			if (val && (false == String.IsNullOrEmpty(OnMacro)))
			{
				// Two character-3 (Ctrl+C) characters come first, the usual AutoCAD macro prefix
				// for cancelling any running command. When turning on with an empty OnMacro,
				// neither branch runs and nothing is sent.
				Application.DocumentManager.MdiActiveDocument.SendStringToExecute(string.Format("{0}{1}{2}", System.Convert.ToChar(3), System.Convert.ToChar(3), OnMacro), true, false, false);
			}
			else if (false == val && (false == String.IsNullOrEmpty(OffMacro)))
			{
				Application.DocumentManager.MdiActiveDocument.SendStringToExecute(string.Format("{0}{1}{2}", System.Convert.ToChar(3), System.Convert.ToChar(3), OffMacro), true, false, false);
			}
			// Returning DoNothing instead of a value keeps the binding from writing the bool back
			// into the source itself.
			return DataBindings.DoNothing;
		}
	}
}
