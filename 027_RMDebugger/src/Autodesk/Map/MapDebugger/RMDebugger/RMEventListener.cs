/*
 * Hooks the debugger into resource manager events and lets a user inspect and edit resources.
 * GetInstance builds one unmanaged RMEventListener block, attaches a managed sink to it and fills
 * its slots with GCHandles to tree nodes: the root at +12 and one checkbox node per event name
 * from +24 upward. Module1's handlers later read these slots to decide whether to log an event.
 * ResourceDebuggerTreeNode keeps a static "RM" root whose children are rebuilt from the resource
 * enumeration, and ResourceDataEditor lets a property grid edit a resource's data items and write
 * them back by URI. RMDebuggerExtension passes the host's load and unload calls on to
 * RMDebuggerApp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Map.MapDebugger.Common;
using ResourceManagement;

/// <summary>An event node slot: a GCHandle kept as a 32-bit value.</summary>
internal struct EventNodeRoot
{
    /// <summary>
    /// Holds the value of a GCHandle from Module1.AllocEventNodeRoot as an int; Module1 reads and
    /// writes it through a pointer at a fixed offset into the listener block.
    /// </summary>
    internal int handle;
}

internal partial class Module1
{
    /// <summary>Logs a resource manager event with the resource's URI.</summary>
    internal unsafe static void ReportEvent(Autodesk.Map.MapDebugger.RMDebugger.RMEventListener* listener, string eventName, RMEventArgs* args)
    {
        EventLogger.GetLogger().LogEvent(eventName, "RM", args->GetUri());
    }
}

namespace Autodesk.Map.MapDebugger.RMDebugger
{
    /// <summary>
    /// The debugger's resource event listener, laid out as its handlers read it: the listener part at
    /// 0, the root event node at +12, one event node per event at +24..+80.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 84)]
    public unsafe struct RMEventListener
    {
        /// <summary>
        /// Order matters: entry i names the node whose handle sits at offset 24 + 4*i, and
        /// Module1's Notify handlers hard-code those offsets. With 15 names the last slot is at 24
        /// + 56 = 80, and 80 + 4 = 84 matches the struct's declared Size.
        /// </summary>
        private static readonly string[] eventNames =
        {
            "OnResourceAdded", "OnLoadedResourceToBeAdded", "OnResourceToBeAdded", "OnResourceAdditionCancelled",
            "OnResourceToBeUpdated", "OnResourceUpdateCancelled", "OnResourceUpdated", "OnResourceToBeRemoved",
            "OnResourceRemovalCancelled", "OnResourceRemoved", "OnLayerFileToBeLoaded", "OnLayerFileLoaded",
            "OnLayerFileToBeSaved", "OnLayerFileSavingCancelled", "OnLayerFileSaved",
        };

        /// <summary>
        /// Shared by every caller and set only after all slots are filled, so a non-null value
        /// means the node tree is complete.
        /// </summary>
        private static RMEventListener* instance;
        private IntPtr listener;

        /// <summary>The listener (built once), registered with the resource manager.</summary>
        public static RMEventListener* GetInstance()
        {
            if (instance == null)
            {
                // AllocHGlobal does not zero its memory, so the loop below clears all 84 bytes and
                // every slot reads 0 until its handle is stored.
                RMEventListener* created = (RMEventListener*)Marshal.AllocHGlobal(sizeof(RMEventListener));
                for (int i = 0; i < sizeof(RMEventListener); i++)
                    ((byte*)created)[i] = 0;
                // The sink gets the block's address so its callbacks can pass it to Module1's
                // handlers, which find the node slots by offset from it.
                IRMEventListener.Attach((IRMEventListener*)created, new Sink((IntPtr)created));
                EventTreeNode root = new EventTreeNode();
                root.Text = "Resource Manager";
                // The root node's handle goes at +12, the offset Module1.GetDebuggerNode reads to
                // hand the tree to the debugger.
                Module1.SetEventNodeRootTarget(Module1.AllocEventNodeRoot((EventNodeRoot*)((byte*)created + 12)), root);
                for (int i = 0; i < eventNames.Length; i++)
                {
                    EventTreeNode node = new EventTreeNode();
                    node.Text = eventNames[i];
                    root.Nodes.Add(node);
                    // Example: the seventh name, OnResourceUpdated (i = 6), lands at 24 + 24 = 48,
                    // the offset NotifyResourceUpdated reads.
                    Module1.SetEventNodeRootTarget(Module1.AllocEventNodeRoot((EventNodeRoot*)((byte*)created + 24 + 4 * i)), node);
                }
                instance = created;
            }
            // Registration runs on each call, not only on the first, and always after the block
            // exists.
            ResourceManager.GetInstance()->AddResourceEventListener((IRMEventListener*)instance);
            return instance;
        }

        public DebuggerTreeNode GetDebuggerNode()
        {
            // Pins this struct so its address can be passed on. The root handle is read from its
            // bytes at +12, so a copy of the block returns the same root node.
            fixed (RMEventListener* self = &this)
                return Module1.GetDebuggerNode(self);
        }

        /// <summary>
        /// Receives resource manager callbacks for the block at self. It forwards the to-be-updated
        /// and updated events to Module1's handlers, which check the node's checkbox before
        /// logging.
        /// </summary>
        private sealed class Sink : IRMEventSink
        {
            private readonly IntPtr self;

            public Sink(IntPtr self)
            {
                this.self = self;
            }

            public void OnResourceToBeUpdated(RMEventArgs* args)
            {
                Module1.NotifyResourceToBeUpdated((RMEventListener*)self, args);
            }

            public void OnResourceUpdated(RMEventArgs* args)
            {
                Module1.NotifyResourceUpdated((RMEventListener*)self, args);
            }
        }
    }

    /// <summary>The "RM" panel's root: one node per resource of the resource manager, showing its wrapper.</summary>
    public class ResourceDebuggerTreeNode : DebuggerTreeNode
    {
        /// <summary>
        /// Shared by every instance and created on the first refresh; later refreshes reuse it, so
        /// a node already shown in the debugger updates in place.
        /// </summary>
        private static DebuggerTreeNode root;

        public ResourceDebuggerTreeNode(string text)
        {
            Text = text;
            // Every node, the root and each child, sends its tool strip's Refresh, Defect and
            // About items to the handler below.
            GetToolStrip().ItemClicked += ToolStrip_ItemClicked;
        }

        /// <summary>Rebuilds the root's children from the resources, in place.</summary>
        public static unsafe DebuggerTreeNode RefreshResourceNode()
        {
            if (root == null)
                root = new ResourceDebuggerTreeNode("RM");
            // Clearing first drops the wrappers of resources that are gone before the enumeration
            // adds the current ones.
            root.Nodes.Clear();
            NativeEnumerator* resources = ResourceManager.GetInstance()->EnumerateAllResources();
            while (resources->MoveNext())
            {
                ResourceManagement.IMapResource* resource = resources->Current();
                string type = resource->GetTypeString();
                ResourceDebuggerTreeNode node = new ResourceDebuggerTreeNode(resource->GetName());
                // The type string picks the wrapper: "FeatureSource" and "LayerDefinition" get
                // their own classes, and any other type is shown as an opaque stream. The cast to
                // MapResource gives the conditional a common type.
                node.NodeObject = type == "FeatureSource" ? new MapFeatureSourceResource(resource)
                    : type == "LayerDefinition" ? (MapResource)new MapLayerDefinitionResource(resource) : new MapOpaqueStreamResource(resource);
                root.Nodes.Add(node);
            }
            return root;
        }

        private void ToolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items are matched by their text, so renaming a tool strip item stops its action.
            if (e.ClickedItem.Text == "Refresh")
                RefreshResourceNode();
            else if (e.ClickedItem.Text == "Defect")
                ReportDefect();
            else if (e.ClickedItem.Text == "About")
                ShowAboutDlg();
        }
    }

    public partial class MapResource
    {
        public unsafe MapResource(ResourceManagement.IMapResource* res)
        {
            m_res = (ResourceManagement.MapResource*)res;
            // Starts with an empty item list that points at the same native resource;
            // ResourceDataEditor reads and replaces these items.
            m_resData = new MapResourceData { m_res = m_res, Items = new List<MapResourceDataItem>() };
        }
    }

    /// <summary>Edits a resource's data items in a grid (name, type, data as text); OK writes each one.</summary>
    public class ResourceDataEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override unsafe object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            MapResourceData data = value as MapResourceData;
            // A value of any other type comes back unchanged, with no dialog shown.
            if (data == null)
                return value;
            using (Form form = new Form { Text = "Resource Data", Width = 520, Height = 300 })
            {
                DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true };
                grid.Columns.Add("Name", "Name");
                grid.Columns.Add("Type", "Type");
                grid.Columns.Add("Data", "Data");
                foreach (MapResourceDataItem item in data.Items)
                    grid.Rows.Add(item.strDataName, item.strDataType, Encoding.UTF8.GetString(item.pData));
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                form.Controls.Add(grid);
                // The grid is added before the button panel. WinForms docks the last-added control
                // first, so the panel takes the bottom strip and the grid fills the rest.
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // Cancel or closing the form leaves the data untouched.
                if (form.ShowDialog() != DialogResult.OK)
                    return value;
                // Commits a cell still in edit mode so its text is read below.
                grid.EndEdit();
                List<MapResourceDataItem> items = new List<MapResourceDataItem>();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // Skips the blank new-row placeholder and any row without a name. A row with a
                    // name but no type or data is kept with empty strings, since Convert.ToString
                    // turns a null cell into "".
                    if (row.IsNewRow || string.IsNullOrEmpty(Convert.ToString(row.Cells[0].Value)))
                        continue;
                    items.Add(new MapResourceDataItem
                    {
                        strDataName = Convert.ToString(row.Cells[0].Value),
                        strDataType = Convert.ToString(row.Cells[1].Value),
                        pData = Encoding.UTF8.GetBytes(Convert.ToString(row.Cells[2].Value) ?? ""),
                    });
                }
                // The item list is replaced as a whole, then each kept item is sent to the
                // resource manager under the resource's URI.
                data.Items = items;
                string uri = ((ResourceManagement.IMapResource*)data.m_res)->GetUri();
                foreach (MapResourceDataItem item in items)
                    ResourceManager.GetInstance()->SetResourceData(uri, item.strDataName, item.strDataType, item.pData);
            }
            // Returns the same MapResourceData instance, which now holds the edited items.
            return value;
        }
    }

    /// <summary>The resource debugger as the host loads it.</summary>
    public class RMDebuggerExtension : IExtensionApplication
    {
        public void Initialize()
        {
            // The host calls this when it loads the assembly and calls Terminate on unload.
            RMDebuggerApp.Initialize();
        }

        public void Terminate()
        {
            RMDebuggerApp.Terminate();
        }
    }
}
