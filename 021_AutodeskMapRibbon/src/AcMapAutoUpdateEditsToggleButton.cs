/*
 * Ribbon toggle bound two-way to the shared EditSetOptions instance: AutoUpdateEdits drives its
 * checked state, and AutoUpdateEditsEnable drives whether it can be clicked.
 */
using Autodesk.Windows;
using System.Windows;
using Autodesk.Map.Ribbon.BindingLayer;
using System.Windows.Data;


namespace Autodesk.Map.Ribbon
{
	public class AcMapAutoUpdateEditsToggleButton : RibbonToggleButton
    {
        public AcMapAutoUpdateEditsToggleButton()
        {
            Binding isChecked = new Binding();
            isChecked.Source = EditSetOptions.Instance;
            isChecked.Path = new PropertyPath("AutoUpdateEdits");
            isChecked.Mode = BindingMode.TwoWay;
            this.IsCheckedBinding = isChecked;

            // A second Binding object is needed because each Binding carries one source path for
            // one target property.
            Binding isEnabled = new Binding();
            isEnabled.Source = EditSetOptions.Instance;
            isEnabled.Path = new PropertyPath("AutoUpdateEditsEnable");
            isEnabled.Mode = BindingMode.TwoWay;
            this.IsEnabledBinding = isEnabled;

        }
    }
}
