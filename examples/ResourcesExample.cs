/*
 * Loads a drawing as the working database, then enumerates the map resource manager's resources.
 * For each one it prints the URI, name and type, followed by every statement about that URI that
 * five metadata handlers write into a fresh RDF model. The "rm" extern alias qualifies the types
 * taken from that referenced assembly.
 */
extern alias rm;

using System;
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;
using rm::Autodesk.Gis.Map3d.Resources;
using rm::ResourceManagement;

namespace Examples
{
    /// <summary>
    /// rm-resources &lt;drawing.xml&gt;: the resources of the resource manager (006) over the drawing:
    /// each one's URI, name and type and the statements its metadata handlers give.
    /// </summary>
    public static class ResourcesExample
    {
        public static unsafe int Run(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Examples.exe rm-resources <drawing.xml>");
                return 2;
            }
            HostApplicationServices.WorkingDatabase = Database.Read(args[0]);
            // All five handlers run for every resource, in this order, into the same model.
            MetaDataHandler[] handlers = { new UriMetaDataHandler(), new NameMetaDataHandler(), new DescriptionMetaDataHandler(), new URLMetaDataHandler(), new StreamMetaDataHandler() };
            foreach (rm::Autodesk.Gis.Map3d.Resources.MapResource resource in MapResourceManager.GetInstance())
            {
                Console.WriteLine(resource.Uri + " | " + resource.Name + " | " + resource.Type);
                // A new model for each resource, disposed at the end of the block, so statements
                // from different resources never mix.
                using (Redland.Model model = new Redland.Model())
                {
                    foreach (MetaDataHandler handler in handlers)
                        handler.SetMetaDataForResource(model, resource.Native);
                    IEnumerator statements = null;
                    // Asks for the statements whose subject is the resource's URI, with the
                    // predicate and object left null; the result comes back through the ref
                    // enumerator.
                    rm::Module1.FindStatements(ref statements, model, resource.Uri, null, null);
                    while (statements.MoveNext())
                    {
                        Redland.Statement statement = (Redland.Statement)statements.Current;
                        // Literal objects print their text; any other object falls back to
                        // ToString.
                        Console.WriteLine("  " + statement.Predicate + " = " + (statement.Object.Literal ?? statement.Object.ToString()));
                    }
                }
            }
            return 0;
        }
    }
}
