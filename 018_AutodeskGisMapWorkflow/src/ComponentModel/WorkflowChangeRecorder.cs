/*
 * Keeps one shared record of property changes per workflow, keyed by workflow name, then by a
 * string key, then by PropertyInfo. Callers reach it through GetInstance, create an entry with
 * AddWorkflowEntry before using the indexer, and drop it with RemoveWorkflowEntry.
 */
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using System.Reflection;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    public class PropertyChanges : Dictionary<PropertyInfo, object> { }
    public class ChangeTable : Dictionary<string, PropertyChanges> { }
    public class WorkflowChangeRecorder
    {
        private static WorkflowChangeRecorder singleton = new WorkflowChangeRecorder();
        public static WorkflowChangeRecorder GetInstance()
        {
            return singleton;
        }

        private Dictionary<string, ChangeTable> changes = new Dictionary<string, ChangeTable>();

        public ChangeTable this[string name]
        {
            // Reading a name that has no entry throws KeyNotFoundException, so check
            // DoesEntryExistForWorkflow first.
            get { return changes[name]; }
            set { changes[name] = value; }
        }

        public bool DoesEntryExistForWorkflow(string workflowName)
        {
            return changes.ContainsKey(workflowName);
        }
        public void AddWorkflowEntry(string workflowName)
        {
            // This replaces any existing table for the name with an empty one, discarding the
            // changes recorded there.
            changes[workflowName] = new ChangeTable();
        }

        public void RemoveWorkflowEntry(string workflowName)
        {
            // Unknown names are ignored. Inner tables are cleared before removal, so any caller
            // still holding one sees it empty.
            if (changes.ContainsKey(workflowName))
            {
                foreach (string key in changes[workflowName].Keys)
                {
                    changes[workflowName][key].Clear();
                }
                changes[workflowName].Clear();
                changes.Remove(workflowName);
            }
        }
    }
}
