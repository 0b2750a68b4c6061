/*
 * Rebuilds the source picker from scratch. Each connection name becomes a data node whose feature
 * source is that name. The layers and survey sources are then read from the working database, and
 * each of the three sets goes under its own heading node.
 */
using System.Collections.Generic;
using Autodesk.Gis.Map;
using Autodesk.Gis.Map.UI;

namespace OSGeo.Map.BulkCopyManager.Component
{
    /// <summary>
    /// The source picker: the data connections, a group of the map's layers and the survey points,
    /// each under a group heading.
    /// </summary>
    public class BulkCopyDataNameComboBoxTree : DataSurveyComboBoxTree
    {
        public unsafe void Populate(List<string> connectionNames)
        {
            Nodes.Clear();
            LabelNode connections = new LabelNode(LocalizedStrings.GetString("BulkCopyForm.Connections"), 0);
            foreach (string name in connectionNames)
            {
                DataNode node = new DataNode(name, new QualifiedDataName { FeatureSource = name });
                connections.Node.Nodes.Add(node.Node);
            }
            LabelNode layers = new LabelNode(LocalizedStrings.GetString("BulkCopyForm.Layers"), 9);
            AcDbDatabase* database = AcDbHostApplicationServices.Get()->workingDatabase;
            AddLayers(layers.Node.Nodes, database, 0);
            LabelNode survey = new LabelNode(m_surveyPointsLabel, 14);
            AddSurveySources(survey.Node.Nodes, database);
            // A heading is added only when something was placed under it. If no connection names
            // are passed in, for example, no empty Connections heading appears.
            foreach (LabelNode group in new[] { connections, layers, survey })
            {
                if (group.Node.Nodes.Count > 0)
                    Nodes.Add(group.Node);
            }
        }
    }
}
