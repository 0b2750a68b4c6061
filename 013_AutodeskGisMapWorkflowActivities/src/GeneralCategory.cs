/*
 * Toolbox category for general activities: it sets a localized name and tooltip, records the icon
 * path, and loads the icon from the assembly's embedded resources.
 */
using System.Drawing;
using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.Platform.Utils;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using System.Reflection;
using System.IO;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    public class GeneralCategory : MapToolboxCategory
    {
        public GeneralCategory()
        {
            Name = LocalizedStrings.GetString("GeneralCategoryName");
            Tooltip= LocalizedStrings.GetString("ToolBoxForGeneralActivity");
            CategoryImagePath="Resources.GeneralCategory.ico";
            // The manifest name is the namespace prefix plus the resource path; if no such
            // resource exists, the stream is null and CategoryImage is left unset.
            string resName = "Autodesk.Gis.Map" +
                        ".Workflow.Activities." + "Resources.GeneralCategory.ico";
            System.Reflection.Assembly asm = Assembly.GetAssembly(GetType());
            System.IO.Stream strm = asm.GetManifestResourceStream(resName);
            if (strm != null)
            {
                CategoryImage = new Bitmap(strm);

            }
        }
    }
}
