/*
 * Presents a map layer as a grid data view and keeps the grid's row selection in step with map
 * highlighting. Notifications about feature sources and layer sources are filtered to this view's
 * GWS and layer name. They then release the session or query and raise RefreshNeeded, ReloadNeeded
 * or Destroyed. Selection flows both ways: SelectSet, SelectClear and SelectActive drive
 * HighlightFeatures, while AutoCAD pickfirst changes arrive through PickfirstChanged and are
 * mapped to row indexes. The active row is held in m_nActiveRow, with -1 meaning none, and gets a
 * SUPERGLOW highlight on top of the selection. Long loops poll a cancellable progress dialog.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Bitmap = System.Drawing.Bitmap;
using CADApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Point = System.Drawing.Point;

namespace Autodesk.Gis.Map.DataGrid.UI
{
    partial class DataViewLayer : DataView, IDataViewEntity
    {
        #region Instance Data

        protected string m_layerName;
        protected int m_elementId;
        protected int m_bulkId;
        /// <summary>
        /// Starts at -1, so no row counts as already requested.
        /// </summary>
        protected int m_nLastIndexRequested;
        protected unsafe IGWSMutableFeature* m_pLastFeatureRequested;
        unsafe private FdoFilter* m_SearchToSelectFilter;
        unsafe private IGWSFeatureIterator* m_pFeatureIterator;
        private string m_cacheIdName;
        /// <summary>
        /// Checked and reset by TransactionCommitReselect, which redraws highlights only while this
        /// is true.
        /// </summary>
        private bool m_bTransEditEntityCreated;
        private bool m_bTransDefaultAutoCommit;

        /// <summary>
        /// Captured from the active document at construction; SelectRowsFromSelectionSet reads the
        /// pickfirst set through it.
        /// </summary>
        Editor m_editor;

        #endregion

        #region Class Methods

        /// <summary>
        /// Registers for pickfirst changes on the storage's selection-set manager. If that or
        /// reading the editor fails, the base is disposed and the exception rethrown.
        /// </summary>
        public unsafe DataViewLayer(DocumentStorage rDocumentStorage, QualifiedDataName name) : base(rDocumentStorage, name)
        {
            m_layerName = "";
            m_elementId = 0;
            m_bulkId = 0;
            m_nLastIndexRequested = -1;
            m_pLastFeatureRequested = (IGWSMutableFeature*)0;
            m_cacheIdName = null;
            m_bTransEditEntityCreated = false;
            m_bTransDefaultAutoCommit = false;

            try
            {
                m_SearchToSelectFilter = (FdoFilter*)0;
                m_editor = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                Storage.SelSetManager.PickfirstChanged += new EventHandler(SelectionSetManager_PickfirstChanged);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        private void CleanupLayerClass() //for x64 encourage cleanup. 
        {
            DisposeLayerClass(); 
        }

        public override bool Equals(object obj)
        {
            DataViewLayer pRight = obj as DataViewLayer;
            // Casting to object makes this a plain reference check that no overloaded == operator
            // can affect.
            if (null == (object)pRight)
            {
                return false;
            }

            if (!base.Equals(obj))
            {
                return false;
            }

            unsafe
            {
                string leftLayer = new string(GetLayerName());
                string rightLayer = new string(pRight.GetLayerName());
                // Layer names are compared with string.CompareTo, which uses the current culture
                // rather than ordinal comparison.
                return (0 == leftLayer.CompareTo(rightLayer));
            }
        }

        public override string ToString()
        {
            return m_rQualifiedDataName.ToString();
        }

        unsafe public override void FeatureSourceConnected(global::IGWS* gws, char* fsname)
        {
            // Only events for this view's GWS and its feature-source prefix are acted on; all
            // others are ignored.
            if (Storage.Gws() == gws && DataName.PrefixFeatureSource.Equals(new string(fsname)))
            {
                //if not currently open, alert to refresh, otherwise ignore (and address future ReloadNeeded or RefreshNeeded events individually)
                if (0 == (long)m_pSession)
                {
                    raise_RefreshNeeded();
                }
            }
        }

        unsafe public override void FeatureSourceSchemaModified(global::IGWS* gws, char* fsname)
        {
            if (Storage.Gws() == gws && DataName.PrefixFeatureSource.Equals(new string(fsname)))
            {
                ForceRequery();
            }
        }

        unsafe public override void FeatureInstanceDeleteCancelled(IGWSObject* owner, IGWSFeature* feat)
        {
            // Any cancelled delete triggers a reload; the owner and feature are not checked
            // against this layer.
            raise_ReloadNeeded();
        }

        unsafe public override void LayerSourceStorageToBeDeleted(global::IGWS* gws, char* fsname)
        {
            if (Storage.Gws() == gws && Layer.Equals(new string(fsname)))
            {
                //if not already closed, force close BEFORE proceeding with the disconnect
                if (0 != (long)m_pSession)
                {
                    ReleaseSession();
                    raise_RefreshNeeded();
                }
            }
        }

        unsafe public override void LayerSourceToBeRemoved(global::IGWS* gws, char* fsname)
        {
            // Destroyed is raised whenever the layer is removed, whether or not a session was
            // open.
            if (Storage.Gws() == gws && Layer.Equals(new string(fsname)))
            {
                if (0 != (long)m_pSession)
                {
                    ReleaseSession();
                }
                raise_Destroyed();
            }
        }

        unsafe public override void LayerSourceToBeModified(IGWS* gws, char* lsname, _EGwsLSAttributes modification)
        {
            if (Storage.Gws() == gws && Layer.Equals(new string(lsname)))
            {
                // A visibility change only matters while a session is open, and it ends in a
                // refresh.
                if (modification == _EGwsLSAttributes.eGWS_LSA_isVisible)
                {
                    if (0 != (long)m_pSession)
                    {
                        ReleaseSession();
                        raise_RefreshNeeded();
                    }
                }
                else if (modification == _EGwsLSAttributes.eGWS_LSA_isSelectable)
                {
                    // A selectability change always clears map highlights, the selection and the
                    // active row (SelectActive(-1)), then releases the session and reloads. This
                    // happens even if no session was open.
                    HighlightFeatures(null, HighlightType.OFF);
                    base.SelectClear();
                    base.SelectActive(-1);
                    ReleaseSession();
                    raise_ReloadNeeded();


                }

            }
        }

        unsafe public override void LayerSourceModified(global::IGWS* gws, char* lsname, _EGwsLSAttributes modification)
        {
            if (Storage.Gws() == gws && Layer.Equals(new string(lsname)))
            {
                // Only a change to joins invalidates the query, and only when one exists. The
                // iterator is destroyed before the query it reads from is released.
                if (modification == _EGwsLSAttributes.eGWS_LSA_joins && 0 != (long)(m_pQuery))
                {
                    DestroyIterator();
                    base.ReleaseQuery();
                }
            }
        }

        unsafe public override void LayerSourceToBeRefreshed(IGWS* gws, char* lsname, bool __unnamed002)
        {
            if (Storage.Gws() == gws && Layer.Equals(new string(lsname)))
            {
                // Same teardown as for a joins change, done whenever a query exists before a
                // refresh.
                if (0 != (long)(m_pQuery))
                {
                    DestroyIterator();
                    base.ReleaseQuery();
                }
            }
        }

        unsafe public override void AfterEditSetSave(IGWSLayerSource* ls, IGWSFeatureReport* pRep)
        {
            raise_RefreshNeeded();
        }

        public override void SelectClear()
        {
            //add highlighted row to select list to them also be cleared below
            int nActiveRow = m_nActiveRow;
            // Example: selection {3, 5} with active row 7 resets highlights on {3, 5, 7}.
            if(-1 != nActiveRow)
            {
                m_rSelectList.Add(nActiveRow);
            }
            //clear selections in map and grid
            HighlightFeatures(m_rSelectList, HighlightType.RESET);
            // The map is redrawn before the base clears the list, so the reset highlights become
            // visible.
            Module1.acedUpdateDisplay();
            base.SelectClear();
        }

        //Selects only those items on the list
        public override void SelectSet(List<int> listToSelect)
        {
            GridProgressIndicator progDialog = null;
            // A null list changes nothing; an empty list clears the selection.
            if (null != listToSelect)
            {
                if (listToSelect.Count < 1)
                {
                    SelectClear();
                }
                else
                {
                    int counter = 0;
                    using (GridProgressIndicator dProgress = new GridProgressIndicator())
                    {
                        progDialog = dProgress;
                        progDialog.ShowCancel = true;
                        progDialog.Start(GridUtil.GetGridResString("StringMapDataGridPaletteName"), GridUtil.GetGridResString("StringProgressSelectingRows"), 2);
                        counter = 0;
                        // intListOn gathers rows leaving the selection, and intListOff gathers
                        // rows newly added. Example: current {1, 2, 3} and new {2, 3, 4} give
                        // intListOn {1} and intListOff {4}, while 2 and 3 are left untouched.
                        List<int> intListOff = new List<int>(1000);
                        List<int> intListOn = new List<int>(1000); //turn on rows already in the select-list
                        foreach (int newIndex in m_rSelectList)
                        {
                            // count is counter modulo 1000, so cancellation is polled on the first
                            // item and then on every 1000th item.
                            int count = counter - ((counter / 1000) * 1000);
                            ++counter;
                            if ((0 == count) && progDialog.IsCanceled())
                            {
                                break;
                            }
                            if (false == listToSelect.Contains(newIndex))
                            {
                                intListOn.Add(newIndex);
                            }
                        }
                        counter = 0;
                        foreach (int newIndex in listToSelect)
                        {
                            int count = counter - ((counter / 1000) * 1000);
                            ++counter;
                            if ((0 == count) && progDialog.IsCanceled())
                            {
                                break;
                            }
                            if (false == m_rSelectList.Contains(newIndex))
                            {
                                intListOff.Add(newIndex);
                            }
                        } //foreach
                        if (progDialog.IsCanceled())
                        {
                            // On cancel, the map, grid and AutoCAD pickfirst are all cleared
                            // rather than left half updated.
                            HighlightFeatures(null, HighlightType.OFF);
                            base.SelectClear();
                            Storage.SelSetManager.ClearPickfirst();
                        }
                        else
                        {
                            //this is done last because if the canceled is used this
                            //  will screw up the state.
                            this.m_rSelectList = listToSelect;

                            // Rows leaving the selection get HighlightType.ON, and rows joining it
                            // get SELECT.
                            HighlightFeatures(intListOn, HighlightType.ON);
                            HighlightFeatures(intListOff, HighlightType.SELECT);

                        }
                        CADApp.UpdateScreen();
                        progDialog.End();
                    }
                }
            }
        }

        //superglow the active row and unglow the previous one
        public override void SelectActive(int index)
        {
            SuperGlowRow(index);
        }

        public override int GetCheckedOutCount()
        {
            return GetEditEntityCount();
        }

        public override IDataViewEntity IEntity
        {
            get
            {
                return (IDataViewEntity)this;
            }
        }

        public override bool HasExtension
        {
            get
            {
                return ExtensionName.Length > 0;
            }
        }

        public override bool HasJoin
        {
            get
            {
                return HasExtension ? Storage.HasExtensionWithJoin(this) : false;
            }
        }

        public override bool SupportsSearchToSelect
        {
            get
            {
                return true;
            }
        }

        public virtual void ZoomToSelectedRows()
        {
            // Uses the current selection list as it stands, including when it is empty.
            ZoomToRowList(m_rSelectList);
        }

        public virtual bool SelectRowsFromSelectionSet()
        {
            GridProgressIndicator progDialog = null;
            int newActiveIndex = -1;
            List<int> indexList;
            int readCount;

            //read the AutoCAD Pickfirst
            PromptSelectionResult psr = m_editor.SelectImplied();
            SelectionSet ss = null;
            if (psr.Status == PromptStatus.OK)
            {
                ss = psr.Value;
            }

            using (GridProgressIndicator dProgress = new GridProgressIndicator())
            {
                progDialog = dProgress;

                progDialog.ShowCancel = true;

                progDialog.Start(GridUtil.GetGridResString("StringMapDataGridPaletteName"), GridUtil.GetGridResString("StringProgressSelectingPickfirst"), 2);

                indexList = GetSelectionSetIndexes(ss);
                if (null == indexList || indexList.Count < 1 || progDialog.IsCanceled())
                {
                    //nothing picked: clear the current grid selection
                    if (m_rSelectList.Count > 0 || -1 != m_nActiveRow)
                    {
                        base.SelectClear();
                        HighlightFeatures(null, HighlightType.OFF);
                        raise_SelectionChanged();
                    }
                    return (progDialog.IsCanceled()) ? false : true;
                }

                newActiveIndex = -1;
                readCount = 0;
                foreach (int newIndex in indexList)
                {
                    ++readCount;
                    // readCount is incremented first, so cancellation is polled at the 100th item,
                    // the 200th, and so on.
                    if ((0 == readCount % 100) && progDialog.IsCanceled())
                    {
                        break;
                    }
                    // The first row that is not already selected becomes the new active row.
                    // Example: selection {4, 9} and pickfirst {4, 9, 12} make 12 active.
                    if ((-1 != newIndex) && false == m_rSelectList.Contains(newIndex))
                    {
                        newActiveIndex = newIndex;
                        break;
                    }
                } //foreach

                //this is done last because if the canceled is used this
                //  will screw up the state.
                this.m_rSelectList.Clear();
                // The selection always becomes the pickfirst list. If no row is new, for example
                // pickfirst {4} when {4, 9} was selected, nothing is highlighted and no event is
                // raised.
                this.m_rSelectList = indexList;
                if (!progDialog.IsCanceled() && (-1 != newActiveIndex))
                {
                    // The new active row is only superglowed if the SELECT highlight succeeded.
                    if (HighlightFeatures(m_rSelectList, HighlightType.SELECT))
                    {
                        SelectActive(newActiveIndex);
                    }
                }

                if (progDialog.IsCanceled())
                {
                    base.SelectClear();
                    HighlightFeatures(null, HighlightType.OFF);
                    raise_SelectionChanged();
                    return false;
                }
                if (-1 != newActiveIndex)
                {
                    raise_SelectionChanged();
                }
                return true;

            }//end using progressindicator
        }

        public virtual string Layer
        {
            get
            {
                return m_layerName;
            }
        }

        #endregion

        #region Protected Methods

        unsafe protected override bool ReleaseQuery()
        {
            // Highlights are removed first, while the rows can still be resolved, then the
            // iterator, and then the base query.
            UnGlowAll();
            DestroyIterator();
            base.ReleaseQuery();
            return true;
        }

        unsafe protected override bool ForceRequery()
        {
            // Only releases; nothing is rebuilt here, and the result is always true.
            ReleaseQuery();
            return true;
        }

        unsafe protected bool HighlightFeatures(List<int> rowList, HighlightType highlight)
        {
            // Avoid highlighting any features/polylines/etc
            //    if the row list is empty.
            //
            // AutoCAD erased objects cannot be highlighted.  Avoid crashing
            // the application by ensuring a non-null Database before proceeding.
            //
            if (null != rowList && 0 == rowList.Count)
            {
                return true;
            }
            if (GetAcDbDatabase() == null) { return false; }
            
            //highlight the list (all rows if param is null)
            bool result = false; 
            try
            {
                // Any exception is written to debug output and reported as false instead of
                // propagating.
                result = HighlightRowsGeometry(rowList, highlight);
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return result;             
        }

        unsafe protected void SuperGlowRow(int index)
        {
            //restore the last glowed row
            int rowCurrent = m_nActiveRow;
            // Re-glowing the same index skips the removal, so the row is glowed again without
            // being unglowed first.
            if (index != rowCurrent)
            {
                SuperGlowRemove(rowCurrent);
            }

            // With index -1, the old glow is removed and m_nActiveRow is left at -1 by
            // SuperGlowRemove.
            if (-1 != index)
            {
                //then glow current row 
                List<int> refList = new List<int>();
                refList.Add(index);
                HighlightFeatures(refList, HighlightType.SUPERGLOW);

                //finally, set this row to be the new last one glowed
                m_nActiveRow = index;
            }
        }

        unsafe protected void SuperGlowRemove(int index)
        {
            if (-1 != index)
            {
                List<int> refList = new List<int>();
                refList.Add(index);
                // A selected row falls back to its selected look, while an unselected row loses
                // all glow.
                HighlightType highlight = m_rSelectList.Contains(index) ? HighlightType.UNGLOW_SELECTED : HighlightType.UNGLOW;
                HighlightFeatures(refList, highlight);
            }
            // Runs even for index -1, so after this call no row is active.
            m_nActiveRow = -1;
        }

        unsafe protected void UnGlowAll()
        {
            //add active/highlighted row to the select-list
            int rowCurrent = m_nActiveRow;
            if (-1 != rowCurrent)
            {
                m_rSelectList.Add(rowCurrent);
            }
            //turn off highlight for all rows
            HighlightFeatures(m_rSelectList, HighlightType.NOSELECT);
            Module1.acedUpdateDisplay();
            base.SelectClear(); 
        }

        unsafe protected void TransactionCommitReselect()
        {
            if (m_bTransEditEntityCreated)
            {
                // Highlights are rebuilt from scratch: all off, then the selection, then superglow
                // on the active row.
                HighlightFeatures(null, HighlightType.OFF);
                HighlightFeatures(m_rSelectList, HighlightType.SELECT);
                
                List<int> refList = new List<int>();
                refList.Add(m_nActiveRow);
                HighlightFeatures(refList, HighlightType.SUPERGLOW);

                m_bTransEditEntityCreated = false;
            }
        }

        protected void SelectionSetManager_PickfirstChanged(Object sender, EventArgs e)
        {
            // The result is ignored, so a cancelled pickfirst sync is not reported to the sender.
            SelectRowsFromSelectionSet();
        }

        protected override void Dispose(bool releaseManagedResources)
        {
            if (releaseManagedResources) //deterministic release
            {
                // Both branches run DisposeLayerClass and then always dispose the base with the
                // same flag, even if the layer cleanup throws.
                try
                {
                    DisposeLayerClass();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeLayerClass();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion
    } //end class
} //end namespace
