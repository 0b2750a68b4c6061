/*
 * Wraps a coordinate-system object for property browsing, in the same pattern as the application
 * wrapper: the constructor stores the object for SurveyObject, and each property is a typed view
 * of the same-named slot in the base indexer. Of the eighteen properties, six carry PropertyOrder
 * values 0 to 5: Name, Description, EpsgCode, OgcWktCode, GeographicCoordSysName and
 * ProjectedCoordSysName. The remaining twelve have no order value and pass NameSort.P1 to their
 * category attribute. Every property except RotationAngle uses StringDataConverter, and none of
 * the setters runs a check before storing.
 */
using System.ComponentModel;
using System.Text;
using Autodesk.Gis.Map.Survey.UI.Utils;
using Autodesk.Gis.Map.Survey;

namespace Autodesk.Gis.Map.Survey.UI.Utils
{
    [TypeConverter(typeof(PropertySorterConverter))]
    public class SurveyCoordinateSystemExp : SurveyBaseExp
    {
        /// <summary>
        /// The wrapped object, assigned once in the constructor and returned unchanged by
        /// SurveyObject.
        /// </summary>
        private object objToExp;

        /// <summary>
        /// No validation is done, so any object, null included, is accepted and only handed back
        /// through SurveyObject.
        /// </summary>
        public SurveyCoordinateSystemExp(object o)
        {
            this.objToExp = o;
        }

        public override object SurveyObject
        {
            get { return this.objToExp; }
        }

        /// <summary>
        /// Uses the resource key SurveyCoordinateSystemName, so every instance shows the same text
        /// whatever it wraps.
        /// </summary>
        public override string ToString()
        {
            string localizedName = Resources.LocalizedStrings.GetString("SurveyCoordinateSystemName");
            return localizedName;
        }


        /// <summary>
        /// Like the other eleven unordered properties, VerticalDatum passes NameSort.P1 to its
        /// category and has no PropertyOrder. None of the six ordered properties passes NameSort.
        /// </summary>
        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemVerticalDatumDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty VerticalDatum
        {
            // The indexer key is a literal string that must match the property name exactly.
            // Renaming the property leaves the key unchanged, so it would still read and write the
            // old slot.
            get { return this["VerticalDatum"] as SurveyProperty; }
            set { this["VerticalDatum"] = value; }
        }

        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemVerticalCoordSysNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty VerticalCoordSysName
        {
            get { return this["VerticalCoordSysName"] as SurveyProperty; }
            set { this["VerticalCoordSysName"] = value; }
        }

        /// <summary>
        /// ProjectedCoordSysName is declared early but carries 5, the highest order value in the
        /// class. Declaration order and PropertyOrder values do not line up anywhere in this class.
        /// </summary>
        [GlobalizedCategory("SurveyCoordinateSystemCat")]
        [GlobalizedDescription("SurveyCoordinateSystemProjectedCoordSysNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(5)]
        public SurveyProperty ProjectedCoordSysName
        {
            get { return this["ProjectedCoordSysName"] as SurveyProperty; }
            set { this["ProjectedCoordSysName"] = value; }
        }

        /// <summary>
        /// OgcWktCode is held as a SurveyProperty shown through StringDataConverter, the same as
        /// EpsgCode below.
        /// </summary>
        [GlobalizedCategory("SurveyCoordinateSystemCat")]
        [GlobalizedDescription("SurveyCoordinateSystemOgcWktCodeDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(3)]
        public SurveyProperty OgcWktCode
        {
            get { return this["OgcWktCode"] as SurveyProperty; }
            set { this["OgcWktCode"] = value; }
        }

        /// <summary>
        /// Name carries order value 0, the lowest in the class, followed by Description 1, EpsgCode
        /// 2, OgcWktCode 3, GeographicCoordSysName 4 and ProjectedCoordSysName 5.
        /// </summary>
        [GlobalizedCategory("SurveyCoordinateSystemCat")]
        [GlobalizedDescription("SurveyCoordinateSystemNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(0)]
        public SurveyProperty Name
        {
            get { return this["Name"] as SurveyProperty; }
            // Unlike the Name setters of the application and project wrappers, this one stores
            // with no CheckKeyValue call, so any value reaches the slot.
            set { this["Name"] = value; }
        }

        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemLocalCoordSysNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty LocalCoordSysName
        {
            get { return this["LocalCoordSysName"] as SurveyProperty; }
            set { this["LocalCoordSysName"] = value; }
        }

        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemHorizontalDatumDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty HorizontalDatum
        {
            get { return this["HorizontalDatum"] as SurveyProperty; }
            set { this["HorizontalDatum"] = value; }
        }

        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemHorizontalCoordSysNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty HorizontalCoordSysName
        {
            get { return this["HorizontalCoordSysName"] as SurveyProperty; }
            set { this["HorizontalCoordSysName"] = value; }
        }

        /// <summary>
        /// GeographicCoordSysName carries order value 4, one below ProjectedCoordSysName.
        /// </summary>
        [GlobalizedCategory("SurveyCoordinateSystemCat")]
        [GlobalizedDescription("SurveyCoordinateSystemGeographicCoordSysNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(4)]
        public SurveyProperty GeographicCoordSysName
        {
            get { return this["GeographicCoordSysName"] as SurveyProperty; }
            set { this["GeographicCoordSysName"] = value; }
        }

        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemGeocentricCoordSysNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty GeocentricCoordSysName
        {
            get { return this["GeocentricCoordSysName"] as SurveyProperty; }
            set { this["GeocentricCoordSysName"] = value; }
        }

        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemFittedCoordSysNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty FittedCoordSysName
        {
            get { return this["FittedCoordSysName"] as SurveyProperty; }
            set { this["FittedCoordSysName"] = value; }
        }

        /// <summary>
        /// FileLocation is kept as a plain string property, with no type or key check on set.
        /// </summary>
        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemFileLocationDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty FileLocation
        {
            get { return this["FileLocation"] as SurveyProperty; }
            set { this["FileLocation"] = value; }
        }

        /// <summary>
        /// EpsgCode carries order value 2 and is shown through StringDataConverter rather than
        /// IntDataConverter.
        /// </summary>
        [GlobalizedCategory("SurveyCoordinateSystemCat")]
        [GlobalizedDescription("SurveyCoordinateSystemEpsgCodeDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(2)]
        public SurveyProperty EpsgCode
        {
            get { return this["EpsgCode"] as SurveyProperty; }
            set { this["EpsgCode"] = value; }
        }

        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemEllipsoidNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty EllipsoidName
        {
            get { return this["EllipsoidName"] as SurveyProperty; }
            set { this["EllipsoidName"] = value; }
        }

        /// <summary>
        /// Description carries order value 1, placing it right after Name among the ordered six.
        /// </summary>
        [GlobalizedCategory("SurveyCoordinateSystemCat")]
        [GlobalizedDescription("SurveyCoordinateSystemDescriptionDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(1)]
        public SurveyProperty Description
        {
            get { return this["Description"] as SurveyProperty; }
            set { this["Description"] = value; }
        }

        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemDatumDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty Datum
        {
            get { return this["Datum"] as SurveyProperty; }
            set { this["Datum"] = value; }
        }

        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemCompoundCoordSysNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty CompoundCoordSysName
        {
            get { return this["CompoundCoordSysName"] as SurveyProperty; }
            set { this["CompoundCoordSysName"] = value; }
        }

        /// <summary>
        /// RotationAngle is the only property in this class with DoubleDataConverter. Its type is
        /// still SurveyProperty like the rest; only the converter attribute differs.
        /// </summary>
        [GlobalizedCategory("SurveyCoordinateSystemCat", NameSort.P1)]
        [GlobalizedDescription("SurveyCoordinateSystemRotationAngleDesc")]
        [TypeConverter(typeof(DoubleDataConverter))]
        public SurveyProperty RotationAngle
        {
            get { return this["RotationAngle"] as SurveyProperty; }
            set { this["RotationAngle"] = value; }
        }

    }
}
