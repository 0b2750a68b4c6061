/*
 * Base class for the editor's tree nodes, where each node shows one Item and forwards an
 * IActionVisitor through Accept. The displayed text is the item's Name, while the TreeNode key is
 * its InternalName.
 */
using System;
using System.Windows.Forms;
using OSGeo;
using OSGeo.FDO;
using OSGeo.FDO.Schema;
using Autodesk.Fdo.Fdo.Utilities.Schema;

namespace Autodesk.GeoSpatialManager.GMSchemaEditor
{
    public abstract class ItemTreeNode : TreeNode
    {
        public abstract Item Item
        {
            get;
        }

        public abstract bool Accept(IActionVisitor visitor, ActionMode mode, params object[] args);

        protected ItemTreeNode(Item item)
            : base(item.Name)
        {
            Name = item.InternalName;
        }

        /// <summary>
        /// Checks run in order, and a schema node always gets 0. A GEOSpatialFeature class gets 7
        /// before the abstract test, so an abstract spatial class shows 7, not 1. Any other node
        /// must hold a Property for the cast, and an unlisted property type gives -1.
        /// </summary>
        public int GetImageIndex()
        {
            if (this is SchemaNode)
            {
                return 0;
            }

            if (this is FeatureClassNode)
            {
                if (((FeatureClass)Item).Type == FeatureClassType.GEOSpatialFeature)
                {
                    return 7;
                }
                else if (((FeatureClass)Item).IsAbstract)
                {
                    return 1;
                }
                return 2;
            }

            PropertyType proType = ((Property)Item).Type;

            if (proType == PropertyType.PropertyType_GeometricProperty)
            {
                return 3;
            }
            if (proType == PropertyType.PropertyType_DataProperty)
            {
                return 4;
            }
            if (proType == PropertyType.PropertyType_ObjectProperty)
            {
                return 5;
            }
            if (proType == PropertyType.PropertyType_AssociationProperty)
            {
                return 6;
            }

            return -1;
        }

        /// <summary>
        /// Schema nodes are skipped because their index is always 0 and is set in their
        /// constructor.
        /// </summary>
        public void UpdateImageIndex()
        {
            if (this is FeatureClassNode || this is PropertyNode)
            {
                ImageIndex = GetImageIndex();
                SelectedImageIndex = ImageIndex;
            }
        }
    }
}
