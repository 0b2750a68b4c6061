/*
 * Imports feature schemas into a data store from either an FDO XML file or an XMI file, wrapping
 * each import as a Command that drives a visitor. Execute asks the source item to accept the
 * command's visitor in foreground or background mode, and in both visitors only VisitDataStore
 * does any work; every other Visit method returns false. The visitor reads the schemas and can
 * check them against provider capabilities through an ImportSchemasTracking object in args[1]. It
 * then attaches each accepted schema to the store. After the call, the command copies the
 * visitor's Target so callers can find the store that was changed.
 */
using System;
using System.Windows.Forms;
using System.IO;
using OSGeo.FDO;
using OSGeo.FDO.Common.Io;
using OSGeo;
using OSGeo.FDO.Common.Xml;
using Autodesk.Fdo.Fdo.Utilities.Schema;
using OSGeo.FDO.Schema;

namespace Autodesk.GeoSpatialManager.GMSchemaEditor
{
    /// <summary>
    /// Not undoable: Undoable, Undo and Redo all report false, so an import cannot be reversed
    /// through this command.
    /// </summary>
    internal class ImportXMLCommand : Command
    {
        private Item _sourceItem;
        private Item _target;
        private IVisitor _visitor;

        public ImportXMLCommand(Item sourceItem)
        {
            _sourceItem = sourceItem;
            _target = null;
            _visitor = new ImportXMLVisitor();
        }

        //Copy constructor
        public ImportXMLCommand(ImportXMLCommand preCommand)
        {
            _sourceItem = preCommand._sourceItem;
            _target = preCommand._target;
            // Clone supplies a fresh visitor, so the copy and the original never share one
            // visitor's Target; the copied _target keeps the earlier result until the copy runs
            // Execute.
            _visitor = preCommand._visitor.Clone();
        }

        public Command Clone()
        {
            Command cmd = new ImportXMLCommand(this);
            return cmd;
        }

        /// <summary>
        /// args go to the visitor unchanged: args[0] must be the file path string and an optional
        /// args[1] the ImportSchemasTracking object. The result is whatever Accept returns.
        /// </summary>
        public bool Execute(bool isForground, params object[] args)
        {
            bool result = false;
            if (isForground)
            {
                result = _sourceItem.Accept(_visitor, OperatorMode.EXECUTE_FOREGROUND, args);
            }
            else
            {
                result = _sourceItem.Accept(_visitor, OperatorMode.EXECUTE_BACKGROUND, args);
            }
            // Read after Accept because the visitor sets Target only while visiting a data store;
            // otherwise it keeps the value it already had, null for a new visitor.
            _target = _visitor.Target;
            return result;
        }

        public bool Undoable
        {
            get
            {
                return false;
            }
        }

        public bool Undo()
        {
            return false;
        }

        public bool Redo()
        {
            return false;
        }

        public Item Source
        {
            get { return _sourceItem; }
        }

        public Item Target
        {
            get { return _target; }
        }
    }

    /// <summary>
    /// Same command shape as ImportXMLCommand, differing only in the ImportXMIVisitor it builds, so
    /// the file in args[0] is read as XMI.
    /// </summary>
    internal class ImportXMICommand : Command
    {
        private Item _sourceItem;
        private Item _target;
        private IVisitor _visitor;

        public ImportXMICommand(Item sourceItem)
        {
            _sourceItem = sourceItem;
            _target = null;
            _visitor = new ImportXMIVisitor();
        }

        //Copy constructor
        public ImportXMICommand(ImportXMICommand preCommand)
        {
            _sourceItem = preCommand._sourceItem;
            _target = preCommand._target;
            _visitor = preCommand._visitor.Clone();
        }

        public Command Clone()
        {
            Command cmd = new ImportXMICommand(this);
            return cmd;
        }

        public bool Execute(bool isForground, params object[] args)
        {
            bool result = false;
            if (isForground)
            {
                result = _sourceItem.Accept(_visitor, OperatorMode.EXECUTE_FOREGROUND, args);
            }
            else
            {
                result = _sourceItem.Accept(_visitor, OperatorMode.EXECUTE_BACKGROUND, args);
            }
            _target = _visitor.Target;
            return result;
        }

        public bool Undoable
        {
            get
            {
                return false;
            }
        }

        public bool Undo()
        {
            return false;
        }

        public bool Redo()
        {
            return false;
        }

        public Item Source
        {
            get { return _sourceItem; }
        }

        public Item Target
        {
            get { return _target; }
        }
    }

    /// <summary>
    /// Keeps its own _target field instead of deriving from BaseVisitor; Clone returns a blank
    /// visitor because that result field is its only state.
    /// </summary>
    internal class ImportXMLVisitor : IVisitor
    {
        private Item _target;
        public Item Target
        {
            get { return _target; }
        }

        public IVisitor Clone()
        {
            // note: we don't really need to copy
            return new ImportXMLVisitor();
        }

        /// <summary>
        /// _target is set before anything is read, so it names the store even when loading fails or
        /// the schemas are rejected. FDO exceptions are rethrown as ErrorException carrying only
        /// the message. A non-string args[0] or a wrongly typed args[1] throws
        /// InvalidCastException, which this catch does not handle.
        /// </summary>
        public bool VisitDataStore(DataStore store, OperatorMode mode, params object[] args)
        {
            try
            {
                _target = store;
                string xmlFilePath = (string)args[0];

                FeatureSchemaCollection schemas = new FeatureSchemaCollection(null);
                schemas.ReadXml(xmlFilePath);
                bool bCompatibleXml = true;
                if (args.Length > 1) // check for tracking schemas error
                {
                    ImportSchemasTracking tracking = (ImportSchemasTracking)(args[1]);
                    SchemaEditorForm.ProviderCapabilities.CheckLoadingSchemas(schemas, tracking);
                    // Schemas are attached only when the tracking object reports eOk; any other
                    // code makes the method return false and no Schema is created.
                    bCompatibleXml = (tracking.ErrorCode == ImportSchemasErrorCode.eOk);
                }
                if (bCompatibleXml)
                {
                    //Adds spatial context association for all geometric properties
                    string[] csNames = SchemaEditorForm.Instance().SpatialContext;
                    // The first spatial context name is applied only when it is non-empty.
                    if (csNames != null && csNames.Length > 0 && csNames[0].Length > 0)
                    {
                        // Every geometric property in every class of every schema gets the first
                        // spatial context name, overwriting the association read from the file;
                        // names after csNames[0] are ignored.
                        foreach (FeatureSchema schema in schemas)
                        {
                            foreach (ClassDefinition classDef in schema.Classes)
                            {
                                foreach (PropertyDefinition property in classDef.Properties)
                                {
                                    GeometricPropertyDefinition geomProp = property as GeometricPropertyDefinition;
                                    if (geomProp != null)
                                        geomProp.SpatialContextAssociation = csNames[0];
                                }
                            }
                        }
                    }

                    foreach (FeatureSchema schema in schemas)
                    {
                        // The new Schema object is not kept here, so any link to the store comes
                        // from the Schema constructor; schemas are added in collection order.
                        new Schema(store, schema);
                    }
                }

                return bCompatibleXml;
            }
            catch (OSGeo.FDO.Common.Exception ex)
            {
                throw new ErrorException(ex.Message);
            }
        }

        public bool VisitFeatureClass(FeatureClass feature, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitFileBasedProvider(FileBasedProvider provider, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitProperty(Property property, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitRDBMSProvider(RDBMSProvider provider, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitSchema(Schema schema, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitSchemaFile(SchemaFile file, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitService(Service service, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitSchemaFileHome(SchemaFileHome home, OperatorMode mode, params object[] args)
        {
            return false;
        }
    }

    /// <summary>
    /// Holds the visited target for subclasses, which write the protected field, while the public
    /// getter supplies the Target that callers read through IVisitor.
    /// </summary>
    public abstract class BaseVisitor
    {
        protected Item target;

        public Item Target { get { return target; } }

        protected BaseVisitor()
        {
            // nothing to do
        }

    }

    internal class ImportXMIVisitor : BaseVisitor, IVisitor
    {
        public IVisitor Clone()
        {
            // note: we don't really need to copy
            return new ImportXMIVisitor();
        }

        /// <summary>
        /// Unlike the XML path, this path assigns no spatial context to geometric properties.
        /// log.txt and tmp.xml are relative paths, so both are resolved against the process's
        /// current working directory.
        /// </summary>
        public bool VisitDataStore(DataStore store, OperatorMode mode, params object[] args)
        {
            try
            {
                target = store;
                string xmiFilePath = (string)args[0];

                String dbgLogFileName = "log.txt";
                // The log, the XMI file and the temporary file are released when the import ends,
                // whether it succeeds or fails.
                using IoTextWriter dbgLogWriter = new IoTextWriter(dbgLogFileName);
                using XmlReader xmiReader = new XmlReader(xmiFilePath);
                using XmlWriter xmlWriter = new XmlWriter("tmp.xml", true);

                // Converts the XMI into FDO schema XML in tmp.xml, with the transform's messages
                // going to log.txt.
                XmiSchemaTransform.XmiToFdo(xmiReader, xmlWriter, dbgLogWriter);
                // Disposed here, before the using scope ends, so tmp.xml is complete when ReadXml
                // opens it below.
                xmlWriter.Dispose();

                FeatureSchemaCollection schemas = new FeatureSchemaCollection(null);
                schemas.ReadXml("tmp.xml");

                // Reached only after ReadXml succeeds; if reading throws, tmp.xml remains on disk.
                File.Delete("tmp.xml");

                bool bCompatibleXml = true;
                if (args.Length > 1) // check for tracking schemas error
                {
                    ImportSchemasTracking tracking = (ImportSchemasTracking)(args[1]);
                    SchemaEditorForm.ProviderCapabilities.CheckLoadingSchemas(schemas, tracking);
                    // As in the XML path, any code other than eOk makes the import return false
                    // and skip creating Schema objects.
                    bCompatibleXml = (tracking.ErrorCode == ImportSchemasErrorCode.eOk);
                }
                if (bCompatibleXml)
                {
                    foreach (FeatureSchema schema in schemas)
                    {
                        new Schema(store, schema);
                    }
                }

                return bCompatibleXml;
            }
            catch (OSGeo.FDO.Common.Exception ex)
            {
                // Only the message of the FDO exception is carried into the ErrorException.
                throw new ErrorException(ex.Message);
            }
        }

        public bool VisitFeatureClass(FeatureClass feature, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitFileBasedProvider(FileBasedProvider provider, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitProperty(Property property, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitRDBMSProvider(RDBMSProvider provider, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitSchema(Schema schema, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitSchemaFile(SchemaFile file, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitService(Service service, OperatorMode mode, params object[] args)
        {
            return false;
        }

        public bool VisitSchemaFileHome(SchemaFileHome home, OperatorMode mode, params object[] args)
        {
            return false;
        }
    }
}
