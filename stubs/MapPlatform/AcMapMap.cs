// Stand-in for the host GIS platform's map of a drawing (Autodesk.Gis.Map.Platform.AcMapMap): built
// from the host's drawing database: its feature sources (a GWS over FDO connections), its layers
// and its survey sources.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.GeospatialManager;
using Autodesk.Gis.Map.Survey;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Platform
{
    public class AcMapMap
    {
        private static readonly ConditionalWeakTable<Database, AcMapMap> maps = new ConditionalWeakTable<Database, AcMapMap>();
        private readonly Database database;
        private readonly IGWS gws = new IGWS();
        private readonly List<SurveyEngine> surveyEngines = new List<SurveyEngine>();

        private AcMapMap(Database database)
        {
            this.database = database;
            foreach (DrawingFeatureSource source in database.FeatureSources)
            {
                try
                {
                    IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(source.Provider);
                    connection.ConnectionString = source.Connection;
                    gws.FeatureSourceCollection.Add(source.Name, IGWSFeatureSource.Create(connection));
                }
                catch (OSGeo.FDO.Common.Exception)
                {
                    // A source of an unknown provider is not part of the map.
                }
                if (source.Element.Elements("SurveyProject").Any())
                    surveyEngines.Add(new SurveyEngine(source));
            }
        }

        /// <summary>The map of the working drawing.</summary>
        public static AcMapMap GetCurrentMap()
        {
            return GetMap(HostApplicationServices.WorkingDatabase);
        }

        public static AcMapMap GetMap(Database database)
        {
            return maps.GetValue(database, d => new AcMapMap(d));
        }

        /// <summary>The map's coordinate system as WKT; empty while the drawing has none.</summary>
        public string GetMapSRS()
        {
            return mapSrs;
        }

        internal string mapSrs = "";

        /// <summary>The feature sources of the drawing.</summary>
        public IGWS GetGws()
        {
            return gws;
        }

        public MgLayerCollection GetLayers()
        {
            return new MgLayerCollection(database.Layers.Select(l => new MgLayerBase(l.Name, "Library://" + l.FeatureSource + ".FeatureSource", l.FeatureClass)));
        }

        public List<SurveyEngine> GetSurveyEngines()
        {
            return surveyEngines;
        }
    }
}
