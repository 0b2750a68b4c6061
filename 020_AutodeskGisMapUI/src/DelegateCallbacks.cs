using System.Windows.Forms;
using Autodesk.Gis.Map.UI;

namespace Autodesk.Gis.Map.UI
{
    /// <summary>
    /// Callback for progressing Long/Singular transactions
    /// </summary>
    public delegate void ProgressEvent();
}
