/*
 * Handles resource manager events for an RMEventListener block and resolves the tree nodes kept in
 * its slots. Each handler fetches its event's node from a fixed offset, 24 + 4 × the event's index
 * in RMEventListener's name list, and logs the event through ReportEvent only when that node is
 * checked. The added, updated, removed and layer-file-loaded handlers then rebuild the RM resource
 * tree whether or not they logged. The slot helpers turn a slot's 32-bit value into a GCHandle, so
 * AllocEventNodeRoot and SetEventNodeRootTarget must fill the slots before any handler runs.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Autodesk.Map.MapDebugger.Common;
using Autodesk.Map.MapDebugger.RMDebugger;

// Moved unchanged from Module1.cs (which stays out of the build): the resource event listener's
// handlers and the GCHandle slots of its event nodes.
internal partial class Module1
{
	internal unsafe static DebuggerTreeNode GetDebuggerNode(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0)
	{
		// Offset 12 is the root slot that GetInstance filled with the "Resource Manager" node.
		DebuggerTreeNode result = GetEventNodeRootTarget((EventNodeRoot*)((nint)A_0 + 12));
		return result;
	}

	internal unsafe static void NotifyResourceAdded(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Offset 24 is slot 0, OnResourceAdded; the checkbox state of that node decides whether
		// the event is logged.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 24))).Checked)
		{
			ReportEvent(A_0, "OnResourceAdded", A_1);
		}
		// Runs even when logging is off, so the resource list shows the addition.
		Autodesk.Map.MapDebugger.RMDebugger.ResourceDebuggerTreeNode.RefreshResourceNode();
	}

	internal unsafe static void NotifyLoadedResourceToBeAdded(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 1: 24 + 4 = 28.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 28))).Checked)
		{
			ReportEvent(A_0, "OnLoadedResourceToBeAdded", A_1);
		}
	}

	internal unsafe static void NotifyLayerFileToBeSaved(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 12: 24 + 48 = 72.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 72))).Checked)
		{
			ReportEvent(A_0, "OnLayerFileToBeSaved", A_1);
		}
	}

	internal unsafe static void NotifyLayerFileSavingCancelled(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 13: 24 + 52 = 76.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 76))).Checked)
		{
			ReportEvent(A_0, "OnLayerFileSavingCancelled", A_1);
		}
	}

	internal unsafe static void NotifyLayerFileSaved(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 14, the last: 24 + 56 = 80, the final 4 bytes of the 84-byte block.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 80))).Checked)
		{
			ReportEvent(A_0, "OnLayerFileSaved", A_1);
		}
	}

	internal unsafe static void NotifyResourceToBeAdded(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 2: 24 + 8 = 32.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 32))).Checked)
		{
			ReportEvent(A_0, "OnResourceToBeAdded", A_1);
		}
	}

	internal unsafe static void NotifyResourceAdditionCancelled(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 3: 24 + 12 = 36.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 36))).Checked)
		{
			ReportEvent(A_0, "OnResourceAdditionCancelled", A_1);
		}
	}

	internal unsafe static void NotifyResourceToBeUpdated(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 4: 24 + 16 = 40; the sink's OnResourceToBeUpdated calls this handler.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 40))).Checked)
		{
			ReportEvent(A_0, "OnResourceToBeUpdated", A_1);
		}
	}

	internal unsafe static void NotifyResourceUpdateCancelled(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 5: 24 + 20 = 44.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 44))).Checked)
		{
			ReportEvent(A_0, "OnResourceUpdateCancelled", A_1);
		}
	}

	internal unsafe static void NotifyResourceUpdated(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 6: 24 + 24 = 48; the sink's OnResourceUpdated calls this handler.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 48))).Checked)
		{
			ReportEvent(A_0, "OnResourceUpdated", A_1);
		}
		// The tree is rebuilt whether or not the event was logged, so the wrappers show the
		// updated resource.
		Autodesk.Map.MapDebugger.RMDebugger.ResourceDebuggerTreeNode.RefreshResourceNode();
	}

	internal unsafe static void NotifyResourceToBeRemoved(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 7: 24 + 28 = 52.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 52))).Checked)
		{
			ReportEvent(A_0, "OnResourceToBeRemoved", A_1);
		}
	}

	internal unsafe static void NotifyResourceRemovalCancelled(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 8: 24 + 32 = 56.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 56))).Checked)
		{
			ReportEvent(A_0, "OnResourceRemovalCancelled", A_1);
		}
	}

	internal unsafe static void NotifyResourceRemoved(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 9: 24 + 36 = 60.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 60))).Checked)
		{
			ReportEvent(A_0, "OnResourceRemoved", A_1);
		}
		// The rebuild drops the removed resource's node from the RM tree.
		Autodesk.Map.MapDebugger.RMDebugger.ResourceDebuggerTreeNode.RefreshResourceNode();
	}

	internal unsafe static void NotifyLayerFileToBeLoaded(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 10: 24 + 40 = 64.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 64))).Checked)
		{
			ReportEvent(A_0, "OnLayerFileToBeLoaded", A_1);
		}
	}

	internal unsafe static void NotifyLayerFileLoaded(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* A_0, ResourceManagement.RMEventArgs* A_1)
	{
		// Slot 11: 24 + 44 = 68.
		if (((System.Windows.Forms.TreeNode)GetEventNodeTarget((EventNodeRoot*)((nint)A_0 + 68))).Checked)
		{
			ReportEvent(A_0, "OnLayerFileLoaded", A_1);
		}
		Autodesk.Map.MapDebugger.RMDebugger.ResourceDebuggerTreeNode.RefreshResourceNode();
	}

	[DebuggerStepThrough]
	internal unsafe static EventNodeRoot* AllocEventNodeRoot(EventNodeRoot* A_0)
	{
		// Allocates a normal handle with no target yet, and SetEventNodeRootTarget gives it the
		// node afterwards. The handle's value goes into the slot's first 4 bytes.
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)A_0 = (int)value.ToPointer();
		return A_0;
	}

	[DebuggerStepThrough]
	internal unsafe static EventNodeRoot* SetEventNodeRootTarget(EventNodeRoot* A_0, EventTreeNode A_1)
	{
		EventNodeRoot* result;
		// Rebuilds the GCHandle from the 32-bit value in the slot, so the slot must already hold a
		// handle from AllocEventNodeRoot.
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		gCHandle.Target = A_1;
		result = A_0;
		return result;
	}

	internal unsafe static EventTreeNode GetEventNodeRootTarget(EventNodeRoot* A_0)
	{
		EventTreeNode result;
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		// The explicit cast throws InvalidCastException if the handle's target is not an
		// EventTreeNode; a null target gives null.
		result = (EventTreeNode)gCHandle.Target;
		return result;
	}

	internal unsafe static EventTreeNode GetEventNodeTarget(EventNodeRoot* A_0)
	{
		EventTreeNode result;
		nint ptr = new IntPtr(*(int*)A_0);
		GCHandle gCHandle = (GCHandle)ptr;
		// The same lookup as GetEventNodeRootTarget; the event handlers use this one for the
		// per-event slots.
		result = (EventTreeNode)gCHandle.Target;
		return result;
	}
}
