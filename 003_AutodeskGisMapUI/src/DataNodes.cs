/*
 * Ties WinForms tree nodes to the data names they stand for. A DataNode creates its TreeNode and
 * stores itself in the node's Tag, so code holding only the TreeNode can get back to the name.
 * FeatureSourceNode and FeatureClassNode fix the kind of name, while a LabelNode makes a heading
 * whose Tag stays empty.
 */
namespace Autodesk.Gis.Map.UI
{
    using System.Windows.Forms;

    /// <summary>A tree node for a piece of data; the node's Tag is this object.</summary>
    public class DataNode
    {
        private readonly TreeNode m_node;

        public DataNode(string name, QualifiedDataName qualifiedName)
        {
            m_node = new TreeNode(name);
            // Lookups such as FindDataNode and FindTreeNode read this back-reference to reach Name
            // and QualifiedName.
            m_node.Tag = this;
            Name = name;
            QualifiedName = qualifiedName;
        }

        public TreeNode Node
        {
            get { return m_node; }
        }

        public string Name { get; set; }
        public QualifiedDataName QualifiedName { get; set; }
    }

    public class FeatureSourceNode : DataNode
    {
        public FeatureSourceNode(string name)
            : base(name, new QualifiedDataName { FeatureSource = name })
        {
        }
    }

    public class FeatureClassNode : DataNode
    {
        public FeatureClassNode(string name, FeatureClassDataName qualifiedName)
            : base(name, qualifiedName)
        {
        }
    }

    /// <summary>A group heading in the tree; it names no data.</summary>
    public class LabelNode
    {
        private readonly TreeNode m_node;

        public LabelNode(string text, int imageIndex)
        {
            m_node = new TreeNode(text, imageIndex, imageIndex);
        }

        public TreeNode Node
        {
            get { return m_node; }
        }
    }
}
