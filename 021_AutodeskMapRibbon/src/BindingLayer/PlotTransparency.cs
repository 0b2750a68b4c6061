/*
 * Singleton dependency object that connects a WPF-bindable bool to the native plot transparency
 * option through a PlotTransparencyEventListener. Changes from the listener are written into the
 * dependency property. Changes made through the property, such as by a bound toggle, are sent back
 * to the listener.
 */
using System;
using System.Windows;
using AcMapRibbonWrapper;

namespace Autodesk.Map.Ribbon.BindingLayer
{
    public class PlotTransparency : DependencyObject
    {
        public static DependencyProperty PlotTransparencyProperty;
        private PlotTransparencyEventListener m_Option;
        public static PlotTransparency _instance = null;

        public static PlotTransparency Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlotTransparency();
                }
                return _instance;
            }
        }

        static PlotTransparency()
        {
            // Instance is created here, before registration, so the property's default value is
            // the listener's current setting; the instance constructor does not touch
            // PlotTransparencyProperty, so creating it this early is possible.
            PlotTransparencyProperty = DependencyProperty.Register("PlotTransparency", typeof(Boolean), typeof(PlotTransparency), new PropertyMetadata(Instance.m_Option.GetPlotTransparency(), OnPlotTransparencyPropertyChanged));
        }

        private PlotTransparency()
        {
            m_Option = new PlotTransparencyEventListener();
            m_Option.OnPlotTransparencyOptionChanged += new PlotTransparencyEventListener.PlotTransparencyOptionChangedHandler(OnPlotTransparencyOptionChanged);
        }

        public bool IsPlotTransparency
        {
            get { return (bool)GetValue(PlotTransparencyProperty); }
            set { SetValue(PlotTransparencyProperty, value); }
        }

        private void OnPlotTransparencyOptionChanged(bool bEnabled)
        {
            // Setting the property runs OnPlotTransparencyPropertyChanged only when the value
            // actually differs, so a listener report that matches the current value is not sent
            // back.
            IsPlotTransparency = bEnabled;
        }

        private static void OnPlotTransparencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Always goes through Instance, not d, because the singleton owns the only listener.
            Instance.m_Option.SetPlotTransparency((bool)e.NewValue);
        }
    }
}
