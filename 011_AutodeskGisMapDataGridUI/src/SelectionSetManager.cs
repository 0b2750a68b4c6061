/*
 * Tracks the AutoCAD pickfirst selection for a document and raises PickfirstChanged so views can
 * follow it. ClearPickfirst empties the pickfirst while flagging the change as one to ignore.
 * Static helpers attach Application_Idle to the WinForms Idle event and detach it again. Both
 * dispose paths end in DisposeSelectionSetManager.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

using Bitmap = System.Drawing.Bitmap;


namespace Autodesk.Gis.Map.DataGrid.UI
{
    partial class SelectionSetManager : IDisposable
    {
        Autodesk.AutoCAD.ApplicationServices.Document m_doc;

        unsafe private SelectionState* m_pState;

        private bool m_bModifyPickfirst;

        private bool m_bHandlingPickfirstChange;

        private bool m_bIgnorePickfirstChange;

        private bool m_bZoomToExtents;

        public event EventHandler PickfirstChanged;

        unsafe private void CleanupSelectionSetManagerClass() //for x64 encourage cleanup. 
        {
               DisposeSelectionSetManager(); 
        }

        unsafe public void ClearPickfirst()
        {
            bool bOldIgnore = m_bIgnorePickfirstChange;
            // The previous flag value is saved and restored rather than set to false, so a nested
            // call does not end an outer ignore early.
            m_bIgnorePickfirstChange = true;
            Module1.acedSSSetFirst((int)0, (int)0);
            m_bIgnorePickfirstChange = bOldIgnore;
        }
        
        static void RegisterIdle(System.Object selManObj)
        {
            // The argument must be a SelectionSetManager; the 'as' cast turns any other object
            // into null.
            System.Windows.Forms.Application.Idle += (selManObj as SelectionSetManager).Application_Idle;
        }

        static void UnRegisterIdle(System.Object selManObj)
        {
            //if not unregistered, caller is responsible for releasing selectionset manager explicitly
            System.Windows.Forms.Application.Idle -= (selManObj as SelectionSetManager).Application_Idle;
        }

        // Step 1, implement Dispose(bool, releaseManagedResources)
        protected virtual void Dispose(bool releaseManagedResources)
        {
            if (releaseManagedResources) //deterministic release
            {
                // Both branches reach DisposeSelectionSetManager; the true branch goes through
                // CleanupSelectionSetManagerClass.
                CleanupSelectionSetManagerClass();
            }

            else
            {
                DisposeSelectionSetManager();                
            }
        }
        // Step 2, call Dispose(true) then GC.SuppressFinalzie(this)
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    } //end class

} //end namespace
