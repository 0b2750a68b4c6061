/*
 * Tests the map publisher against a site kept in a local folder. The constructor makes a uniquely
 * named temp folder with a site subfolder, writes a drawing with one feature source and one layer,
 * makes it the working database, deletes the recent-sites file beside the publisher assembly and
 * redirects HostStart.Output to a StringWriter so progress text can be checked; Dispose restores
 * each of these. The publisher is a singleton, so Fresh clears its static instance field by
 * reflection to keep a connection or recent sites from carrying over between tests. The tests
 * cover the need for a connection, folder operations, uploads with Overwrite, NewCopy and Cancel,
 * recent sites and settings, temp files, and how WebExceptions are classified.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.MapPublish;
using Autodesk.MapGuide.Studio.Site;
using Host;
using Xunit;

namespace ScientificComputing.Tests.MapPublish
{
    /// <summary>The map publisher of 007 on a site folder, publishing a drawing read as the host reads it.</summary>
    public class MapPublisherTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps runs apart, and Dispose deletes the whole tree.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "publish-" + Guid.NewGuid().ToString("N"));
        private readonly string site;
        /// <summary>
        /// The file beside the publisher assembly that holds recent sites; one test writes it
        /// directly to seed the list.
        /// </summary>
        private readonly string sitesFile = Path.Combine(Path.GetDirectoryName(typeof(MapPublisher).Assembly.Location), "MapPulish_Sites.mps");
        private readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Captured when the test object is built so Dispose can put the original writer back.
        /// </summary>
        private readonly TextWriter oldOutput = HostStart.Output;

        public MapPublisherTests()
        {
            site = Path.Combine(folder, "site");
            Directory.CreateDirectory(site);
            File.WriteAllText(Path.Combine(folder, "parks.xml"), "<Drawing><FeatureSource Name='Trees' Provider='OSGeo.SDF' Connection='File=trees.sdf'/>"
                + "<Layer Name='TreeLayer' FeatureSource='Trees' FeatureClass='Park:Trees'/></Drawing>");
            HostApplicationServices.WorkingDatabase = Database.Read(Path.Combine(folder, "parks.xml"));
            // Deleted up front so RecentSites starts empty.
            File.Delete(sitesFile);
            HostStart.Output = output;
        }

        public void Dispose()
        {
            HostStart.Output = oldOutput;
            HostApplicationServices.WorkingDatabase = new Database(null);
            File.Delete(sitesFile);
            Directory.Delete(folder, true);
        }

        /// <summary>A new publisher (the singleton reset), not yet connected.</summary>
        private static MapPublisher Fresh()
        {
            // Sets the private static m_pMapPublisher to null so GetMapPublisher builds a new
            // instance; this depends on that field name.
            typeof(MapPublisher).GetField("m_pMapPublisher", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return MapPublisher.GetMapPublisher();
        }

        private MapPublisher Connected()
        {
            MapPublisher publisher = Fresh();
            // The site folder path stands as the site, with two empty strings for the other
            // arguments.
            publisher.Connect(site, "", "");
            return publisher;
        }

        [Fact]
        public void SiteCallsNeedAConnection()
        {
            MapPublisher publisher = Fresh();
            // Before Connect, site calls throw MapPublishException with this message, and IsValid
            // reports false.
            Assert.Equal("Not connected to a site.", Assert.Throws<MapPublishException>(() => publisher.GetFolders("Library://")).Message);
            Assert.Throws<MapPublishException>(() => publisher.UploadTo("Library://", PublishingOptions.Overwrite));
            Assert.False(publisher.IsValid());
        }

        [Fact]
        public void FoldersAreCreatedListedRenamedAndRemoved()
        {
            MapPublisher publisher = Connected();
            // Created as B then A, but listed as A then B, so the folder list comes back sorted by
            // name.
            publisher.CreateFolderIfNeeded("Library://B/");
            publisher.CreateFolderIfNeeded("Library://A/");
            // Resources are written straight into the folder; GetResources reports each file's
            // base name and extension as name and type, ordered by name and then type.
            File.WriteAllText(Path.Combine(site, "A", "x.MapDefinition"), "<x/>");
            File.WriteAllText(Path.Combine(site, "A", "x.FeatureSource"), "<x/>");
            File.WriteAllText(Path.Combine(site, "A", "a.LayerDefinition"), "<x/>");
            Assert.Equal(new[] { "A", "B" }, publisher.GetFolders("Library://").Select(f => f.Name));
            Assert.Equal(new[] { "a LayerDefinition", "x FeatureSource", "x MapDefinition" }, publisher.GetResources("Library://A/").Select(r => r.Name + " " + r.ResourceType));
            publisher.RenameFolder("Library://A/", "Library://C/", false);
            // A colon in a folder name is refused with a WebException that
            // IsInvalidResourceNameException recognises.
            Assert.True(MapPublisher.IsInvalidResourceNameException(Assert.Throws<WebException>(() => publisher.CreateFolderIfNeeded("Library://D:E/"))));
            // Renaming onto the existing folder B fails with a WebException.
            Assert.Throws<WebException>(() => publisher.RenameFolder("Library://C/", "Library://B/", false));
            // The second argument true lets the folder C be removed with its contents.
            publisher.RemoveFolder("Library://C/", true);
            Assert.Equal(new[] { "B" }, publisher.GetFolders("Library://").Select(f => f.Name));
        }

        [Fact]
        public void UploadPublishesTheMapAndHandlesAnExistingOneAsAsked()
        {
            MapPublisher publisher = Connected();
            AcMapMgpLog log = new AcMapMgpLog();
            // An Overwrite upload writes the layer, the feature source, and a map and application
            // definition named after the drawing file, parks.
            publisher.UploadTo("Library://Maps/", PublishingOptions.Overwrite, log);
            // Ordinal ordering puts the capitalised names before the lowercase ones whatever the
            // culture.
            Assert.Equal(new[] { "TreeLayer.LayerDefinition", "Trees.FeatureSource", "parks.ApplicationDefinition", "parks.MapDefinition" },
                Directory.GetFiles(Path.Combine(site, "Maps")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            // The browser target is the application definition, not the map definition.
            Assert.Equal("Library://Maps/parks.ApplicationDefinition", publisher.BrowserTargetResourceId);
            XElement layout = XElement.Load(Path.Combine(site, "Maps", "parks.ApplicationDefinition"));
            // Only the end of the title is checked: the drawing file name and then the map name.
            Assert.EndsWith(" - parks.xml - parks", (string)layout.Element("Title"));
            Assert.Equal("Library://Maps/parks.MapDefinition", (string)layout.Element("MapSet").Element("MapGroupXml").Element("Map").Element("string"));
            // Progress is printed to HostStart.Output, which the test has redirected.
            Assert.Contains("Progress: 100", output.ToString());
            Assert.Equal(4, File.ReadAllLines(log.FileName).Length);

            // Uploading again with NewCopy while parks exists puts the copy in the numbered
            // subfolder "parks (1)", and DestinationPath reports it.
            publisher.UploadTo("Library://Maps/", PublishingOptions.NewCopy, new AcMapMgpLog());
            Assert.Equal("Library://Maps/parks (1)/", publisher.DestinationPath);
            Assert.True(File.Exists(Path.Combine(site, "Maps", "parks (1)", "parks.MapDefinition")));
            // Cancel with an existing map publishes nothing, so no "parks (2)" folder appears.
            publisher.UploadTo("Library://Maps/", PublishingOptions.Cancel, new AcMapMgpLog());
            Assert.False(Directory.Exists(Path.Combine(site, "Maps", "parks (2)")));
            publisher.ClearTempFiles();
        }

        [Fact]
        public void RecentSitesAndSettingsAreKept()
        {
            MapPublisher publisher = Fresh();
            Assert.Empty(publisher.RecentSites);
            // The blank line is expected to be skipped when the list is read.
            File.WriteAllLines(sitesFile, new[] { "first", "", "second" });
            Assert.Equal(new[] { "first", "second" }, publisher.RecentSites.Cast<string>());
            // Connecting twice to the same site puts it at the front only once, ahead of the older
            // entries.
            publisher.Connect(site, "", "");
            publisher.Connect(site, "", "");
            Assert.Equal(new[] { site, "first", "second" }, publisher.RecentSites.Cast<string>());

            publisher.Settings = new MapPublishSettings { Save = true, Name = "Parks", Data = "d" };
            MapPublishSettings settings = publisher.Settings;
            Assert.Equal(new object[] { true, "Parks", "d" }, new object[] { settings.Save, settings.Name, settings.Data });
        }

        [Fact]
        public void TempFilesAreListedOnceAndClearedWithTheirFolder()
        {
            MapPublisher publisher = Fresh();
            string tempFolder = Path.Combine(folder, "temp");
            Directory.CreateDirectory(tempFolder);
            string file = Path.Combine(tempFolder, "Package.mgp");
            File.WriteAllText(file, "");
            // The second push differs only in letter case and is not added, so the list compares
            // paths ignoring case.
            publisher.PushTempFile(file);
            publisher.PushTempFile(file.ToUpperInvariant());
            // Reads the private list m_arrayTempFileToDel by reflection to count what was pushed.
            ArrayList pushed = (ArrayList)typeof(MapPublisher).GetField("m_arrayTempFileToDel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(publisher);
            Assert.Single(pushed);
            // Clearing deletes the file's folder too and empties the list.
            publisher.ClearTempFiles();
            Assert.False(Directory.Exists(tempFolder));
            Assert.Empty(pushed);
        }

        [Fact]
        public void ServerErrorsAreClassifiedByStatusAndText()
        {
            Func<string, WebExceptionStatus, WebException> error = (text, status) => new WebException(text, status);
            // Classification needs the ProtocolError status as well as the marker text; the same
            // kind of text with ConnectFailure is not counted. "InvalidResourcePath" also counts
            // as an invalid name.
            Assert.True(MapPublisher.IsInvalidResourceNameException(error("InvalidResourcePath", WebExceptionStatus.ProtocolError)));
            Assert.False(MapPublisher.IsInvalidResourceNameException(error("InvalidResourceName", WebExceptionStatus.ConnectFailure)));
            Assert.True(MapPublisher.FailedToParseXml(error("XmlParse", WebExceptionStatus.ProtocolError)));
            // Matching is expected to work on upper-case marker text.
            Assert.True(MapPublisher.PermissionDenied(error("PERMISSIONDENIED", WebExceptionStatus.ProtocolError)));
            Assert.True(MapPublisher.SessionExpired(error("(559) expired", WebExceptionStatus.ProtocolError)));
            // A timeout is decided by the Timeout status alone, even with empty text; an exception
            // that is not a WebException gives false.
            Assert.True(MapPublisher.OperationTimedOut(error("", WebExceptionStatus.Timeout)));
            Assert.False(MapPublisher.OperationTimedOut(new Exception()));
        }
    }
}
