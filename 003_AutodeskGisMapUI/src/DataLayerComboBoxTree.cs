/*
 * Builds the drop-down tree of layers, data tables and unfiltered feature classes for a database
 * pointer, placing each kind under its own localized label node and dropping any group that ends
 * up with no children. The two NodeInserted overrides are hooks whose return value says whether a
 * node stays. One rejects geometry types listed in a filter and tags the rest with their type. The
 * other keeps a feature class only when it matches an entry in m_classFilterList, which each build
 * clears at the start, and again at the end when the pointer is not null.
 */
namespace Autodesk.Gis.Map.UI
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class DataLayerComboBoxTree : DataNameComboBoxTree
    {
        /// <summary>
        /// Entries a feature-class node must match on DataTable, Schema and FeatureSource to be
        /// kept by NodeInserted(ref DataNode); while the list is empty, every feature-class node
        /// that reaches that check is removed.
        /// </summary>
        private readonly List<DataTableDataName> m_classFilterList = new List<DataTableDataName>();

        public DataLayerComboBoxTree(int treeWidth, int treeHeight)
            : base(treeWidth, treeHeight)
        {
        }

        /// <summary>
        /// Relies on the base parameterless constructor, which sizes the tree at width 0 and height
        /// 256.
        /// </summary>
        public DataLayerComboBoxTree()
        {
        }

        /// <summary>
        /// A geometry type listed in GeomFiler removes the node and returns false; otherwise the
        /// type is stored on the node's FeatureClassDataName and its localized name is added to the
        /// node text.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool NodeInserted(ref FeatureClassNode newNode, string GeomType, StringCollection GeomFiler)
        {
            if (GeomFiler.Contains(GeomType))
            {
                newNode.Node.Remove();
                return false;
            }
            FeatureClassDataName qualifiedName = newNode.QualifiedName as FeatureClassDataName;
            qualifiedName.GeomType = GeomType;
            newNode.QualifiedName = qualifiedName;
            ResourceManager manager = new ResourceManager("Autodesk.Gis.Map.UI.DataNameComboBoxTree", Assembly.GetExecutingAssembly());
            TreeNode node = newNode.Node;
            // The resource text is appended with no separator, so a node "Roads" whose type has
            // the resource text " (Line)" reads "Roads (Line)"; a missing key returns null, and
            // appending null leaves the text as it was.
            node.Text += manager.GetString(GeomType);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool NodeInserted(ref DataNode newNode)
        {
            // Only feature-class nodes are filtered; every other kind of data node is kept
            // unchanged.
            if (newNode.QualifiedName.DataNameType != QualifiedDataName.Type.keFeatureClass)
            {
                return true;
            }
            DataTableDataName qualifiedName = newNode.QualifiedName as DataTableDataName;
            // A name that is not a DataTableDataName cannot be compared, so it is rejected,
            // returning false without removing the node from the tree.
            if (null == qualifiedName)
            {
                return false;
            }
            using (List<DataTableDataName>.Enumerator enumerator = this.m_classFilterList.GetEnumerator())
            {
                DataTableDataName current;
                while (enumerator.MoveNext())
                {
                    current = enumerator.Current;
                    // All three parts must be equal; the first matching entry keeps the node.
                    if ((current.DataTable.Equals(qualifiedName.DataTable) && current.Schema.Equals(qualifiedName.Schema)) && current.FeatureSource.Equals(qualifiedName.FeatureSource))
                    {
                        return true;
                    }
                }
            }
            // No entry matched, so the node is taken out of the tree before reporting rejection.
            newNode.Node.Remove();
            return false;
        }

        /// <summary>
        /// Rebuilds the whole tree. Only the layer group uses the caller's lStyleBits; the
        /// data-table and unfiltered-class groups are filled with their own fixed style values.
        /// </summary>
        public override unsafe void InitializeTree(void* pfsm, int lStyleBits)
        {
            this.m_classFilterList.Clear();
            base.AbsoluteChildrenSelectableOnly = true;
            base.Nodes.Clear();
            base.Tree.ShowRootLines = true;
            // A null database leaves the tree empty after the clear above.
            if (pfsm != null)
            {
                LabelNode node5;
                LabelNode node3;
                ResourceManager manager = new ResourceManager("Autodesk.Gis.Map.UI.DataNameComboBoxTree", Assembly.GetExecutingAssembly());
                LabelNode node4 = new LabelNode(manager.GetString("StringLayers"), 9);
                base.Nodes.Add(node4.Node);
                this.AddLayers(node4.Node.Nodes, (AcDbDatabase*)pfsm, lStyleBits);
                // GetNodeCount(false) counts direct children only, so a group is dropped when
                // nothing was added directly beneath it.
                if (node4.Node.GetNodeCount(false) == 0)
                {
                    base.Nodes.Remove(node4.Node);
                }
                else
                {
                    node4.Node.Collapse();
                }
                node5 = new LabelNode(manager.GetString("StringDataTables"), 2);
                base.Nodes.Add(node5.Node);
                this.AddFeatureSources(node5.Node.Nodes, (AcDbDatabase*)pfsm, 0x404);
                if (node5.Node.GetNodeCount(false) == 0)
                {
                    base.Nodes.Remove(node5.Node);
                }
                else
                {
                    node5.Node.Collapse();
                }
                node3 = new LabelNode(manager.GetString("StringUnfilteredClasses"), 5);
                base.Nodes.Add(node3.Node);
                this.AddFeatureSources(node3.Node.Nodes, (AcDbDatabase*)pfsm, 0x808);
                if (node3.Node.GetNodeCount(false) == 0)
                {
                    base.Nodes.Remove(node3.Node);
                }
                else
                {
                    node3.Node.Collapse();
                }
                // Cleared again so filter entries from this build do not affect later inserts.
                this.m_classFilterList.Clear();
            }
        }

        /// <summary>
        /// nodeType picks the groups: 1 omits the layer group, 2 omits the unfiltered-class group,
        /// and any other value shows both. For example, nodeType 1 yields at most the
        /// unfiltered-class group. No data-table group is built here.
        /// </summary>
        public override unsafe void InitializeTreeWithGeomType(void* pDb, int lStyleBits, StringCollection GeomFilter, int nodeType)
        {
            this.m_classFilterList.Clear();
            base.AbsoluteChildrenSelectableOnly = true;
            base.Nodes.Clear();
            base.Tree.ShowRootLines = true;
            if (pDb != null)
            {
                LabelNode node5;
                ResourceManager manager = new ResourceManager("Autodesk.Gis.Map.UI.DataNameComboBoxTree", Assembly.GetExecutingAssembly());
                if (nodeType != 1)
                {
                    LabelNode node2 = new LabelNode(manager.GetString("StringLayers"), 9);
                    base.Nodes.Add(node2.Node);
                    this.AddLayersWithGeomType(node2.Node.Nodes, (AcDbDatabase*)pDb, lStyleBits, GeomFilter);
                    if (node2.Node.GetNodeCount(false) == 0)
                    {
                        base.Nodes.Remove(node2.Node);
                    }
                    else
                    {
                        // Unlike InitializeTree, a non-empty layer group is left expanded.
                        node2.Node.Expand();
                    }
                }
                if (nodeType != 2)
                {
                    node5 = new LabelNode(manager.GetString("StringUnfilteredClasses"), 5);
                    base.Nodes.Add(node5.Node);
                    this.AddFeatureSourcesWithGeomType(node5.Node.Nodes, (AcDbDatabase*)pDb, 0x808, GeomFilter);
                    if (node5.Node.GetNodeCount(false) == 0)
                    {
                        base.Nodes.Remove(node5.Node);
                    }
                }
                this.m_classFilterList.Clear();
            }
        }

        /// <summary>
        /// Passes the disposing flag straight to the base class, which releases the designer
        /// components.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }

        public override string Text
        {
            get => 
                base.Text;
            set
            {
                base.Text = value;
                // Repaints at once so a new value shows without waiting for the next paint.
                this.Refresh();
            }
        }
    }
}
