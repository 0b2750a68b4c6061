/*
 * Adds nothing to CommandDrivenValueToBooleanConverter; it behaves exactly like its base class.
 */
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.Map.Ribbon
{
	public class SystemVariableToggleButtonConverter : CommandDrivenValueToBooleanConverter
	{
	}
}
