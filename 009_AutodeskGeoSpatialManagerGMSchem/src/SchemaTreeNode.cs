/*
 * Concrete tree nodes, one per item kind, each keeping its item in a typed field that both the
 * abstract Item property and a typed SourceItem property return. Accept is the second step of
 * double dispatch: it calls the visitor method for its own kind and passes the node itself, not
 * the item, with mode and args. Schema, feature class and property nodes choose their icon in the
 * constructor; the others leave ImageIndex untouched. DegenerateNode answers false to every
 * visitor without calling it.
 */
using System.Windows.Forms;
using OSGeo;
using OSGeo.FDO;
using OSGeo.FDO.Schema;
using Autodesk.Fdo.Fdo.Utilities.Schema;
using OSGeo.FDO.Connections;

namespace Autodesk.GeoSpatialManager.GMSchemaEditor
{
    #region SchemaFileNode
    public class SchemaFileNode : ItemTreeNode
    {
        private SchemaFile _schemaFile;

        public SchemaFileNode(SchemaFile schemaFile)
            : base(schemaFile)
        {
            _schemaFile = schemaFile;
        }

        public override Item Item
        {
            get
            {
                return _schemaFile;
            }
        }

        public SchemaFile SourceItem
        {
            get
            {
                return _schemaFile;
            }
        }

        /// <summary>
        /// Passing the node lets the visitor reach the TreeNode and, through SourceItem, the typed
        /// SchemaFile.
        /// </summary>
        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            return visitor.VisitSchemaFile(this, mode, args);
        }
    }
    #endregion

    #region RDBMSProviderNode
    /// <summary>
    /// Sets no image index, so its icon comes from whatever the tree or caller assigns.
    /// </summary>
    public class RDBMSProviderNode : ItemTreeNode
    {
        private RDBMSProvider _rdbmsProvider;

        public RDBMSProviderNode(RDBMSProvider rdbmsProvider)
            : base(rdbmsProvider)
        {
            _rdbmsProvider = rdbmsProvider;
        }

        public override Item Item
        {
            get
            {
                return _rdbmsProvider;
            }
        }

        public RDBMSProvider SourceItem
        {
            get
            {
                return _rdbmsProvider;
            }
        }

        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            // The visitor receives the node, so it can work on the tree position as well as on the
            // RDBMSProvider held in SourceItem.
            return visitor.VisitRDBMSProvider(this, mode, args);
        }
    }
    #endregion

    #region FileBasedProviderNode
    /// <summary>
    /// Like the RDBMS node, it leaves ImageIndex unset and differs only in the item type it wraps
    /// and the visit method it calls.
    /// </summary>
    public class FileBasedProviderNode : ItemTreeNode
    {
        private FileBasedProvider _fileBasedProvider;

        public FileBasedProviderNode(FileBasedProvider provider)
            : base(provider)
        {
            _fileBasedProvider = provider;
        }

        public override Item Item
        {
            get
            {
                return _fileBasedProvider;
            }
        }

        public FileBasedProvider SourceItem
        {
            get
            {
                return _fileBasedProvider;
            }
        }

        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            return visitor.VisitFileBasedProvider(this, mode, args);
        }
    }
    #endregion

    #region ServiceNode
    /// <summary>
    /// Wraps a Service; the base constructor has already set its text and key from that item.
    /// </summary>
    public class ServiceNode : ItemTreeNode
    {
        private Service _service;

        public ServiceNode(Service service)
            : base(service)
        {
            _service = service;
        }

        public override Item Item
        {
            get
            {
                return _service;
            }
        }

        public Service SourceItem
        {
            get
            {
                return _service;
            }
        }

        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            return visitor.VisitService(this, mode, args);
        }
    }
    #endregion

    #region DataStoreNode
    public class DataStoreNode : ItemTreeNode
    {
        private DataStore _dataStore;

        public DataStoreNode(DataStore dataStore)
            : base(dataStore)
        {
            _dataStore = dataStore;
        }

        public override Item Item
        {
            get
            {
                return _dataStore;
            }
        }

        public DataStore SourceItem
        {
            get
            {
                return _dataStore;
            }
        }

        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            // Routes to VisitDataStore with this node, the kind of node a data-store action would
            // be given.
            return visitor.VisitDataStore(this, mode, args);
        }
    }
    #endregion

    #region SchemaNode
    public class SchemaNode : ItemTreeNode
    {
        private Schema _schema;

        public SchemaNode(Schema schema)
            : base(schema)
        {
            _schema = schema;
            // Schema nodes always get image 0 and UpdateImageIndex skips them, so this is the only
            // place their icon is set.
            ImageIndex = GetImageIndex();
            SelectedImageIndex = ImageIndex;
        }

        public override Item Item
        {
            get
            {
                return _schema;
            }
        }

        public Schema SourceItem
        {
            get
            {
                return _schema;
            }
        }

        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            return visitor.VisitSchema(this, mode, args);
        }
    }
    #endregion

    #region FeatureClassNode
    public class FeatureClassNode : ItemTreeNode
    {
        private FeatureClass _featureClass;

        public FeatureClassNode(FeatureClass featureClass)
            : base(featureClass)
        {
            _featureClass = featureClass;
            // Runs after _featureClass is assigned because GetImageIndex reads Item, which returns
            // that field; called from the base constructor it would see null.
            ImageIndex = GetImageIndex();
            SelectedImageIndex = ImageIndex;
        }

        public override Item Item
        {
            get
            {
                return _featureClass;
            }
        }

        public FeatureClass SourceItem
        {
            get
            {
                return _featureClass;
            }
        }

        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            return visitor.VisitFeatureClass(this, mode, args);
        }
    }
    #endregion

    #region PropertyNode
    public class PropertyNode : ItemTreeNode
    {
        private Property _property;

        public PropertyNode(Property property)
            : base(property)
        {
            _property = property;
            // The icon follows the property type: 3 geometric, 4 data, 5 object, 6 association,
            // otherwise -1.
            ImageIndex = GetImageIndex();
            SelectedImageIndex = ImageIndex;
        }

        public override Item Item
        {
            get
            {
                return _property;
            }
        }

        public Property SourceItem
        {
            get
            {
                return _property;
            }
        }

        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            return visitor.VisitProperty(this, mode, args);
        }
    }
    #endregion

    #region SchemaFileHomeNode
    /// <summary>
    /// Wraps a SchemaFileHome and, like the provider and service nodes, picks no icon of its own.
    /// </summary>
    public class SchemaFileHomeNode : ItemTreeNode
    {
        private SchemaFileHome _schemaFileHome;

        public SchemaFileHomeNode(SchemaFileHome schemaFileHome)
            : base(schemaFileHome)
        {
            _schemaFileHome = schemaFileHome;
        }

        public override Item Item
        {
            get
            {
                return _schemaFileHome;
            }
        }

        public SchemaFileHome SourceItem
        {
            get
            {
                return _schemaFileHome;
            }
        }

        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            return visitor.VisitSchemaFileHome(this, mode, args);
        }
    }
    #endregion

    #region DegenerateNode
    /// <summary>
    /// Wraps a DegeneratedItem; it still gets its text and key from the base constructor like every
    /// other node.
    /// </summary>
    public class DegenerateNode : ItemTreeNode
    {
        private DegeneratedItem _degenerated;

        public DegenerateNode(DegeneratedItem degenerated)
            : base(degenerated)
        {
            _degenerated = degenerated;
        }

        public override Item Item
        {
            get
            {
                return _degenerated;
            }
        }

        public DegeneratedItem SourceItem
        {
            get
            {
                return _degenerated;
            }
        }

        public override bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args)
        {
            // Returns false without calling the visitor, so no action runs on a degenerate node.
            return false;
        }
    }
    #endregion
}
