/*
 * Checks the resource-manager wrapper, loaded under the extern alias rmwrapper, which lists the
 * working drawing's map resources and writes RDF statements about them into a Redland model
 * through metadata handlers. The constructor writes a drawing with one feature source and one
 * layer to a temp file and makes it the working database, and Dispose swaps in an empty database
 * and deletes the file, so each test starts from that drawing.
 */
extern alias rmwrapper;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using rmwrapper::Autodesk.Gis.Map3d.Resources;
using rmwrapper::ResourceManagement;
using Xunit;

namespace ScientificComputing.Tests.Resources
{
    /// <summary>The resource manager wrapper and RDF metadata of 006.</summary>
    public class MetaDataTests : IDisposable
    {
        /// <summary>
        /// Common prefix of the resource-type and predicate URIs; Find strips it so statements
        /// compare as short text such as "Name=Land".
        /// </summary>
        private const string Base = "http://www.mapresources.example/gis/resource/definitions/";
        /// <summary>
        /// GetTempFileName creates an empty file, which the constructor then overwrites with the
        /// drawing text.
        /// </summary>
        private readonly string drawing = Path.GetTempFileName();

        public MetaDataTests()
        {
            File.WriteAllText(drawing, "<Drawing><FeatureSource Name='Land' Provider='OSGeo.SDF' Connection='File=land.sdf'/>"
                + "<Layer Name='Parcels' FeatureSource='Land' FeatureClass='Land:Parcels'/></Drawing>");
            // Must be set before MapResourceManager.GetInstance is called, because the resources
            // are read from the working database.
            HostApplicationServices.WorkingDatabase = Database.Read(drawing);
        }

        public void Dispose()
        {
            HostApplicationServices.WorkingDatabase = new Database(null);
            File.Delete(drawing);
        }

        /// <summary>
        /// Collects the statements that match subject and predicate, with null acting as a
        /// wildcard, as "predicate=object" text; literal objects are used as they are, and other
        /// nodes as their text with the Base prefix removed. It asserts Success before enumerating.
        /// </summary>
        private static List<string> Find(Redland.Model model, string subject, string predicate)
        {
            IEnumerator statements = null;
            Assert.Equal(global::ResourceManagement.RMStatus.Success, rmwrapper::Module1.FindStatements(ref statements, model, subject, predicate, null));
            List<string> found = new List<string>();
            while (statements.MoveNext())
            {
                Redland.Statement statement = (Redland.Statement)statements.Current;
                found.Add(statement.Predicate.ToString().Replace(Base, "") + "=" + (statement.Object.Literal ?? statement.Object.ToString().Replace(Base, "")));
            }
            return found;
        }

        [Fact]
        public unsafe void HandlersDescribeEachResourceAndReplaceTheirStatements()
        {
            // Expected order: the feature source first, then the layer, whose Type is the Base
            // prefix plus "LayerDefinition".
            MapResource[] resources = MapResourceManager.GetInstance().Cast<MapResource>().ToArray();
            Assert.Equal(new[] { "Library://Land.FeatureSource", "Library://Parcels.LayerDefinition" }, resources.Select(r => r.Uri));
            Assert.Equal(Base + "LayerDefinition", resources[1].Type);

            MetaDataHandler[] handlers = { new UriMetaDataHandler(), new NameMetaDataHandler(), new DescriptionMetaDataHandler(), new URLMetaDataHandler(), new StreamMetaDataHandler() };
            using (Redland.Model model = new Redland.Model())
            {
                foreach (MapResource resource in resources)
                    foreach (MetaDataHandler handler in handlers)
                        handler.SetMetaDataForResource(model, resource.Native);
                // Running the name handler a second time on the feature source has to replace its
                // Name statement rather than add one, so Land still has 5 statements and the model
                // 10 (5 for each resource).
                handlers[1].SetMetaDataForResource(model, resources[0].Native);
                List<string> land = Find(model, "Library://Land.FeatureSource", null);
                Assert.Equal(5, land.Count);
                Assert.Contains("http://www.w3.org/1999/02/22-rdf-syntax-ns#type=FeatureSource", land);
                Assert.Contains("Name=Land", land);
                Assert.Contains("IsURL=false", land);
                Assert.Equal(10, Find(model, null, null).Count);

                // Removing by predicate alone deletes the Name statement of both resources, taking
                // the total from 10 to 8.
                rmwrapper::Module1.RemoveStatements(model, null, Base + "Name", null);
                Assert.Empty(Find(model, null, Base + "Name"));
                Assert.Equal(8, Find(model, null, null).Count);
                // The layer has 4 statements left at this point; the Uri handler's removal takes
                // it to 3, so that handler removes one statement of its own.
                handlers[0].RemoveStatementsForResource(model, resources[1].Native);
                Assert.Equal(3, Find(model, "Library://Parcels.LayerDefinition", null).Count);
            }
        }
    }
}
