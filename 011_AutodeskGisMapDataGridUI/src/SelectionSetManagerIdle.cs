using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.Gis.Map.DataGrid.UI
{
    /// <summary>The pickfirst as last seen: a handle to its entity handles.</summary>
    unsafe struct SelectionState
    {
        private IntPtr handle;

        public static SelectionState* Create(long[] entities)
        {
            SelectionState* state = (SelectionState*)Marshal.AllocHGlobal(sizeof(SelectionState));
            state->handle = GCHandle.ToIntPtr(GCHandle.Alloc(entities));
            return state;
        }

        public static void Release(SelectionState* state)
        {
            if (state == null)
                return;
            GCHandle.FromIntPtr(state->handle).Free();
            Marshal.FreeHGlobal((IntPtr)state);
        }

        public long[] Entities
        {
            get { return (long[])GCHandle.FromIntPtr(handle).Target; }
        }
    }

    /// <summary>
    /// Watches the document's pickfirst: when the application is idle it compares the pickfirst with
    /// the one last seen and raises PickfirstChanged, unless the change is to be ignored.
    /// </summary>
    partial class SelectionSetManager
    {
        // Idle is raised by the message loop of every thread on Mono (on .NET only by the
        // subscriber's): only the thread that created the manager watches the pickfirst.
        private readonly Thread m_thread = Thread.CurrentThread;

        public unsafe SelectionSetManager(Document doc)
        {
            m_doc = doc;
            m_pState = SelectionState.Create(Pickfirst());
            RegisterIdle(this);
        }

        private long[] Pickfirst()
        {
            PromptSelectionResult result = m_doc.Editor.SelectImplied();
            return result.Status == PromptStatus.OK ? result.Value.GetObjectIds().Select(id => id.Handle).ToArray() : new long[0];
        }

        private unsafe void Application_Idle(object sender, EventArgs e)
        {
            if (Thread.CurrentThread != m_thread)
            {
                return;
            }
            long[] current = Pickfirst();
            if (m_pState == null || m_pState->Entities.SequenceEqual(current))
            {
                return;
            }
            SelectionState.Release(m_pState);
            m_pState = SelectionState.Create(current);
            if (!m_bIgnorePickfirstChange && PickfirstChanged != null)
            {
                PickfirstChanged(this, EventArgs.Empty);
            }
        }

        private unsafe void DisposeSelectionSetManager()
        {
            UnRegisterIdle(this);
            SelectionState.Release(m_pState);
            m_pState = null;
        }
    }
}
