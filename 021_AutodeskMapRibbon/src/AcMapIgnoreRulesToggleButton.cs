/*
 * Ribbon toggle whose checked state is bound two-way to the IsIgnoreRules property of the shared
 * EditSetOptions instance, so the button and the option stay in step.
 */
using Autodesk.Windows;
using System.Windows;
using System.Windows.Data;
using Autodesk.Map.Ribbon.BindingLayer;

namespace Autodesk.Map.Ribbon
{
	public class AcMapIgnoreRulesToggleButton : RibbonToggleButton
    {
		public AcMapIgnoreRulesToggleButton()
        {
			Binding isChecked = new Binding();
			isChecked.Source = EditSetOptions.Instance;
			isChecked.Path = new PropertyPath("IsIgnoreRules");
			isChecked.Mode = BindingMode.TwoWay;
			this.IsCheckedBinding = isChecked;
        }
    }
}
