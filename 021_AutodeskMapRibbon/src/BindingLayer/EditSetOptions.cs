/*
 * Exposes four boolean edit-set options as dependency properties of a single shared instance, so
 * ribbon controls can bind to them. The static constructor first creates the instance, which
 * creates an EditSetEventListener and subscribes to it. It then registers each property with the
 * listener's current value as its default, and with a callback that writes each new value back to
 * the listener. When the listener reports a change, all four properties are read again.
 */
using System;
using System.Windows;
using AcMapRibbonWrapper;

namespace Autodesk.Map.Ribbon.BindingLayer
{
    /// <summary>
    /// The edit-set options as a binding source for the ribbon's toggles (as PlotTransparency):
    /// each property follows its option and pushes its changes to it.
    /// </summary>
    public class EditSetOptions : DependencyObject
    {
        public static DependencyProperty AutoCheckOutProperty;
        public static DependencyProperty IsIgnoreRulesProperty;
        public static DependencyProperty AutoUpdateEditsProperty;
        public static DependencyProperty AutoUpdateEditsEnableProperty;
        /// <summary>
        /// The listener that reads and writes the options; every property callback reaches it
        /// through Instance.
        /// </summary>
        private readonly EditSetEventListener m_Option;
        private static EditSetOptions _instance;

        public static EditSetOptions Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new EditSetOptions();
                return _instance;
            }
        }

        static EditSetOptions()
        {
            // Instance is created here, before any property is registered, and its constructor
            // touches none of them, so the defaults are the listener's values at this moment.
            EditSetEventListener option = Instance.m_Option;
            // The callback runs only when the value actually changes, and pushes the new value to
            // the listener. For example, setting AutoCheckOut to true while it is false calls
            // SetAutoCheckOut(true).
            AutoCheckOutProperty = DependencyProperty.Register("AutoCheckOut", typeof(Boolean), typeof(EditSetOptions), new PropertyMetadata(option.GetAutoCheckOut(), (d, e) => Instance.m_Option.SetAutoCheckOut((bool)e.NewValue)));
            IsIgnoreRulesProperty = DependencyProperty.Register("IsIgnoreRules", typeof(Boolean), typeof(EditSetOptions), new PropertyMetadata(option.GetIgnoreRules(), (d, e) => Instance.m_Option.SetIgnoreRules((bool)e.NewValue)));
            AutoUpdateEditsProperty = DependencyProperty.Register("AutoUpdateEdits", typeof(Boolean), typeof(EditSetOptions), new PropertyMetadata(option.GetAutoUpdateEdits(), (d, e) => Instance.m_Option.SetAutoUpdateEdits((bool)e.NewValue)));
            AutoUpdateEditsEnableProperty = DependencyProperty.Register("AutoUpdateEditsEnable", typeof(Boolean), typeof(EditSetOptions), new PropertyMetadata(option.GetAutoUpdateEditsEnable(), (d, e) => Instance.m_Option.SetAutoUpdateEditsEnable((bool)e.NewValue)));
        }

        private EditSetOptions()
        {
            m_Option = new EditSetEventListener();
            // Subscribed once for the whole process, because this constructor is private and runs
            // only through Instance.
            m_Option.OnEditSetOptionChanged += OnEditSetOptionChanged;
        }

        public bool AutoCheckOut
        {
            get { return (bool)GetValue(AutoCheckOutProperty); }
            set { SetValue(AutoCheckOutProperty, value); }
        }

        public bool IsIgnoreRules
        {
            get { return (bool)GetValue(IsIgnoreRulesProperty); }
            set { SetValue(IsIgnoreRulesProperty, value); }
        }

        public bool AutoUpdateEdits
        {
            get { return (bool)GetValue(AutoUpdateEditsProperty); }
            set { SetValue(AutoUpdateEditsProperty, value); }
        }

        public bool AutoUpdateEditsEnable
        {
            get { return (bool)GetValue(AutoUpdateEditsEnableProperty); }
            set { SetValue(AutoUpdateEditsEnableProperty, value); }
        }

        private void OnEditSetOptionChanged(string option)
        {
            // The option name is ignored and all four are read again. A value equal to the current
            // one raises no callback; a different one calls back into the listener with the value
            // it just reported.
            AutoCheckOut = m_Option.GetAutoCheckOut();
            IsIgnoreRules = m_Option.GetIgnoreRules();
            AutoUpdateEdits = m_Option.GetAutoUpdateEdits();
            AutoUpdateEditsEnable = m_Option.GetAutoUpdateEditsEnable();
        }
    }
}
