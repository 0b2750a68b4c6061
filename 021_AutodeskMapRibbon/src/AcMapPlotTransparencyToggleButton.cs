/*
 * Ribbon toggle whose checked state is bound two-way to the "PlotTransparency" property of the
 * PlotTransparency singleton, which passes the value to and from its native option listener.
 */
using Autodesk.Windows;
using System.Windows;
using System.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.Ribbon.BindingLayer;

namespace Autodesk.Map.Ribbon
{
    public class AcMapPlotTransparencyToggleButton : RibbonToggleButton
    {
        public AcMapPlotTransparencyToggleButton()
        {
            Binding isChecked = new Binding();
            isChecked.Source = PlotTransparency.Instance;
            isChecked.Path = new PropertyPath("PlotTransparency");
            isChecked.Mode = BindingMode.TwoWay;

            this.IsCheckedBinding = isChecked;
        }
    }
}
