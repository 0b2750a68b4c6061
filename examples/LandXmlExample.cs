/*
 * Parses a point, describes the file's coordinate system by its code and the WKT found for it, and
 * shows the LandXML coordinate-system dialog for the data store's system. If the user confirms,
 * the dialog's converter transforms x and y and converts z from the linear unit. Cancelling
 * returns 1.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Gis.Map.DataConnect.UI;
using Autodesk.Gis.Map.Shared.AsciiImport;
using Autodesk.Gis.Map.Survey.ImportExport;
using Autodesk.Gis.Map.Survey.UI;

namespace Examples
{
    /// <summary>
    /// landxml-cs &lt;code&gt; &lt;data-store code&gt; &lt;x&gt; &lt;y&gt; &lt;z&gt;: the LandXML
    /// coordinate-system dialog for a file declaring the code; the point (z in metres) is then
    /// converted to the data store's system with the dialog's converter.
    /// </summary>
    public static class LandXmlExample
    {
        public static int Run(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: Examples.exe landxml-cs <code, e.g. LL84> <data-store code, e.g. UTM84-32N> <x> <y> <z>");
                return 2;
            }
            // Uses the invariant culture, so coordinates always use "." as the decimal separator.
            double x = double.Parse(args[2], CultureInfo.InvariantCulture), y = double.Parse(args[3], CultureInfo.InvariantCulture), z = double.Parse(args[4], CultureInfo.InvariantCulture);
            SvCoordinateSystem fileSystem = new SvCoordinateSystem { Name = args[0], WktCode = CoordSysUtils.CheckForSupportedWktBasedCoordsys(args[0]) };
            // The file's linear unit is metres, and LinearSpecified marks the unit as given.
            SvUnits units = new SvUnits { LinearType = LinearType.meter, LinearSpecified = true };
            // The data-store code and its WKT pass through SvCoordSysUtils.CsCodeToMentorCode
            // before the dialog receives them.
            using (LandXmlCoordSys dialog = new LandXmlCoordSys(fileSystem, units,
                SvCoordSysUtils.CsCodeToMentorCode(args[1], CoordSysUtils.CheckForSupportedWktBasedCoordsys(args[1]))))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    Console.WriteLine("Cancelled.");
                    return 1;
                }
                CoordUnitsConverter converter = dialog.Converter;
                // The z elevation unit is set to the same metre unit declared for the file before
                // z is converted.
                converter.ImportZElevation = units.LinearType;
                double[] xy = converter.ConvertCoordinate(x, y);
                // Prints the dialog's chosen system name, the target code, and x, y and z rounded
                // to at most three decimals.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} -> {1}: {2:0.###} {3:0.###} {4:0.###}",
                    dialog.CoordinateSystemName, args[1], xy[0], xy[1], converter.ConvertUnits(z)));
            }
            return 0;
        }
    }
}
