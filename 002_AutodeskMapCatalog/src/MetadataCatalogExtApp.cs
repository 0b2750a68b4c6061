/*
 * Builds, when the extension loads, one shared palette set that hosts a MetadataViewer, and
 * exposes three commands that use it. Initialize creates the palette set and the viewer once and
 * keeps them in static fields. Terminate disposes both and clears the fields. The two viewer
 * commands check those fields first, so a failed Initialize gives an error message rather than a
 * null dereference. Both viewer commands show the palette through ShowMetadataPaletteSet, which
 * initializes the viewer and resets the layout only until a first show succeeds, while the options
 * command works separately through the metadata service singleton.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;
using Autodesk.Map.Metadata;
using Autodesk.Map.Catalog.Resource;
using Autodesk.Map.Catalog.Resource.Utility;
using Autodesk.Gis.Map.UI;
namespace Autodesk.Map.Catalog
{
    /// <summary>
    /// Class MetadataCatalogExtApp implements the class to initialize 
    /// AutoCAD PaletteSet for Metadata applications.
    /// </summary>
    public class MetadataCatalogExtApp : IExtensionApplication
    {
        #region Fields
        /// <summary>
        /// The single palette set used by every command; it is null before Initialize and after
        /// Terminate.
        /// </summary>
        private static PaletteSet _ps = null;
        /// <summary>
        /// The viewer hosted in _ps; it is left null when creating it, adding it or wiring its
        /// event throws, and the commands treat that as a creation failure.
        /// </summary>
        private static MetadataViewer _viewer = null;
        /// <summary>
        /// Stays true until viewer initialization succeeds during a show, so a failed
        /// initialization is tried again on the next show.
        /// </summary>
        private static bool bFirstShowing = true;

        #endregion
        #region IExtensionApplication Interface

        #region Public Methods
        /// <summary>
        /// Initialize PaletteSet
        /// </summary>
        public virtual void Initialize()
        {
            // Makes repeated Initialize calls do nothing while a palette set already exists.
            if (null == _ps)
            {
                Guid guid = new Guid("F050F94F-5E3A-44f8-A77A-421D957F042E"); 
                _ps = new PaletteSet("_MAPMETADATAVIEWER", guid);
                _ps.Style = PaletteSetStyles.ShowPropertiesMenu | 
                    PaletteSetStyles.ShowAutoHideButton | 
                    PaletteSetStyles.ShowCloseButton | 
                    PaletteSetStyles.Snappable |
                    PaletteSetStyles.UsePaletteNameAsTitleForSingle;
                // Size and minimum size are both 830x450, so the palette cannot be made smaller
                // than it opens.
                _ps.Size = new System.Drawing.Size(830, 450);
                _ps.MinimumSize = new System.Drawing.Size(830, 450);
                // Docking is disabled, so the palette opens floating.
                _ps.DockEnabled = DockSides.None;

                IDisposable disposable = null;
                Exception exception = null;
                // Creating the viewer, adding it and subscribing it share one try block, so a
                // failure in any step leaves _viewer null while _ps stays created.
                try
                {                    
                    _viewer = new MetadataViewer();
                    _ps.Add(ResourceMgr.Instance.GetString("MetadataViewer.PaletteSet.Name"), _viewer);                                                                                
                    // Passes palette state changes on to the viewer.
                    _ps.StateChanged += new PaletteSetStateEventHandler(_viewer.PaletteSetStateEventHandler);                    
                }
                catch (System.Exception exc)
                {
                    exception = exc;
                    // The viewer may already exist when Add or the event wiring throws; it is
                    // disposed and cleared so the commands see the failure.
                    if (null != _viewer)
                    {
                        disposable = _viewer as IDisposable;
                        if (null != disposable)
                            disposable.Dispose();
                        _viewer = null;
                    }
                    // The error is reported rather than rethrown, so loading goes on with an
                    // unusable viewer.
                    MetadataViewerUtils.ReportManagedException(exception);
                }
            }
        }

        /// <summary>
        /// Unload PaletteSet
        /// </summary>
        public virtual void Terminate()
        {
            IDisposable disposable = null;
            // The palette set is released before the viewer, and each field is cleared so a later
            // Initialize builds both again.
            if (null != _ps)
            {
                disposable = _ps as IDisposable;
                if (null != disposable)
                    disposable.Dispose();
                _ps = null;
            }
            if (null != _viewer)
            {
                disposable = _viewer as IDisposable;
                if (null != disposable)
                    disposable.Dispose();
                _viewer = null;
            }
        }
        #endregion
        #endregion

        #region AutoCAD Command Methods

        #region MapMetadataViewerCmd 
        /// <summary>
        /// Show the metadata PaletteSet if it is not visible yet.
        /// </summary>
        [CommandMethod("MAPMETADATAVIEWER")]
        public static void MapMetadataViewerCmd()
        {         
            using (WaitCursor wait = new WaitCursor())
            {
                // A null field means Initialize did not finish, so an error is pushed instead of
                // showing the palette.
                if (null == _ps || null == _viewer)
                {
                    MetadataViewerUtils.PushError(ResourceMgr.
                        Instance.GetString("MetadataViewer.CreationFailure"));
                }
                
                else if (!_ps.Visible)
                {
                    // A palette that is already visible is left as it is.
                    ShowMetadataPaletteSet();
                }
            }            
        }
        #endregion

        #region MapMetadataViewerPlusCmd 
        /// <summary>
        /// Initialize PaletteSet, then get user input features name, schema name, 
        /// table name, layer name from the user, finally get and show metadata in 
        /// the data grid view control.
        /// </summary>
        [CommandMethod("+MAPMETADATAVIEWER")]
        public static void MapMetadataViewerPlusCmd()
        {
            using (WaitCursor wait = new WaitCursor())
            {
                if (null == _ps || null == _viewer)
                {
                    MetadataViewerUtils.PushError(ResourceMgr.
                        Instance.GetString("MetadataViewer.CreationFailure"));
                    return;
                }
                // Prompts on the active document's editor in a fixed order: feature, schema,
                // table, layer.
                Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                string featureName = null, layerName = null, tableName = null, schemaName = null;
                // Each prompt is asked only if the previous one returned OK; for example,
                // cancelling at the table prompt leaves the feature and schema names set and the
                // table and layer names null.
                PromptResult result = ed.GetString(ResourceMgr.Instance.
                    GetString("MetadataCatalogExtApp.EnterFeatureNamePrompt"));
                if (PromptStatus.OK == result.Status)
                {
                    featureName = result.StringResult;
                    result = ed.GetString(ResourceMgr.Instance.
                        GetString("MetadataCatalogExtApp.EnterSchemaNamePrompt"));
                    if (PromptStatus.OK == result.Status)
                    {
                        schemaName = result.StringResult;
                        result = ed.GetString(ResourceMgr.Instance.
                            GetString("MetadataCatalogExtApp.EnterTableNamePrompt"));
                        if (PromptStatus.OK == result.Status)
                        {
                            tableName = result.StringResult;
                            result = ed.GetString(ResourceMgr.Instance.
                                GetString("MetadataCatalogExtApp.EnterLayerNamePrompt"));
                            if (PromptStatus.OK == result.Status)
                            {
                                layerName = result.StringResult;
                            }
                        }
                    }
                }
                // The palette is shown even when the prompts were cancelled.
                if (!_ps.Visible)
                {
                    ShowMetadataPaletteSet();
                }
                // Passes whatever names were collected to the viewer, with null for any name not
                // entered.
                _viewer.SelectData(featureName, schemaName, tableName, layerName);
            }
        }
        #endregion



        #region MapMetadataOptionsCmd 
        /// <summary>
        /// Initialize the metadata service, then show the metadata options editor.
        /// </summary>
        [CommandMethod("MAPMETADATAOPTIONS")]
        public static void MapMetadataOptionsCmd()
        {
            MetadataService metadataService = MetadataService.Instance;
            try
            {
                // The options editor opens modally only when the service reports successful
                // initialization; otherwise a resource message is pushed as an error.
                if (metadataService.Initialize(false))
                {
                    metadataService.CreateMetadataOptionsEditor().ShowDialog();
                }
                else
                {
                    MetadataViewerUtils.PushError(ResourceMgr.Instance.
                        GetString("MetadtaViewer.MetadataServiceInitializationFail"));
                }
            }
            catch (System.Exception exc)
            {
                // Exceptions from initialization or from the dialog are reported, not propagated
                // to AutoCAD.
                MetadataViewerUtils.ReportManagedException(exc);
            }
        }
        #endregion

        #endregion 

        #region Properties
        /// <summary>
        /// Gets the ShowMetadata PaletteSet.
        /// </summary>
        /// <value>A reference to the ShowMetadata PaletteSet.</value>
        public static PaletteSet PaletteSet
        {
            get
            {
                // Null before Initialize and after Terminate.
                return _ps;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Show metadata PaletteSet.
        /// </summary>
        private static void ShowMetadataPaletteSet()
        {
            if (bFirstShowing)
            {
                // With no viewer the palette is shown without initialization; with a viewer it is
                // shown only when InitializeMetadataViewer returns true, otherwise it stays hidden
                // and the next show tries again.
                if (null == _viewer || _viewer.InitializeMetadataViewer())
                {
                    _ps.Visible = true;
                    // Runs only when the palette comes up docked; it is undocked and resized to
                    // the default size.
                    if (DockSides.None != _ps.Dock)
                    {
                        _ps.Dock = DockSides.None;
                        System.Drawing.Size originalSize = _ps.Size;
                        // Nudges the size up by one pixel and then down before setting 830x450;
                        // from 600x300 the palette goes to 601x301, then 599x299, then 830x450.
                        _ps.Size = new System.Drawing.Size(originalSize.Width + 1, 
                            originalSize.Height + 1);
                        _ps.Size = new System.Drawing.Size(originalSize.Width - 1, 
                            originalSize.Height - 1);
                        _ps.Size = new System.Drawing.Size(830, 450);
                    }        
                    // Cleared only after a successful first show.
                    bFirstShowing = false;
                }
            }
            else
            {
                // Later shows also unroll the palette, so a rolled-up palette opens at full size.
                _ps.Visible = true;
                _ps.RolledUp = false;
            }
        }
        #endregion
    }

}
