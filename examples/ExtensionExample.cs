/*
 * Opens a drawing and applies one verb to a named extension of a feature source. It then reads
 * that extension back from the current map and prints its feature class, calculated properties and
 * joins. An exception thrown by the verb is printed as its type and message, and the listing still
 * runs. Only an unknown verb stops before the listing, returning 2.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.UI.DataExtension;

namespace Examples
{
    /// <summary>
    /// extension &lt;drawing.xml&gt; &lt;source&gt; &lt;extension&gt; rename &lt;new&gt; | delete |
    /// remove-calculation &lt;name&gt; | remove-calculations: the data extension API of 024 on an
    /// extension of the drawing; prints what the extension then holds.
    /// </summary>
    public static class ExtensionExample
    {
        public static int Run(string[] args)
        {
            // Drawing, source, extension and verb are required; the verb's own argument is checked
            // per verb.
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: Examples.exe extension <drawing.xml> <source> <extension> rename <new> | delete | remove-calculation <name> | remove-calculations");
                return 2;
            }
            HostApplicationServices.WorkingDatabase = Database.Read(args[0]);
            string source = args[1], extension = args[2];
            try
            {
                switch (args[3])
                {
                    case "rename":
                        // A rename with no new name passes "" to the API.
                        DataExtensionApi.RenameExtension(source, extension, args.Length > 4 ? args[4] : "");
                        // From here on the listing looks the extension up under its new name.
                        extension = args[4];
                        break;
                    case "delete":
                        // Deletes only when the confirmation dialog returns true.
                        if (ConfirmUi.DeleteExtension(source, extension))
                            DataExtensionApi.DeleteExtension(source, extension);
                        break;
                    case "remove-calculation":
                        // Prints whatever the helper returns for the named calculation, or for ""
                        // when no name is given.
                        Console.WriteLine("Removed: " + AcMapCalculationHelper.RemoveCalculatedProperty(source, extension, args.Length > 4 ? args[4] : ""));
                        break;
                    case "remove-calculations":
                        Console.WriteLine("Removed: " + AcMapCalculationHelper.RemoveAllCalculatedProperties(source, extension));
                        break;
                    default:
                        Console.Error.WriteLine("Unknown verb " + args[3]);
                        return 2;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
            // Null when the source has no extension of that name, for example right after a
            // delete.
            XElement element = AcMapMap.GetCurrentMap().GetExtension(source, extension);
            if (element == null)
            {
                Console.WriteLine("The source has no extension " + extension + ".");
                return 0;
            }
            // Casting an XElement to string gives null for a missing child, so an absent value
            // prints as empty.
            Console.WriteLine("Extension " + extension + " of " + (string)element.Element("FeatureClass") + ":");
            foreach (XElement property in element.Elements("CalculatedProperty"))
                Console.WriteLine("  calculation " + (string)property.Element("Name") + " = " + (string)property.Element("Expression"));
            foreach (XElement relate in element.Elements("AttributeRelate"))
                Console.WriteLine("  join " + (string)relate.Element("Name") + " to " + (string)relate.Element("AttributeClass"));
            return 0;
        }
    }
}
