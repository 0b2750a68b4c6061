using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.Workflow.Resource;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Workflow.Activities.GeoProcessingActivities
{
    /// <summary>The overlay's helpers: units of the source, unit conversions, engine operation names, output file and picker checks, tolerance boxes.</summary>
    public static class OverlayUtils
    {
        private const double MetersPerFoot = 0.3048;
        private const double MetersPerDegree = 111319.490793;

        /// <summary>
        /// The length and area units of a feature source's coordinate system (its first spatial
        /// context: feet for a system in feet, else meters) and the meters per unit (a geographic
        /// system counts a degree at the equator; 1 without a coordinate system).
        /// </summary>
        public static void GetSourceUnitTypeFromFeatureSource(string featureSource, out LengthUnitType lengthUnit, out AreaUnitType areaUnit, out double metersPerUnit)
        {
            MgFeatureService service = (MgFeatureService)AcMapServiceFactory.GetService(MgServiceType.FeatureService);
            MgSpatialContextReader contexts = service.GetSpatialContexts(new MgResourceIdentifier(GeneratePlatformFSUri(featureSource)), false);
            string wkt = contexts.ReadNext() ? contexts.GetCoordinateSystemWkt() ?? "" : "";
            metersPerUnit = 1;
            if (wkt.StartsWith("GEOGCS", StringComparison.OrdinalIgnoreCase))
            {
                metersPerUnit = MetersPerDegree;
            }
            else
            {
                MatchCollection units = Regex.Matches(wkt, @"UNIT\[""([^""]*)""\s*,\s*([0-9.eE+-]+)");
                if (units.Count > 0)
                    metersPerUnit = double.Parse(units[units.Count - 1].Groups[2].Value, CultureInfo.InvariantCulture);
            }
            bool feet = Math.Abs(metersPerUnit - MetersPerFoot) < 1e-4;
            lengthUnit = feet ? LengthUnitType.feet : LengthUnitType.meters;
            areaUnit = feet ? AreaUnitType.square_feet : AreaUnitType.square_meters;
        }

        /// <summary>The value in square units of `to`; `to` being the feature source's area unit means the source's own units.</summary>
        public static double UnitConversion(double value, AreaUnitType from, AreaUnitType to, string featureSource)
        {
            LengthUnitType sourceLength;
            AreaUnitType sourceArea;
            double metersPerUnit;
            GetSourceUnitTypeFromFeatureSource(featureSource, out sourceLength, out sourceArea, out metersPerUnit);
            double fromFactor = from == AreaUnitType.square_feet ? MetersPerFoot * MetersPerFoot : 1;
            double toFactor = to == sourceArea ? metersPerUnit * metersPerUnit : to == AreaUnitType.square_feet ? MetersPerFoot * MetersPerFoot : 1;
            return value * fromFactor / toFactor;
        }

        /// <summary>The value in units of `to`; `to` being the feature source's length unit means the source's own units (degrees for a geographic one).</summary>
        public static double UnitConversion(double value, LengthUnitType from, LengthUnitType to, string featureSource)
        {
            LengthUnitType sourceLength;
            AreaUnitType sourceArea;
            double metersPerUnit;
            GetSourceUnitTypeFromFeatureSource(featureSource, out sourceLength, out sourceArea, out metersPerUnit);
            double fromFactor = from == LengthUnitType.feet ? MetersPerFoot : 1;
            double toFactor = to == sourceLength ? metersPerUnit : to == LengthUnitType.feet ? MetersPerFoot : 1;
            return value * fromFactor / toFactor;
        }

        /// <summary>The overlay engine's name of an operation.</summary>
        public static string GetOverlayType(OverlayType type)
        {
            return type.ToString().ToUpperInvariant();
        }

        /// <summary>False when a feature source of the drawing uses the file (its connection's File).</summary>
        public static bool ValidateOutputFileName(string file, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            string full = Path.GetFullPath(file);
            return !HostApplicationServices.WorkingDatabase.FeatureSources.Select(s => Regex.Match(s.Connection, @"(?:^|;)\s*File\s*=\s*([^;]*)", RegexOptions.IgnoreCase))
                .Any(m => m.Success && m.Groups[1].Value.Trim().Length > 0 && string.Equals(Path.GetFullPath(m.Groups[1].Value.Trim()), full, comparison));
        }

        /// <summary>The geometry types the overlay picker hides for a source of that type: points and mixed always, lines too for polygons.</summary>
        public static StringCollection GenerateGeomFilter(string geomType)
        {
            StringCollection filter = new StringCollection { "(Points)", "(Multi-Geometry)" };
            if (geomType == "(Polygons)")
                filter.Add("(Lines)");
            return filter;
        }

        /// <summary>A feature source's id: a library id as it is, else the name or path in the library ('\' as '/', ':' as '$').</summary>
        public static string GeneratePlatformFSUri(string internalUri)
        {
            if (internalUri.StartsWith("Library://") && internalUri.EndsWith(".FeatureSource"))
                return internalUri;
            return "Library://" + internalUri.Replace("\\", "/").Replace(":", "$") + ".FeatureSource";
        }

        public static void ShowInvalidValueDlg()
        {
            System.Windows.MessageBox.Show(LocalizedStrings.GetString("InvalidValue"), LocalizedStrings.GetString("InvalidValueCaption"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>A tolerance box takes digits, one decimal point and the editing keys.</summary>
        public static void ToleranceTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            bool digit = (e.Key >= Key.D0 && e.Key <= Key.D9 && Keyboard.Modifiers == ModifierKeys.None) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9);
            bool point = (e.Key == Key.OemPeriod || e.Key == Key.Decimal) && !((TextBox)sender).Text.Contains(".");
            bool editing = e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End || e.Key == Key.Tab;
            e.Handled = !(digit || point || editing);
        }

        /// <summary>Text pasted into a tolerance box keeps only its digits and first decimal point.</summary>
        public static void ToleranceTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox box = (TextBox)sender;
            string number = NumberText(box.Text);
            if (number != box.Text)
                box.Text = number;
        }

        internal static string NumberText(string text)
        {
            string digits = new string(text.Where(c => char.IsDigit(c) || c == '.').ToArray());
            int point = digits.IndexOf('.');
            return point < 0 ? digits : digits.Substring(0, point + 1) + digits.Substring(point + 1).Replace(".", "");
        }
    }
}
