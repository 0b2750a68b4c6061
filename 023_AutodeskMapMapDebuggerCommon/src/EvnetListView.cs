using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Map.MapDebugger.Common
{
    /// <summary>
    /// List view to keep events log
    /// </summary>
    public class EvnetListView : ListView
    {
        /// <summary>
        /// Initializes a new instance of the EvnetListView class.
        /// </summary>
        public EvnetListView() : base()
        {
            //set Columns
            Columns.Add("Event name");
            Columns.Add("Time");
            Columns.Add("Description");
            Columns.Add("Source");
            // Widths in pixels; the description gets the most room.
            Columns[0].Width = 150;
            Columns[1].Width = 150;
            Columns[2].Width = 350;
            Columns[3].Width = 100;

            //other settings
            View = System.Windows.Forms.View.Details;
            FullRowSelect = true;
        }
    }
}
