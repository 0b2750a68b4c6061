// Stand-in for the CAD host's windows (Autodesk.AutoCAD.Windows): the main window and the palette
// window (PaletteSet), a modeless WinForms window with one tab per added control; closing it hides it.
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

    public class PaletteSet
    {
        private readonly Form window = new Form();
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };

        public PaletteSet(string name, Guid toolId)
        {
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
        }

        public void Add(string name, Control control)
        {
            TabPage page = new TabPage(name);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
        }

        public bool Visible
        {
            get { return window.Visible; }
            set { window.Visible = value; }
        }
    }
}
