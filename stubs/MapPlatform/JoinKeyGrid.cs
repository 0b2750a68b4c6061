// Stand-in for the GIS platform's key-pair grid of the join dialog
// (Autodesk.Gis.GeoSpatialPlatform.UI): rows of two combo boxes, a primary property (each primary
// class's properties, under its key) and a secondary property (identity properties marked with
// KeyImage); item 0 of each is empty. Filling the last row adds a row; every change of a choice
// raises AttributeSelectionChanged. Pairs are string[] { primary, secondary }.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OSGeo.FDO.Schema;

namespace Autodesk.Gis.GeoSpatialPlatform.UI
{
    /// <summary>Classes by key; the key "" is the primary class, others name the join that brings a class in.</summary>
    public class ClassDefinitionDictionary : Dictionary<string, ClassDefinition>
    {
    }

    public class ComboBoxGridRow
    {
        internal ComboBoxGridRow()
        {
        }

        public ComboBox ComboBoxPrimary { get; } = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public ComboBox ComboBoxSecondary { get; } = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DrawMode = DrawMode.OwnerDrawFixed };
    }

    public class ComboBoxGrid : UserControl
    {
        public class RowCountChangedArgs : EventArgs
        {
            public int newRowNumber;
            public int oldRowNumber;
        }

        private const int rowHeight = 24;
        protected readonly List<ComboBoxGridRow> rows = new List<ComboBoxGridRow>();

        public event EventHandler RowCountChanged;

        public int RowCount
        {
            get { return rows.Count; }
            set
            {
                int old = rows.Count;
                while (rows.Count < value)
                {
                    ComboBoxGridRow row = new ComboBoxGridRow();
                    rows.Add(row);
                    Controls.Add(row.ComboBoxPrimary);
                    Controls.Add(row.ComboBoxSecondary);
                    RowAdded(row);
                }
                while (rows.Count > value)
                {
                    Controls.Remove(rows[rows.Count - 1].ComboBoxPrimary);
                    Controls.Remove(rows[rows.Count - 1].ComboBoxSecondary);
                    rows.RemoveAt(rows.Count - 1);
                }
                Height = rows.Count * rowHeight;
                PerformLayout();
                if (old != rows.Count && RowCountChanged != null)
                    RowCountChanged(this, new RowCountChangedArgs { newRowNumber = rows.Count, oldRowNumber = old });
            }
        }

        public ComboBoxGridRow GetRow(int index)
        {
            return rows[index];
        }

        protected virtual void RowAdded(ComboBoxGridRow row)
        {
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int half = Width / 2;
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].ComboBoxPrimary.SetBounds(0, i * rowHeight, half - 2, rowHeight);
                rows[i].ComboBoxSecondary.SetBounds(half, i * rowHeight, Width - half, rowHeight);
            }
        }
    }

    public class JoinSecondaryKeyComboBoxGrid : ComboBoxGrid
    {
        private ArrayList pairs = new ArrayList();
        private bool filling;

        public Image KeyImage { get; set; }
        public ClassDefinitionDictionary PrimaryClasses { get; set; }
        public ClassDefinition SecondaryClass { get; set; }

        public event EventHandler AttributeSelectionChanged;

        /// <summary>The complete rows' pairs; set: the pairs Reset shows.</summary>
        public ArrayList SelectedAttributesPairs
        {
            get
            {
                if (filling || rows.Count == 0)
                    return pairs;
                return new ArrayList(rows.Where(r => r.ComboBoxPrimary.SelectedIndex > 0 && r.ComboBoxSecondary.SelectedIndex > 0)
                    .Select(r => new[] { (string)r.ComboBoxPrimary.SelectedItem, (string)r.ComboBoxSecondary.SelectedItem }).ToArray());
            }
            set { pairs = value ?? new ArrayList(); }
        }

        private IEnumerable<string> PrimaryItems()
        {
            return (PrimaryClasses ?? new ClassDefinitionDictionary()).SelectMany(c => c.Value.Properties.OfType<DataPropertyDefinition>()
                .Select(p => c.Key.Length == 0 ? p.Name : c.Key + "." + p.Name));
        }

        private IEnumerable<string> SecondaryItems()
        {
            return SecondaryClass != null ? SecondaryClass.Properties.OfType<DataPropertyDefinition>().Select(p => p.Name) : Enumerable.Empty<string>();
        }

        /// <summary>Fills the rows from the classes and shows the pairs, with one empty row after them.</summary>
        public void Reset()
        {
            filling = true;
            ArrayList shown = pairs;
            RowCount = Math.Max(RowCount, shown.Count + 1);
            for (int i = 0; i < rows.Count; i++)
            {
                Fill(rows[i].ComboBoxPrimary, PrimaryItems(), i < shown.Count ? ((string[])shown[i])[0] : null);
                Fill(rows[i].ComboBoxSecondary, SecondaryItems(), i < shown.Count ? ((string[])shown[i])[1] : null);
            }
            filling = false;
        }

        private static void Fill(ComboBox box, IEnumerable<string> items, string selected)
        {
            box.Items.Clear();
            box.Items.Add("");
            box.Items.AddRange(items.Cast<object>().ToArray());
            box.SelectedIndex = Math.Max(0, box.Items.IndexOf(selected ?? ""));
        }

        protected override void RowAdded(ComboBoxGridRow row)
        {
            if (!filling)
            {
                Fill(row.ComboBoxPrimary, PrimaryItems(), null);
                Fill(row.ComboBoxSecondary, SecondaryItems(), null);
            }
            row.ComboBoxPrimary.SelectedIndexChanged += SelectionChanged;
            row.ComboBoxSecondary.SelectedIndexChanged += SelectionChanged;
            row.ComboBoxSecondary.DrawItem += (sender, e) =>
            {
                e.DrawBackground();
                if (e.Index < 0)
                    return;
                string name = (string)row.ComboBoxSecondary.Items[e.Index];
                bool identity = SecondaryClass != null && SecondaryClass.IdentityProperties.Any(p => p.Name == name);
                if (identity && KeyImage != null)
                    e.Graphics.DrawImage(KeyImage, e.Bounds.Left, e.Bounds.Top, e.Bounds.Height, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, name, e.Font, new Point(e.Bounds.Left + e.Bounds.Height + 2, e.Bounds.Top), e.ForeColor);
            };
        }

        private void SelectionChanged(object sender, EventArgs e)
        {
            if (filling)
                return;
            ComboBoxGridRow last = rows[rows.Count - 1];
            if (last.ComboBoxPrimary.SelectedIndex > 0 && last.ComboBoxSecondary.SelectedIndex > 0)
                RowCount = rows.Count + 1;
            if (AttributeSelectionChanged != null)
                AttributeSelectionChanged(this, EventArgs.Empty);
        }
    }
}
