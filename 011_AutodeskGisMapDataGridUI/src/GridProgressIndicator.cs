using Autodesk.Gis.Map.UI;

namespace Autodesk.Gis.Map.DataGrid.UI
{
    /// <summary>The progress dialog of the data grid's long operations.</summary>
    class GridProgressIndicator : ProgressIndicator
    {
    }
}
