/*
 * Extends the layer tree with a group of survey point sources and handles lookup and selection for
 * survey-point names. InitializeTree builds the layer tree through the base class, then appends
 * the survey group under the localized label loaded by the base constructor. FindTreeNode walks
 * the feature source, project, survey and point-group levels by text for survey-point names and
 * hands every other type to the base lookup. The SelectedDataName setter calls the base setter,
 * which reaches this FindTreeNode by virtual dispatch, then expands the chosen source's subtree
 * and collapses the other sources.
 */
namespace Autodesk.Gis.Map.UI
{
    using System;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class DataSurveyComboBoxTree : DataLayerComboBoxTree
    {
        public DataSurveyComboBoxTree(int treeWidth, int treeHeight)
            : base(treeWidth, treeHeight)
        {
        }

        /// <summary>
        /// Uses the same 0 by 256 default size as the base parameterless constructor.
        /// </summary>
        public DataSurveyComboBoxTree()
            : base(0, 256)
        {
        }

        /// <summary>
        /// A null pointer skips the rebuild, so any existing nodes stay. Otherwise the layer groups
        /// are built first and the survey group is added last.
        /// </summary>
        public override unsafe void InitializeTree(void* pfsm, int lStyleBits)
        {
            if (pfsm != null)
            {
                base.InitializeTree(pfsm, lStyleBits);
                LabelNode node = new LabelNode(this.m_surveyPointsLabel, 14);
                base.Nodes.Add(node.Node);
                this.AddSurveySources(node.Node.Nodes, (AcDbDatabase*)pfsm);
                // The survey group is dropped when no source was added directly under it.
                if (node.Node.GetNodeCount(false) == 0)
                {
                    base.Nodes.Remove(node.Node);
                }
            }
        }

        /// <summary>
        /// Survey-point lookup starts under the group whose text is m_surveyPointsLabel, then
        /// matches the feature source and the project.
        /// </summary>
        public override TreeNode FindTreeNode(QualifiedDataName qdn)
        {
            if (qdn == null)
            {
                return null;
            }
            if (qdn.DataNameType != QualifiedDataName.Type.keSurveyPoints)
            {
                return base.FindTreeNode(qdn);
            }
            TreeNode node = null;
            TreeNode node3 = base.FindChildNode(base.Nodes, this.m_surveyPointsLabel);
            if (node3 != null)
            {
                TreeNode node4 = base.FindChildNode(node3.Nodes, qdn.FeatureSource);
                if (node4 != null)
                {
                    TreeNode node5 = base.FindChildNode(node4.Nodes, ((SurveyPointsDataName) qdn).Project);
                    if (node5 != null)
                    {
                        // Under a found survey, a non-empty PointGroup wins over
                        // ShowUnclassifiedPoints, and with neither the all-points node is chosen.
                        // For example, an empty PointGroup with ShowUnclassifiedPoints true
                        // selects the survey's unclassified-points child.
                        TreeNode node14 = base.FindChildNode(node5.Nodes, ((SurveyPointsDataName) qdn).Survey);
                        if (node14 != null)
                        {
                            if (!string.IsNullOrEmpty(((SurveyPointsDataName) qdn).PointGroup))
                            {
                                TreeNode node17 = base.FindChildNode(node14.Nodes, ((SurveyPointsDataName) qdn).PointGroup);
                                if (node17 != null)
                                {
                                    node = node17;
                                }
                            }
                            else if (((SurveyPointsDataName) qdn).ShowUnclassifiedPoints)
                            {
                                TreeNode node18 = base.FindChildNode(node14.Nodes, this.m_surveyUnclassifiedPointsNodeName);
                                if (node18 != null)
                                {
                                    node = node18;
                                }
                            }
                            else
                            {
                                TreeNode node12 = base.FindChildNode(node14.Nodes, this.m_surveyAllPointsNodeName);
                                if (node12 != null)
                                {
                                    node = node12;
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(((SurveyPointsDataName) qdn).PointGroup))
                        {
                            // Reached when no survey child matches: the point group, and in the
                            // branches below the unclassified or all-points node, is looked for
                            // directly under the project.
                            TreeNode node19 = base.FindChildNode(node5.Nodes, ((SurveyPointsDataName) qdn).PointGroup);
                            if (node19 != null)
                            {
                                node = node19;
                            }
                        }
                        else if (((SurveyPointsDataName) qdn).ShowUnclassifiedPoints)
                        {
                            TreeNode node20 = base.FindChildNode(node5.Nodes, this.m_surveyUnclassifiedPointsNodeName);
                            if (node20 != null)
                            {
                                node = node20;
                            }
                        }
                        else
                        {
                            TreeNode node10 = base.FindChildNode(node5.Nodes, this.m_surveyAllPointsNodeName);
                            if (node10 != null)
                            {
                                node = node10;
                            }
                        }
                    }
                    else if (((SurveyPointsDataName) qdn).ShowUnclassifiedPoints)
                    {
                        // With no project match, only the source's ungrouped-points or all-points
                        // child is tried, and PointGroup is not consulted.
                        TreeNode node21 = base.FindChildNode(node4.Nodes, this.m_surveyUngroupedPointsNodeName);
                        if (node21 != null)
                        {
                            node = node21;
                        }
                    }
                    else
                    {
                        TreeNode node13 = base.FindChildNode(node4.Nodes, this.m_surveyAllPointsNodeName);
                        if (node13 != null)
                        {
                            node = node13;
                        }
                    }
                }
                // node is set only on a match, so a missing level at any depth ends with null.
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the setter is overridden; reading the property uses the base getter.
        /// </summary>
        public override QualifiedDataName SelectedDataName
        {
            set
            {
                // The base setter finds the node through this class's FindTreeNode, so survey
                // names are selected as well.
                base.SelectedDataName = value;
                if ((value != null) && (value.DataNameType == QualifiedDataName.Type.keSurveyPoints))
                {
                    string featureSource = value.FeatureSource;
                    // A null or empty source leaves the expansion state unchanged.
                    if (!string.IsNullOrEmpty(featureSource))
                    {
                        TreeNode node3 = base.FindChildNode(base.Nodes, this.m_surveyPointsLabel);
                        if (node3 != null)
                        {
                            TreeNode node5;
                            TreeNode node = base.FindChildNode(node3.Nodes, featureSource);
                            if (node != null)
                            {
                                // Expands the group and the full subtree of the matching source,
                                // then collapses every other source in the group; the count is
                                // read again on each pass.
                                node3.Expand();
                                node.ExpandAll();
                                int num = 0;
                                if (0 < node3.Nodes.Count)
                                {
                                    do
                                    {
                                        node5 = node3.Nodes[num];
                                        if (node5.Text != featureSource)
                                        {
                                            node5.Collapse();
                                        }
                                        num++;
                                    }
                                    while (num < node3.Nodes.Count);
                                }
                            }
                            else
                            {
                                // The source was not found, so the whole survey group is
                                // collapsed.
                                node3.Collapse();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the disposing flag to the base, which releases the components.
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
    }
}
