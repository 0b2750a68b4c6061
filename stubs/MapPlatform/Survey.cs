// Stand-in for the host's survey engine data (Autodesk.Gis.Map.Survey): plain in-memory records
// with the members the survey property sheets and import/export classes name. A member that was
// never set, or was set to null, is null (IsNull); Save has no store to write to.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Gis.Map.Survey
{
    public abstract class SurveyRecord
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        protected T Get<T>([CallerMemberName] string name = null)
        {
            object value;
            return values.TryGetValue(name, out value) ? (T)value : default(T);
        }

        protected void Set(object value, [CallerMemberName] string name = null)
        {
            if (value == null)
                values.Remove(name);
            else
                values[name] = value;
        }

        public bool IsNull(string name)
        {
            return !values.ContainsKey(name);
        }

        public void SetNull(string name)
        {
            values.Remove(name);
        }

        public void Save()
        {
        }
    }


    /// <summary>The application that created a project.</summary>
    public class SurveyApplication : SurveyRecord
    {
        public string VersionInfo { get { return Get<string>(); } set { Set(value); } }
        public DateTime TimeStamp { get { return Get<DateTime>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string ManufacturerUrl { get { return Get<string>(); } set { Set(value); } }
        public string Manufacturer { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>The coordinate system of a survey or project.</summary>
    public class SurveyCoordinateSystem : SurveyRecord
    {
        public string VerticalDatum { get { return Get<string>(); } set { Set(value); } }
        public string VerticalCoordSysName { get { return Get<string>(); } set { Set(value); } }
        public string ProjectedCoordSysName { get { return Get<string>(); } set { Set(value); } }
        public string OgcWktCode { get { return Get<string>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string LocalCoordSysName { get { return Get<string>(); } set { Set(value); } }
        public string HorizontalDatum { get { return Get<string>(); } set { Set(value); } }
        public string HorizontalCoordSysName { get { return Get<string>(); } set { Set(value); } }
        public string GeographicCoordSysName { get { return Get<string>(); } set { Set(value); } }
        public string GeocentricCoordSysName { get { return Get<string>(); } set { Set(value); } }
        public string FittedCoordSysName { get { return Get<string>(); } set { Set(value); } }
        public string FileLocation { get { return Get<string>(); } set { Set(value); } }
        public string EpsgCode { get { return Get<string>(); } set { Set(value); } }
        public string EllipsoidName { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
        public string Datum { get { return Get<string>(); } set { Set(value); } }
        public string CompoundCoordSysName { get { return Get<string>(); } set { Set(value); } }
        public double RotationAngle { get { return Get<double>(); } set { Set(value); } }
    }

    /// <summary>The units of a survey or project.</summary>
    public class SurveyUnits : SurveyRecord
    {
        public string AngularUnit { get { return Get<string>(); } set { Set(value); } }
        public string AreaUnit { get { return Get<string>(); } set { Set(value); } }
        public string DiameterUnit { get { return Get<string>(); } set { Set(value); } }
        public string DirectionUnit { get { return Get<string>(); } set { Set(value); } }
        public string ElevationUnit { get { return Get<string>(); } set { Set(value); } }
        public string FlowUnit { get { return Get<string>(); } set { Set(value); } }
        public string HeightUnit { get { return Get<string>(); } set { Set(value); } }
        public string LatLongAngularUnit { get { return Get<string>(); } set { Set(value); } }
        public string LinearUnit { get { return Get<string>(); } set { Set(value); } }
        public string PressureUnit { get { return Get<string>(); } set { Set(value); } }
        public string TemperatureUnit { get { return Get<string>(); } set { Set(value); } }
        public string VelocityUnit { get { return Get<string>(); } set { Set(value); } }
        public string VolumeUnit { get { return Get<string>(); } set { Set(value); } }
        public string WidthUnit { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>A field note.</summary>
    public class SurveyFieldNote : SurveyRecord
    {
        public string Note { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>GPS receiver details.</summary>
    public class SurveyGPSReceiverDetails : SurveyRecord
    {
        public string Manufacturer { get { return Get<string>(); } set { Set(value); } }
        public string Model { get { return Get<string>(); } set { Set(value); } }
        public string SerialNumber { get { return Get<string>(); } set { Set(value); } }
        public string OriginalId { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>GPS antenna details.</summary>
    public class SurveyGPSAntennaDetails : SurveyRecord
    {
        public string Manufacturer { get { return Get<string>(); } set { Set(value); } }
        public string Model { get { return Get<string>(); } set { Set(value); } }
        public string SerialNumber { get { return Get<string>(); } set { Set(value); } }
        public string OriginalId { get { return Get<string>(); } set { Set(value); } }
        public double Latitude { get { return Get<double>(); } set { Set(value); } }
        public double Longitude { get { return Get<double>(); } set { Set(value); } }
        public double EllipsiodalHeight { get { return Get<double>(); } set { Set(value); } }
        public double Altitude { get { return Get<double>(); } set { Set(value); } }
        public double OrthometricHeight { get { return Get<double>(); } set { Set(value); } }
    }

    /// <summary>Instrument details.</summary>
    public class SurveyInstrumentDetails : SurveyRecord
    {
        public string Manufacturer { get { return Get<string>(); } set { Set(value); } }
        public string Model { get { return Get<string>(); } set { Set(value); } }
        public string SerialNumber { get { return Get<string>(); } set { Set(value); } }
        public string OriginalId { get { return Get<string>(); } set { Set(value); } }
        public double EdmVerticalOffset { get { return Get<double>(); } set { Set(value); } }
        public double CarrierWavelength { get { return Get<double>(); } set { Set(value); } }
        public double RefractiveIndex { get { return Get<double>(); } set { Set(value); } }
        public double EdmAccuracyPPM { get { return Get<double>(); } set { Set(value); } }
        public double EdmAccuracyConstant { get { return Get<double>(); } set { Set(value); } }
        public double StadiaFactor { get { return Get<double>(); } set { Set(value); } }
        public double RefractionCoefficient { get { return Get<double>(); } set { Set(value); } }
        public double Sphericity { get { return Get<double>(); } set { Set(value); } }
        public double PrismEccentricity { get { return Get<double>(); } set { Set(value); } }
        public double HorizontalCollimation { get { return Get<double>(); } set { Set(value); } }
        public double HorizontalAnglePrecision { get { return Get<double>(); } set { Set(value); } }
        public double VerticalCollimation { get { return Get<double>(); } set { Set(value); } }
        public double ZenithAnglePrecision { get { return Get<double>(); } set { Set(value); } }
        public bool ApplyRefractionCoefficient { get { return Get<bool>(); } set { Set(value); } }
    }

    /// <summary>A survey: its header fields, units, coordinate system, field notes and equipment.</summary>
    public class Survey : SurveyRecord
    {
        public long ObjectId { get; internal set; }
        public SurveyPointCollection Points { get; internal set; }
        /// <summary>The survey's points that are in none of its groups.</summary>
        public SurveyPointGroup UnclassifiedPointGroup { get; internal set; }
        public string VerticalAccuracy { get { return Get<string>(); } set { Set(value); } }
        public string Type { get { return Get<string>(); } set { Set(value); } }
        public double Temperature { get { return Get<double>(); } set { Set(value); } }
        public string SuveyorFirm { get { return Get<string>(); } set { Set(value); } }
        public string SurveyorRegistration { get { return Get<string>(); } set { Set(value); } }
        public string SurveyorReference { get { return Get<string>(); } set { Set(value); } }
        public string Surveyor { get { return Get<string>(); } set { Set(value); } }
        public string SurveyStatus { get { return Get<string>(); } set { Set(value); } }
        public string SurveyPurpose { get { return Get<string>(); } set { Set(value); } }
        public string SurveyFormat { get { return Get<string>(); } set { Set(value); } }
        public DateTime SubmissionDate { get { return Get<DateTime>(); } set { Set(value); } }
        public string State { get { return Get<string>(); } set { Set(value); } }
        public DateTime StartTime { get { return Get<DateTime>(); } set { Set(value); } }
        public double SeaLevelCorrectionFactor { get { return Get<double>(); } set { Set(value); } }
        public double ScaleFactor { get { return Get<double>(); } set { Set(value); } }
        public string Purpose { get { return Get<string>(); } set { Set(value); } }
        public double Pressure { get { return Get<double>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string Jurisdiction { get { return Get<string>(); } set { Set(value); } }
        public string HorizontalAccuracy { get { return Get<string>(); } set { Set(value); } }
        public string HeadOfPower { get { return Get<string>(); } set { Set(value); } }
        public DateTime EndTime { get { return Get<DateTime>(); } set { Set(value); } }
        public string DocumentStatus { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
        public DateTime DateTime { get { return Get<DateTime>(); } set { Set(value); } }
        public string County { get { return Get<string>(); } set { Set(value); } }
        public int CommunityTitleSchemeNo { get { return Get<int>(); } set { Set(value); } }
        public string CommunityTitleSchemeName { get { return Get<string>(); } set { Set(value); } }
        public double CombinedFactor { get { return Get<double>(); } set { Set(value); } }
        public string Class { get { return Get<string>(); } set { Set(value); } }
        public bool ApplySeaLevelCorrection { get { return Get<bool>(); } set { Set(value); } }
        public bool ApplyAtmosphericCorrection { get { return Get<bool>(); } set { Set(value); } }
        public SurveyUnits Units { get { return Get<SurveyUnits>(); } set { Set(value); } }
        public SurveyCoordinateSystem CoordinateSystem { get { return Get<SurveyCoordinateSystem>(); } set { Set(value); } }
        public SurveyFieldNote[] FieldNotes { get { return Get<SurveyFieldNote[]>(); } set { Set(value); } }
        public SurveyGPSAntennaDetails GPSAntennaDetails { get { return Get<SurveyGPSAntennaDetails>(); } set { Set(value); } }
        public SurveyGPSReceiverDetails GPSReceiverDetails { get { return Get<SurveyGPSReceiverDetails>(); } set { Set(value); } }
        public SurveyInstrumentDetails InstrumentDetails { get { return Get<SurveyInstrumentDetails>(); } set { Set(value); } }
    }

    /// <summary>A survey point.</summary>
    public class SurveyPoint : SurveyRecord
    {
        /// <summary>The point's OBJECT_ID_COL_NAME value in the survey store.</summary>
        public long ObjectId { get; internal set; }
        public double Latitude { get { return Get<double>(); } set { Set(value); } }
        public double Longitude { get { return Get<double>(); } set { Set(value); } }
        public short ZoneNumber { get { return Get<short>(); } set { Set(value); } }
        public string SurveyPointType { get { return Get<string>(); } set { Set(value); } }
        public string OriginalObjectId { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
        public string DTMAttribute { get { return Get<string>(); } set { Set(value); } }
        public string Code { get { return Get<string>(); } set { Set(value); } }
        public double EastingStdError { get { return Get<double>(); } set { Set(value); } }
        public double ElevationStdError { get { return Get<double>(); } set { Set(value); } }
        public double PositionalUncertainity { get { return Get<double>(); } set { Set(value); } }
        public double LocalUncertainity { get { return Get<double>(); } set { Set(value); } }
        public double NorthingStdError { get { return Get<double>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string RoleType { get { return Get<string>(); } set { Set(value); } }
        public string State { get { return Get<string>(); } set { Set(value); } }
        public string SurveyOrder { get { return Get<string>(); } set { Set(value); } }
        public string SurveyHorizontalOrder { get { return Get<string>(); } set { Set(value); } }
        public string SurveyVerticalOrder { get { return Get<string>(); } set { Set(value); } }
        public DateTime TimeStamp { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime DeterminedTimeStamp { get { return Get<DateTime>(); } set { Set(value); } }
        public bool FullyLoaded { get { return Get<bool>(); } set { Set(value); } }
    }

    /// <summary>A set of survey points.</summary>
    public class SurveyPointCollection : IEnumerable<SurveyPoint>
    {
        private readonly List<SurveyPoint> points;

        internal SurveyPointCollection(IEnumerable<long> ids)
        {
            points = new List<SurveyPoint>();
            foreach (long id in ids)
                points.Add(new SurveyPoint { ObjectId = id });
        }

        public int Count
        {
            get { return points.Count; }
        }

        public IEnumerator<SurveyPoint> GetEnumerator()
        {
            return points.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A group of survey points.</summary>
    public class SurveyPointGroup : SurveyRecord
    {
        public SurveyPointCollection Points { get; internal set; }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
        public string DTMAttribute { get { return Get<string>(); } set { Set(value); } }
        public string Code { get { return Get<string>(); } set { Set(value); } }
        public short ZoneNumber { get { return Get<short>(); } set { Set(value); } }
        public string State { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>A survey project.</summary>
    public class SurveyProject : SurveyRecord
    {
        public long ObjectId { get; internal set; }
        /// <summary>The project's points and its surveys' points.</summary>
        public SurveyPointCollection Points { get; internal set; }
        /// <summary>The project's points that are in none of its or its surveys' groups.</summary>
        public SurveyPointGroup UnclassifiedPointGroup { get; internal set; }
        public string VersionInfo { get { return Get<string>(); } set { Set(value); } }
        public DateTime TimeStamp { get { return Get<DateTime>(); } set { Set(value); } }
        public string State { get { return Get<string>(); } set { Set(value); } }
        public bool ReadOnly { get { return Get<bool>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string Language { get { return Get<string>(); } set { Set(value); } }
        public int LandXmlId { get { return Get<int>(); } set { Set(value); } }
        public string FileName { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
        public string CRC { get { return Get<string>(); } set { Set(value); } }
        public SurveyUnits Units { get { return Get<SurveyUnits>(); } set { Set(value); } }
        public SurveyCoordinateSystem CoordinateSystem { get { return Get<SurveyCoordinateSystem>(); } set { Set(value); } }
        public SurveyApplication Application { get { return Get<SurveyApplication>(); } set { Set(value); } }
    }
}

namespace Autodesk.Gis.Map.Survey
{
    using System.Linq;
    using System.Xml.Linq;
    using Autodesk.AutoCAD.DatabaseServices;
    using OSGeo.MapGuide;

    /// <summary>
    /// The survey data of one feature source of the drawing: its projects, their surveys and point
    /// groups (project-level groups and each survey's groups), as the drawing lists them, each
    /// with the ObjectIds of its points (Points="1 2 3"); the points themselves are the features of
    /// the store's survey point class.
    /// </summary>
    public class SurveyEngine
    {
        private readonly Dictionary<SurveyRecord, XElement> elements = new Dictionary<SurveyRecord, XElement>();
        private readonly XElement source;

        internal SurveyEngine(DrawingFeatureSource source)
        {
            this.source = source.Element;
            FeatureSourceId = new MgResourceIdentifier("Library://" + source.Name + ".FeatureSource");
        }

        /// <summary>The class of a survey data store that holds the survey points.</summary>
        public const string SURVEY_POINTCLASS_NAME = "SurveyPoint";

        /// <summary>The property of a survey point that holds its ObjectId.</summary>
        public const string OBJECT_ID_COL_NAME = "ObjectId";

        /// <summary>Adds a survey engine for a feature source of the document's drawing that now holds survey data.</summary>
        public static void StartANewEngine(MgResourceIdentifier featureSource, Autodesk.AutoCAD.ApplicationServices.Document document)
        {
            Autodesk.Gis.Map.Platform.AcMapMap map = Autodesk.Gis.Map.Platform.AcMapMap.GetCurrentMap();
            DrawingFeatureSource source = HostApplicationServices.WorkingDatabase.FeatureSources.FirstOrDefault(s => s.Name == featureSource.Name);
            if (source == null || map.GetSurveyEngines().Any(e => e.FeatureSourceId.Name == featureSource.Name))
                return;
            Autodesk.Gis.Map.GeospatialManager.IGWSFeatureSource gwsSource = map.GetGws().FeatureSourceCollection.Find(source.Name);
            if (gwsSource != null && IsValidSurveyDataStore(gwsSource.StartSession().Connection))
                map.GetSurveyEngines().Add(new SurveyEngine(source));
        }

        /// <summary>Every point of the survey store.</summary>
        public SurveyPointCollection Points
        {
            get { return new SurveyPointCollection(StorePoints()); }
        }

        /// <summary>The store's points that are in no point group.</summary>
        public SurveyPointCollection UnclassifiedPoints
        {
            get
            {
                HashSet<long> grouped = new HashSet<long>(source.Descendants("PointGroup").SelectMany(Ids));
                return new SurveyPointCollection(StorePoints().Where(id => !grouped.Contains(id)));
            }
        }

        public SurveyProject Project(string name)
        {
            return GetProjects().FirstOrDefault(p => p.Name == name);
        }

        public Survey Survey(string name, long projectId)
        {
            SurveyProject project = GetProjects().FirstOrDefault(p => p.ObjectId == projectId);
            return project != null ? GetSurveys(project).FirstOrDefault(s => s.Name == name) : null;
        }

        public SurveyPointGroup PointGroup(string name, long projectId)
        {
            SurveyProject project = GetProjects().FirstOrDefault(p => p.ObjectId == projectId);
            return project != null ? GetPointGroups(project, null).FirstOrDefault(g => g.Name == name) : null;
        }

        public SurveyPointGroup PointGroup(string name, long projectId, long surveyId)
        {
            SurveyProject project = GetProjects().FirstOrDefault(p => p.ObjectId == projectId);
            Survey survey = project != null ? GetSurveys(project).FirstOrDefault(s => s.ObjectId == surveyId) : null;
            return survey != null ? GetPointGroups(project, survey).FirstOrDefault(g => g.Name == name) : null;
        }

        private IEnumerable<long> StorePoints()
        {
            Autodesk.Gis.Map.GeospatialManager.IGWSFeatureSource gwsSource = Autodesk.Gis.Map.Platform.AcMapMap.GetCurrentMap().GetGws().FeatureSourceCollection.Find(FeatureSourceId.Name);
            if (gwsSource == null)
                return Enumerable.Empty<long>();
            return gwsSource.StartSession().Select(SURVEY_POINTCLASS_NAME).Select(f => System.Convert.ToInt64(f.Values[OBJECT_ID_COL_NAME], System.Globalization.CultureInfo.InvariantCulture)).ToList();
        }

        private static IEnumerable<long> Ids(XElement element)
        {
            return ((string)element.Attribute("Points") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse);
        }

        /// <summary>The points of an element and of the surveys in it, and those of them in none of its groups.</summary>
        private void SetPoints(XElement element, out SurveyPointCollection points, out SurveyPointGroup unclassified)
        {
            List<long> ids = Ids(element).Concat(element.Elements("Survey").SelectMany(Ids)).Distinct().ToList();
            HashSet<long> grouped = new HashSet<long>(element.Descendants("PointGroup").SelectMany(Ids));
            points = new SurveyPointCollection(ids);
            unclassified = new SurveyPointGroup { Points = new SurveyPointCollection(ids.Where(id => !grouped.Contains(id))) };
        }

        /// <summary>Whether the store holds survey data: one of its schemas has the survey point class.</summary>
        public static bool IsValidSurveyDataStore(OSGeo.FDO.Connections.IConnection connection)
        {
            OSGeo.FDO.Schema.FeatureSchemaCollection schemas = ((OSGeo.FDO.Commands.Schema.IDescribeSchema)connection.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_DescribeSchema)).Execute();
            return schemas.Any(s => s.Classes.Contains(SURVEY_POINTCLASS_NAME));
        }

        /// <summary>The survey engines of the working drawing.</summary>
        public static List<SurveyEngine> SurveyEngines
        {
            get { return Autodesk.Gis.Map.Platform.AcMapMap.GetCurrentMap().GetSurveyEngines(); }
        }

        public MgResourceIdentifier FeatureSourceId { get; }

        public SurveyProject[] GetProjects()
        {
            return Records(source, "SurveyProject", e =>
            {
                SurveyProject project = new SurveyProject { Name = (string)e.Attribute("Name"), ObjectId = e.ElementsBeforeSelf().Count() + 1 };
                SurveyPointCollection points;
                SurveyPointGroup unclassified;
                SetPoints(e, out points, out unclassified);
                project.Points = points;
                project.UnclassifiedPointGroup = unclassified;
                return project;
            });
        }

        public Survey[] GetSurveys(SurveyProject project)
        {
            return Records(elements[project], "Survey", e =>
            {
                Survey survey = new Survey { Name = (string)e.Attribute("Name"), ObjectId = e.ElementsBeforeSelf().Count() + 1 };
                SurveyPointCollection points;
                SurveyPointGroup unclassified;
                SetPoints(e, out points, out unclassified);
                survey.Points = points;
                survey.UnclassifiedPointGroup = unclassified;
                return survey;
            });
        }

        /// <summary>The point groups of a survey, or of the project itself when survey is null.</summary>
        public SurveyPointGroup[] GetPointGroups(SurveyProject project, Survey survey)
        {
            return Records(elements[(SurveyRecord)survey ?? project], "PointGroup", e => new SurveyPointGroup { Name = (string)e.Attribute("Name"), Points = new SurveyPointCollection(Ids(e)) });
        }

        private T[] Records<T>(XElement parent, string name, Func<XElement, T> create) where T : SurveyRecord
        {
            return parent.Elements(name).Select(e =>
            {
                T record = create(e);
                elements[record] = e;
                return record;
            }).ToArray();
        }
    }
}
