/*
 * Builds the listener's tree of checkable event nodes under the debugger's event log, hooks a sink
 * onto the working drawing's workspace Changed event, and routes each fired event by name to its
 * handler. BuildEventTree keeps the root and one node per group in GCHandle slots inside the
 * native GWSEventListener block, and keeps a GCHandle to the workspace and sink pair in its sink
 * field. TerminateListener undoes both on the same block. The handlers find their nodes through
 * the row and position order of eventNames.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Gis.Map.GeospatialManager;
using Common = Autodesk.Map.MapDebugger.Common;
using Managed = Autodesk.Gis.Map.GeospatialManager;

/// <summary>The listener's event tree and its sink in the workspace.</summary>
internal partial class Module1
{
    // The event names under each group, in the order the handlers index them.
    private static readonly string[][] eventNames =
    {
        new[] { "FeatureSourceAdded", "FeatureSourceToBeRemoved", "FeatureSourceRemoved", "FeatureSourceModified", "FeatureSourceConnected", "FeatureSourceToBeDisconnected", "FeatureSourceDisconnected" },
        new[] { "LayerSourceAdded", "LayerSourceToBeRemoved", "LayerSourceRemoved", "LayerSourceToBeModified", "LayerSourceModified", "LayerSourceToBeRefreshed", "LayerSourceRefreshed", "LayerSourceStorageToBeDeleted" },
        new[] { "FeatureSourceRefreshed" },
        new[] { "VersionToBeActivated", "VersionActivated", "VersionActivateCancelled" },
        new[] { "FeaturesLoaded", "FeatureReport", "OfflineModeChanged", "SaveModeChanged", "GwsToBeClosed", "ExtensionAdded", "ExtensionRemoved", "ExtensionRenamed", "ExtensionModified" },
    };

    /// <summary>
    /// Row i of eventNames holds the children of group i, so both arrays must keep the same length
    /// and order. A name's position in its row is the index its handler passes to GetTreeNodeAt;
    /// for example, LayerSourceStorageToBeDeleted is 7.
    /// </summary>
    private static readonly string[] groupNames = { "Feature Sources", "Layer Sources", "Features", "Versions", "Workspace" };

    /// <summary>Builds the "GWS" event tree under the event log and puts the listener into its workspace's sinks.</summary>
    internal unsafe static void BuildEventTree(GWSEventListener* self)
    {
        // The control slot is allocated before any node is added, because AddChildNode reads it
        // for every node.
        AllocControlHandle(&self->control);
        Common.DebuggerTreeNode root = new Common.DebuggerTreeNode();
        root.Text = "GWS";
        AllocNodeHandle(&self->root, root);
        // groups + i steps one slot per group. The handlers read their groups at fixed offsets,
        // from +12 for Feature Sources to +28 for Workspace, so reordering groupNames moves a
        // group away from the slot its handlers read.
        uc* groups = &self->featureSources;
        for (int i = 0; i < groupNames.Length; i++)
        {
            Common.DebuggerTreeNode group = new Common.DebuggerTreeNode();
            AddChildNode(self, root, group, groupNames[i]);
            AllocNodeHandle(groups + i, group);
            foreach (string name in eventNames[i])
            {
                AddChildNode(self, group, new Common.DebuggerTreeNode(), name);
            }
        }
        // The tree is registered only after every group and event node is in it.
        Common.EventLogger.GetLogger().RegisterEventTree(root);
        // The sink hears the working drawing's workspace (the pointer at +32 is kept as 32 bits only).
        IntPtr listener = (IntPtr)self;
        Managed.IGWS workspace = Autodesk.Gis.Map.Platform.AcMapMap.GetCurrentMap().GetGws();
        // The listener's address is captured as an IntPtr and cast back to the block each time the
        // event fires.
        EventHandler<GwsEventArgs> sink = (sender, e) => Dispatch((GWSEventListener*)listener, (Managed.IGWS)sender, e);
        workspace.Changed += sink;
        // The GCHandle keeps the workspace and this exact delegate together, because removing a
        // handler needs the same delegate instance that was added.
        self->sink = (int)(IntPtr)GCHandle.Alloc(new Tuple<Managed.IGWS, EventHandler<GwsEventArgs>>(workspace, sink));
    }

    /// <summary>The listener leaves its workspace's sinks; its handles are freed.</summary>
    internal unsafe static void TerminateListener(GWSEventListener* self)
    {
        // This needs BuildEventTree to have run on the same block, so that the sink field holds a
        // live handle.
        GCHandle sink = (GCHandle)new IntPtr(self->sink);
        Tuple<Managed.IGWS, EventHandler<GwsEventArgs>> target = (Tuple<Managed.IGWS, EventHandler<GwsEventArgs>>)sink.Target;
        // Unsubscribing comes before the node handles are freed, so no Dispatch can reach a
        // handler whose slots are already freed.
        target.Item1.Changed -= target.Item2;
        sink.Free();
        FreeControlHandle(&self->control);
        uc* nodes = &self->root;
        // The <= makes six frees: the root plus five groups, covering slots +8 to +28. Event nodes
        // hold no handles of their own.
        for (int i = 0; i <= groupNames.Length; i++)
        {
            FreeNodeHandle(nodes + i);
        }
    }

    /// <summary>Hands a workspace event to its handler.</summary>
    private unsafe static void Dispatch(GWSEventListener* self, Managed.IGWS managed, GwsEventArgs e)
    {
        IGWS* gws = (IGWS*)global::GwsHandles.ToNative(managed);
        // A null More or Name becomes empty, so every fixed pointer points at a null-terminated
        // string. The pointers stay valid only inside the block, and the handlers copy them with
        // new string.
        string[] more = e.More ?? new string[0];
        fixed (char* name = e.Name ?? "")
        fixed (char* first = more.Length > 0 ? more[0] : "")
        fixed (char* second = more.Length > 1 ? more[1] : "")
        {
            // An event name with no case here produces no handler call and no log entry.
            switch (e.EventName)
            {
                case "FeatureSourceAdded": OnFeatureSourceAdded(self, gws, name); break;
                case "FeatureSourceConnected": OnFeatureSourceConnected(self, gws, name); break;
                case "ExtensionAdded": OnExtensionAdded(self, gws, name, first); break;
                case "ExtensionModified": OnExtensionModified(self, gws, name, first); break;
                // ExtensionRemoved and ExtensionRenamed take two extra strings, and first and
                // second fill them in that order.
                case "ExtensionRemoved": OnExtensionRemoved(self, gws, name, first, second); break;
                case "ExtensionRenamed": OnExtensionRenamed(self, gws, name, first, second); break;
            }
        }
    }
}
