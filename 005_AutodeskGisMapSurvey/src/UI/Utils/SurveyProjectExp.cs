/*
 * Wraps a survey project object for property browsing and links to three child wrappers. Units,
 * CoordinateSystem and Application are read-only and come from the base class's GetCurstomValue,
 * while the scalar properties read and write same-named slots of the base indexer. The Name and
 * CRC setters run a base-class check before storing. Converters vary by property: string, integer,
 * Boolean and enumeration-string, plus a date-time editor for TimeStamp.
 */
using System.ComponentModel;
using System.Text;
using Autodesk.Gis.Map.Survey.UI.Utils;
using Autodesk.Gis.Map.Survey;

namespace Autodesk.Gis.Map.Survey.UI.Utils
{
    [TypeConverter(typeof(PropertySorterConverter))]
    public class SurveyProjectExp : SurveyBaseExp
    {
        /// <summary>
        /// The wrapped project object, assigned once in the constructor and returned by
        /// SurveyObject.
        /// </summary>
        private object objToExp;

        public SurveyProjectExp(object o)
        {
            this.objToExp = o;
        }

        public override object SurveyObject
        {
            get { return this.objToExp; }
        }

        /// <summary>
        /// Uses the resource key SurveyProjectName, so the text does not depend on the wrapped
        /// project.
        /// </summary>
        public override string ToString()
        {
            string localizedName = Resources.LocalizedStrings.GetString("SurveyProjectName");
            return localizedName;
        }


        /// <summary>
        /// Unlike the application wrapper's VersionInfo, this one pairs EnumStringConverter with a
        /// CollectionString of three comma-separated values. State below uses the same pairing with
        /// four values.
        /// </summary>
        [GlobalizedCategory("SurveyProjectCat", NameSort.P1)]
        [GlobalizedDescription("SurveyProjectVersionInfoDesc")]
        [TypeConverter(typeof(EnumStringConverter))]
        [CollectionString("1.0, 1.1, 1.2")]
        public SurveyProperty VersionInfo
        {
            get { return this["VersionInfo"] as SurveyProperty; }
            set { this["VersionInfo"] = value; }
        }

        /// <summary>
        /// TimeStamp has order value 3 and, as in the application wrapper, an editor instead of a
        /// converter.
        /// </summary>
        [GlobalizedCategory("SurveyProjectCat")]
        [GlobalizedDescription("SurveyProjectTimeStampDesc")]
        [PropertyOrder(3)]
        [System.ComponentModel.Editor(typeof(DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public SurveyProperty TimeStamp
        {
            get { return this["TimeStamp"] as SurveyProperty; }
            set { this["TimeStamp"] = value; }
        }

        [GlobalizedCategory("SurveyProjectCat", NameSort.P1)]
        [GlobalizedDescription("SurveyProjectStateDesc")]
        [TypeConverter(typeof(EnumStringConverter))]
        [CollectionString("abandoned, destroyed, existing, proposed")]
        public SurveyProperty State
        {
            get { return this["State"] as SurveyProperty; }
            set { this["State"] = value; }
        }

        /// <summary>
        /// The setter stores with no condition, and nothing in this class reads the stored ReadOnly
        /// value to block the other setters.
        /// </summary>
        [GlobalizedCategory("SurveyProjectCat", NameSort.P1)]
        [GlobalizedDescription("SurveyProjectReadOnlyDesc")]
        [TypeConverter(typeof(BooleanDataConverter))]
        public SurveyProperty ReadOnly
        {
            get { return this["ReadOnly"] as SurveyProperty; }
            set { this["ReadOnly"] = value; }
        }

        [GlobalizedCategory("SurveyProjectCat")]
        [GlobalizedDescription("SurveyProjectNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(0)]
        public SurveyProperty Name
        {
            get { return this["Name"] as SurveyProperty; }
            set 
            {
                // The key check runs before the store, so if it throws, the previous Name stays in
                // place.
                CheckKeyValue(value);
                this["Name"] = value; 
            }
        }

        [GlobalizedCategory("SurveyProjectCat", NameSort.P1)]
        [GlobalizedDescription("SurveyProjectLanguageDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty Language
        {
            get { return this["Language"] as SurveyProperty; }
            set { this["Language"] = value; }
        }

        /// <summary>
        /// LandXmlId is the only property here shown through IntDataConverter.
        /// </summary>
        [GlobalizedCategory("SurveyProjectCat", NameSort.P1)]
        [GlobalizedDescription("SurveyProjectLandXmlIdDesc")]
        [TypeConverter(typeof(IntDataConverter))]
        public SurveyProperty LandXmlId
        {
            get { return this["LandXmlId"] as SurveyProperty; }
            set { this["LandXmlId"] = value; }
        }

        [GlobalizedCategory("SurveyProjectCat")]
        [GlobalizedDescription("SurveyProjectFileNameDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(1)]
        public SurveyProperty FileName
        {
            get { return this["FileName"] as SurveyProperty; }
            set { this["FileName"] = value; }
        }

        [GlobalizedCategory("SurveyProjectCat")]
        [GlobalizedDescription("SurveyProjectDescriptionDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        [PropertyOrder(2)]
        public SurveyProperty Description
        {
            get { return this["Description"] as SurveyProperty; }
            set { this["Description"] = value; }
        }

        [GlobalizedCategory("SurveyProjectCat", NameSort.P1)]
        [GlobalizedDescription("SurveyProjectCRCDesc")]
        [TypeConverter(typeof(StringDataConverter))]
        public SurveyProperty CRC
        {
            get { return this["CRC"] as SurveyProperty; }
            set 
            {
                // The check receives typeof(int) and runs before the store, so if it throws, the
                // previous CRC stays.
                CheckValueForType(value, typeof(int));
                this["CRC"] = value; 
            }
        }

        /// <summary>
        /// The three child wrappers share PropertyOrder(int.MaxValue), the largest order value in
        /// the class. Their property-level PropertySorterConverter is also the converter that
        /// SurveyCoordinateSystemExp and SurveyApplicationExp declare on their classes.
        /// </summary>
        [GlobalizedCategory("SurveyProjectCat")]
        [GlobalizedDescription("SurveyProjectUnitsDesc")]
        [TypeConverter(typeof(PropertySorterConverter))]
        [PropertyOrder(int.MaxValue)]
        public SurveyUnitsExp Units
        {
            get 
            {
                // There is no setter; the wrapper comes from GetCurstomValue on every get, keyed
                // by type and name. The as cast yields null if that call returns anything other
                // than a SurveyUnitsExp.
                SurveyUnitsExp exp = GetCurstomValue(typeof(SurveyUnitsExp), "Units") as SurveyUnitsExp;

                return exp;
            }
        }

        [GlobalizedCategory("SurveyProjectCat")]
        [GlobalizedDescription("SurveyProjectCoordinateSystemDesc")]
        [TypeConverter(typeof(PropertySorterConverter))]
        [PropertyOrder(int.MaxValue)]
        public SurveyCoordinateSystemExp CoordinateSystem
        {
            get 
            { 
                // This is the same lookup as Units, keyed by the coordinate-system wrapper type
                // and the name CoordinateSystem. A result of another type becomes null.
                SurveyCoordinateSystemExp exp = GetCurstomValue(typeof(SurveyCoordinateSystemExp), "CoordinateSystem") as SurveyCoordinateSystemExp;

                return exp;
            }
        }

        [GlobalizedCategory("SurveyProjectCat")]
        [GlobalizedDescription("SurveyProjectApplicationDesc")]
        [TypeConverter(typeof(PropertySorterConverter))]
        [PropertyOrder(int.MaxValue)]
        public SurveyApplicationExp Application
        {
            get 
            { 
                // This is the same lookup again, for the application wrapper under the name
                // Application.
                SurveyApplicationExp exp = GetCurstomValue(typeof(SurveyApplicationExp), "Application") as SurveyApplicationExp;

                return exp;
            }
        }

    }
}
