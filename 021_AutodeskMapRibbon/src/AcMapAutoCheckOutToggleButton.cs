/*
 * Ribbon toggle whose checked state is bound two-way to the AutoCheckOut property of the shared
 * EditSetOptions instance, so clicking it changes that option and changes to the option update the
 * button.
 */
using Autodesk.Windows;
using System.Windows;
using System.Windows.Data;
using Autodesk.Map.Ribbon.BindingLayer;

namespace Autodesk.Map.Ribbon
{
	public class AcMapAutoCheckOutToggleButton : RibbonToggleButton
    {
        public AcMapAutoCheckOutToggleButton()
        {
            Binding isChecked = new Binding();
            isChecked.Source = EditSetOptions.Instance;
            isChecked.Path = new PropertyPath("AutoCheckOut");
            isChecked.Mode = BindingMode.TwoWay;
            this.IsCheckedBinding = isChecked;
        }
    }
}
