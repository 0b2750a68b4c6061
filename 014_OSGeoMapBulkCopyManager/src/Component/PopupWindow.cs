/*
 * A borderless, topmost list window that the caller positions. Setting Values fills the list and
 * sizes the window to it. A mouse click raises SelectedValueChanged only while an item is
 * selected, and SelectedValue then reads that item as text. Show(bool) decides whether showing the
 * window takes focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OSGeo.Map.BulkCopyManager.Component
{
    /// <summary>A borderless drop-down list of names shown under a node; a click picks one.</summary>
    public class PopupWindow : Form
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private bool activate;

        public PopupWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Size = new Size(200, 120);
            Controls.Add(list);
            list.MouseClick += delegate
            {
                if (list.SelectedItem != null && SelectedValueChanged != null)
                    SelectedValueChanged(this, EventArgs.Empty);
            };
        }

        public event EventHandler SelectedValueChanged;

        public string[] Values
        {
            get
            {
                string[] values = new string[list.Items.Count];
                list.Items.CopyTo(values, 0);
                return values;
            }
            set
            {
                list.Items.Clear();
                list.Items.AddRange(value);
                // The height fits between one and eight rows, plus 4 pixels. Three values give
                // three rows; twenty values give eight rows and the rest scroll; an empty array
                // still gives one row.
                Height = Math.Min(8, Math.Max(1, value.Length)) * list.ItemHeight + 4;
            }
        }

        public string SelectedValue
        {
            get { return list.SelectedItem as string ?? ""; }
        }

        protected override bool ShowWithoutActivation
        {
            get { return !activate; }
        }

        public void Show(bool activate)
        {
            // Set before Show, because the ShowWithoutActivation override reads this flag.
            this.activate = activate;
            Show();
        }
    }
}
