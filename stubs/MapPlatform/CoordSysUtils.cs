// Stand-in for the host GIS platform's coordinate-system helpers (Autodesk.Gis.Map.DataConnect.UI):
// look-ups in the MapGuide stand-in's catalog and a plain picker dialog listing it.
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Gis.Map.Platform;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.DataConnect.UI
{
    public static class CoordSysUtils
    {
        private static readonly MgCoordinateSystemFactory factory = new MgCoordinateSystemFactory();

        /// <summary>
        /// Lets the user pick a coordinate system, starting at the given code; returns
        /// { code, description }, or null when cancelled.
        /// </summary>
        public static string[] ShowCsCoordSystemDialog(IntPtr owner, string title, string category, string initialCode)
        {
            MgCoordinateSystem[] systems = factory.EnumerateCoordinateSystems(category);
            using (Form picker = new Form())
            {
                ListBox list = new ListBox { Dock = DockStyle.Fill };
                list.Items.AddRange(systems.Select(cs => cs.Code + " - " + cs.Description).ToArray());
                list.SelectedIndex = Array.FindIndex(systems, cs => string.Equals(cs.Code, initialCode, StringComparison.OrdinalIgnoreCase));
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                picker.Controls.AddRange(new Control[] { list, ok, cancel });
                picker.AcceptButton = ok;
                picker.CancelButton = cancel;
                picker.Text = string.IsNullOrEmpty(title) ? "Coordinate System Library" : title;
                picker.StartPosition = FormStartPosition.CenterParent;
                Control ownerControl = Control.FromHandle(owner);
                DialogResult result = ownerControl != null ? picker.ShowDialog(ownerControl) : picker.ShowDialog();
                if (result != DialogResult.OK || list.SelectedIndex < 0)
                    return null;
                MgCoordinateSystem chosen = systems[list.SelectedIndex];
                return new[] { chosen.Code, chosen.Description };
            }
        }

        /// <summary>The WKT of a catalog system that has one; "" otherwise.</summary>
        public static string CheckForSupportedWktBasedCoordsys(string code)
        {
            MgCoordinateSystem cs = factory.CreateFromCode(code);
            return cs != null && cs.Wkt != null ? cs.Wkt : "";
        }

        public static string GetDescriptionForCoordinateSystem(string code)
        {
            MgCoordinateSystem cs = factory.CreateFromCode(code);
            if (cs == null)
                throw new ArgumentException("Unknown coordinate system: " + code);
            return cs.Description;
        }
    }

    public static class DataConnectUtils
    {
        /// <summary>The code of the current map's coordinate system as { code }, or null.</summary>
        public static string[] GetMapCurrentCoordinateSystem()
        {
            string wkt = AcMapMap.GetCurrentMap().GetMapSRS();
            if (string.IsNullOrEmpty(wkt))
                return null;
            return new[] { new MgCoordinateSystemFactory().Create(wkt).Code };
        }
    }
}
