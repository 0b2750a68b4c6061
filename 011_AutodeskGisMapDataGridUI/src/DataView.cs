/*
 * Gives a grid view lazy access to one piece of map data: Session opens a session on the feature
 * source on first use, and Features runs the query of GetQueryClass on first use. Both objects are
 * kept alive by GCHandles whose pointers sit in IntPtr fields, so zero means "not open yet".
 * Requery drops only the query and reads it again, while ReleaseSession drops the query and then
 * the session. Subclasses choose the class read, react to a fresh query in QueryCreated and hand
 * out native features per row. The constructor subscribes to the workspace's Changed event and
 * Dispose unsubscribes, so a view that is never disposed stays subscribed and reachable from the
 * workspace.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Gws = Autodesk.Gis.Map.GeospatialManager;

namespace Autodesk.Gis.Map.DataGrid.UI
{
    /// <summary>
    /// Base of the layer and table views: the rows of a piece of data read through the drawing's
    /// workspace (a session on its feature source and a query of its class), the grid selection and
    /// active row, the events that tell the palette to refresh, reload or drop the view, and the
    /// workspace's sink methods (the view is a sink of its workspace until disposed).
    /// </summary>
    abstract class DataView : IDisposable
    {
        /// <summary>
        /// Set at construction; GetQueryClass casts it to DataTableDataName, and Equals and
        /// GetHashCode compare its string form.
        /// </summary>
        protected QualifiedDataName m_rQualifiedDataName;
        /// <summary>Handles of the open session and query; zero while there is none.</summary>
        protected IntPtr m_pSession;
        /// <summary>
        /// Freed by ReleaseQuery, which leaves the session open so the next query reuses it.
        /// </summary>
        protected IntPtr m_pQuery;
        /// <summary>
        /// Sort direction, ascending until a subclass sets it.
        /// </summary>
        protected bool m_bAsc = true;
        /// <summary>
        /// -1 means no active row; SelectClear resets it to that.
        /// </summary>
        protected int m_nActiveRow = -1;
        /// <summary>
        /// SelectSet replaces this with the caller's own list without copying, so later changes to
        /// that list show here; SelectedRows hands out copies.
        /// </summary>
        protected List<int> m_rSelectList = new List<int>();
        /// <summary>
        /// Compared by reference in Equals, so views of the same data in different drawings are
        /// never equal.
        /// </summary>
        private readonly DocumentStorage m_rStorage;

        /// <summary>
        /// Subscribes to the workspace before any session or query exists; both open only when
        /// first asked for.
        /// </summary>
        protected DataView(DocumentStorage rDocumentStorage, QualifiedDataName name)
        {
            m_rStorage = rDocumentStorage;
            m_rQualifiedDataName = name;
            VisibleName = name.ToString();
            m_rStorage.Map.GetGws().Changed += Gws_Changed;
        }

        public event EventHandler RefreshNeeded;
        public event EventHandler ReloadNeeded;
        public event EventHandler Destroyed;
        public event EventHandler SelectionChanged;

        public DocumentStorage Storage
        {
            get { return m_rStorage; }
        }

        public QualifiedDataName DataName
        {
            get { return m_rQualifiedDataName; }
        }

        public string VisibleName { get; set; }

        /// <summary>The selected rows and the active row (-1 for none), as the grid shows them.</summary>
        public List<int> SelectedRows
        {
            // A copy, so callers can change it without touching the view's selection.
            get { return new List<int>(m_rSelectList); }
        }

        public int ActiveRow
        {
            get { return m_nActiveRow; }
        }

        /// <summary>
        /// Each raise method sends this view and EventArgs.Empty to its event and does nothing when
        /// there are no handlers.
        /// </summary>
        protected void raise_RefreshNeeded() { if (RefreshNeeded != null) RefreshNeeded(this, EventArgs.Empty); }
        protected void raise_ReloadNeeded() { if (ReloadNeeded != null) ReloadNeeded(this, EventArgs.Empty); }
        protected void raise_Destroyed() { if (Destroyed != null) Destroyed(this, EventArgs.Empty); }
        protected void raise_SelectionChanged() { if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty); }

        /// <summary>Reads the rows afresh (when shown, and after RefreshNeeded or ReloadNeeded); the row count.</summary>
        public int Requery()
        {
            // Freeing the query first makes Features run the Select again on the open session. A
            // view whose class now has 12 features returns 12, even if the last query had 10.
            ReleaseQuery();
            Features();
            return GetCount();
        }

        protected Gws.IGWSFeatureSourceSession Session()
        {
            if (IntPtr.Zero == m_pSession)
            {
                Gws.IGWSFeatureSource source = m_rStorage.Map.GetGws().FeatureSourceCollection.Find(DataName.PrefixFeatureSource);
                if (source == null)
                {
                    // m_pSession stays zero, so the next call looks the source up again.
                    throw new InvalidOperationException("The feature source " + DataName.PrefixFeatureSource + " is not in the drawing.");
                }
                // The GCHandle keeps the session object reachable until ReleaseSession frees it.
                m_pSession = GCHandle.ToIntPtr(GCHandle.Alloc(source.StartSession()));
            }
            return (Gws.IGWSFeatureSourceSession)GCHandle.FromIntPtr(m_pSession).Target;
        }

        /// <summary>The features of the query, read when there is no query yet.</summary>
        protected List<Gws.IGWSFeature> Features()
        {
            if (IntPtr.Zero == m_pQuery)
            {
                // May open the session first, and passes on its exception when the feature source
                // is missing.
                List<Gws.IGWSFeature> features = Session().Select(GetQueryClass());
                m_pQuery = GCHandle.ToIntPtr(GCHandle.Alloc(features));
                // Runs after m_pQuery is set, so a subclass that calls Features inside
                // QueryCreated gets this list rather than a second Select.
                QueryCreated(features);
            }
            return (List<Gws.IGWSFeature>)GCHandle.FromIntPtr(m_pQuery).Target;
        }

        /// <summary>The class the view reads, "schema:class".</summary>
        protected virtual string GetQueryClass()
        {
            // Throws InvalidCastException when the name is not a DataTableDataName. Schema
            // "Default" and table "Parcels" give "Default:Parcels".
            DataTableDataName name = (DataTableDataName)DataName;
            return name.Schema + ":" + name.DataTable;
        }

        protected virtual void QueryCreated(List<Gws.IGWSFeature> features)
        {
        }

        protected virtual bool ReleaseQuery()
        {
            // A second call finds zero and does nothing, so releasing twice is harmless.
            if (IntPtr.Zero != m_pQuery)
            {
                GCHandle.FromIntPtr(m_pQuery).Free();
                m_pQuery = IntPtr.Zero;
            }
            // Always true here; overrides may report otherwise.
            return true;
        }

        /// <summary>
        /// By default, forcing a requery only drops the query; the next Features call then reads it
        /// again.
        /// </summary>
        protected virtual bool ForceRequery()
        {
            return ReleaseQuery();
        }

        protected void ReleaseSession()
        {
            // Drops the query before the session it was read from.
            ReleaseQuery();
            if (IntPtr.Zero != m_pSession)
            {
                GCHandle.FromIntPtr(m_pSession).Free();
                m_pSession = IntPtr.Zero;
            }
        }

        protected bool IsValidSurveyDataStore()
        {
            // Opens the session if there is none, so it can throw like Session.
            return Survey.SurveyEngine.IsValidSurveyDataStore(Session().Connection);
        }

        /// <summary>A new native feature for a row of the query; the caller releases it.</summary>
        protected virtual unsafe IGWSMutableFeature* GetMutableFeature(int index)
        {
            // Runs the query if needed; an index outside 0 to Count - 1 throws
            // ArgumentOutOfRangeException.
            return IGWSMutableFeature.Create(Features()[index]);
        }

        public virtual int GetCount()
        {
            // Runs the query when there is none, so counting can open a session.
            return Features().Count;
        }

        /// <summary>
        /// Defaults for views with no check-out, extension, join or search-to-select; subclasses
        /// override those that apply.
        /// </summary>
        public virtual int GetCheckedOutCount() { return 0; }
        public virtual bool IsRowCheckedOut(int index) { return false; }
        public abstract unsafe global::IGWSFeature* GetFeatureByIndex(int index);
        public abstract unsafe IGWSMutableFeature* GetMutableFeatureByIndex(int index);
        public virtual IDataViewEntity IEntity { get { return null; } }
        public virtual bool HasExtension { get { return false; } }
        public virtual bool HasJoin { get { return false; } }
        public virtual bool SupportsSearchToSelect { get { return false; } }

        public virtual void SelectClear()
        {
            // Empties the list in place, which also empties a list the caller passed to SelectSet.
            m_rSelectList.Clear();
            m_nActiveRow = -1;
        }

        public virtual void SelectSet(List<int> listToSelect)
        {
            // The active row is left as it was.
            m_rSelectList = listToSelect;
        }

        public virtual void SelectActive(int index)
        {
            m_nActiveRow = index;
        }

        /// <summary>Views are equal when they show the same data of the same drawing.</summary>
        public override bool Equals(object obj)
        {
            DataView right = obj as DataView;
            // Two views of the same subclass, same storage object and same name string are equal
            // even when their sessions differ.
            return null != right && right.GetType() == GetType() && right.m_rStorage == m_rStorage && right.DataName.ToString() == DataName.ToString();
        }

        public override int GetHashCode()
        {
            // Uses only the name, which equal views share, so equal views get equal hash codes.
            return DataName.ToString().GetHashCode();
        }

        // The workspace's sink methods.
        public virtual unsafe void FeatureSourceConnected(global::IGWS* gws, char* fsname) { }
        /// <summary>
        /// Each sink method does nothing unless a subclass overrides it.
        /// </summary>
        public virtual unsafe void FeatureSourceToBeDisconnected(global::IGWS* gws, char* fsname, bool bGoingOffline) { }
        public virtual unsafe void FeatureSourceSchemaModified(global::IGWS* gws, char* fsname) { }
        public virtual unsafe void FeatureInstanceInserted(IGWSObject* owner, global::IGWSFeature* feat) { }
        public virtual unsafe void FeatureInstanceToBeDeleted(IGWSObject* owner, global::IGWSFeature* feat) { }
        public virtual unsafe void FeatureInstanceDeleteCancelled(IGWSObject* owner, global::IGWSFeature* feat) { }
        public virtual unsafe void FeatureInstanceUpdated(IGWSObject* ownerBefore, global::IGWSFeature* featBefore, IGWSObject* ownerAfter, global::IGWSFeature* featCurrent) { }
        public virtual unsafe void LayerSourceModified(global::IGWS* gws, char* lsname, _EGwsLSAttributes modification) { }
        public virtual unsafe void LayerSourceToBeModified(global::IGWS* gws, char* lsname, _EGwsLSAttributes modification) { }
        public virtual unsafe void LayerSourceStorageToBeDeleted(global::IGWS* gws, char* fsname) { }
        public virtual unsafe void LayerSourceToBeRemoved(global::IGWS* gws, char* fsname) { }
        public virtual unsafe void LayerSourceToBeRefreshed(global::IGWS* gws, char* lsname, bool bRefreshed) { }
        public virtual unsafe void AfterEditSetSave(IGWSLayerSource* ls, IGWSFeatureReport* pRep) { }

        /// <summary>Hands a change of the workspace to the sink method of that name.</summary>
        private unsafe void Gws_Changed(object sender, Gws.GwsEventArgs e)
        {
            global::IGWS* gws = global::IGWS.FromManaged((Gws.IGWS)sender);
            // Pins the event's name so the sinks get a stable char pointer; it is only valid
            // during the call.
            fixed (char* name = e.Name)
            {
                // Only the feature source and layer source events listed here are passed on; any
                // other event name is ignored, and the feature instance and AfterEditSetSave sinks
                // are never called from here.
                switch (e.EventName)
                {
                    case "FeatureSourceConnected": FeatureSourceConnected(gws, name); break;
                    // A nonzero Attributes value becomes bGoingOffline true.
                    case "FeatureSourceToBeDisconnected": FeatureSourceToBeDisconnected(gws, name, e.Attributes != 0); break;
                    case "FeatureSourceSchemaModified": FeatureSourceSchemaModified(gws, name); break;
                    case "LayerSourceModified": LayerSourceModified(gws, name, (_EGwsLSAttributes)e.Attributes); break;
                    case "LayerSourceToBeModified": LayerSourceToBeModified(gws, name, (_EGwsLSAttributes)e.Attributes); break;
                    case "LayerSourceStorageToBeDeleted": LayerSourceStorageToBeDeleted(gws, name); break;
                    case "LayerSourceToBeRemoved": LayerSourceToBeRemoved(gws, name); break;
                    case "LayerSourceToBeRefreshed": LayerSourceToBeRefreshed(gws, name, e.Attributes != 0); break;
                }
            }
        }

        protected virtual void Dispose(bool releaseManagedResources)
        {
            // Unsubscribes before releasing, so no workspace event reaches a view whose session is
            // gone; a second Dispose is harmless because both steps tolerate repeats.
            m_rStorage.Map.GetGws().Changed -= Gws_Changed;
            ReleaseSession();
        }

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here; this stops one declared in a subclass from running
            // after Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
