// Stand-in for the CAD host's windows (Autodesk.AutoCAD.Windows): the main window and the palette
// window (PaletteSet), a modeless WinForms window with one tab per added control; closing it hides it;
// it floats (dock settings are kept only) and rolling it up minimizes it; and the host's save dialog.
using System;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>The host's main window: the start's hidden UI window, if there is a display.</summary>
    public class Window
    {
        internal Window()
        {
        }

        public IntPtr Handle
        {
            get { return Host.HostStart.MainControl != null ? Host.HostStart.MainControl.Handle : IntPtr.Zero; }
        }
    }

    [Flags]
    public enum PaletteSetStyles
    {
        ShowPropertiesMenu = 1,
        ShowAutoHideButton = 2,
        ShowCloseButton = 4,
        Snappable = 8,
        UsePaletteNameAsTitleForSingle = 16,
        NameEditable = 32,
    }

    /// <summary>Sides a palette set may dock to; the window here always floats.</summary>
    [Flags]
    public enum DockSides
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
    }

    public enum StateEventIndex
    {
        Hide,
        Show,
    }

    public class PaletteSetStateEventArgs : EventArgs
    {
        public PaletteSetStateEventArgs(StateEventIndex newState)
        {
            NewState = newState;
        }

        public StateEventIndex NewState { get; }
    }

    public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

    public class PaletteSetSizeEventArgs : EventArgs
    {
        public PaletteSetSizeEventArgs(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public delegate void PaletteSetSizeEventHandler(object sender, PaletteSetSizeEventArgs e);

    public class PaletteSetHelpEventArgs : EventArgs
    {
    }

    public delegate void PaletteSetHelpEventHandler(object sender, PaletteSetHelpEventArgs e);

    public class PaletteSet : IDisposable
    {
        private readonly Form window = new Form();
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly string name;

        public PaletteSet(string name, Guid toolId)
        {
            this.name = name;
            window.Text = name;
            window.ShowInTaskbar = false;
            window.Controls.Add(tabs);
            window.FormClosing += (sender, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    window.Hide();
                }
            };
            window.HelpButton = true;
            window.HelpRequested += (sender, e) =>
            {
                e.Handled = true;
                if (Help != null)
                    Help(this, new PaletteSetHelpEventArgs());
            };
            window.SizeChanged += delegate
            {
                if (SizeChanged != null)
                    SizeChanged(this, new PaletteSetSizeEventArgs(PaletteSize.Width, PaletteSize.Height));
            };
            window.VisibleChanged += delegate
            {
                if (StateChanged != null)
                    StateChanged(this, new PaletteSetStateEventArgs(window.Visible ? StateEventIndex.Show : StateEventIndex.Hide));
            };
        }

        /// <summary>Raised when the palette set is shown or hidden.</summary>
        public event PaletteSetStateEventHandler StateChanged;

        /// <summary>Raised when the palette set's size changes.</summary>
        public event PaletteSetSizeEventHandler SizeChanged;

        /// <summary>Raised by the help button (or F1).</summary>
        public event PaletteSetHelpEventHandler Help;

        /// <summary>The title of the palette set.</summary>
        public string Name
        {
            get { return window.Text; }
            set { window.Text = value; }
        }

        public IntPtr Handle
        {
            get { return window.Handle; }
        }

        /// <summary>Whether the palette set keeps the focus (kept only).</summary>
        public bool KeepFocus { get; set; }

        /// <summary>The size of the palettes' area.</summary>
        public System.Drawing.Size PaletteSize
        {
            get { return tabs.DisplayRectangle.Size; }
        }

        public PaletteSetStyles Style { get; set; }
        public DockSides DockEnabled { get; set; }
        public DockSides Dock { get; set; }

        public System.Drawing.Size Size
        {
            get { return window.Size; }
            set { window.Size = value; }
        }

        public System.Drawing.Size MinimumSize
        {
            get { return window.MinimumSize; }
            set { window.MinimumSize = value; }
        }

        /// <summary>Rolled up: the window minimized.</summary>
        public bool RolledUp
        {
            get { return window.WindowState == FormWindowState.Minimized; }
            set { window.WindowState = value ? FormWindowState.Minimized : FormWindowState.Normal; }
        }

        public void Add(string name, Control control)
        {
            TabPage page = new TabPage(name);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
            // With one palette and UsePaletteNameAsTitleForSingle, the palette's name is the title.
            window.Text = tabs.TabPages.Count == 1 && (Style & PaletteSetStyles.UsePaletteNameAsTitleForSingle) != 0 ? name : this.name;
        }

        /// <summary>Adds a palette showing a WPF element.</summary>
        public void AddVisual(string name, System.Windows.UIElement element)
        {
            Add(name, new System.Windows.Forms.Integration.ElementHost { Child = element });
        }

        public bool Visible
        {
            get { return window.Visible; }
            set { window.Visible = value; }
        }

        public void Dispose()
        {
            window.Dispose();
        }
    }

    /// <summary>The host's save dialog: a WinForms save dialog with the title, the default name and extension.</summary>
    public class SaveFileDialog
    {
        [Flags]
        public enum SaveFileDialogFlags
        {
            None = 0,
            DoNotWarnIfFileExist = 1,
            NoUrls = 2,
            DefaultIsFolder = 4,
            ForceDefaultFolder = 8,
            NoShellExtensions = 16,
            NoFtpSites = 32,
            AllowAnyExtension = 64,
            DoNotTransferRemoteFiles = 128,
        }

        private readonly System.Windows.Forms.SaveFileDialog dialog;

        public SaveFileDialog(string title, string defaultName, string extension, string dialogName, SaveFileDialogFlags flags)
        {
            dialog = new System.Windows.Forms.SaveFileDialog
            {
                Title = title,
                FileName = defaultName,
                DefaultExt = extension,
                Filter = extension + "|*." + extension,
                OverwritePrompt = (flags & SaveFileDialogFlags.DoNotWarnIfFileExist) == 0,
            };
        }

        public System.Windows.Forms.DialogResult ShowDialog()
        {
            return dialog.ShowDialog();
        }

        public string Filename
        {
            get { return dialog.FileName; }
        }
    }

    /// <summary>The host's resources by name (no images here: none).</summary>
    public static class Module
    {
        public static ModuleResources Resources { get; } = new ModuleResources();
    }

    public sealed class ModuleResources
    {
        internal ModuleResources()
        {
        }

        public object this[string name]
        {
            get { return null; }
        }
    }
}

namespace Autodesk.AutoCAD.Windows.Data
{
    public static class DataBindings
    {
        /// <summary>A binding's "leave the source as it is" value.</summary>
        public static readonly object DoNothing = System.Windows.Data.Binding.DoNothing;
    }
}

namespace Autodesk.AutoCAD.Internal.Reactors
{
    public class WorkspaceEventArgs : EventArgs
    {
        public WorkspaceEventArgs(Autodesk.AutoCAD.Customization.CustomizationSection section)
        {
            CustomizationSection = section;
        }

        public Autodesk.AutoCAD.Customization.CustomizationSection CustomizationSection { get; }
    }

    public delegate void WorkspaceRibbonSaveEventHandler(object sender, WorkspaceEventArgs e);

    /// <summary>The host's customization events (raised by its customization editor, which is not here).</summary>
    public sealed class CuiEventManager
    {
        private static readonly CuiEventManager instance = new CuiEventManager();

        public static CuiEventManager Instance()
        {
            return instance;
        }

        public event WorkspaceRibbonSaveEventHandler WorkspaceRibbonSave;
    }
}
