/*
 * Static hooks that attach resource debugging to the shared debugger form and detach it again.
 * Initialize must run before Terminate. It stores the form, registers a tree panel rooted at a
 * freshly built resource node, and registers the event listener's node with the event logger.
 * Terminate removes that same singleton listener from the resource manager. EventTreeNode is a
 * checked debugger node that displays new entries only.
 */
using System;
using System.Windows.Forms;
using ResourceManagement;
using Autodesk.Map.MapDebugger.Common;

namespace Autodesk.Map.MapDebugger.RMDebugger
{
    public class RMDebuggerApp
    {
        protected static MapDebuggerForm form;

        public static unsafe void Initialize()
        {
            // Add the resource management tree
            DebuggerTree resourceTree = null;
            DebuggerTree layerTree = null;

            form = MapDebuggerForm.GetForm();
            resourceTree = new DebuggerTree();
            resourceTree.Root = ResourceDebuggerTreeNode.RefreshResourceNode();
            form.RegisterPanel(resourceTree);

            layerTree = new DebuggerTree();

            // GetInstance returns the same listener that Terminate later detaches, so both methods
            // refer to one native object.
            RMEventListener* pEventListener = RMEventListener.GetInstance();
            EventLogger.GetLogger().RegisterEventTree(pEventListener->GetDebuggerNode());
        }

        public static unsafe void Terminate()
        {
            ResourceManager* pRes = ResourceManager.GetInstance();
            // The listener is cast to the interface pointer type that RemoveResourceEventListener
            // takes.
            IRMEventListener* pEventListener = (IRMEventListener*)RMEventListener.GetInstance();
            pRes->RemoveResourceEventListener(pEventListener);
        }
    }
}

/// <summary>
/// Follows the dispose pattern: Dispose() calls the virtual Dispose(bool) with true, which is empty
/// here for subclasses to override, and then suppresses finalization.
/// </summary>
internal class EventTreeNode : DebuggerTreeNode, IDisposable
{
    public EventTreeNode()
    {
        // New event nodes start checked and use the NewOnly display type.
        this.Checked = true;
        this.NodeDisplayType = TreeNodeType.NewOnly;
    }

    protected virtual void Dispose(bool dispose)
    {
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
