using System.Resources;

namespace Autodesk.Gis.Map.DataGrid.UI
{
    static class GridUtil
    {
        private static readonly ResourceManager resources = new ResourceManager("Autodesk.Gis.Map.DataGrid.UI.GridResources", typeof(GridUtil).Assembly);

        public static string GetGridResString(string name)
        {
            return resources.GetString(name);
        }
    }

    /// <summary>How rows' features are highlighted in the drawing.</summary>
    enum HighlightType
    {
        OFF,
        RESET,
        ON,
        SELECT,
        SUPERGLOW,
        UNGLOW,
        UNGLOW_SELECTED,
        NOSELECT,
    }

    /// <summary>The drawing entities of a view.</summary>
    interface IDataViewEntity
    {
    }
}
