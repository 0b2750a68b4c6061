using System;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Schema;

namespace Autodesk.GeoSpatialManager.GMSchemaEditor
{
    public enum OperatorMode
    {
        EXECUTE_FOREGROUND,
        EXECUTE_BACKGROUND,
    }

    /// <summary>An operation on the editor's model items, one method per kind of item.</summary>
    public interface IVisitor
    {
        Item Target { get; }
        IVisitor Clone();
        bool VisitDataStore(DataStore store, OperatorMode mode, params object[] args);
        bool VisitFeatureClass(FeatureClass feature, OperatorMode mode, params object[] args);
        bool VisitFileBasedProvider(FileBasedProvider provider, OperatorMode mode, params object[] args);
        bool VisitProperty(Property property, OperatorMode mode, params object[] args);
        bool VisitRDBMSProvider(RDBMSProvider provider, OperatorMode mode, params object[] args);
        bool VisitSchema(Schema schema, OperatorMode mode, params object[] args);
        bool VisitSchemaFile(SchemaFile file, OperatorMode mode, params object[] args);
        bool VisitService(Service service, OperatorMode mode, params object[] args);
        bool VisitSchemaFileHome(SchemaFileHome home, OperatorMode mode, params object[] args);
    }

    /// <summary>An editor command on a model item.</summary>
    public interface Command
    {
        Command Clone();
        bool Execute(bool isForground, params object[] args);
        bool Undoable { get; }
        bool Undo();
        bool Redo();
        Item Source { get; }
        Item Target { get; }
    }

    public enum ActionMode
    {
        DISPLAY,
    }

    /// <summary>An action on the schema tree's nodes, one method per kind of node.</summary>
    public interface IActionVisitor
    {
        bool VisitSchemaFile(SchemaFileNode node, ActionMode mode, params object[] args);
        bool VisitRDBMSProvider(RDBMSProviderNode node, ActionMode mode, params object[] args);
        bool VisitFileBasedProvider(FileBasedProviderNode node, ActionMode mode, params object[] args);
        bool VisitService(ServiceNode node, ActionMode mode, params object[] args);
        bool VisitDataStore(DataStoreNode node, ActionMode mode, params object[] args);
        bool VisitSchema(SchemaNode node, ActionMode mode, params object[] args);
        bool VisitFeatureClass(FeatureClassNode node, ActionMode mode, params object[] args);
        bool VisitProperty(PropertyNode node, ActionMode mode, params object[] args);
        bool VisitSchemaFileHome(SchemaFileHomeNode node, ActionMode mode, params object[] args);
    }

    /// <summary>The schema editor's main form: only what the commands of this part read.</summary>
    public class SchemaEditorForm : Form
    {
        private static SchemaEditorForm _instance;

        public static SchemaEditorForm Instance()
        {
            // The form is created on the first call, and the same form is returned after that.
            if (_instance == null)
                _instance = new SchemaEditorForm();
            return _instance;
        }

        /// <summary>The spatial context names of the data store being edited.</summary>
        public string[] SpatialContext { get; set; }

        /// <summary>What the provider of the data store being edited can hold.</summary>
        public static ProviderCapabilities ProviderCapabilities { get; set; }
    }

    public class ProviderCapabilities
    {
        private readonly ISchemaCapabilities _capabilities;

        public ProviderCapabilities(ISchemaCapabilities capabilities)
        {
            _capabilities = capabilities;
        }

        /// <summary>Sets the tracking's error code at the first thing the provider cannot take, else to eOk.</summary>
        public void CheckLoadingSchemas(FeatureSchemaCollection schemas, ImportSchemasTracking tracking)
        {
            // The code is reset first, so a tracking object used before does not keep an earlier
            // error.
            tracking.ErrorCode = ImportSchemasErrorCode.eOk;
            // The schema count is checked first. When it fails, the names are not looked at.
            if (!_capabilities.SupportsMultipleSchemas && schemas.Count > 1)
            {
                tracking.ErrorCode = ImportSchemasErrorCode.eMultipleSchemasNotSupported;
                return;
            }
            // A null list of reserved characters counts as empty, and then no name is flagged.
            string reserved = _capabilities.ReservedCharactersForName ?? "";
            // Any schema, class or property name with a reserved character sets the error. Any
            // stops at the first such name.
            bool bad = schemas.Any(s => Reserved(s.Name, reserved) || s.Classes.Any(c => Reserved(c.Name, reserved) || c.Properties.Any(p => Reserved(p.Name, reserved))));
            if (bad)
                tracking.ErrorCode = ImportSchemasErrorCode.eReservedCharacterInName;
        }

        private static bool Reserved(string name, string reserved)
        {
            // IndexOfAny with an empty array returns -1, so an empty reserved list never matches.
            return name.IndexOfAny(reserved.ToCharArray()) >= 0;
        }
    }

    public enum ImportSchemasErrorCode
    {
        eOk,
        eMultipleSchemasNotSupported,
        eReservedCharacterInName,
    }

    public class ImportSchemasTracking
    {
        public ImportSchemasErrorCode ErrorCode { get; set; }
    }

    /// <summary>An error to show the user.</summary>
    public class ErrorException : Exception
    {
        public ErrorException(string message) : base(message) { }
    }

    /// <summary>A warning to show the user.</summary>
    public class WarningException : Exception
    {
        public WarningException(string message) : base(message) { }
    }

    public static class LocalizedStrings
    {
        /// <summary>
        /// The base name must match the name of the embedded resources in this assembly.
        /// </summary>
        private static readonly ResourceManager resources = new ResourceManager("Autodesk.GeoSpatialManager.GMSchemaEditor.LocalizedStrings", typeof(LocalizedStrings).Assembly);

        public static string GetString(string name)
        {
            // ResourceManager.GetString returns null for a name that is not in the resources.
            return resources.GetString(name);
        }
    }
}
