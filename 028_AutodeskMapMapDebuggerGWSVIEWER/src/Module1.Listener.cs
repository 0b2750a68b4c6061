/*
 * Holds the listener's start-up, its per-event handlers and the GCHandle helpers behind its slots.
 * Each handler copies its native strings into managed ones, builds an event name and a
 * description, and finds its own node by group slot offset and position. It logs through the
 * shared EventLogger only while that node is checked. Handlers for additions, removals,
 * connections, disconnections, version activation and closing also rebuild the viewer's tree,
 * whether or not they logged. The slot helpers store each GCHandle as a 32-bit int at a given
 * address, so every read must fall between the matching Alloc and Free.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Map.MapDebugger.GWSVIEWER;
using Common = Autodesk.Map.MapDebugger.Common;

// Moved unchanged from Module1.cs (which stays out of the build): the GWS event listener's helpers,
// its event handlers and the GCHandle slots it keeps its tree nodes and control in.
internal partial class Module1
{
	/// <summary>
	/// Stores the workspace pointer at +32 before BuildEventTree runs, so it can already reach it.
	/// </summary>
	internal unsafe static void InitializeListener(GWSEventListener* self, IGWS* pGWS)
	{
		*(int*)((nint)self + 32L) = (int)pGWS;
		// The sink that BuildEventTree subscribes makes events arrive from this point on.
		// GWSViewerApp.Initialize calls this on a block it has just taken from AllocHGlobal.
		BuildEventTree(self);
	}

	/// <summary>
	/// Returns child nIndex of parentNode, or null when parentNode has no children. nIndex is not
	/// range-checked here, so each caller's index must match that group's row in eventNames; for
	/// example, FeatureSourceRemoved is 2.
	/// </summary>
	internal unsafe static Common.DebuggerTreeNode GetTreeNodeAt(GWSEventListener* self, Common.DebuggerTreeNode parentNode, int nIndex)
	{
		// A group with no children yields null, and the handler then skips logging.
		if (parentNode.Nodes.Count <= 0)
		{
			return null;
		}
		return (Common.DebuggerTreeNode)parentNode.Nodes[nIndex];
	}

	/// <summary>
	/// Names the node, gives it the control held in the slot at +4, then appends it. Children
	/// therefore appear in the order they are added, and every node shares the same control.
	/// </summary>
	internal unsafe static void AddChildNode(GWSEventListener* self, Common.DebuggerTreeNode parentNode, Common.DebuggerTreeNode curNode, string nodeName)
	{
		curNode.Text = nodeName;
		// This is null until SetControlHandleTarget gives the handle a target.
		curNode.NodeCustomControl = GetControlHandleTarget((ub*)((nint)self + 4L));
		parentNode.Nodes.Add(curNode);
	}

	/// <summary>
	/// Every entry goes to the shared logger, with "GWS" passed between the event name and the
	/// description.
	/// </summary>
	internal unsafe static void LogListenerEvent(GWSEventListener* self, string sEventName, string sEventDescription)
	{
		Common.EventLogger.GetLogger().LogEvent(sEventName, "GWS", sEventDescription);
	}

	/// <summary>
	/// Reads the root node from the slot at +8. The group handlers read their groups from +12
	/// onward instead.
	/// </summary>
	internal unsafe static Common.DebuggerTreeNode GetListenerRootNode(GWSEventListener* self)
	{
		return GetNodeHandleTarget((uc*)((nint)self + 8L));
	}

	/// <summary>
	/// Position 0 under the Feature Sources group at +12. The tree is rebuilt after the log check,
	/// so it shows the new source.
	/// </summary>
	internal unsafe static void OnFeatureSourceAdded(GWSEventListener* self, IGWS* gws, char* fsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		// new string(char*) reads up to the first null char. An event that arrived with no name
		// gives an empty string here.
		string text3 = new string(fsname);
		object[] array = new object[0];
		// The text has no braces and there are no arguments, so string.Format returns the event
		// name unchanged.
		text = string.Format("FeatureSourceAdded", array);
		text2 = $"FeatureSourceAdded:{text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 12L)), 0);
		// The checked state is read when the event fires, so toggling a node affects the next
		// event.
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
		// This runs even when nothing was logged.
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// Position 2, after FeatureSourceAdded and FeatureSourceToBeRemoved, and the tree is rebuilt.
	/// </summary>
	internal unsafe static void OnFeatureSourceRemoved(GWSEventListener* self, IGWS* gws, char* fsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("FeatureSourceRemoved", array);
		text2 = $"FeatureSourceRemoved:{text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 12L)), 2);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// Position 1. There is no rebuild here, while the source is still present.
	/// </summary>
	internal unsafe static void OnFeatureSourceToBeRemoved(GWSEventListener* self, IGWS* gws, char* fsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("FeatureSourceToBeRemoved", array);
		text2 = $"FeatureSourceToBeRemoved:{text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 12L)), 1);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 3 under Feature Sources.
	/// </summary>
	internal unsafe static void OnFeatureSourceModified(GWSEventListener* self, IGWS* gws, char* fsname, _EGwsFSAttributes modification)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("FeatureSourceModified", array);
		// :D writes the enum as its number, so a value of 4 prints "FSAttribute:4".
		text2 = $"FeatureSourceModified: {text3}; FSAttribute:{modification:D}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 12L)), 3);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 4, and the tree is rebuilt after connecting.
	/// </summary>
	internal unsafe static void OnFeatureSourceConnected(GWSEventListener* self, IGWS* gws, char* fsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("FeatureSourceConnected", array);
		text2 = $"FeatureSourceConnected: {text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 12L)), 4);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// Position 5 under Feature Sources, with no rebuild.
	/// </summary>
	internal unsafe static void OnFeatureSourceToBeDisconnected(GWSEventListener* self, IGWS* gws, char* fsname, [MarshalAs(UnmanagedType.U1)] bool bGoingOffline)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("FeatureSourceToBeDisconnected", array);
		text2 = $"FeatureSourceToBeDisconnected: {text3},GoingOfflie:{bGoingOffline:B}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 12L)), 5);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 6, the last entry in the Feature Sources row, and the tree is rebuilt.
	/// </summary>
	internal unsafe static void OnFeatureSourceDisconnected(GWSEventListener* self, IGWS* gws, char* fsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("FeatureSourceDisconnected", array);
		text2 = $"FeatureSourceDisconnected: {text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 12L)), 6);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// The Layer Sources group is read at +16. Position 0, and the tree is rebuilt.
	/// </summary>
	internal unsafe static void OnLayerSourceAdded(GWSEventListener* self, IGWS* gws, char* fsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("LayerSourceAdded", array);
		text2 = $"LayerSourceAdded: {text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 16L)), 0);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// Position 2 under Layer Sources, and the tree is rebuilt.
	/// </summary>
	internal unsafe static void OnLayerSourceRemoved(GWSEventListener* self, IGWS* gws, char* fsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("LayerSourceRemoved", array);
		text2 = $"LayerSourceRemoved: {text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 16L)), 2);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// Position 1 under Layer Sources, with no rebuild.
	/// </summary>
	internal unsafe static void OnLayerSourceToBeRemoved(GWSEventListener* self, IGWS* gws, char* fsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("LayerSourceToBeRemoved", array);
		text2 = $"LayerSourceToBeRemoved: {text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 16L)), 1);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 3. The attribute is logged as its number, as in OnFeatureSourceModified.
	/// </summary>
	internal unsafe static void OnLayerSourceToBeModified(GWSEventListener* self, IGWS* gws, char* fsname, _EGwsLSAttributes modification)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("LayerSourceToBeModified", array);
		text2 = $"LayerSourceToBeModified: {text3}; FSAttribute: {modification:D}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 16L)), 3);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 4, one after LayerSourceToBeModified.
	/// </summary>
	internal unsafe static void OnLayerSourceModified(GWSEventListener* self, IGWS* gws, char* fsname, _EGwsLSAttributes modification)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		object[] array = new object[0];
		text = string.Format("LayerSourceModified", array);
		text2 = $"LayerSourceModified: {text3}; FSAttribute: {modification:D}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 16L)), 4);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 5 under Layer Sources.
	/// </summary>
	internal unsafe static void OnLayerSourceToBeRefreshed(GWSEventListener* self, IGWS* gws, char* lsname, [MarshalAs(UnmanagedType.U1)] bool bPartial)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(lsname);
		object[] array = new object[0];
		text = string.Format("LayerSourceToBeRefreshed", array);
		text2 = $"LayerSourceToBeRefreshed: LayerSource:{text3};IsPartial:{bPartial:B}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 16L)), 5);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 6 under Layer Sources.
	/// </summary>
	internal unsafe static void OnLayerSourceRefreshed(GWSEventListener* self, IGWS* gws, char* lsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(lsname);
		object[] array = new object[0];
		text = string.Format("LayerSourceRefreshed", array);
		text2 = $"LayerSourceRefreshed: LayerSource:{text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 16L)), 6);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// The Workspace group is read at +28. Position 2 follows FeaturesLoaded and FeatureReport.
	/// text3 and text both hold the event name.
	/// </summary>
	internal unsafe static void OnOfflineModeChanged(GWSEventListener* self, IGWS* pGws, [MarshalAs(UnmanagedType.U1)] bool bOffline)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = text = "OfflineModeChanged";
		object[] array = new object[0];
		text2 = $"OfflineModeChanged: IsOffLine:{bOffline:B}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 28L)), 2);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text3, text2);
		}
	}

	/// <summary>
	/// Position 3 under Workspace. The mode is logged as its number.
	/// </summary>
	internal unsafe static void OnSaveModeChanged(GWSEventListener* self, IGWS* pGws, _EGwsSaveMode mode)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = text = "SaveModeChanged";
		object[] array = new object[0];
		text2 = $"SaveModeChanged: {mode:D}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 28L)), 3);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text3, text2);
		}
	}

	/// <summary>
	/// Position 4 under Workspace. The event carries no names, so the same fixed text serves as
	/// both name and description, and the tree is rebuilt.
	/// </summary>
	internal unsafe static void OnGwsToBeClosed(GWSEventListener* self, IGWS* pGws)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		object[] array;
		object[] array2 = array = new object[0];
		string text3 = text = "GWSToBeClosed";
		array = new object[0];
		object[] array3 = array;
		string text4 = text2 = "GWSToBeClosed";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 28L)), 4);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text3, text4);
		}
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// Position 7, the last entry in the Layer Sources row at +16, even though this handler sits
	/// among the workspace handlers.
	/// </summary>
	internal unsafe static void OnLayerSourceStorageToBeDeleted(GWSEventListener* self, IGWS* gws, char* lsname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(lsname);
		object[] array = new object[0];
		text = string.Format("LayerSourceStorageToBeDeleted", array);
		text2 = $"LayerSourceStorageToBeDeleted: LayerSource:{text3}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 16L)), 7);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 5 under Workspace, and the tree is rebuilt.
	/// </summary>
	internal unsafe static void OnExtensionAdded(GWSEventListener* self, IGWS* gws, char* fsname, char* extname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		string text4 = new string(extname);
		object[] array = new object[0];
		text = string.Format("ExtensionAdded", array);
		text2 = $"ExtensionAdded:{text3};ExtensionName:{text4}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 28L)), 5);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// Position 6. Dispatch fills fcname and extname from the event's first and second extra
	/// strings. The description carries the source name and extname.
	/// </summary>
	internal unsafe static void OnExtensionRemoved(GWSEventListener* self, IGWS* gws, char* fsname, char* fcname, char* extname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		string text4 = new string(extname);
		object[] array = new object[0];
		text = string.Format("ExtensionRemoved", array);
		text2 = $"ExtensionRemoved:{text3};ExtensionName:{text4}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 28L)), 6);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// Position 7. Dispatch fills oldname and newname from the first and second extra strings. The
	/// description carries the source name and the old name.
	/// </summary>
	internal unsafe static void OnExtensionRenamed(GWSEventListener* self, IGWS* gws, char* fsname, char* oldname, char* newname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		string text4 = new string(oldname);
		object[] array = new object[0];
		text = string.Format("ExtensionRenamed", array);
		text2 = $"ExtensionRenamed:{text3};OldName:{text4}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 28L)), 7);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 8, the last entry in the Workspace row.
	/// </summary>
	internal unsafe static void OnExtensionModified(GWSEventListener* self, IGWS* gws, char* fsname, char* extname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		string text4 = new string(extname);
		object[] array = new object[0];
		text = string.Format("ExtensionModified", array);
		text2 = $"ExtensionModified:{text3};ExtensionName:{text4}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 28L)), 8);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// The Versions group is read at +24. Position 0.
	/// </summary>
	internal unsafe static void OnVersionToBeActivated(GWSEventListener* self, IGWS* gws, char* fsname, char* versionname, IGWSEventHandled* handled)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		string text4 = new string(versionname);
		object[] array = new object[0];
		text = string.Format("VersionToBeActivated", array);
		text2 = $"VersionToBeActivated:{text3};VersionName:{text4}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 24L)), 0);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Position 1 under Versions, and the tree is rebuilt once the version is active.
	/// </summary>
	internal unsafe static void OnVersionActivated(GWSEventListener* self, IGWS* gws, char* fsname, char* versionname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		string text4 = new string(versionname);
		object[] array = new object[0];
		text = string.Format("VersionActivated", array);
		text2 = $"VersionActivated:{text3};VersionName:{text4}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 24L)), 1);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
		GWSViewerApp.UpdateTreeView();
	}

	/// <summary>
	/// Position 2, the last entry in the Versions row.
	/// </summary>
	internal unsafe static void OnVersionActivateCancelled(GWSEventListener* self, IGWS* gws, char* fsname, char* versionname)
	{
		Common.DebuggerTreeNode debuggerTreeNode = null;
		string text = null;
		string text2 = null;
		debuggerTreeNode = null;
		string text3 = new string(fsname);
		string text4 = new string(versionname);
		object[] array = new object[0];
		text = string.Format("VersionActivateCancelled", array);
		text2 = $"VersionActivateCancelled:{text3};VersionName:{text4}";
		debuggerTreeNode = GetTreeNodeAt(self, GetNodeHandleTarget((uc*)((nint)self + 24L)), 2);
		if (debuggerTreeNode != null && debuggerTreeNode.Checked)
		{
			LogListenerEvent(self, text, text2);
		}
	}

	/// <summary>
	/// Allocates a GCHandle with no target and stores it as a 32-bit int in the slot, then returns
	/// the same slot pointer.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ub* AllocControlHandle(ub* self)
	{
		System.IntPtr intPtr = (nint)GCHandle.Alloc(null);
		*(int*)self = (int)intPtr.ToPointer();
		return self;
	}

	/// <summary>
	/// Zeroing the slot after Free means each Alloc must be matched by exactly one Free on that
	/// slot.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeControlHandle(ub* self)
	{
		((GCHandle)new System.IntPtr(*(int*)self)).Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Setting Target on this copy changes the shared handle, since the struct only carries the
	/// handle's value. The slot value stays the same.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ub* SetControlHandleTarget(ub* self, Control target)
	{
		GCHandle handle = (GCHandle)new System.IntPtr(*(int*)self);
		handle.Target = target;
		return self;
	}

	/// <summary>
	/// Returns null while the handle has no target.
	/// </summary>
	internal unsafe static Control GetControlHandleTarget(ub* self)
	{
		return (Control)((GCHandle)new System.IntPtr(*(int*)self)).Target;
	}

	/// <summary>
	/// The node-slot counterpart with no target. BuildEventTree uses the overload below, which sets
	/// the node at once.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static uc* AllocNodeHandle(uc* self)
	{
		System.IntPtr intPtr = (nint)GCHandle.Alloc(null);
		*(int*)self = (int)intPtr.ToPointer();
		return self;
	}

	/// <summary>
	/// A normal GCHandle keeps the node reachable while only the native block refers to it, since
	/// the collector does not scan that memory.
	/// </summary>
	internal unsafe static uc* AllocNodeHandle(uc* self, Common.DebuggerTreeNode node)
	{
		System.IntPtr intPtr = (nint)GCHandle.Alloc(node);
		*(int*)self = (int)intPtr.ToPointer();
		return self;
	}

	/// <summary>
	/// TerminateListener calls this for the root and for each group slot.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeNodeHandle(uc* self)
	{
		((GCHandle)new System.IntPtr(*(int*)self)).Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Retargets the existing handle in place, as SetControlHandleTarget does.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static uc* SetNodeHandleTarget(uc* self, Common.DebuggerTreeNode node)
	{
		GCHandle handle = (GCHandle)new System.IntPtr(*(int*)self);
		handle.Target = node;
		return self;
	}

	/// <summary>
	/// A null target passes through as null. A target of any other type fails the cast.
	/// </summary>
	internal unsafe static Common.DebuggerTreeNode GetNodeHandleTarget(uc* self)
	{
		return (Common.DebuggerTreeNode)((GCHandle)new System.IntPtr(*(int*)self)).Target;
	}

	/// <summary>
	/// Reads the node the same way GetNodeHandleTarget does.
	/// </summary>
	internal unsafe static Common.DebuggerTreeNode ReadNodeHandleTarget(uc* self)
	{
		return (Common.DebuggerTreeNode)((GCHandle)new System.IntPtr(*(int*)self)).Target;
	}
}
