/*
 * Registers AutoCAD Map commands that read feature source, schema, feature class, extension, join
 * or layer handle strings from the command line and then open join or extended-property dialogs or
 * add a calculated property. Every command prompts in a fixed order and stops at the first prompt
 * whose status is not OK, leaving later results null and doing nothing further. Before any dialog
 * opens or any change is made, the layer handle goes through CanLayerBeChanged, which asks
 * AcMapCalculationHelper whether the extension may change and prints an error if not. Commands
 * that work on an existing extension derive the layer handle from the source and extension name,
 * and the two manage commands fall back to a typed handle.
 */
using System;
using System.Text;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;

using OSGeo.FDO.ClientServices;

using Autodesk.Gis.Map;



namespace Autodesk.Gis.Map.UI.DataExtension
{
    public partial class AcMapDataExtensionApp : IExtensionApplication
    {

        #region IExtensionApplication Members

        /// <summary>
        /// Does nothing at load time; the commands below are reached through their CommandMethod
        /// attributes rather than through setup here.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Does nothing at unload; the class holds no state that needs releasing.
        /// </summary>
        public virtual void Terminate()
        {
        }

        #endregion


        /// <summary>
        /// Defines a join for a layer from four prompted values, reusing the layer's calculated
        /// join extension name when one exists.
        /// </summary>
        [CommandMethod("AcMapDataExtensionUI", "MapDefineJoin", CommandFlags.Modal)]
        public static void DefineJoinCmd()
        {

            // The four prompt resource keys, asked in this order: feature source, schema, feature
            // class, then layer handle.
            string[] strNames = new string[4];
            bool fail = false;
            PromptResult pr;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            strNames[0] = Resource.String("PromptFeatureSourceName");
            strNames[1] = Resource.String("PromptSchemaName");
            strNames[2] = Resource.String("PromptFeatureClassName");
            strNames[3] = Resource.String("PromptForLayerHandle");

            string[] results = new string[4];

            
            // Get the Feature Source Name
            //
            for (int i = 0; i < 4 && !fail; i++)
            {
                // Any status other than OK, such as a cancel, sets fail, and the loop condition
                // then skips the remaining prompts.
                pr = ed.GetString(strNames[i]);
                if ( pr.Status == PromptStatus.OK )
                {
                    results[i] = pr.StringResult;
                }
                else
                {
                    fail = true;
                }
            }
            // The && short-circuits, so when a prompt failed, results[3] is never passed to
            // CanLayerBeChanged while it may still be null.
            if (!fail && CanLayerBeChanged(results[3]))
            {
                JoinsForm joinDlg = new JoinsForm();

                // An empty name means the layer has no calculated join extension yet, which picks
                // the four-argument overload; otherwise the found name is handed to the dialog as
                // a fifth argument.
                string extensionName = AcMapCalculationHelper.GetExtensionName(results[3]);

                // if calculated join extension does not exist, call the original define join dialog method
                if (extensionName.Length == 0)
                {
                    joinDlg.InitializeToDefine(results[0], results[1], results[2], results[3]);
                }
                else
                {
                    joinDlg.InitializeToDefine(results[0], results[1], results[2], results[3], extensionName);
                }

                joinDlg.ShowDialog();
            }
        }
        /// <summary>
        /// Same four prompts as MapDefineJoin except the last prompt key, but the calculated
        /// property is added straight away through the helper without any dialog.
        /// </summary>
        [CommandMethod("AcMapDataExtensionUI", "MapDefineCalculation", CommandFlags.Modal)]
        public static void DefineCalculationCmd()
        {

            string[] strNames = new string[4];
            bool fail = false;
            PromptResult pr;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            strNames[0] = Resource.String("PromptFeatureSourceName");
            strNames[1] = Resource.String("PromptSchemaName");
            strNames[2] = Resource.String("PromptFeatureClassName");
            strNames[3] = Resource.String("PromptForLayerHandleCalculation");

            string[] results = new string[4];


            // Get the Feature Source Name
            //
            for (int i = 0; i < 4 && !fail; i++)
            {
                pr = ed.GetString(strNames[i]);
                if (pr.Status == PromptStatus.OK)
                {
                    results[i] = pr.StringResult;
                }
                else
                {
                    fail = true;
                }
            }
            if (!fail && CanLayerBeChanged(results[3]))
            {
                // Runs only after the layer handle passed the editability check, so the property
                // is never added while edits are outstanding or the source is offline.
                AcMapCalculationHelper.AddCalculatedProperty(results[0], results[1], results[2], results[3]);
            }
        }
        /// <summary>
        /// Appends to an existing join extension; only source and extension name are prompted, and
        /// the layer handle is looked up from them rather than typed.
        /// </summary>
        [CommandMethod("AcMapDataExtensionUI", "MapAppendJoin", CommandFlags.Modal)]
        public static void AppendJoinCmd()
        {

            string[] strNames = new string[2];
            bool fail = false;
            PromptResult pr;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            strNames[0] = Resource.String("PromptFeatureSourceName");
            strNames[1] = Resource.String("PromptExtensionName");


            string[] results = new string[2];

            // Get the Feature Source Name
            //
            for (int i = 0; i < 2 && !fail; i++)
            {
                pr = ed.GetString(strNames[i]);
                if (pr.Status == PromptStatus.OK)
                {
                    results[i] = pr.StringResult;
                }
                else
                {
                    fail = true;
                }
            }
            // The handle lookup sits after !fail, so it runs only when both prompts returned OK.
            if (!fail && 
                CanLayerBeChanged(AcMapCalculationHelper.GetLayerIdHandle(results[0],results[1])))
            {
                JoinsForm joinDlg = new JoinsForm();
                joinDlg.InitializeToAppend(results[0], results[1]);
                joinDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Edits a named join inside an existing extension; the join name is passed through to the
        /// dialog unchecked.
        /// </summary>
        [CommandMethod("AcMapDataExtensionUI", "MapEditJoin", CommandFlags.Modal)]
        public static void EditJoinCmd()
        {

            string[] strNames = new string[3];
            PromptResult pr;
            bool   fail = false;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            strNames[0] = Resource.String("PromptFeatureSourceName");
            strNames[1] = Resource.String("PromptExtensionName");
            strNames[2] = Resource.String("PromptJoinName");

            string[] results = new string[3];


            // Get the Feature Source Name
            //
            for (int i = 0; i < 3 && !fail; i++)
            {
                pr = ed.GetString(strNames[i]);
                if (pr.Status == PromptStatus.OK)
                {
                    results[i] = pr.StringResult;
                }
                else
                {
                    fail = true;
                }
            }

            // As in MapAppendJoin, the layer handle comes from the source and extension name
            // rather than from user input.
            if (!fail && 
                CanLayerBeChanged(AcMapCalculationHelper.GetLayerIdHandle(results[0], results[1])))
            {
                JoinsForm joinDlg = new JoinsForm();
                joinDlg.InitializeToEdit(results[0], results[1], results[2]);
                joinDlg.ShowDialog();
            }
        }

       
        /// <summary>
        /// Opens the extended-properties dialog for an extension; a layer handle is always prompted
        /// as a third value, even when the lookup later makes it unused.
        /// </summary>
        [CommandMethod("AcMapDataExtensionUI", "MapManageExtension", CommandFlags.Modal)]
        public static void ManageExtensionCmd()
        {

            string[] strNames = new string[3];
            PromptResult pr;
            bool fail = false;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            strNames[0] = Resource.String("PromptFeatureSourceName");
            strNames[1] = Resource.String("PromptExtensionName");
            strNames[2] = Resource.String("PromptForLayerHandle");

            string[] results = new string[3];


            // Get the Feature Source Name
            //
            for (int i = 0; i < strNames.Length && !fail; i++)
            {
                pr = ed.GetString(strNames[i]);
                if (pr.Status == PromptStatus.OK)
                {
                    results[i] = pr.StringResult;
                }
                else
                {
                    fail = true;
                }
            }

           
            if (!fail)
            {
                string layerIdString = AcMapCalculationHelper.GetLayerIdHandle(results[0], results[1]);
                // A null or empty lookup result falls back to the typed handle in results[2].
                if (layerIdString == null || layerIdString.Length == 0)
                {
                    layerIdString = results[2]; // It was defined as real/fix
                }
                if (CanLayerBeChanged(layerIdString))
                {
                    // Validity is checked only after the editability check; an invalid extension
                    // prints an error instead of opening the dialog.
                    if (AcMapCalculationHelper.IsExtensionValid(results[0], results[1]))
                    {
                        // The using block disposes the dialog once ShowDialog returns, and
                        // GC.Collect then forces a full collection before the command ends.
                        using (ManageExtendedProperties manageExtDlg = new ManageExtendedProperties(results[0], results[1]))
                        {
                            manageExtDlg.ShowDialog();
                        }
                        GC.Collect();
                    }
                    else
                    {
                        ed.WriteMessage(Resource.String("ErrorInvalidInputData"));
                    }
                }
            }
        }


        /// <summary>
        /// Identical flow to MapManageExtension except for the third prompt key; it opens the same
        /// ManageExtendedProperties dialog.
        /// </summary>
        [CommandMethod("AcMapDataExtensionUI", "MapManageCalculation", CommandFlags.Modal)]
        public static void ManageCalculationCmd()
        {

            string[] strNames = new string[3];
            PromptResult pr;
            bool fail = false;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            strNames[0] = Resource.String("PromptFeatureSourceName");
            strNames[1] = Resource.String("PromptExtensionName");
            strNames[2] = Resource.String("PromptForLayerHandleCalculationManage");

            string[] results = new string[3];


            // Get the Feature Source Name
            //
            for (int i = 0; i < strNames.Length && !fail; i++)
            {
                pr = ed.GetString(strNames[i]);
                if (pr.Status == PromptStatus.OK)
                {
                    results[i] = pr.StringResult;
                }
                else
                {
                    fail = true;
                }
            }


            if (!fail)
            {
                string layerIdString = AcMapCalculationHelper.GetLayerIdHandle(results[0], results[1]);
                if (layerIdString == null || layerIdString.Length == 0)
                {
                    layerIdString = results[2]; // It was defined as real/fix
                }
                if (CanLayerBeChanged(layerIdString))
                {
                    if (AcMapCalculationHelper.IsExtensionValid(results[0], results[1]))
                    {
                        using (ManageExtendedProperties manageExtDlg = new ManageExtendedProperties(results[0], results[1]))
                        {
                            manageExtDlg.ShowDialog();
                        }
                        GC.Collect();
                    }
                    else
                    {
                        ed.WriteMessage(Resource.String("ErrorInvalidInputData"));
                    }
                }
            }
        }


        /// <summary>
        /// Converts the helper's integer status into a bool, writing a message for every non-zero
        /// code: 0 returns true, -1 reports an offline data source, 1 reports outstanding edits,
        /// and any other value, for example 2, reports invalid input; all non-zero codes return
        /// false.
        /// </summary>
        private static bool CanLayerBeChanged(string strLayerHandle)
        {
            bool isEditable = false;

            //Cannot modify schema if open edit task is pending.
            //Schema cannot be edited during write connection
            //
            int editable = AcMapCalculationHelper.CanExtensionBeChanged(strLayerHandle);
            // Zero is the only code that means the extension may change, so only the else branch
            // sets isEditable.
            if (editable != 0)
            {
                switch (editable)
                {
                    case -1:
                        WriteMessage(Resource.String("ErrorDataSourceOffline"));
                        break;
                    case 1:
                        WriteMessage(Resource.String("ErrorOutstandingEdits"));
                        break;
                    default:
                        // Every code other than -1 and 1 lands here, so new helper codes are
                        // reported as invalid input until a case is added.
                        WriteMessage(Resource.String("ErrorInvalidInputData"));
                        break;
                }

            }
            else
            {
                isEditable = true;
            }

            
            return isEditable;
        }
    }
}
