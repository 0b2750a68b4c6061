/*
 * Runs an evaluator context in one of four modes, chosen by the first argument, inside a single
 * context that is disposed when the mode returns. cs gives it two coordinate systems created from
 * codes. spatial builds a capability from operation names and lets the context set it up for a
 * provider. keyword asks the user for a choice. values opens a drawing, selects one class of a
 * feature source, and prints one property's type and each of its values. Any other input prints
 * usage and returns 2.
 */
using System;
using System.Linq;
using AcMapExpressionUI;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.UI.ExpressionEditor;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Filter;
using Managed = Autodesk.Gis.Map.GeospatialManager;

namespace Examples
{
    /// <summary>
    /// expr cs &lt;source code&gt; &lt;destination code&gt; | spatial &lt;provider&gt; &lt;operation&gt;... |
    /// keyword &lt;prompt&gt; &lt;keywords&gt; &lt;default&gt; | values &lt;drawing.xml&gt; &lt;source&gt; &lt;class&gt; &lt;property&gt;:
    /// the expression editor's host context of 004.
    /// </summary>
    public static class ExpressionExample
    {
        /// <summary>
        /// Marked unsafe for the native pointers: the coordinate-system casts to IntPtr and the
        /// FdoIReader pointer.
        /// </summary>
        public static unsafe int Run(string[] args)
        {
            using (AcMapEvaluatorContextImp context = new AcMapEvaluatorContextImp())
            {
                // With no arguments the switch sees "" and reaches the usage message.
                switch (args.Length > 0 ? args[0] : "")
                {
                    case "cs":
                        // Creates the source and destination systems from the two codes and passes
                        // their addresses as IntPtr.
                        context.SetupCoordinateSystem((IntPtr)GWSCoordinateSystem.Create(args[1]), (IntPtr)GWSCoordinateSystem.Create(args[2]));
                        Console.WriteLine("Active coordinate system: " + context.ActiveCoordinateSystem);
                        return 0;
                    case "spatial":
                        // Each name after the provider is prefixed with "SpatialOperations_" and
                        // parsed as that enum member, so "Intersects" becomes
                        // SpatialOperations_Intersects.
                        ExtendedFdoCapability capability = new ExtendedFdoCapability(args.Skip(2).Select(o => (SpatialOperations)Enum.Parse(typeof(SpatialOperations), "SpatialOperations_" + o)));
                        context.SetSpatialOperations(capability, args[1]);
                        // Lists the definitions that the capability holds after
                        // SetSpatialOperations has run for the provider.
                        foreach (SpatialOperationDefinition definition in capability.DefinedSpatialOperations)
                            Console.WriteLine(definition.SelectionType + " " + definition.BoundaryType);
                        return 0;
                    case "keyword":
                        // The fourth argument is parsed as an int and passed as the default.
                        Console.WriteLine("Selection: " + context.GetUserSelection(args[1], args[2], int.Parse(args[3])));
                        return 0;
                    case "values":
                        HostApplicationServices.WorkingDatabase = Database.Read(args[1]);
                        // Builds a qualified name from the source, an empty middle part and the
                        // class, then turns the returned native handle into a managed feature
                        // source.
                        Managed.IGWSFeatureSource source = (Managed.IGWSFeatureSource)GwsHandles.ToManaged(AcMapExpressionUtils.GetFeatureSource(GWSQualifiedName.Create(args[2], "", args[3])));
                        if (source == null)
                        {
                            Console.WriteLine("The drawing has no feature source " + args[2] + ".");
                            return 1;
                        }
                        Managed.IGWSFeatureSourceSession session = source.StartSession();
                        // A select on the named class with no filter set here.
                        ISelect select = (ISelect)session.Connection.CreateCommand(CommandType.CommandType_Select);
                        select.FeatureClassName = args[3];
                        // Wraps the select's result together with the class definition so the
                        // property's data type can be queried.
                        FdoIReader* reader = FdoIReader.Create(select.Execute(), session.GetClass(args[3]));
                        Console.WriteLine("Type: " + AcMapExpressionUtils.FdoDataTypeToManagedType(reader->GetDataType(args[4])));
                        using (AcMapSimpleFeatReaderDataImpl values = new AcMapSimpleFeatReaderDataImpl(reader, args[4]))
                        {
                            // Prints one value per feature until ReadNext returns false.
                            while (values.ReadNext())
                                Console.WriteLine(values.ReadValue());
                        }
                        return 0;
                    default:
                        Console.Error.WriteLine("usage: Examples.exe expr cs <source code> <destination code> | spatial <provider> <Intersects|Inside|Within>... | keyword <prompt> <keywords> <default> | values <drawing.xml> <source> <class> <property>");
                        return 2;
                }
            }
        }
    }
}
