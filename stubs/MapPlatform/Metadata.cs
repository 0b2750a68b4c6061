// Stand-in for the host's metadata component (Autodesk.Map.Metadata), plain: a viewer listing what
// the current map knows of a feature source, schema, table and layer, and the metadata service with
// its options dialog.
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.Map.Metadata
{
    public class MetadataService
    {
        private MetadataService()
        {
        }

        public static MetadataService Instance { get; } = new MetadataService();

        /// <summary>True while a document is open.</summary>
        public bool Initialize(bool unused)
        {
            return Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument != null;
        }

        public Form CreateMetadataOptionsEditor()
        {
            Form form = new Form { Text = "Metadata Options", Width = 360, Height = 160, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false };
            Button ok = new Button { Text = "OK", Left = 170, Top = 90, DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", Left = 255, Top = 90, DialogResult = DialogResult.Cancel };
            form.Controls.AddRange(new Control[] { ok, cancel });
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return form;
        }
    }

    /// <summary>A two-column grid (item, value) of the selected names' metadata.</summary>
    public class MetadataViewer : UserControl
    {
        private readonly ListView grid = new ListView { View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true };
        private string[] selection = new string[4];

        public MetadataViewer()
        {
            grid.Columns.Add("Item", 250);
            grid.Columns.Add("Value", 520);
            Controls.Add(grid);
        }

        /// <summary>The rows shown, as "item: value".</summary>
        public string[] Rows
        {
            get { return grid.Items.Cast<ListViewItem>().Select(i => i.Text + ": " + i.SubItems[1].Text).ToArray(); }
        }

        public bool InitializeMetadataViewer()
        {
            return MetadataService.Instance.Initialize(false);
        }

        /// <summary>Lists the metadata of each non-null name, read from the drawing.</summary>
        public void SelectData(string featureSource, string schema, string table, string layer)
        {
            selection = new[] { featureSource, schema, table, layer };
            grid.Items.Clear();
            Database database = HostApplicationServices.WorkingDatabase;
            if (featureSource != null)
            {
                DrawingFeatureSource source = database.FeatureSources.FirstOrDefault(s => s.Name == featureSource);
                Row("Feature source " + featureSource, source == null ? "not found" : "provider " + source.Provider + ", connection " + source.Connection);
            }
            if (schema != null && table != null)
            {
                string[] layers = database.Layers.Where(l => l.FeatureClass == schema + ":" + table).Select(l => l.Name).ToArray();
                Row("Table " + schema + ":" + table, layers.Length == 0 ? "not found" : "layers " + string.Join(", ", layers));
            }
            else if (schema != null)
            {
                string[] layers = database.Layers.Where(l => l.FeatureClass.StartsWith(schema + ":", StringComparison.Ordinal)).Select(l => l.Name).ToArray();
                Row("Schema " + schema, layers.Length == 0 ? "not found" : "layers " + string.Join(", ", layers));
            }
            if (layer != null)
            {
                DrawingLayer found = database.Layers.FirstOrDefault(l => l.Name == layer);
                Row("Layer " + layer, found == null ? "not found" : "feature source " + found.FeatureSource + ", class " + found.FeatureClass);
            }
        }

        private void Row(string item, string value)
        {
            grid.Items.Add(new ListViewItem(new[] { item, value }));
        }

        /// <summary>Refills the rows when the palette is shown.</summary>
        public void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e)
        {
            if (e.NewState == StateEventIndex.Show)
                SelectData(selection[0], selection[1], selection[2], selection[3]);
        }
    }
}
