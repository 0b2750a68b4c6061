/*
 * Builds a workflow runtime configuration section from any XmlReader, reading it in the
 * constructor.
 */
using System.Xml;
using System.Workflow.Runtime.Configuration;
using System.Workflow.Runtime;

namespace Autodesk.Gis.Map.Workflow.Services.Runtime
{
    internal class MapWorkflowRuntimeSection : WorkflowRuntimeSection
    {
        public MapWorkflowRuntimeSection(XmlReader reader)
        {
            DeserializeSection(reader);
        }
    }
}
