/*
 * Opens a drawing and shows a window where a data view is picked from a combo tree, its rows are
 * listed, and list selection is copied into the view. All handlers share the view variable, which
 * is replaced each time the picker closes. The filling flag stops list changes made by code from
 * feeding back into the view's selection. Zoom and the pick box act only on layer views, and
 * column sorting only on table views. When the window closes, the last view's name, row count,
 * selection and active row are printed and the view is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map;
using Autodesk.Gis.Map.DataGrid.UI;

namespace Examples
{
    /// <summary>
    /// datagrid &lt;drawing.xml&gt;: a data table window over the drawing as the host's palette would
    /// drive the data views of 011: the picker strip, Zoom, Pick (feature ids into the pickfirst) and
    /// the rows of the picked layer or table.
    /// </summary>
    public static class DataGridExample
    {
        /// <summary>
        /// Marked unsafe because GetFeatureByIndex returns a pointer that fill dereferences with
        /// -&gt;.
        /// </summary>
        public static unsafe int Run(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Examples.exe datagrid <drawing.xml>");
                return 2;
            }
            HostApplicationServices.WorkingDatabase = Database.Read(args[0]);
            Document document = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            DataView view = null;
            using (DocumentStorage storage = new DocumentStorage(document))
            using (Form form = new Form { Text = "Data Table", Width = 560, Height = 360 })
            {
                ListView list = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = true, HideSelection = false, Dock = DockStyle.Fill };
                DataViewComboBoxTreeStrip picker = new DataViewComboBoxTreeStrip { Size = new Size(240, 22) };
                // Pins the combo tree's minimum size to the strip's size of 240 by 22.
                picker.ComboTree.MinimumSize = picker.Size;
                Button zoom = new Button { Text = "Zoom", Dock = DockStyle.Left };
                TextBox pick = new TextBox { Dock = DockStyle.Fill };
                Panel tools = new Panel { Dock = DockStyle.Top, Height = 24 };
                // The Fill control is added first because WinForms docks from the last-added
                // control inward. This puts Zoom at the far left, the label next to it, and the
                // text box in the rest.
                tools.Controls.Add(pick);
                tools.Controls.Add(new Label { Text = "Pick (feature ids, Enter):", Dock = DockStyle.Left, Width = 150, TextAlign = ContentAlignment.MiddleRight });
                tools.Controls.Add(zoom);
                // The same rule stacks the tool strip on top and the tool panel under it, and the
                // list fills what is left.
                form.Controls.Add(list);
                form.Controls.Add(tools);
                form.Controls.Add(new ToolStrip(picker) { Dock = DockStyle.Top });
                // True while code rebuilds or reselects list items, so SelectedIndexChanged
                // ignores those changes.
                bool filling = false;
                // Sort state for table views: clicking the same column again flips the direction,
                // and clicking a new column starts ascending.
                string sortColumn = null;
                bool ascending = true;

                // Marks list item i as selected when the view has row i selected. This holds
                // because fill adds the items in view index order.
                Action showSelection = () =>
                {
                    filling = true;
                    foreach (ListViewItem item in list.Items)
                        item.Selected = view.SelectedRows.Contains(item.Index);
                    filling = false;
                };
                Action fill = () =>
                {
                    filling = true;
                    list.Clear();
                    // Reads each feature's value dictionary by index from 0 to GetCount()-1. The
                    // columns are the union of all keys in first-seen order, so a row that lacks a
                    // key shows an empty cell.
                    List<Dictionary<string, object>> rows = Enumerable.Range(0, view.GetCount()).Select(i => view.GetFeatureByIndex(i)->Feature.Values).ToList();
                    List<string> columns = rows.SelectMany(r => r.Keys).Distinct().ToList();
                    foreach (string column in columns)
                        list.Columns.Add(column, 90);
                    foreach (Dictionary<string, object> row in rows)
                        list.Items.Add(new ListViewItem(columns.Select(c => row.ContainsKey(c) ? Convert.ToString(row[c], CultureInfo.InvariantCulture) : "").ToArray()));
                    filling = false;
                    // Restores the view's selection on the rebuilt list, since Clear removed every
                    // item.
                    showSelection();
                };
                picker.DropDownClosed += delegate
                {
                    QualifiedDataName name = picker.SelectedItem;
                    // The previous view is disposed before it is replaced.
                    if (view != null)
                        view.Dispose();
                    // Layer names get a layer view and table names a table view. Anything else,
                    // including no selection, leaves view null.
                    view = name is LayerDataName ? new DataViewLayer(storage, name)
                        : name is DataTableDataName ? (DataView)new DataViewTable(storage, (DataTableDataName)name) : null;
                    // With sortColumn null, the first header click on the new view always sorts
                    // ascending.
                    sortColumn = null;
                    if (view == null)
                    {
                        list.Clear();
                        return;
                    }
                    // Requeries before the first fill. A refresh or reload later requeries and
                    // rebuilds the list in the same way.
                    view.Requery();
                    view.SelectionChanged += delegate { showSelection(); };
                    view.RefreshNeeded += delegate { view.Requery(); fill(); };
                    view.ReloadNeeded += delegate { view.Requery(); fill(); };
                    fill();
                };
                list.SelectedIndexChanged += delegate
                {
                    if (filling || view == null)
                        return;
                    List<int> selected = list.SelectedIndices.Cast<int>().ToList();
                    // Pushes the list selection into the view. The active row is the first
                    // selected index, or -1 when nothing is selected.
                    view.SelectSet(selected);
                    view.SelectActive(selected.Count > 0 ? selected[0] : -1);
                };
                zoom.Click += delegate
                {
                    if (view is DataViewLayer)
                        ((DataViewLayer)view).ZoomToSelectedRows();
                };
                pick.KeyDown += (sender, e) =>
                {
                    if (e.KeyCode != Keys.Enter || !(view is DataViewLayer))
                        return;
                    string layer = ((DataViewLayer)view).Layer;
                    string[] ids = pick.Text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Every id must parse as an invariant integer before any is used. For example,
                    // "12, 7 x" splits into 12, 7, x and reports 'x', and nothing is selected.
                    string notNumber = ids.FirstOrDefault(id => !long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out _));
                    if (notNumber != null)
                    {
                        Console.WriteLine("Pick: '" + notNumber + "' is not a number.");
                        return;
                    }
                    // Maps each id to the entity with that id on the view's layer and sets the
                    // whole array as the pickfirst selection.
                    document.Editor.SetImpliedSelection(ids.Select(id => storage.Map.GetEntity(layer, long.Parse(id, CultureInfo.InvariantCulture))).ToArray());
                };
                list.ColumnClick += (sender, e) =>
                {
                    if (!(view is DataViewTable))
                        return;
                    string column = list.Columns[e.Column].Text;
                    // First click on column A: A differs from null, so the sort is ascending. A
                    // second click on A flips it to descending. A click on B sorts ascending
                    // again.
                    ascending = column != sortColumn || !ascending;
                    sortColumn = column;
                    ((DataViewTable)view).SortBy(column, ascending);
                    fill();
                };
                Program.ShowWithCloseButton(form);
                // view is null when nothing was picked or the picked name was neither a layer nor
                // a table.
                if (view == null)
                {
                    Console.WriteLine("Nothing picked.");
                    return 0;
                }
                Console.WriteLine(view.VisibleName + ": " + view.GetCount() + " rows; selected [" + string.Join(" ", view.SelectedRows) + "]; active row " + view.ActiveRow);
                view.Dispose();
            }
            return 0;
        }
    }
}
