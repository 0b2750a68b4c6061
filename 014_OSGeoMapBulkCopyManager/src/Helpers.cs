using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OSGeo.FDO.Commands.Feature;
using OSGeo.FDO.Commands.SpatialContext;
using OSGeo.FDO.Schema;
using OSGeo.MapGuide;

namespace OSGeo.Map.BulkCopyManager
{
    /// <summary>The log file of the current copy, in the temporary folder.</summary>
    public class LogFileHelper
    {
        public static LogFileHelper Instance { get; } = new LogFileHelper();

        public string LogFilename { get; private set; }

        /// <summary>A new log file name for the next copy.</summary>
        public string NewLogFileName
        {
            get
            {
                LogFilename = Path.Combine(Path.GetTempPath(), "BulkCopy_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".log");
                return LogFilename;
            }
        }

        public bool IsEmpty
        {
            get { return LogFilename == null || !File.Exists(LogFilename) || new FileInfo(LogFilename).Length == 0; }
        }

        public string Content
        {
            get { return IsEmpty ? "" : File.ReadAllText(LogFilename); }
        }
    }

    /// <summary>Tells the user of a message, an error or a warning to confirm.</summary>
    public class ExceptionHandler
    {
        public static ExceptionHandler Handler { get; } = new ExceptionHandler();

        public void LogMessage(string message)
        {
            MessageBox.Show(message, LocalizedStrings.GetString("MessageBox.WarningTitle"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void Push(Exception exception)
        {
            MessageBox.Show(exception.Message, LocalizedStrings.GetString("MessageBox.WarningTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>True when the user goes on.</summary>
        public bool Warn(string message)
        {
            return MessageBox.Show(message, LocalizedStrings.GetString("MessageBox.WarningTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }
    }

    /// <summary>A layer's features (map server reader) as the copy engine reads them.</summary>
    public class FeatureReaderWrapper : IFeatureReader
    {
        private readonly MgFeatureReader reader;

        public FeatureReaderWrapper(MgFeatureReader reader)
        {
            this.reader = reader;
        }

        public bool ReadNext()
        {
            return reader.ReadNext();
        }

        public bool IsNull(string name)
        {
            return reader.IsNull(name);
        }

        public string GetString(string name)
        {
            return reader.GetString(name);
        }

        /// <summary>The reader's class in FDO's terms: a feature class when it has a geometric property.</summary>
        public ClassDefinition GetClassDefinition()
        {
            MgClassDefinition source = reader.GetClassDefinition();
            MgGeometricPropertyDefinition geometry = source.GetProperties().OfType<MgGeometricPropertyDefinition>().FirstOrDefault();
            ClassDefinition definition = geometry == null ? (ClassDefinition)new Class("", "")
                : new FeatureClass("", "") { GeometryProperty = new GeometricPropertyDefinition(geometry.Name, "") { GeometryTypes = geometry.GetGeometryTypes() } };
            foreach (MgDataPropertyDefinition property in source.GetProperties().OfType<MgDataPropertyDefinition>())
            {
                string type = typeof(MgPropertyType).GetFields().First(f => (int)f.GetValue(null) == property.GetDataType()).Name;
                DataPropertyDefinition data = new DataPropertyDefinition(property.Name, "") { DataType = (DataType)Enum.Parse(typeof(DataType), "DataType_" + type, true) };
                definition.Properties.Add(data);
                if (source.GetIdentityProperties().Any(p => p.Name == property.Name))
                    definition.IdentityProperties.Add(data);
            }
            return definition;
        }

        public void Close()
        {
            reader.Close();
        }
    }

    /// <summary>
    /// A feature source's spatial contexts (map server reader) as the copy engine reads them; a
    /// layer's features are in the map's coordinate system, which then stands for the contexts' own.
    /// </summary>
    public class SpatialContextReaderWrapper : ISpatialContextReader
    {
        private readonly MgSpatialContextReader reader;
        private readonly string srs;

        public SpatialContextReaderWrapper(MgSpatialContextReader reader, CoordinateSystemOverride coordinateSystemOverride, string srs)
        {
            this.reader = reader;
            this.srs = srs;
        }

        public bool ReadNext()
        {
            return reader.ReadNext();
        }

        public string GetName()
        {
            return reader.GetName();
        }

        public string GetCoordinateSystem()
        {
            return string.IsNullOrEmpty(srs) ? reader.GetCoordinateSystem() : "";
        }

        public string GetCoordinateSystemWkt()
        {
            return string.IsNullOrEmpty(srs) ? reader.GetCoordinateSystemWkt() : srs;
        }
    }
}
