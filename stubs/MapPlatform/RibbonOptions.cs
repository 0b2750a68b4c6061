// Stand-in for the host ribbon wrapper's option listeners (AcMapRibbonWrapper): the plot
// transparency option and the edit-set options, kept in the user profile (section "Ribbon"), each
// telling its listeners when it changes; and the task pane (shown or hidden; its display manager
// selection, none here, so no geometry flag is set).
using System;
using Autodesk.AutoCAD.ApplicationServices;

namespace AcMapRibbonWrapper
{
    internal static class RibbonProfile
    {
        internal static event Action<string> Changed;

        private static IConfigurationSection Section
        {
            get
            {
                IConfigurationSection profile = Application.UserConfigurationManager.OpenCurrentProfile();
                return profile.OpenSubsection("Ribbon") ?? profile.CreateSubsection("Ribbon");
            }
        }

        internal static bool Get(string name, bool defaultValue)
        {
            return (bool)Section.ReadProperty(name, defaultValue);
        }

        internal static void Set(string name, bool value)
        {
            if (Get(name, !value) == value)
                return;
            Section.WriteProperty(name, value);
            if (Changed != null)
                Changed(name);
        }
    }

    public class PlotTransparencyEventListener
    {
        public delegate void PlotTransparencyOptionChangedHandler(bool enabled);

        public event PlotTransparencyOptionChangedHandler OnPlotTransparencyOptionChanged;

        public PlotTransparencyEventListener()
        {
            RibbonProfile.Changed += name =>
            {
                if (name == "PlotTransparency" && OnPlotTransparencyOptionChanged != null)
                    OnPlotTransparencyOptionChanged(GetPlotTransparency());
            };
        }

        public bool GetPlotTransparency()
        {
            return RibbonProfile.Get("PlotTransparency", false);
        }

        public void SetPlotTransparency(bool enabled)
        {
            RibbonProfile.Set("PlotTransparency", enabled);
        }
    }

    /// <summary>The edit-set options: check out edited features, ignore the rules, update edits (and whether that may be changed).</summary>
    public class EditSetEventListener
    {
        public delegate void EditSetOptionChangedHandler(string option);

        public event EditSetOptionChangedHandler OnEditSetOptionChanged;

        public EditSetEventListener()
        {
            RibbonProfile.Changed += name =>
            {
                if (OnEditSetOptionChanged != null && (name == "AutoCheckOut" || name == "IgnoreRules" || name == "AutoUpdateEdits" || name == "AutoUpdateEditsEnable"))
                    OnEditSetOptionChanged(name);
            };
        }

        public bool GetAutoCheckOut() { return RibbonProfile.Get("AutoCheckOut", true); }
        public void SetAutoCheckOut(bool value) { RibbonProfile.Set("AutoCheckOut", value); }
        public bool GetIgnoreRules() { return RibbonProfile.Get("IgnoreRules", false); }
        public void SetIgnoreRules(bool value) { RibbonProfile.Set("IgnoreRules", value); }
        public bool GetAutoUpdateEdits() { return RibbonProfile.Get("AutoUpdateEdits", false); }
        public void SetAutoUpdateEdits(bool value) { RibbonProfile.Set("AutoUpdateEdits", value); }
        public bool GetAutoUpdateEditsEnable() { return RibbonProfile.Get("AutoUpdateEditsEnable", true); }
        public void SetAutoUpdateEditsEnable(bool value) { RibbonProfile.Set("AutoUpdateEditsEnable", value); }
    }

    public class TaskPaneManager
    {
        public delegate void VisibilityChangedHandler(bool visible);

        public delegate void DisplayManagerSelectionChangedDelegate();

        private static readonly TaskPaneManager instance = new TaskPaneManager();
        private bool visible = true;

        public static TaskPaneManager Instance()
        {
            return instance;
        }

        public event VisibilityChangedHandler OnVisibilityChange;

        /// <summary>Raised when the display manager's selection changes (no display manager here).</summary>
        public event DisplayManagerSelectionChangedDelegate OnDisplayManagerSelectionChanged;

        public void Show()
        {
            SetVisible(true);
        }

        public void Hide()
        {
            SetVisible(false);
        }

        private void SetVisible(bool value)
        {
            if (visible == value)
                return;
            visible = value;
            if (OnVisibilityChange != null)
                OnVisibilityChange(value);
        }

        public bool DisplayManagerSelectionIsPointLayer { get { return false; } }
        public bool DisplayManagerSelectionIsMultipointLayer { get { return false; } }
        public bool DisplayManagerSelectionIsLineLayer { get { return false; } }
        public bool DisplayManagerSelectionIsMultilineLayer { get { return false; } }
        public bool DisplayManagerSelectionIsPolygonLayer { get { return false; } }
        public bool DisplayManagerSelectionIsMultipolygonLayer { get { return false; } }
    }
}
