/*
 * Provides the base tree combo box that lists feature sources read from a database pointer and
 * maps qualified data names to tree nodes by matching node texts level by level. The constructors
 * load the localized survey labels and set ":" as the branch separator. The virtual InitializeTree
 * and InitializeTreeWithGeomType methods clear and refill the nodes, and their parameterless forms
 * read the database pointer from the host application services. FindTreeNode resolves a name one
 * path segment at a time through FindChildNode; FindDataName returns the DataNode held in the
 * found node's Tag, and SelectedDataName uses both to select a node and show its name.
 */
namespace Autodesk.Gis.Map.UI
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    public partial class DataNameComboBoxTree : ComboBoxTree
    {
        /// <summary>
        /// Localized texts filled by LoadResources; the survey subclass finds nodes by comparing
        /// their Text with these, so lookups succeed only when the texts are equal.
        /// </summary>
        protected string m_surveyPointsLabel;
        protected string m_surveyAllPointsNodeName;
        protected string m_surveyUnclassifiedPointsNodeName;
        protected string m_surveyUngroupedPointsNodeName;
        /// <summary>
        /// Designer container released by Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.Container components;

        public DataNameComboBoxTree(int treeWidth, int treeHeight)
            : base(treeWidth, treeHeight)
        {
            // Set only after setup completes; if InitializeComponent or LoadResources throws, the
            // finally block disposes the half-built control before the exception leaves the
            // constructor.
            bool flag = false;
            try
            {
                this.InitializeComponent();
                base.BranchSeparator = ":";
                this.LoadResources();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Uses width 0 and height 256, then runs the same guarded setup as the sized constructor.
        /// </summary>
        public DataNameComboBoxTree()
            : base(0, 256)
        {
            bool flag = false;
            try
            {
                this.InitializeComponent();
                base.BranchSeparator = ":";
                this.LoadResources();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Default geometry filter: a type contained in GeomFilter, compared case-sensitively,
        /// removes the node from the tree and returns false; any other type keeps it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual bool NodeInserted(ref FeatureClassNode newNode, string GeomType, StringCollection GeomFilter)
        {
            if (GeomFilter.Contains(GeomType))
            {
                newNode.Node.Remove();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Default hook keeps every data node; DataLayerComboBoxTree narrows this for feature
        /// classes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual bool NodeInserted(ref DataNode newNode)
        {
            return true;
        }

        /// <summary>
        /// GetString returns null for a missing key, so a missing resource leaves the matching
        /// label field null.
        /// </summary>
        protected void LoadResources()
        {
            ResourceManager manager = new ResourceManager("Autodesk.Gis.Map.UI.DataNameComboBoxTree", Assembly.GetExecutingAssembly());
            this.m_surveyPointsLabel = manager.GetString("StringSurveys");
            this.m_surveyAllPointsNodeName = manager.GetString("StringSurveyAllPoints");
            this.m_surveyUnclassifiedPointsNodeName = manager.GetString("StringSurveyUnclassifiedPoints");
            this.m_surveyUngroupedPointsNodeName = manager.GetString("StringSurveyUngroupedPoints");
        }

        /// <summary>
        /// Font-based autoscaling with 6 by 13 base dimensions; layout is suspended while the
        /// properties are set and resumed without forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            base.SuspendLayout();
            SizeF ef = new SizeF(6f, 13f);
            this.AutoScaleDimensions = ef;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "DataNameComboBoxTree";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// When disposing, the components container is released first and the base is disposed in
        /// the finally block, so the base still runs if that throws; the finalizer path goes
        /// straight to the base.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    System.ComponentModel.Container components = this.components;
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Linear scan that returns the first direct child whose Text equals sKey by ordinal,
        /// case-sensitive comparison. An empty collection or no match returns null. With duplicate
        /// texts only the first is found: children "A", "B", "B" with sKey "B" return index 1.
        /// </summary>
        protected TreeNode FindChildNode(TreeNodeCollection nodes, string sKey)
        {
            int num = 0;
            int count = nodes.Count;
            if (0 < count)
            {
                TreeNode node;
                do
                {
                    node = nodes[num];
                    if (node.Text == sKey)
                    {
                        return node;
                    }
                    num++;
                }
                while (num < count);
            }
            return null;
        }

        /// <summary>
        /// Wraps sName in a FeatureSourceNode, attaches its tree node to nodes and returns the
        /// wrapper.
        /// </summary>
        protected FeatureSourceNode AddFeatureSource(TreeNodeCollection nodes, string sName)
        {
            FeatureSourceNode node = new FeatureSourceNode(sName);
            nodes.Add(node.Node);
            return node;
        }

        /// <summary>
        /// Cuts the "imagelist" bitmap resource into 16x16 images from left to right, so a
        /// 160-pixel-wide strip gives ten images, and treats magenta pixels as transparent.
        /// </summary>
        public virtual void SetImageList()
        {
            ResourceManager manager = new ResourceManager("Autodesk.Gis.Map.UI.DataNameComboBoxTree", Assembly.GetExecutingAssembly());
            base.Imagelist = new ImageList();
            base.Imagelist.ImageSize = new Size(0x10, 0x10);
            Bitmap bitmap = (Bitmap)manager.GetObject("imagelist");
            base.Imagelist.Images.AddStrip(bitmap);
            Color transparent = Color.FromKnownColor(KnownColor.Magenta);
            base.Imagelist.TransparentColor = transparent;
        }

        /// <summary>
        /// Reads a pointer at byte offset 8 of the host application services object and passes it,
        /// with style bits 7199, to the virtual overload, so a subclass's builder runs.
        /// </summary>
        public virtual unsafe void InitializeTree()
        {
            AcDbHostApplicationServices* services = Functions.acdbHostApplicationServices();
            void* pfsm = *((void**)(((byte*)services) + 8));
            this.InitializeTree(pfsm, 7199);
        }

        /// <summary>
        /// Clears first, so a null pointer leaves an empty tree; otherwise feature sources go
        /// directly under the root.
        /// </summary>
        public virtual unsafe void InitializeTree(void* pfsm, int lStyleBits)
        {
            base.Nodes.Clear();
            if (pfsm != null)
            {
                this.AddFeatureSources(base.Nodes, (AcDbDatabase*)pfsm, lStyleBits);
            }
        }

        /// <summary>
        /// The base ignores nodeType and lists feature sources, filtered by geometry, under the
        /// root.
        /// </summary>
        public virtual unsafe void InitializeTreeWithGeomType(void* pfsm, int lStyleBits, StringCollection GeomFilter, int nodeType)
        {
            base.Nodes.Clear();
            if (pfsm != null)
            {
                this.AddFeatureSourcesWithGeomType(base.Nodes, (AcDbDatabase*)pfsm, lStyleBits, GeomFilter);
            }
        }

        /// <summary>
        /// Same pointer lookup and style bits as InitializeTree(), sent to the virtual overload.
        /// </summary>
        public virtual unsafe void InitializeTreeWithGeomType(StringCollection GeomFilter, int nodeType)
        {
            AcDbHostApplicationServices* services = Functions.acdbHostApplicationServices();
            void* pdb = *((void**)(((byte*)services) + 8));
            this.InitializeTreeWithGeomType(pdb, 7199, GeomFilter, nodeType);
        }

        /// <summary>
        /// Goes through the virtual FindTreeNode, so a subclass's lookup applies; a null name or no
        /// match gives null.
        /// </summary>
        public virtual DataNode FindDataName(QualifiedDataName qdn)
        {
            if (qdn == null)
            {
                return null;
            }
            TreeNode node = this.FindTreeNode(qdn);
            if (node != null)
            {
                return (DataNode)node.Tag;
            }
            return null;
        }

        /// <summary>
        /// Matches node texts one level at a time from the root and returns null at the first
        /// missing segment.
        /// </summary>
        public virtual TreeNode FindTreeNode(QualifiedDataName qdn)
        {
            if (qdn == null)
            {
                return null;
            }
            new ResourceManager("Autodesk.Gis.Map.UI.DataNameComboBoxTree", Assembly.GetExecutingAssembly());
            switch (qdn.DataNameType)
            {
                // Finds the feature source and descends to the schema only when Schema is
                // non-empty, so a name with an empty schema resolves to the source node itself.
                case QualifiedDataName.Type.keUnknown:
                {
                    TreeNode node = this.FindChildNode(base.Nodes, qdn.FeatureSource);
                    if (node != null)
                    {
                        if (qdn.Schema.Length > 0)
                        {
                            node = this.FindChildNode(node.Nodes, qdn.Schema);
                            if (node == null)
                            {
                                return null;
                            }
                        }
                        return node;
                    }
                    return null;
                }
                // The path is feature source, then schema, then data table: source "S", schema "A"
                // and table "T" find root child "S", then "A" under it, then "T" under that.
                case QualifiedDataName.Type.keDataTable:
                {
                    DataTableDataName name = (DataTableDataName) qdn;
                    TreeNode node2 = this.FindChildNode(base.Nodes, name.FeatureSource);
                    if (node2 != null)
                    {
                        TreeNode node3 = this.FindChildNode(node2.Nodes, name.Schema);
                        if (node3 != null)
                        {
                            TreeNode node4 = this.FindChildNode(node3.Nodes, name.DataTable);
                            if (node4 != null)
                            {
                                return node4;
                            }
                        }
                    }
                    return null;
                }
                // Same three-level walk as a data table, with the last level matched by DataTable.
                case QualifiedDataName.Type.keFeatureClass:
                {
                    FeatureClassDataName name2 = (FeatureClassDataName) qdn;
                    TreeNode node5 = this.FindChildNode(base.Nodes, name2.FeatureSource);
                    if (node5 != null)
                    {
                        TreeNode node6 = this.FindChildNode(node5.Nodes, name2.Schema);
                        if (node6 != null)
                        {
                            TreeNode node7 = this.FindChildNode(node6.Nodes, name2.DataTable);
                            if (node7 != null)
                            {
                                return node7;
                            }
                        }
                    }
                    return null;
                }
                // Four levels: source, schema, feature class, then extension.
                case QualifiedDataName.Type.keExtension:
                {
                    ExtensionDataName name3 = (ExtensionDataName) qdn;
                    TreeNode node8 = this.FindChildNode(base.Nodes, name3.FeatureSource);
                    if (node8 != null)
                    {
                        TreeNode node9 = this.FindChildNode(node8.Nodes, name3.Schema);
                        if (node9 != null)
                        {
                            TreeNode node10 = this.FindChildNode(node9.Nodes, name3.FeatureClass);
                            if (node10 != null)
                            {
                                TreeNode node11 = this.FindChildNode(node10.Nodes, name3.Extension);
                                if (node11 != null)
                                {
                                    return node11;
                                }
                            }
                        }
                    }
                    return null;
                }
            }
            // Any other name type, such as survey points in this base class, asserts in debug
            // builds and returns null.
            Debug.Assert(false);
            return null;
        }

        /// <summary>
        /// Setting a name that is found selects its node and shows that DataNode's Name. A name
        /// that is not found changes nothing, and null clears only the text, leaving SelectedNode
        /// as it was. Getting returns the selected node's QualifiedName, or null when nothing is
        /// selected.
        /// </summary>
        public virtual QualifiedDataName SelectedDataName
        {
            set
            {
                if (value != null)
                {
                    DataNode node = this.FindDataName(value);
                    if ((node != null) && (node.Node != null))
                    {
                        base.SelectedNode = node.Node;
                        // Text is virtual, so in DataLayerComboBoxTree this assignment also
                        // refreshes the control.
                        this.Text = ((DataNode)base.SelectedNode.Tag).Name;
                    }
                }
                else
                {
                    this.Text = string.Empty;
                }
            }
            get
            {
                if (base.SelectedNode != null)
                {
                    return ((DataNode)base.SelectedNode.Tag).QualifiedName;
                }
                return null;
            }
        }
    }
}
