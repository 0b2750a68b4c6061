using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.MapGuide.Studio.Site;
using Microsoft.Win32;

namespace Autodesk.Gis.Map.MapPublish
{
    /// <summary>
    /// Connecting to a site, publishing the drawing's map (its feature sources, layers, map
    /// definition and web layout) as a package, and the settings and recent sites kept between
    /// sessions.
    /// </summary>
    public partial class MapPublisher
    {
        /// <summary>Connects to a site; its URL goes first in the recent sites unless listed.</summary>
        public void Connect(string url, string user, string password)
        {
            m_connection = new SiteConnection(url, user, password);
            m_siteUrl = url;
            m_connected = true;
            ArrayList sites = RecentSites;
            // A URL already listed keeps its place. The list is assigned back only when it
            // changed.
            if (!sites.Contains(url))
            {
                sites.Insert(0, url);
                RecentSites = sites;
            }
        }

        /// <summary>
        /// Publishes the active drawing's map into the folder: when a map of that name is there,
        /// Cancel stops, NewCopy publishes into "&lt;map&gt; (n)" and Overwrite replaces it.
        /// </summary>
        public void UploadTo(string path, PublishingOptions option, AcMapMgpLog log)
        {
            if (!IsValid())
                throw new MapPublishException(LocalizedStrings.GetString("ErrorMessage.InvalidConnection"));
            string fileName = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Name;
            string mapName = Path.GetFileNameWithoutExtension(fileName);
            m_destinationPath = path.TrimEnd('/') + "/";
            // Overwrite falls through with the same destination, so the package replaces the map's
            // existing resources.
            if (MapIsExisted(mapName))
            {
                if (option == PublishingOptions.Cancel)
                    return;
                if (option == PublishingOptions.NewCopy)
                    m_destinationPath = GetNewDestinationPath(mapName) + "/";
            }
            CreateFolderIfNeeded(m_destinationPath);

            // Each publish gets its own temporary folder named by a GUID, so repeated publishes
            // never write the same package file.
            string packageFolder = Path.Combine(Path.GetTempPath(), "MapPublish-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(packageFolder);
            string packageFile = Path.Combine(packageFolder, mapName + ".mgp");
            PushTempFile(packageFile);
            m_package = new PackageWriter(packageFile);
            Database database = HostApplicationServices.WorkingDatabase;
            string mapUri = ResourcePath.Combine(m_destinationPath, mapName);
            foreach (DrawingFeatureSource source in database.FeatureSources)
            {
                Add(log, ResourcePath.Combine(m_destinationPath, source.Name + ".FeatureSource"),
                    new XElement("FeatureSource", new XElement("Provider", source.Provider), new XElement("ConnectionString", source.Connection)));
            }
            foreach (DrawingLayer layer in database.Layers)
            {
                // The layer's ResourceId must name the FeatureSource resource written by the loop
                // above, under the same destination.
                Add(log, ResourcePath.Combine(m_destinationPath, layer.Name + ".LayerDefinition"),
                    new XElement("LayerDefinition", new XElement("ResourceId", ResourcePath.Combine(m_destinationPath, layer.FeatureSource + ".FeatureSource")), new XElement("FeatureName", layer.FeatureClass)));
            }
            // The map definition lists the layers in the database's order, each referring to the
            // LayerDefinition id written above.
            Add(log, mapUri + ".MapDefinition", new XElement("MapDefinition", new XElement("Name", mapName),
                database.Layers.Select(l => new XElement("MapLayer", new XElement("Name", l.Name), new XElement("ResourceId", ResourcePath.Combine(m_destinationPath, l.Name + ".LayerDefinition"))))));
            FileInfo webLayout = GenerateWebLayout(mapUri, fileName, mapName);
            // The web layout is optional. Only when one is generated does the browser target get
            // set, and its file is deleted once its content is in the package.
            if (webLayout != null)
            {
                m_browserTargetResourceId = mapUri + ".ApplicationDefinition";
                Add(log, m_browserTargetResourceId, XElement.Load(webLayout.FullName));
                webLayout.Delete();
            }
            // The package is closed before loading, so the file is complete when the site reads
            // it.
            m_package.Close();

            Module1.acedSetStatusBarProgressMeter(mapName, 0, 100);
            // While the flag is set, SetStatusBarProgressMeterPos moves the meter. It is cleared
            // again in finally.
            m_bProgressbarStarted = true;
            m_connection.ProgressUpdate += SiteManagerProgressUpdateHandler;
            try
            {
                m_connection.LoadPackage(packageFile);
            }
            finally
            {
                // The handler is unhooked and the status bar restored even when LoadPackage
                // throws.
                m_connection.ProgressUpdate -= SiteManagerProgressUpdateHandler;
                m_bProgressbarStarted = false;
                Module1.acedRestoreStatusBar();
            }
        }

        private void Add(AcMapMgpLog log, string resourceId, XElement content)
        {
            m_package.AddResource(resourceId, content.ToString());
            log.WriteLine(resourceId);
        }

        private void SetStatusBarProgressMeterPos(int pos)
        {
            if (m_bProgressbarStarted)
                Module1.acedSetStatusBarProgressMeterPos(pos);
        }

        private string ProductName
        {
            get { return System.Windows.Forms.Application.ProductName; }
        }

        private void ReadSettings()
        {
            m_settings = new MapPublishSettings
            {
                Save = "1" == Convert.ToString(Registry.GetValue(keyName, valueNameSave, "0")),
                Name = Convert.ToString(Registry.GetValue(keyName, valueNameName, "")),
                Data = Convert.ToString(Registry.GetValue(keyName, valueNameData, "")),
            };
        }

        private void WriteSettings()
        {
            Registry.SetValue(keyName, valueNameSave, m_settings.Save ? "1" : "0");
            Registry.SetValue(keyName, valueNameName, m_settings.Name ?? "");
            Registry.SetValue(keyName, valueNameData, m_settings.Data ?? "");
        }

        /// <summary>One site a line, in the file ReadRecentSites reads.</summary>
        private void WriteRecentSites()
        {
            File.WriteAllLines(Path.Combine(m_assemblyPath, "MapPulish_Sites.mps"), (m_recentSites ?? new ArrayList()).Cast<string>().ToArray());
        }
    }
}
