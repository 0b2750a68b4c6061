/*
 * Builds the survey part of a data tree from the survey engines of a drawing's map. For each
 * engine it adds a source node and, under it, nodes for all points and ungrouped points, then one
 * node per project. AddPointSets gives each project and each of its surveys an all-points node, an
 * unclassified-points node and one node per point group. Every node is made by AddSurveyNode,
 * which attaches a SurveyPointsDataName and passes the node to NodeInserted.
 */
namespace Autodesk.Gis.Map.UI
{
    using System.Windows.Forms;
    using Autodesk.Gis.Map.Platform;
    using Autodesk.Gis.Map.Survey;

    /// <summary>
    /// The survey walker: each survey source with its all-points and ungrouped-points nodes, its
    /// projects, and under each project its all-points, unclassified-points and point group nodes
    /// and its surveys, each with the same three kinds of node.
    /// </summary>
    public partial class DataSurveyComboBoxTree
    {
        protected unsafe void AddSurveySources(TreeNodeCollection nodes, AcDbDatabase* pDb)
        {
            foreach (SurveyEngine engine in AcMapMap.GetMap(pDb->Database).GetSurveyEngines())
            {
                string source = engine.FeatureSourceId.Name;
                // The source node and its all-points child carry equal names, with every field but
                // the source null, so either one stands for every point of the source.
                TreeNode sourceNode = this.AddSurveyNode(nodes, source, Points(source, null, null, null, false));
                this.AddSurveyNode(sourceNode.Nodes, this.m_surveyAllPointsNodeName, Points(source, null, null, null, false));
                // Ungrouped points at source level set ShowUnclassifiedPoints with no project,
                // while AddPointSets sets it with the project given.
                this.AddSurveyNode(sourceNode.Nodes, this.m_surveyUngroupedPointsNodeName, Points(source, null, null, null, true));
                foreach (SurveyProject project in engine.GetProjects())
                {
                    TreeNode projectNode = this.AddSurveyNode(sourceNode.Nodes, project.Name, Points(source, project.Name, null, null, false));
                    this.AddPointSets(engine, projectNode, source, project, null);
                    foreach (Autodesk.Gis.Map.Survey.Survey survey in engine.GetSurveys(project))
                    {
                        TreeNode surveyNode = this.AddSurveyNode(projectNode.Nodes, survey.Name, Points(source, project.Name, survey.Name, null, false));
                        this.AddPointSets(engine, surveyNode, source, project, survey);
                    }
                }
            }
        }

        private void AddPointSets(SurveyEngine engine, TreeNode parent, string source, SurveyProject project, Autodesk.Gis.Map.Survey.Survey survey)
        {
            // A null survey means the set belongs to the project as a whole, and that null is also
            // passed on to GetPointGroups.
            string surveyName = survey != null ? survey.Name : null;
            this.AddSurveyNode(parent.Nodes, this.m_surveyAllPointsNodeName, Points(source, project.Name, surveyName, null, false));
            this.AddSurveyNode(parent.Nodes, this.m_surveyUnclassifiedPointsNodeName, Points(source, project.Name, surveyName, null, true));
            foreach (SurveyPointGroup group in engine.GetPointGroups(project, survey))
            {
                this.AddSurveyNode(parent.Nodes, group.Name, Points(source, project.Name, surveyName, group.Name, false));
            }
        }

        private TreeNode AddSurveyNode(TreeNodeCollection nodes, string text, SurveyPointsDataName name)
        {
            DataNode node = new DataNode(text, name);
            nodes.Add(node.Node);
            // The result of NodeInserted is not checked, and node.Node is read after the call
            // because the hook takes the node by ref.
            this.NodeInserted(ref node);
            return node.Node;
        }

        private static SurveyPointsDataName Points(string source, string project, string survey, string group, bool unclassified)
        {
            return new SurveyPointsDataName { FeatureSource = source, Project = project, Survey = survey, PointGroup = group, ShowUnclassifiedPoints = unclassified };
        }
    }
}
