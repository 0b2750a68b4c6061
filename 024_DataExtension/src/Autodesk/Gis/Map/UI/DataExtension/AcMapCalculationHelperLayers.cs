using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.Platform;
using static MdfModel;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    /// <summary>
    /// Layer look-ups by handle, the checks the commands make before changing an extension, and the
    /// calculation dialog (a name and an expression) that adds or modifies calculated properties.
    /// </summary>
    public partial class AcMapCalculationHelper
    {
        /// <summary>The drawing's layer of that handle, or null.</summary>
        internal static DrawingLayer Layer(string layerHandle)
        {
            return HostApplicationServices.WorkingDatabase.Layers.FirstOrDefault(l => l.Handle.Length > 0 && l.Handle == layerHandle);
        }

        /// <summary>The layer's class if it is an extension of its feature source, else "".</summary>
        public static string GetExtensionName(string layerHandle)
        {
            DrawingLayer layer = Layer(layerHandle);
            return layer != null && AcMapMap.GetCurrentMap().GetExtension(layer.FeatureSource, layer.FeatureClass) != null ? layer.FeatureClass : string.Empty;
        }

        /// <summary>The source of the existing extension that no layer shows, as GetLayerIdHandle last found it.</summary>
        private static string unshownExtensionSource;

        /// <summary>The handle of the first layer showing the extension, else "".</summary>
        public static string GetLayerIdHandle(string featureSourceName, string extensionName)
        {
            DrawingLayer layer = HostApplicationServices.WorkingDatabase.Layers.FirstOrDefault(l => l.FeatureSource == featureSourceName && l.FeatureClass == extensionName);
            unshownExtensionSource = layer == null && IsExtensionValid(featureSourceName, extensionName) ? featureSourceName : null;
            return layer != null ? layer.Handle : string.Empty;
        }

        /// <summary>
        /// 0 when the layer's extension may change; 2 for an unknown handle, -1 when its source is
        /// offline (1, unsaved edits, cannot occur here). The empty handle that GetLayerIdHandle gives
        /// for an extension no layer shows checks that extension's source.
        /// </summary>
        public static unsafe int CanExtensionBeChanged(string layerHandle)
        {
            DrawingLayer layer = Layer(layerHandle);
            string source = layer != null ? layer.FeatureSource : layerHandle.Length == 0 ? unshownExtensionSource : null;
            unshownExtensionSource = null;
            if (source == null)
            {
                return 2;
            }
            return MdfModel.AcMapIsAnyFdoConnection(source, null, "") ? 0 : -1;
        }

        public static unsafe bool IsExtensionValid(string featureSourceName, string extensionName)
        {
            return Module1.FindExtension(featureSourceName, extensionName) != null;
        }

        /// <summary>
        /// Adds a calculated property to the class of the layer: on the layer's extension, else on
        /// a new extension of the class (named as for joins) that the layer then shows.
        /// </summary>
        public static unsafe bool AddCalculatedProperty(string featureSourceName, string schemaName, string className, string layerHandle)
        {
            string extensionName = GetExtensionName(layerHandle);
            if (extensionName.Length > 0)
            {
                return AddCalculatedProperty(featureSourceName, extensionName);
            }
            extensionName = FdoApi.GenerateNewExtensionName(featureSourceName, className + "_Joins");
            Extension* extension = FdoApi.Copy(featureSourceName, new XElement("Extension", new XElement("Name", extensionName), new XElement("FeatureClass", schemaName + ":" + className)));
            if (!AddCalculatedProperty(featureSourceName, extension) || !FdoApi.CommitNewExtension(featureSourceName, extension))
            {
                return false;
            }
            Layer(layerHandle).FeatureClass = extensionName;
            Module1.NotifyCalculationsChanged(featureSourceName);
            return true;
        }

        public static unsafe bool AddCalculatedProperty(string featureSourceName, Extension* extension)
        {
            string name = "", expression = "";
            if (extension == null || !CalculationDialog(ref name, ref expression))
            {
                return false;
            }
            MdfModel.FromNative(extension).Add(new XElement("CalculatedProperty", new XElement("Name", name), new XElement("Expression", expression)));
            return true;
        }

        public static unsafe bool ModifyCalculatedProperty(string featureSourceName, Extension* extension, string propertyName)
        {
            XElement property = MdfModel.FromNative(extension).Elements("CalculatedProperty").FirstOrDefault(p => (string)p.Element("Name") == propertyName);
            if (property == null)
            {
                return false;
            }
            string name = propertyName, expression = (string)property.Element("Expression");
            if (!CalculationDialog(ref name, ref expression))
            {
                return false;
            }
            property.SetElementValue("Name", name);
            property.SetElementValue("Expression", expression);
            return true;
        }

        /// <summary>The names of the extension's calculated properties.</summary>
        public static unsafe global::FdoIdentifierCollection* GetCalculatedPropertiesAsCollection(Extension* extension)
        {
            return global::FdoIdentifierCollection.Create(MdfModel.FromNative(extension).Elements("CalculatedProperty").Select(p => (string)p.Element("Name")));
        }

        /// <summary>
        /// The survey point class's calculated properties: Easting, Northing and Elevation, the
        /// coordinates of the point's geometry (the survey point record keeps only their standard
        /// errors and its latitude and longitude); those already there are kept.
        /// </summary>
        public static unsafe bool AddCalculatedSurveyProperties(string featureSourceName, Extension* extension)
        {
            if (extension == null)
            {
                return false;
            }
            XElement element = MdfModel.FromNative(extension);
            foreach (string[] property in new[] { new[] { "Easting", "X(Geometry)" }, new[] { "Northing", "Y(Geometry)" }, new[] { "Elevation", "Z(Geometry)" } })
            {
                if (!element.Elements("CalculatedProperty").Any(p => (string)p.Element("Name") == property[0]))
                {
                    element.Add(new XElement("CalculatedProperty", new XElement("Name", property[0]), new XElement("Expression", property[1])));
                }
            }
            return true;
        }

        /// <summary>The calculation dialog: a name and an expression; false when cancelled or incomplete.</summary>
        private static bool CalculationDialog(ref string name, ref string expression)
        {
            using (Form form = new Form { Text = Resource.String("CalculationCaption"), Width = 420, Height = 150, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false })
            {
                TextBox nameBox = new TextBox { Text = name, Left = 100, Top = 10, Width = 290 };
                TextBox expressionBox = new TextBox { Text = expression, Left = 100, Top = 40, Width = 290 };
                Button ok = new Button { Text = "OK", Left = 230, Top = 75, DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", Left = 315, Top = 75, DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] { new Label { Text = Resource.String("CalculationName"), Left = 10, Top = 13, Width = 85 }, nameBox,
                    new Label { Text = Resource.String("CalculationExpression"), Left = 10, Top = 43, Width = 85 }, expressionBox, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK || nameBox.Text.Trim().Length == 0 || expressionBox.Text.Trim().Length == 0)
                {
                    return false;
                }
                name = nameBox.Text.Trim();
                expression = expressionBox.Text.Trim();
                return true;
            }
        }
    }
}
